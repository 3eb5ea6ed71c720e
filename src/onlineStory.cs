/*
 * Plain data holder with settable title, imageURl and fullText strings.
 */
namespace MysteryNovels
{
	public class onlineStory
    {
        public string title { get; set; }
        public string imageURl { get; set; }
        public string fullText { get; set; }
    }
}

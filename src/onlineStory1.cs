/*
 * Same strings as onlineStory, plus raw image bytes in imageUrl1.
 */
namespace MysteryNovels
{
	public class onlineStory1
	{
		public string title { get; set; }
		public string imageURl { get; set; }
		public string fullText { get; set; }
		public byte[] imageUrl1 { get; set; }
	}
}

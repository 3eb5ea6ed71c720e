/*
 * Plain data holder pairing an integer index with imageURl and title strings.
 */
namespace MysteryNovels
{
	public class story
	{
		public int index { get; set; }
		public string imageURl { get; set; }
		public string title { get; set; }
	}
}

/*
 * Plain data holder of six settable strings; isvisible is kept as text, not a bool.
 */
namespace MysteryNovels
{
	public class serverMessage2
    {
		public string imageUrl { get; set; }
		public string videoUrl { get; set; }
		public string message { get; set; }
		public string appName { get; set; }
		public string downloadLink { get; set; }
		public string isvisible { get; set; }
    }
}

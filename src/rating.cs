/*
 * Plain data holder with two settable strings, message and appName.
 */
namespace MysteryNovels
{
	public class rating
	{
		public string message { get; set; }
		public string appName { get; set; }
	}
}

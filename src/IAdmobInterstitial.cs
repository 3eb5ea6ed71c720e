/*
 * Declares a platform hook that shows an interstitial ad for an ad unit.
 */
namespace MysteryNovels
{
	public interface IAdmobInterstitial
	{
		void Show(string adUnit);
	}
}

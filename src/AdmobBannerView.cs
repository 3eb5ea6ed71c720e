using Xamarin.Forms;

namespace MysteryNovels
{
    /// <summary>
    /// The shared-code side of the banner ad; the ad itself is drawn by a renderer on each platform.
    /// </summary>
    public class AdmobBannerView : View
    {
    }
}

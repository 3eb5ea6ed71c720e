// Stand-in for the PancakeView package, which the registry does not serve: a ContentView with
// CornerRadius; the rounded drawing is the real package's renderer, not rebuilt here.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
    }
}

// Stand-in for the PanCardView package, which the registry does not serve: a layout that builds
// one view from ItemTemplate per item of ItemsSource, with the item as its BindingContext. Swiping
// and the indicator dots are drawn by the real package's renderers, not rebuilt here.
using System.Collections;
using Xamarin.Forms;

namespace PanCardView
{
    public class CarouselView : Grid
    {
        IEnumerable itemsSource;

        public DataTemplate ItemTemplate { get; set; }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                foreach (var item in value)
                {
                    var view = (View)ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    Children.Add(view);
                }
            }
        }
    }
}

namespace PanCardView.Controls
{
    public class IndicatorsControl : View
    {
    }
}

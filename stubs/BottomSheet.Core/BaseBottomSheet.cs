// Stand-in for the bottom sheet package, which the registry does not serve: a layout that shows
// the ContentView set through ViewProperty while IsOpen is true. The sliding animation is not
// rebuilt.
using Xamarin.Forms;

namespace BottomSheet.Core
{
    public enum ContentPosition { Bottom }

    public enum Movement { BottomToTop }

    public class BaseBottomSheet : ContentView
    {
        public static readonly BindableProperty ViewProperty = BindableProperty.Create("View", typeof(ContentView), typeof(BaseBottomSheet),
            propertyChanged: (sheet, old, view) => ((BaseBottomSheet)sheet).Content = (View)view);

        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(BaseBottomSheet), false, BindingMode.TwoWay,
            propertyChanged: (sheet, old, open) => ((BaseBottomSheet)sheet).IsVisible = (bool)open);

        public BaseBottomSheet()
        {
            IsVisible = false;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public bool IsInitiated { get; private set; }

        public ContentPosition ContentPosition { get; set; }

        public Movement Movement { get; set; }

        public void Init(double height, double width)
        {
            HeightRequest = height;
            WidthRequest = width;
            IsInitiated = true;
        }
    }
}

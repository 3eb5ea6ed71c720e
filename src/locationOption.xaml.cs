/*
 * Shows a bottom sheet listing one story's chapters or the saved favorites, and opens a tapped
 * chapter in a modal page. InitializeComponent builds the layout in code and keeps the title label
 * and list in fields, so it must run before Name is set. Tapping the close image closes the sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BottomSheet.Core;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
namespace MysteryNovels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class locationOption: BaseBottomSheet
    {
        private Grid mainGrid;
        private Label txt1;
        private ListView gridView2;
        private string name;

        public locationOption()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A story number ("1" to "15") fills the sheet with that story's title and chapters from
        /// chapters.json; "99" fills it with the stories saved to Favorites.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                // Any value other than "99" is used as a key into the embedded JSON; a missing key
                // leaves book null, so reading its title throws.
                if (value == "99")
                {
                    txt1.Text = "Favorites";
                    gridView2.ItemsSource = DependencyService.Get<IFileService>().ReadFiles("storyBook_dalnovanOHQFDINRE185936586");
                    return;
                }
                using (var reader = new StreamReader(GetType().Assembly.GetManifestResourceStream("MysteryNovels.chapters.json")))
                {
                    var book = JObject.Parse(reader.ReadToEnd())[value];
                    txt1.Text = (string)book["title"];
                    gridView2.ItemsSource = book["chapters"].ToObject<List<chapter>>();
                }
            }
        }

        async void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            try
            {
                // If the item is not a chapter, selected is null and the empty catch swallows the
                // exception, so nothing opens.
                var selected = e.SelectedItem as chapter;
                await Navigation.PushModalAsync(new main(selected.fullText,selected.index,selected.halfText));


            }
            catch (Exception ex)
            {

            }
        }



        void OnTapGestureRecognizerTapped2(object sender, EventArgs e)
        {
            IsOpen = false;
        }

        /// <summary>
        /// The rows hold the close image, the title, the list (which takes the remaining height)
        /// and the banner. The finished view goes to the sheet through SetValue on
        /// BaseBottomSheet.ViewProperty.
        /// </summary>
        private void InitializeComponent()
        {
            mainGrid = new Grid
            {
                HeightRequest = 500,
                BackgroundColor = Color.White
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition());
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var bannerLayout = new StackLayout
            {
                WidthRequest = 320,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(bannerLayout, 3);
            bannerLayout.Children.Add(new AdmobBannerView
            {
                WidthRequest = 320,
                HeightRequest = 50
            });
            mainGrid.Children.Add(bannerLayout);

            txt1 = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Center,
                FontFamily = Device.RuntimePlatform == Device.Android ? "Caviar_Dreams_Bold.ttf#Caviar Dreams" : null
            };
            Grid.SetRow(txt1, 1);
            mainGrid.Children.Add(txt1);

            var closeImage = new Image
            {
                Source = "cl1.png",
                Aspect = Aspect.Fill,
                Margin = new Thickness(0, 3, 3, 0),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 30,
                WidthRequest = 30
            };
            Grid.SetRow(closeImage, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnTapGestureRecognizerTapped2;
            closeImage.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeImage);

            gridView2 = new ListView
            {
                Margin = new Thickness(4, 0, 4, 0),
                HasUnevenRows = true
            };
            Grid.SetRow(gridView2, 2);
            gridView2.ItemSelected += Handle_ItemSelected;
            gridView2.ItemTemplate = new DataTemplate(() =>
            {
                var textLabel = new Label
                {
                    MaxLines = 2,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = Device.RuntimePlatform == Device.Android ? "Caviar_Dreams_Bold.ttf#Caviar Dreams" : null
                };
                textLabel.SetBinding(Label.TextProperty, "halfText");

                var innerGrid = new Grid();
                innerGrid.Children.Add(textLabel);

                var card = new PancakeView
                {
                    CornerRadius = new CornerRadius(10, 10, 10, 10),
                    BackgroundColor = Color.FromHex("#2C3E50"),
                    Content = innerGrid
                };

                var cellGrid = new Grid
                {
                    Margin = new Thickness(5),
                    HeightRequest = 60
                };
                cellGrid.Children.Add(card);

                return new ViewCell { View = cellGrid };
            });
            mainGrid.Children.Add(gridView2);

            var sheetCard = new PancakeView
            {
                CornerRadius = new CornerRadius(26, 26, 0, 0),
                Content = mainGrid
            };

            var sheetContent = new ContentView
            {
                Content = sheetCard
            };

            SetValue(BaseBottomSheet.ViewProperty, sheetContent);
        }
    }
    public class facts
    {
        public int index { get; set; }
        public string fullText { get; set; }
        public string halfText { get; set; }
        public string publicUrl { get; set; }

       
        
    }
    /// <summary>
    /// Each row binds halfText as its label, and selection passes fullText, index and halfText to
    /// main.
    /// </summary>
    public class chapter
    {
        public int index { get; set; }
        public string halfText { get; set; }
        public string fullText { get; set; }
    }
}

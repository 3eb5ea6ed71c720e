/*
 * Runs the app's main page: a fixed list of fifteen bundled stories, plus online stories, a server
 * message and a rating prompt read from Firebase. The constructor binds the local list at once
 * and, when connected, loads the online carousel on the main thread. OnAppearing fills the message
 * panel (pan1) and the rating panel (pan2) and stores the message's download link for
 * Button_Clicked. Picking a local story, or tapping the extra item, sets btm's Name and opens it.
 * btm needs the page size, which it receives from OnSizeAllocated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Database;
using Firebase.Database.Query;
using MysteryNovels;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MysteryNovels
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Binding context for btm only; the story grids bind directly to lists built in the
        /// constructor.
        /// </summary>
        MainViewModel vm = null;

        /// <summary>
        /// Written by OnAppearing from the first server message and read by Button_Clicked, so it
        /// keeps its initial value until a message has loaded.
        /// </summary>
        string appLink1 = "";
        public MainPage()
        {
            InitializeComponent();
            vm = new MainViewModel();
            btm.BindingContext = vm;



            // The index values 1 to 15 are what Handle_ItemSelected matches to choose btm's Name,
            // so a new entry needs a matching branch there.
            List<story> stories = new List<story>();
            stories.Add(new story { index = 1, title = "Locked Door", imageURl = "s1.png" });
            stories.Add(new story { index = 2, title = "The Red-Headed League", imageURl = "s2.png" });
            stories.Add(new story { index = 3, title = "The Aluminum Dagger", imageURl = "s3.png" });
            stories.Add(new story { index = 4, title = "A Jury of Her Peers", imageURl = "s4.png" });
            stories.Add(new story { index = 5, title = "The Most Dangerous Game", imageURl = "s5.png" });
            stories.Add(new story { index = 6, title = "The Monkey's Paw", imageURl = "s6.png" });
            stories.Add(new story { index = 7, title = "The Hanging Stranger", imageURl = "s7.png" });
            stories.Add(new story { index = 8, title = "His Last Bow", imageURl = "s8.png" });
            stories.Add(new story { index = 9, title = "The Detective Detector", imageURl = "s9.png" });
            stories.Add(new story { index = 10, title = "The Purloined Letter", imageURl = "s10.png" });
            stories.Add(new story { index = 11, title = "The Hour and the Man", imageURl = "s11.png" });
            stories.Add(new story { index = 12, title = "August Heat", imageURl = "s12.png" });
            stories.Add(new story { index = 13, title = "The Brazilian Cat", imageURl = "s13.png" });
            stories.Add(new story { index = 14, title = "The Safety Match", imageURl = "s14.png" });
            stories.Add(new story { index = 15, title = "Mystery of Yellow room", imageURl = "s15.png" });
            gridView2.ItemsSource = stories;

            // The connectivity check runs once, at construction, so a connection gained later does
            // not load the carousel until a new MainPage is built.
            if (CrossConnectivity.Current.IsConnected)
            {
                // The async lambda is queued, so the constructor returns before the fetch finishes
                // and the spinner stays visible until the download ends.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    pbar1.IsRunning = true;
                    pbar1.IsVisible = true;

                    try
                    {

                        // Copies each fetched item into a new list before binding; an empty result
                        // binds an empty carousel.
                        List<onlineStory> onlineStories = new List<onlineStory>();
                        var fetched = await GetOnlineStories();
                        foreach(var item in fetched)
                        {
                            onlineStories.Add(new onlineStory { title = item.title, imageURl = item.imageURl, fullText = item.fullText });
                        }
                        castList.ItemsSource = onlineStories;
                        // The indicators are added after ItemsSource is set, so they reflect the
                        // items just bound.
                        castList.Children.Add(new PanCardView.Controls.IndicatorsControl());

                    }
                    catch (Exception e) { }
                    // Runs after a successful fetch and after a swallowed exception alike, so the
                    // spinner never stays on once the attempt ends.
                    pbar1.IsRunning = false;
                    pbar1.IsVisible = false;
                });
            }
            else
            {
                // Height 0 collapses the carousel so an empty area is not shown offline.
                castList.HeightRequest = 0;
                DisplayAlert("Alert", "No internet connectivity", "Ok");
            }
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            // OnSizeAllocated can fire several times, on rotation for example; the IsInitiated
            // check means btm.Init runs only with the first size received.
            base.OnSizeAllocated(width, height);
            if (!btm.IsInitiated)
            {
                btm.Init(height, width);
            }
        }

        /// <summary>
        /// Reads the "onlineStory" node once with no live subscription; each result's Object holds
        /// the deserialized story, and its Firebase key is dropped in the projection.
        /// </summary>
        public async Task<List<onlineStory>> GetOnlineStories()
        {
            var firebase = new FirebaseClient("https://novels-store.firebaseio.example/");
            var items = await firebase.Child("onlineStory").OnceAsync<onlineStory>();
            return items.Select(item => new onlineStory
            {

                imageURl = item.Object.imageURl,
                title = item.Object.title,
                fullText = item.Object.fullText
            }).ToList();
        }
        /// <summary>
        /// Downloads every rating entry and then keeps only those whose appName is "mystery", so
        /// the filter runs on the device and not on the server.
        /// </summary>
        public async Task<List<rating>> GetRatingMessage()
        {
            var firebase = new FirebaseClient("https://novels-store.firebaseio.example/");
            var items = await firebase.Child("rating").OnceAsync<rating>();
            return items.Select(item => new rating
            {
                message = item.Object.message,
                appName = item.Object.appName
            }).Where(i => i.appName == "mystery").ToList();
        }


        /// <summary>
        /// Filters on isvisible equal to "mystery", not on appName as GetRatingMessage does; only
        /// matching messages are returned.
        /// </summary>
        public async Task<List<serverMessage2>> GetServerMessage()
        {
            var firebase = new FirebaseClient("https://novels-store.firebaseio.example/");
            var items = await firebase.Child("serverMessage2").OnceAsync<serverMessage2>();
            return items.Select(item => new serverMessage2
            {
                imageUrl = item.Object.imageUrl,
                message = item.Object.message,
                appName = item.Object.appName,
                isvisible = item.Object.isvisible,
                videoUrl = item.Object.videoUrl,
                downloadLink = item.Object.downloadLink
            }).Where(i => i.isvisible == "mystery").ToList();

        }
        /// <summary>
        /// Runs on each appearance, including a return from the modal pages, so both requests
        /// repeat and the panels reappear even after the user closed them.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();
            try
            {

                if (CrossConnectivity.Current.IsConnected)
                {
                    var messages = await GetServerMessage();
                    // Only the first matching message is shown, whatever the count.
                    if (messages.Count > 0)
                    {
                        msg.Text = messages[0].message;
                        name.Text = messages[0].appName;
                        appLink1 = messages[0].downloadLink;
                        // A video takes precedence: the image is shown only when videoUrl is null
                        // or empty, so at most one of img1 and videoPlayer1 becomes visible.
                        if (string.IsNullOrEmpty(messages[0].videoUrl))
                        {
                            img1.Source = messages[0].imageUrl;
                            img1.IsVisible = true;
                        }
                        else
                        {
                            videoPlayer1.Source = messages[0].videoUrl;
                            videoPlayer1.IsVisible = true;
                        }
                        pan1.IsVisible = true;
                    }
                    // Awaited after the message request inside the same try, so an exception there
                    // skips the rating prompt as well.
                    var ratings = await GetRatingMessage();
                    if (ratings.Count > 0)
                    {
                        txt9.Text = ratings[0].message;
                        pan2.IsVisible = true;
                    }
                }
            }
            catch (Exception e)
            {
            }

        }

        /// <summary>
        /// sender is the tapped Image, whose BindingContext is the onlineStory item bound in the
        /// constructor; its fullText, the value 100 and its title are passed to main1.
        /// </summary>
        private async void OnTapGestureRecognizerTapped1(object sender, EventArgs e)
        {
            var image = (Image)sender;
            var tappedStory = image.BindingContext as onlineStory;
            await Navigation.PushModalAsync(new main1(tappedStory.fullText, 100, tappedStory.title));
        }

        /// <summary>
        /// The task from OpenAsync is not awaited, so the handler returns before the launch
        /// finishes.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {

            // appLink1 holds the download link of the server message that OnAppearing shows in pan1.
            Launcher.OpenAsync(new Uri(appLink1));
        }

        /// <summary>
        /// Stopping the player along with hiding pan1 keeps a video from playing on unseen.
        /// </summary>
        private void OnTapGestureRecognizerTapped3(object sender, EventArgs e)
        {
            pan1.IsVisible = false;
            videoPlayer1.Stop();

        }

        /// <summary>
        /// Opens a fixed store page, unlike Button_Clicked, which uses the link loaded from the
        /// server.
        /// </summary>
        private void OnTapGestureRecognizer1(object sender, EventArgs e)
        {
            Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.stories"));
        }

        /// <summary>
        /// Hides the rating prompt until the next OnAppearing shows it again.
        /// </summary>
        private void OnTapGestureRecognizerf(object sender, EventArgs e)
        {
            pan2.IsVisible = false;

        }

        /// <summary>
        /// SelectedItem turns null when the selection is cleared, and the "as" cast then leaves
        /// selected null, so the index check needs a selected story.
        /// </summary>
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selected = e.SelectedItem as story;

            // Each branch sets btm.Name to the index as text and then opens btm; index 7, for
            // example, gives Name "7". An index outside 1 to 15 leaves btm untouched.
            if (selected.index == 1)
            {
                btm.Name = "1";
                btm.IsOpen = true;

            }
            else if (selected.index == 2)
            {
                btm.Name = "2";
                btm.IsOpen = true;

            }
            else if (selected.index == 3)
            {
                btm.Name = "3";
                btm.IsOpen = true;

            }
            else if (selected.index == 4)
            {
                btm.Name = "4";
                btm.IsOpen = true;

            }
            else if (selected.index == 5)
            {
                btm.Name = "5";
                btm.IsOpen = true;

            }
            else if (selected.index == 6)
            {
                btm.Name = "6";
                btm.IsOpen = true;

            }
            else if (selected.index == 7)
            {
                btm.Name = "7";
                btm.IsOpen = true;

            }
            else if (selected.index == 8)
            {
                btm.Name = "8";
                btm.IsOpen = true;

            }
            else if (selected.index == 9)
            {
                btm.Name = "9";
                btm.IsOpen = true;

            }
            else if (selected.index == 10)
            {
                btm.Name = "10";
                btm.IsOpen = true;

            }
            else if (selected.index == 11)
            {
                btm.Name = "11";
                btm.IsOpen = true;

            }
            else if (selected.index == 12)
            {
                btm.Name = "12";
                btm.IsOpen = true;

            }
            else if (selected.index == 13)
            {
                btm.Name = "13";
                btm.IsOpen = true;

            }
            else if (selected.index == 14)
            {
                btm.Name = "14";
                btm.IsOpen = true;

            }
            else if (selected.index == 15)
            {
                btm.Name = "15";
                btm.IsOpen = true;

            }


        }

        private void OnTapGestureRecognizerTapped31(object sender, EventArgs e)
        {

            // "99" lies outside the story indexes 1 to 15, which keeps this content apart from
            // every list selection.
            btm.Name = "99";
            btm.IsOpen = true;
        }

        private async void OnTapGestureRecognizerTapped32(object sender, EventArgs e)
        {
            // Pushed modally, so closing it returns here and triggers OnAppearing again.
            await Navigation.PushModalAsync(new rate());

        }
    }
}

/*
 * Shows a story fetched from a web address, and always shows an interstitial ad first. The
 * constructor keeps the title, and txt2 is filled when the download returns. One tap handler saves
 * the title and text through the platform file service and then confirms with an alert; the other
 * handler pops this modal page.
 */
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MysteryNovels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class main1 : ContentPage
    {
        public main1(string address, int index, string title)
        {
            InitializeComponent();
            storyTitle = title;
            DependencyService.Get<IAdmobInterstitial>().Show("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
            // Runs on the UI thread so the awaited download can set txt2.Text directly; address is
            // where the story's text is downloaded from. A failed download leaves txt2 empty.
            Device.BeginInvokeOnMainThread(async () =>
            {             
                try
                {
                    using (var httpClient = new HttpClient())
                    {
                        var response = await httpClient.GetStringAsync(address);
                        txt2.Text = response;
                    }
                }
                catch (Exception e) { }
            });
        }
        /// <summary>
        /// Set by the constructor; the save handler passes it as the story's title.
        /// </summary>
        string storyTitle = "";
        async void OnTapGestureRecognizerTapped3(object sender, EventArgs e)
        {
            // Reads txt2 at tap time, so saving before the download ends stores whatever txt2
            // shows then.
            DependencyService.Get<IFileService>().CreateFile("storyBook_dalnovanOHQFDINRE185936586",storyTitle,txt2.Text);
            await DisplayAlert("Done", "you can find this story in Favorites Section(home page)", "Ok");
        }
        void OnTapGestureRecognizerTapped31(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }
    }
}

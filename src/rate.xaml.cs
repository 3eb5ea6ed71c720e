/*
 * Page code-behind for promoting the app: one button hands a fixed share message to the platform's
 * IShare implementation, found through DependencyService, and two buttons open store pages through
 * Launcher, which hands the URI to the device's default handler.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MysteryNovels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class rate : ContentPage
    {
        public rate()
        {
            // Builds the controls declared in the page's XAML, which also wires the three click
            // handlers below.
            InitializeComponent();
        }

        void Button_Clicked5(System.Object sender, System.EventArgs e)
        {
            DependencyService.Get<IShare>().Show("Mystery Stories", "Hi This app is really awesome contains lot of stories.I hope you will enjoy https://play.google.com/store/apps/details?id=com.example.novelapp", "");

        }

        void Button_Clicked4(System.Object sender, System.EventArgs e)
        {
            Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.novelapp"));
        }
        void Button_Clicked6(System.Object sender, System.EventArgs e)
        {
            Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/developer?id=Sample+Studio"));
        }
    }
}

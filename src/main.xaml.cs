/*
 * Displays a story passed in as text, with its title, on a modal page that the tap handler closes
 * by popping it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MysteryNovels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class main : ContentPage
    {
        public main(string text, int index,string title)
        {
            InitializeComponent();
            txt1.Text = title;
            // Only even indexes show the ad: 4 does, 5 doesn't.
            if (index%2==0)
            {
                DependencyService.Get<IAdmobInterstitial>().Show("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
            }
            txt2.Text = text;
        }
        void OnTapGestureRecognizerTapped3(object sender, EventArgs e)
        {
             
            Navigation.PopModalAsync();       
        }
    }
}

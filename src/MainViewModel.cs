using System.ComponentModel;

namespace MysteryNovels
{
    /// <summary>
    /// Holds whether the bottom sheet is open; MainPage.xaml binds btm.IsOpen to IsOpenCustom.
    /// </summary>
    public class MainViewModel : INotifyPropertyChanged
    {
        bool isOpenCustom;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsOpenCustom
        {
            get { return isOpenCustom; }
            set
            {
                isOpenCustom = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsOpenCustom)));
            }
        }
    }
}

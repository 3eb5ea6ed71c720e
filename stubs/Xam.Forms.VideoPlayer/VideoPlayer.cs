// Stand-in for the VideoPlayer package, which the registry does not serve: a plain view that
// takes a video address and reports its Status; the video renderer is not rebuilt here.
using Xamarin.Forms;

namespace Xam.Forms.VideoPlayer
{
    public enum VideoStatus { NotReady, Playing }

    public class VideoPlayer : View
    {
        public static readonly BindableProperty StatusProperty = BindableProperty.Create(nameof(Status), typeof(VideoStatus), typeof(VideoPlayer), VideoStatus.NotReady);

        string source;

        public VideoStatus Status
        {
            get => (VideoStatus)GetValue(StatusProperty);
            private set => SetValue(StatusProperty, value);
        }

        public string Source
        {
            get => source;
            set
            {
                source = value;
                Status = VideoStatus.Playing;
            }
        }

        public void Stop()
        {
            Status = VideoStatus.NotReady;
        }
    }
}

// The phone stand-in: a text-mode host for the app, in place of a device and Xamarin.Forms' platform.
// It gives Xamarin.Forms its platform services (the main thread, sizes, modal pages, alerts answered
// with their one button), stands in for the IShare and IAdmobInterstitial services by printing what
// they are given, prints the screen as text and takes commands from standard input:
// tap <text or image>, select <row text>, show, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using MysteryNovels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider, IShare, IAdmobInterstitial, IIsolatedStorageFile
    {
        static Phone current;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        readonly TextWriter output;
        int running;

        static Phone()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (page, alert) =>
            {
                current.output.WriteLine($"ALERT {alert.Title}: {alert.Message} [{alert.Cancel}]");
                // Every alert is answered at once with false, the result of its cancel button,
                // where a device waits for the user's tap.
                alert.SetResult(false);
            });
        }

        public Phone(TextWriter output)
        {
            current = this;
            this.output = output;
            SetSynchronizationContext(this);
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IShare>(this);
            DependencyService.RegisterSingleton<IAdmobInterstitial>(this);
            App = new App();
            App.MainPage.IsPlatformEnabled = true;
            ((NavigationProxy)App.MainPage.Navigation).Inner = new Navigation();
            App.MainPage.Layout(new Rectangle(0, 0, 360, 640));
            App.SendStart();
            App.MainPage.SendAppearing();
            Pump();
        }

        public App App { get; }

        public Page Top => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        public static void Main()
        {
            var phone = new Phone(Console.Out);
            phone.Command("show");
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                phone.Command(line);
            }
        }

        /// <summary>
        /// Runs one command, waits until all that it started has finished, then prints the screen.
        /// </summary>
        public void Command(string line)
        {
            var words = line.Trim().Split(new[] { ' ' }, 2);
            var target = words.Length > 1 ? words[1] : "";
            if (words[0] == "tap" || words[0] == "select")
            {
                var shown = words[0] == "tap" ? new[] { $"[{target}]", $"({target})" } : new[] { "- " + target };
                // Overlays come later in the tree than what they cover, so the last match is on top.
                var found = Screen().LastOrDefault(entry => entry.act != null && shown.Contains(entry.text));
                if (found.act == null)
                {
                    output.WriteLine($"nothing to {words[0]}: {target}");
                    return;
                }
                Post(_ => found.act(), null);
                Pump();
            }
            else if (words[0] != "show")
            {
                output.WriteLine("commands: tap <text or image>, select <row text>, show, quit");
                return;
            }
            foreach (var entry in Screen())
            {
                output.WriteLine(entry.text);
            }
        }

        /// <summary>
        /// The visible labels, buttons, tappable images and list rows of the top page.
        /// </summary>
        public List<(string text, Action act)> Screen()
        {
            var screen = new List<(string text, Action act)> { ($"== {Top.GetType().Name} ==", null) };
            Add(Top, screen);
            return screen;
        }

        static void Add(Element element, List<(string text, Action act)> screen)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            if (element is Label label && !string.IsNullOrEmpty(label.Text))
            {
                screen.Add((label.Text, null));
            }
            else if (element is Button button)
            {
                screen.Add(($"[{button.Text}]", button.SendClicked));
            }
            else if (element is Image image && image.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer tap)
            {
                var source = image.Source is UriImageSource uri ? uri.Uri.ToString() : ((FileImageSource)image.Source).File;
                screen.Add(($"({source})", () => tap.SendTapped(image)));
            }
            else if (element is ListView list)
            {
                foreach (var item in list.ItemsSource ?? new object[0])
                {
                    var cell = (ViewCell)list.ItemTemplate.CreateContent();
                    cell.BindingContext = item;
                    var row = new List<(string text, Action act)>();
                    Add(cell.View, row);
                    screen.Add(("- " + string.Join(" ", row.Select(entry => entry.text)), () => list.SelectedItem = item));
                }
                return;
            }
            foreach (var child in element.LogicalChildren)
            {
                Add(child, screen);
            }
        }

        /// <summary>
        /// Runs the main thread's work until nothing is queued and no async handler is still running.
        /// </summary>
        void Pump()
        {
            while (work.Count > 0 || running > 0)
            {
                try
                {
                    work.Take()();
                }
                catch (Exception e)
                {
                    output.WriteLine($"! {e.GetType().Name}: {e.Message}");
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state) => work.Add(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref running);

        public override void OperationCompleted() => Interlocked.Decrement(ref running);

        public Task Show(string title, string message, string filePath)
        {
            output.WriteLine($"SHARE {title}: {message}");
            return Task.CompletedTask;
        }

        public void Show(string adUnit) => output.WriteLine($"INTERSTITIAL {adUnit}");

        public bool IsInvokeRequired => false;

        public void BeginInvokeOnMainThread(Action action) => work.Add(action);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        /// <summary>
        /// Every view measures 40 high and at most 360 wide whatever its content, unlike a real
        /// platform renderer, which measures the view itself.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(Math.Min(widthConstraint, 360), 40));

        /// <summary>
        /// Every named font size is 14, where a device gives a different size for each NamedSize.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

        /// <summary>
        /// Reports Android although no Android platform runs, so any Device.RuntimePlatform check
        /// takes its Android branch.
        /// </summary>
        public string RuntimePlatform => Device.Android;

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>
        /// No ticker exists here, so Xamarin.Forms animations, which a device drives from its
        /// ticker, throw instead.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        // The image cache store: images are not drawn here, so nothing is cached.
        public IIsolatedStorageFile GetUserStoreForApplication() => this;

        /// <summary>
        /// The image cache reports every folder as existing and no file as cached, so a cache
        /// lookup always misses where a device would find stored images.
        /// </summary>
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(true);

        public Task CreateDirectoryAsync(string path) => throw new NotSupportedException();

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(false);

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => throw new NotSupportedException();

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => throw new NotSupportedException();

        public void OpenUriAction(Uri uri) => throw new NotSupportedException();

        /// <summary>
        /// Timers throw here, where a device would call the callback at each interval.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();

        /// <summary>
        /// Keeps the modal pages: each pushed page shows alerts and pops itself through this stack.
        /// </summary>
        class Navigation : NavigationProxy
        {
            protected override Task OnPushModal(Page modal, bool animated)
            {
                modal.IsPlatformEnabled = true;
                ((NavigationProxy)modal.Navigation).Inner = this;
                return base.OnPushModal(modal, animated);
            }
        }
    }
}

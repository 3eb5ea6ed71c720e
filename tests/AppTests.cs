using System;
using System.IO;
using System.Linq;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MysteryNovels.Tests
{
    /// <summary>
    /// Each test starts App on the phone stand-in, online against the Firebase stand-in that the
    /// README's test command serves, or offline, and works it through the phone's commands.
    /// </summary>
    public class AppTests
    {
        /// <summary>
        /// The name under which saving a story stores it. The favorites test writes here directly,
        /// and the top-story test reads the saved entry back from it.
        /// </summary>
        const string Favorites = "storyBook_dalnovanOHQFDINRE185936586";
        readonly StringWriter output = new StringWriter();

        public AppTests()
        {
            // On Unix, .NET resolves LocalApplicationData under XDG_DATA_HOME, so each test's
            // FileService starts in an empty temporary folder and sees nothing that an earlier
            // test saved.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
        }

        Phone.Phone Start(bool connected)
        {
            // This is set before the phone is constructed, because the constructor starts the app
            // and runs all its start-up work before returning.
            CrossConnectivity.Current.IsConnected = connected;
            return new Phone.Phone(output);
        }

        static string[] Shown(Phone.Phone phone) => phone.Screen().Select(entry => entry.text).ToArray();

        /// <summary>
        /// Screen prefixes every list row with "- ", so this counts the rows of all visible lists.
        /// </summary>
        static int Rows(Phone.Phone phone) => Shown(phone).Count(text => text.StartsWith("- "));

        [Fact]
        public void StartListsTheFifteenStoriesAndSizesTheSheet()
        {
            var phone = Start(false);
            Assert.Equal(15, Rows(phone));
            Assert.Contains("- Mystery of Yellow room", Shown(phone));
            Assert.True(phone.App.MainPage.FindByName<locationOption>("btm").IsInitiated);
        }

        [Fact]
        public void TopStoriesFillTheCarouselOnlineAndCollapseItOffline()
        {
            Assert.Contains("(http://127.0.0.1:8765/cover2.png)", Shown(Start(true)));
            Assert.DoesNotContain("No internet connectivity", output.ToString());
            var offline = Start(false);
            // Offline, the carousel collapses to zero height and the one-button alert is printed.
            Assert.Equal(0, offline.App.MainPage.FindByName<PanCardView.CarouselView>("castList").HeightRequest);
            Assert.Contains("ALERT Alert: No internet connectivity [Ok]", output.ToString());
        }

        [Fact]
        public void ATopStoryOpensWithItsDownloadedTextAndSavesToFavorites()
        {
            var phone = Start(true);
            phone.Command("tap http://127.0.0.1:8765/cover2.png");
            Assert.Contains("INTERSTITIAL YOUR_ADMOB_INTERSTITIAL_UNIT_ID", output.ToString());
            Assert.Contains("A placeholder story: the key was in the garden all along.\n", Shown(phone));
            phone.Command("tap save.png");
            Assert.Contains("ALERT Done: you can find this story in Favorites Section(home page) [Ok]", output.ToString());
            var saved = DependencyService.Get<IFileService>().ReadFiles(Favorites).Single();
            Assert.Equal(("The Missing Key", "A placeholder story: the key was in the garden all along.\n"), (saved.halfText, saved.fullText));
            phone.Command("tap qw.png");
            Assert.IsType<MainPage>(phone.Top);
            // A reader whose text address is not served must still close without an exception.
            // Pump prints each caught exception on a line starting with "!".
            phone.Top.Navigation.PushModalAsync(new main1("http://127.0.0.1:8765/gone.txt", 100, "Gone"));
            phone.Command("tap qw.png");
            Assert.DoesNotContain(output.ToString().Split('\n'), line => line.StartsWith("!"));
        }

        [Fact]
        public void AStoryOpensTheSheetOnItsChapters()
        {
            var phone = Start(false);
            phone.Command("select His Last Bow");
            // Skip(19) passes over the main page's entries. What remains is the open sheet's
            // title, its cl1.png close image and one row per chapter.
            Assert.Equal(new[] { "His Last Bow", "(cl1.png)", "- Chapter 1: The Clue", "- Chapter 2: The Answer" }, Shown(phone).Skip(19));
            phone.Command("tap cl1.png");
            Assert.Equal(15, Rows(phone));
        }

        [Fact]
        public void AChapterOpensInTheReaderWithAnAdForEvenIndexes()
        {
            var phone = Start(false);
            phone.Command("select The Monkey's Paw");
            phone.Command("select Chapter 1: The Clue");
            Assert.Equal(new[] { "== main ==", "(qw.png)", "Chapter 1: The Clue", "A placeholder for the first chapter of The Monkey's Paw: the clue is found." }, Shown(phone));
            // Chapter 1 opens without an interstitial. The ad comes with chapter 2, after going
            // back with qw.png.
            Assert.DoesNotContain("INTERSTITIAL", output.ToString());
            phone.Command("tap qw.png");
            phone.Command("select Chapter 2: The Answer");
            Assert.Contains("INTERSTITIAL", output.ToString());
            Assert.IsType<main>(phone.Top);
        }

        [Fact]
        public void FavoritesListWhatWasSaved()
        {
            var phone = Start(false);
            phone.Command("tap fav.png");
            Assert.Contains("Favorites", Shown(phone));
            Assert.Equal(15, Rows(phone));
            // The story is saved straight through the file service, so the next tap of fav.png
            // lists it, and selecting it opens its full text in the reader.
            DependencyService.Get<IFileService>().CreateFile(Favorites, "A Saved Story", "Its text.");
            phone.Command("tap fav.png");
            phone.Command("select A Saved Story");
            Assert.Equal(new[] { "== main ==", "(qw.png)", "A Saved Story", "Its text." }, Shown(phone));
        }

        [Fact]
        public void ShareHandsTheMessageToTheShareService()
        {
            var phone = Start(false);
            phone.Command("tap dt.png");
            phone.Command("tap Share");
            Assert.Contains("SHARE Mystery Stories: Hi This app is really awesome contains lot of stories.", output.ToString());
        }

        [Fact]
        public void PanelsShowOnlyTheMessagesThatTheFiltersKeep()
        {
            var shown = Shown(Start(true));
            // The last seven entries are the two panels that the message filters keep, each with
            // its cl1.png image. The filtered-out messages must not appear anywhere.
            Assert.Equal(new[] { "(cl1.png)", "Try our new puzzle app", "Puzzle Box", "[Download Now]", "(cl1.png)", "Enjoying the mysteries? Rate us!", "(rt2.png)" }, shown.Skip(shown.Length - 7));
            Assert.DoesNotContain("A hidden message", shown);
            Assert.DoesNotContain("Rate our other app", shown);
        }

        [Fact]
        public void ArrayToImageConverterTurnsOnlyBytesIntoAnImage()
        {
            var converter = new ArrayToImageConverter();
            // Only a byte array becomes an image source; any other value, such as a file name,
            // converts to null.
            Assert.IsType<StreamImageSource>(converter.Convert(new byte[] { 1, 2 }, typeof(ImageSource), null, null));
            Assert.Null(converter.Convert("s1.png", typeof(ImageSource), null, null));
        }

        [Fact]
        public void FileServiceReadsNothingForANewNameAndSavesInOrder()
        {
            var files = new FileService();
            // A name that was never written gives an empty collection and no folder, rather than
            // an error.
            Assert.Empty(files.ReadFiles("never written"));
            Assert.False(files.checkFileExist("never written"));
            files.CreateFile("book", "first", "one");
            files.CreateFile("book", "second", "two");
            Assert.True(files.checkFileExist("book"));
            // The two saves get indexes 1 and 2 from the file count, and ReadFiles returns them in
            // that order.
            Assert.Equal(new[] { (1, "first", "one"), (2, "second", "two") }, files.ReadFiles("book").Select(c => (c.index, c.halfText, c.fullText)));
        }
    }
}

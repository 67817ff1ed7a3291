/*
 * Launches the CityClock app in the emulator and checks the text that Emulator.Screen returns
 * after taps, tilts, list picks and typing. PhoneTest is the base of every test class: it saves a
 * colour through the ViewModel before each launch, and its Dispose closes the emulator after each
 * test. The assembly attribute turns off parallel runs, so the tests run one at a time against the
 * shared static Emulator and Application.Current. Expected screens are built from fixed text
 * pieces that give one line per control.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CityClock.Converter;
using Microsoft.Phone;
using MVVMTestApp.ViewModelNamespace;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CityClock.Tests
{
    // Each test launches the app as the phone does, with the given colour saved, and closes it after.
    public abstract class PhoneTest : IDisposable
    {
        /// <summary>
        /// Saves the colour through a fresh ViewModel before launching, so the App reads that
        /// colour at start-up. The returned screen is the one seen straight after launch.
        /// </summary>
        protected static string Launch(int savedColor = 0, bool light = false)
        {
            var model = new ViewModel();
            model.GetDataModels();
            model.CurrDataItem.SelectedColor = savedColor;
            model.SaveDataModel();
            Emulator.Launch(() => new App(), light);
            return Emulator.Screen();
        }

        /// <summary>
        /// Reads the colour held by the running App's view model, not the one saved to storage.
        /// </summary>
        protected static int SelectedColor => ((App)Application.Current).ViewModel.CurrDataItem.SelectedColor;

        /// <summary>
        /// Polls up to 30 times, 100 ms apart, so about 3 seconds in all. The final Assert.Contains
        /// makes a timeout fail and shows the last screen.
        /// </summary>
        protected static void WaitFor(string text)
        {
            for (var i = 0; i < 30 && !Emulator.Screen().Contains(text); i++)
                Thread.Sleep(100);
            Assert.Contains(text, Emulator.Screen());
        }

        /// <summary>
        /// xUnit disposes each test class instance after its test, so the next test starts with the
        /// emulator closed.
        /// </summary>
        public void Dispose() => Emulator.Close();
    }

    public class ClockTests : PhoneTest
    {
        // Colour 2 is red; its light shade is on hours, minutes, separator and date.
        static string Clock(DateTime t)
        {
            // The seconds are split into two digits, one per field. For example, "07" gives
            // TFSecLeft 0 and TFSecRight 7.
            var s = t.ToString("ss");
            return $"TFHours: Foreground=#FFF2897F Text={t:HH}\n_TFSeparator: Foreground=#FFF2897F Text=:\n"
                + $"TFMinutes: Foreground=#FFF2897F Text={t:mm}\nTFSecLeft: Foreground=#FFE51400 Text={s[0]}\n"
                + $"TFSecRight: Foreground=#FFE51400 Text={s[1]}\nTFDate: Foreground=#FFF2897F Text={t:D}\n"
                + $"_TimeRotate: Opacity=0\nTFTimeRotate: Foreground=#FFE51400 Text={t:t}\n";
        }

        [Fact]
        public void LaunchShowsTheTimeInTheSavedColour()
        {
            var before = DateTime.Now;
            var screen = Launch(savedColor: 2);
            // The clock may tick to a new second during launch. Times taken before and after the
            // launch are both tried, and either one matching the screen is enough.
            Assert.StartsWith("/MainPage.xaml\nbar: hidden [about] [settings] [hide]\n", screen);
            Assert.Contains(new[] { before, DateTime.Now }, t => screen.Contains(Clock(t)));
        }

        [Fact]
        public void RasterImageAndBackgroundFollowTheTheme()
        {
            Assert.Contains("_GridMiddle: Background=#FF000000 Height=630\n_imgRaster: Visibility=Visible\n", Launch());
            // The first app must be closed before the light-theme launch.
            Emulator.Close();
            Assert.Contains("_GridMiddle: Background=#FFFFFFFF Height=630\n_imgRaster: Visibility=Collapsed\n", Launch(light: true));
        }

        [Fact]
        public void PageButtonShowsTheBarAndItsHideButtonHidesIt()
        {
            Launch();
            // The test expects Tap to return false for "hide" while the bar is still hidden.
            Assert.False(Emulator.Tap("hide"));
            Emulator.Tap("_btnAppBar");
            Assert.Contains("bar: visible [about] [settings] [hide]\n", Emulator.Screen());
            Emulator.Tap("hide");
            Assert.Contains("bar: hidden", Emulator.Screen());
        }

        [Fact]
        public void TimerRefillsTheFields()
        {
            Launch();
            ((TextBlock)Emulator.Page.FindName("TFHours")).Text = "--";
            WaitFor($"TFHours: Foreground=#FF8DD0F0 Text={DateTime.Now:HH}");
        }

        [Fact]
        public void ConvertersRules()
        {
            var culture = CultureInfo.InvariantCulture;
            var text = new IntToStringConverter();
            Assert.Equal("7", text.Convert(7, null, null, culture));
            Assert.Equal(12, text.ConvertBack("12", null, null, culture));
            // A null string converts back to 0, but a word such as "red" throws.
            Assert.Equal(0, text.ConvertBack(null, null, null, culture));
            Assert.Throws<FormatException>(() => text.ConvertBack("red", null, null, culture));
            Assert.Equal("#FF339933", ((SolidColorBrush)new IntToSolidColorBrushConverter().Convert(1, null, null, culture)).Color.ToString());
            Assert.Equal("#FF99CC99", ((SolidColorBrush)new IntToSolidColorBrushConverterLight().Convert(1, null, null, culture)).Color.ToString());
            var theme = new MyEnumToStringConverter();
            Assert.Equal(Visibility.Visible, theme.Convert(Theme.Dark, null, null, culture));
            Assert.Equal(Visibility.Collapsed, theme.Convert(Theme.Light, null, null, culture));
        }
    }

    public class TurnTests : PhoneTest
    {
        const string Landscape = "LayoutRoot: RenderTransform=90\n_GridContent: Height=500\n_imgBG: Opacity=0\n_GridMiddle: Background=#FF000000 Height=440\n";
        const string Portrait = "LayoutRoot: RenderTransform=0\n_GridContent: Height=788\n_imgBG: Opacity=1\n_GridMiddle: Background=#FF000000 Height=630\n";

        [Fact]
        public void TiltingThePhoneTurnsThePageAndBack()
        {
            Launch();
            // The x reading of -0.9 turns the page to landscape. The separator and the rotated
            // time then swap their opacity.
            Emulator.Tilt(-0.9, 0.2, 0.4);
            Assert.Matches(Landscape + "(.|\n)*_TFSeparator: .*Opacity=0 (.|\n)*_TimeRotate: Opacity=1\n", Emulator.Screen());
            // The tilt readouts can lag behind the turn, so the test polls for them.
            WaitFor("TFtest: Text=-0.9\nTFtest_2: Text=0.4\n");
            Emulator.Tilt(0.1, -1, 0);
            Assert.Matches(Portrait + "(.|\n)*_TFSeparator: .*Opacity=1 (.|\n)*_TimeRotate: Opacity=0\n", Emulator.Screen());
        }

        [Fact]
        public void AReadingThatKeepsTheOrientationStartsNoTurn()
        {
            Launch();
            Emulator.Tilt(1, 0, 0);
            Emulator.Tap("_btnTurn");
            Emulator.Tap("_btnTurn");
            // After the two toggles the page is in portrait again. This reading must leave it
            // there.
            Emulator.Tilt(0.8, 0.5, 0);
            Assert.Contains(Portrait, Emulator.Screen());
        }

        [Fact]
        public void ToggleTurnsThePage()
        {
            Launch();
            Emulator.Tap("_btnTurn");
            Assert.Contains(Landscape, Emulator.Screen());
            Emulator.Tap("_btnTurn");
            Assert.Contains(Portrait, Emulator.Screen());
        }
    }

    public class SettingsTests : PhoneTest
    {
        /// <summary>
        /// The index is added by each test, and the list names colours 0 to 5.
        /// </summary>
        const string Colours = "_listBoxColors: ItemsSource=blue,green,red,mango,purple,magenta SelectedIndex=";

        static void OpenSettings()
        {
            Emulator.Tap("_btnAppBar");
            Emulator.Tap("settings");
        }

        [Fact]
        public void PickedColourRecoloursTheClockAndIsSavedForTheNextLaunch()
        {
            Launch(savedColor: 1);
            OpenSettings();
            // Both the count box and the list show the colour saved at launch.
            Assert.Matches("^/Views/Settings.xaml\n(.|\n)*_tbCount: Text=1\n(.|\n)*" + Colours + "1\n", Emulator.Screen());
            Emulator.Select("_listBoxColors", 3);
            Assert.Contains("_tbCount: Text=3\n", Emulator.Screen());
            Assert.Equal(3, SelectedColor);
            Emulator.Back();
            Assert.Contains("TFSecRight: Foreground=#FFF09609 ", Emulator.Screen());
            Emulator.Close();
            // The App is started directly rather than through Launch, so the colour saved by the
            // settings page is not overwritten.
            Emulator.Launch(() => new App());
            Assert.Contains("TFSecRight: Foreground=#FFF09609 ", Emulator.Screen());
        }

        [Fact]
        public void NumberBoxTakesOnlyANumber()
        {
            Launch(savedColor: 2);
            OpenSettings();
            // An empty box and non-numeric text both leave the colour at 2.
            Emulator.Type("_tbCount", "");
            Emulator.Type("_tbCount", "blue");
            Assert.Equal(2, SelectedColor);
            Emulator.Type("_tbCount", "4");
            Assert.Contains(Colours + "4\n", Emulator.Screen());
            Assert.Equal(4, SelectedColor);
            // 99 is outside the six list entries, so colour 4 stays.
            Emulator.Type("_tbCount", "99");
            Assert.Equal(4, SelectedColor);
        }
    }

    public class AboutTests : PhoneTest
    {
        [Fact]
        public void AboutButtonShowsThePassedTextAndBackReturns()
        {
            Launch();
            Emulator.Tap("_btnAppBar");
            Emulator.Tap("about");
            // The About page gets the text through the stringFromPage1 query string and shows it
            // in TFParameter.
            Assert.Matches("^/Views/About.xaml\\?stringFromPage1=城市时钟\n(.|\n)*TFParameter: Text=城市时钟\n", Emulator.Screen());
            Emulator.Back();
            Assert.StartsWith("/MainPage.xaml\n", Emulator.Screen());
        }
    }
}

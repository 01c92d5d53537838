/*
 * Checks the menu pages without playing a game: the main page's navigation, which levels open, how
 * high scores add up, spending tokens on instruments and the note-length slider. Tests that need
 * stored values seed LocalStorage first, then open the page.
 */
using System;
using System.Linq;
using PerfectPitchPractice.Controls;
using PerfectPitchPractice.Pages;
using PerfectPitchPractice.Storage;
using Xamarin.Forms;
using Xunit;

namespace PerfectPitchPractice.Tests
{
    public class MenuTests : AppTests
    {
        [Fact]
        public void StartShowsMainPageWhoseButtonsOpenEachPage()
        {
            Start();
            Assert.IsType<MainPage>(CurrentPage);
            Assert.Equal("Perfect Pitch", CurrentPage.Title);
            var pages = new (string, Type)[]
            {
                ("StartButton", typeof(LevelSelectPage)),
                ("SelectInstrumentButton", typeof(SelectInstrumentPage)),
                ("SettingsButton", typeof(SettingsPage)),
                ("HighScoresButton", typeof(HighScoresPage)),
                ("RelativePitchButton", typeof(RelativePitchInfoPage)),
            };
            foreach ((string button, Type page) in pages)
            {
                Tap(button);
                Assert.IsType(page, CurrentPage);
                // Returns to the main page so the next button can be found there.
                navigation.PopAsync();
            }
        }

        [Fact]
        public void OnlyLevelOneAndStoredUnlockedLevelsAreOpen()
        {
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", true);
            Open<LevelSelectPage>("StartButton");
            // Out of levels 1 to 12, only level 1 and the stored level 3 may be open.
            var open = Enumerable.Range(1, 12).Where(level => Enabled("Level" + level + "Button"));
            Assert.Equal(new[] { 1, 3 }, open);
        }

        [Fact]
        public void HighScoresShowEachLevelsStoredBestAndTheirTotal()
        {
            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_level_1", 2500);
            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_level_12", 700);
            Open<HighScoresPage>("HighScoresButton");
            // A level with no stored score reads "0", and the total is the sum, 2500 + 0 + 700 =
            // 3200.
            Assert.Equal(("2500", "0", "700", "3200"), (Text("Score1"), Text("Score2"), Text("Score12"), Text("ScoreTotal")));
        }

        [Fact]
        public void UnlockingAnInstrumentSpendsTokensAndChoosingItStoresIt()
        {
            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_tokens", 420);
            Open<SelectInstrumentPage>("SelectInstrumentButton");
            Assert.True(Enabled("UnlockEuphonium"));
            Assert.False(Enabled("UnlockHarmonica"));

            // Trumpet costs 250, leaving 170 of 420; with 170 left Clarinet and Euphonium can no
            // longer be afforded but Organ still can, and the Trumpet button becomes choosable.
            Tap("UnlockTrumpet");
            Assert.Equal("170", Text("NumberOfTokens"));
            Assert.Equal(170, LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_tokens", 0));
            Assert.True(CurrentPage.FindByName<Label>("TrumpetLabel").IsVisible);
            Assert.Equal(
                (true, false, true, false),
                (Enabled("Trumpet"), Enabled("UnlockClarinet"), Enabled("UnlockOrgan"), Enabled("UnlockEuphonium")));

            Tap("Trumpet");
            Assert.Equal("Trumpet", LocalStorage.GetValue("selnerel_perfect_pitch_practice_instrument", "Piano"));
            Color chosen = Color.FromHex("#FF3F66");
            // The chosen instrument's button takes colour #FF3F66 and the Piano button does not.
            Assert.Equal(chosen, Button("Trumpet").BackgroundColor);
            Assert.NotEqual(chosen, Button("Piano").BackgroundColor);
        }

        [Fact]
        public void NoteLengthStepsWithinHalfToTwoSecondsAndSaves()
        {
            Open<SettingsPage>("SettingsButton");
            var slider = CurrentPage.FindByName<ButtonSlider>("ButtonSlider");
            Assert.Equal(("1.5", false), (Text("PlaybackSpeed"), Enabled("SaveSpeed")));
            for (int i = 0; i < 12; i++)
            {
                // The slider's own buttons are looked up on the ButtonSlider, not the page. Twelve
                // steps of 0.1 from 1.5 would pass 0.5, so the last two show the length stops
                // there.
                Tap("LessButton", slider);
            }
            Assert.Equal("0.5", Text("PlaybackSpeed"));
            for (int i = 0; i < 5; i++)
            {
                Tap("MoreButton", slider);
            }
            // Five steps of 0.1 from 0.5 reach 1, shown without a decimal and with the singular
            // unit.
            Assert.Equal(("1", "Second"), (Text("PlaybackSpeed"), Text("Seconds")));

            Tap("SaveSpeed");
            // The saved value is in tenths of a second: 1 second is stored as 10.
            Assert.Equal(10, LocalStorage.GetValueDouble("selnerel_perfect_pitch_practice_playback_speed", 15));
            Assert.False(Enabled("SaveSpeed"));
            for (int i = 0; i < 12; i++)
            {
                Tap("MoreButton", slider);
            }
            // Twelve steps from 1 would pass 2, so the length stops at 2; changing it enables
            // SaveSpeed again.
            Assert.Equal(("2", "Seconds", true), (Text("PlaybackSpeed"), Text("Seconds"), Enabled("SaveSpeed")));
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PerfectPitchPractice.Logic;
using PerfectPitchPractice.Model;
using PerfectPitchPractice.Pages;
using PerfectPitchPractice.Storage;
using Xamarin.Forms;
using Xunit;

namespace PerfectPitchPractice.Tests
{
    /// <summary>
    /// What the sound stand-in writes is what the player hears: the right key is the one named by
    /// the file it plays.
    /// </summary>
    public class GameTests : AppTests
    {
        readonly StringWriter output = new StringWriter();
        int heard;

        public GameTests()
        {
            Console.SetOut(output);
            LocalStorage.SetValueDouble("selnerel_perfect_pitch_practice_playback_speed", 5);
        }

        /// <summary>
        /// Checks the condition every 20 ms and fails the test if it is still false after ten
        /// seconds.
        /// </summary>
        static async Task Until(Func<bool> condition)
        {
            for (var waited = Stopwatch.StartNew(); !condition(); await Task.Delay(20))
            {
                Assert.True(waited.Elapsed < TimeSpan.FromSeconds(10), "timed out");
            }
        }

        async Task<string> Hear()
        {
            string[] played = null;
            // heard counts the files already returned, so this waits until the output holds one
            // more "Playing" line than that and then returns the next file; a replayed note counts
            // as a new line.
            await Until(() => (played = Regex.Matches(output.ToString(), @"Playing (\S+)").Select(m => m.Groups[1].Value).ToArray()).Length > heard);
            return played[heard++];
        }

        /// <summary>
        /// The letters before the octave digits name the key: "G5Harmonica.mp3" gives "GButton".
        /// </summary>
        static string Key(string file) => Regex.Match(file, "^[A-Za-z]+").Value + "Button";

        async Task OpenLevelAndStart(string levelButton)
        {
            Open<LevelSelectPage>("StartButton");
            Tap(levelButton);
            Assert.IsType<GamePage>(CurrentPage);
            // The game page arrives with Start disabled, and the test waits for it to be enabled
            // before starting.
            Assert.False(Enabled("StartButton"));
            await Until(() => Enabled("StartButton"));
            Tap("StartButton");
        }

        async Task PlayLevelOne(bool right)
        {
            await OpenLevelAndStart("Level1Button");
            int score = 0;
            for (int round = 1; round <= 5; round++)
            {
                string file = await Hear();
                Assert.Equal(round + " of 5", Text("RoundNumber"));
                string rightKey = Key(file);
                // A wrong answer taps C, or G when C is right, so it differs from the right key
                // whatever note plays.
                string tapped = right ? rightKey : rightKey == "CButton" ? "GButton" : "CButton";
                Tap(tapped);
                // After any answer the tapped key shows green or red and the right key green, the
                // counters follow, and wrong answers leave the score at "0".
                Assert.Equal(right ? Color.Green : Color.Red, Button(tapped).BackgroundColor);
                Assert.Equal(Color.Green, Button(rightKey).BackgroundColor);
                Assert.Equal(right ? round : 0, int.Parse(Text("CorrectNumber")));
                Assert.Equal(right ? 0 : round, int.Parse(Text("IncorrectNumber")));
                Assert.True(right ? int.Parse(Text("Score")) > score : Text("Score") == "0");
                score = int.Parse(Text("Score"));
            }
            await Until(() => CurrentPage.FindByName<Grid>("GameOverView").IsVisible);
        }

        [Fact]
        public async Task FinishingLevelOneStoresTheScoreUnlocksLevelTwoAndEarnsTokens()
        {
            await PlayLevelOne(right: true);
            int score = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_1", 0);
            Assert.Equal(score.ToString(), Text("GameOverScore"));
            Assert.Equal(("You beat your high score!", "5 out of 5"), (Text("GameOverGreeting"), Text("GameOverPortionCorrect")));
            // Tokens are the score in whole thousands plus one, by integer division: a score of
            // 4300 earns 5.
            Assert.Equal(score / 1000 + 1, int.Parse(Text("GameOverNumberOfTokens")));
            Assert.Equal(score / 1000 + 1, LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_tokens", 0));
            Assert.True(LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false));

            Tap("ContinueButton");
            Assert.IsType<LevelSelectPage>(CurrentPage);
            Assert.True(Enabled("Level2Button"));
        }

        [Fact]
        public async Task WrongAnswersTurnRedAndLeaveTheNextLevelAndHighScoreAlone()
        {
            // A stored best of 3000 must survive a round scoring 0, and five wrong answers fall
            // short of the three needed to unlock level 2.
            LocalStorage.SetValueInt("selnerel_perfect_pitch_practice_level_1", 3000);
            await PlayLevelOne(right: false);
            Assert.Equal(("Level Complete", "0 out of 5"), (Text("GameOverGreeting"), Text("GameOverPortionCorrect")));
            Assert.Equal(("You must correctly answer at least", "3 of the 5"), (Text("GameOverMessage"), Text("PortionMessage")));
            Assert.False(LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false));
            Assert.Equal(3000, LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_1", 0));
        }

        [Fact]
        public async Task TheChosenInstrumentAndNoteLengthReachTheGameAndReplayPlaysTheNoteAgain()
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Harmonica");
            await OpenLevelAndStart("Level1Button");
            string file = await Hear();
            Assert.Contains(file, new[] { "C5Harmonica.mp3", "G5Harmonica.mp3" });
            var playing = Stopwatch.StartNew();
            // Replay stays disabled while the note plays; the 400 to 1400 ms window brackets the
            // half-second note set in the constructor.
            Assert.False(Enabled("ReplayButton"));
            await Until(() => Enabled("ReplayButton"));
            Assert.InRange(playing.ElapsedMilliseconds, 400, 1400);

            Tap("ReplayButton");
            Assert.Equal(file, await Hear());
        }

        [Fact]
        public async Task LevelTwelveDrawsFromTheInstrumentsWholeRangeWithAllKeysOpen()
        {
            // Level 12 is unlocked through storage so its button can be tapped; every NoteName key
            // must then be open.
            LocalStorage.SetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", true);
            await OpenLevelAndStart("Level12Button");
            foreach (NoteName name in Enum.GetValues(typeof(NoteName)))
            {
                Assert.True(Enabled(name + "Button"));
            }
            // D1 and C8 bound the piano's range, the same ends the random-note test checks; notes
            // are compared by number.
            int low = NoteFunctions.NoteToNumber(new Note { NoteName = NoteName.D, Octave = 1 });
            int high = NoteFunctions.NoteToNumber(new Note { NoteName = NoteName.C, Octave = 8 });
            for (int round = 1; round <= 3; round++)
            {
                Match file = Regex.Match(await Hear(), @"^([A-Za-z]+)(\d+)Piano\.mp3$");
                var note = new Note { NoteName = Enum.Parse<NoteName>(file.Groups[1].Value), Octave = int.Parse(file.Groups[2].Value) };
                Assert.InRange(NoteFunctions.NoteToNumber(note), low, high);
                Tap(note.NoteName + "Button");
                Assert.Equal(round.ToString(), Text("CorrectNumber"));
            }
            // The next note is heard before the test ends, so that nothing plays into another test.
            await Hear();
        }

        [Fact]
        public async Task SettingsTestPlaysTheChosenInstrumentsTestNote()
        {
            LocalStorage.SetValue("selnerel_perfect_pitch_practice_instrument", "Organ");
            Open<SettingsPage>("SettingsButton");
            Tap("TestButton");
            // The test note is C3 on the stored instrument, and TestButton is disabled right after
            // the tap until the app enables it again.
            Assert.Equal("C3Organ.mp3", await Hear());
            Assert.False(Enabled("TestButton"));
            await Until(() => Enabled("TestButton"));
        }
    }
}

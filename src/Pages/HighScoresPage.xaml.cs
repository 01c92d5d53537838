/*
 * Reads twelve stored per-level scores, shows each in its own label, and shows their sum in a
 * total label. All the work happens once in the constructor, after the XAML-defined labels exist,
 * so the page displays the values held in local storage at the moment it is built.
 */
using PerfectPitchPractice.Storage;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HighScoresPage : ContentPage
    {
        public HighScoresPage()
        {
            // This must run before any label is used, because it creates Score1 through Score12
            // and ScoreTotal from the XAML; touching their Text earlier would find them unset.
            InitializeComponent();

            // Each key differs only by its trailing level number, 1 to 12. A level with no stored
            // value reads as the default 0, so it shows "0" and adds nothing to the total.
            int levelOneScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_1", 0);
            Score1.Text = levelOneScore.ToString();

            int levelTwoScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_2", 0);
            Score2.Text = levelTwoScore.ToString();

            int levelThreeScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_3", 0);
            Score3.Text = levelThreeScore.ToString();

            int levelFourScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_4", 0);
            Score4.Text = levelFourScore.ToString();

            int levelFiveScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_5", 0);
            Score5.Text = levelFiveScore.ToString();

            int levelSixScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_6", 0);
            Score6.Text = levelSixScore.ToString();

            int levelSevenScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_7", 0);
            Score7.Text = levelSevenScore.ToString();

            int levelEightScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_8", 0);
            Score8.Text = levelEightScore.ToString();

            int levelNineScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_9", 0);
            Score9.Text = levelNineScore.ToString();

            int levelTenScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_10", 0);
            Score10.Text = levelTenScore.ToString();

            int levelElevenScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_11", 0);
            Score11.Text = levelElevenScore.ToString();

            int levelTwelveScore = LocalStorage.GetValueInt("selnerel_perfect_pitch_practice_level_12", 0);
            Score12.Text = levelTwelveScore.ToString();

            // The total is the plain int sum of the twelve values already read, not a fresh read
            // from storage; for example, levels scored 5 and 3 with the rest unplayed show 8.
            ScoreTotal.Text = (
                levelOneScore +
                levelTwoScore +
                levelThreeScore +
                levelFourScore +
                levelFiveScore +
                levelSixScore +
                levelSevenScore +
                levelEightScore +
                levelNineScore +
                levelTenScore +
                levelElevenScore +
                levelTwelveScore
            ).ToString();
        }
    }
}

/*
 * Shows twelve level buttons, enables each one from a stored unlock flag, and opens a GamePage for
 * the level that is tapped. The constructor wires one handler per button and reads flags for
 * levels 2 to 12. Each handler first calls DisableAllButtons, which turns every button off, waits
 * half a second, then turns them back on from storage. It then pushes a GamePage with the level
 * number and the button for the next level.
 */
using System;
using System.Threading.Tasks;
using PerfectPitchPractice.Storage;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelSelectPage : ContentPage
    {
        public LevelSelectPage()
        {
            InitializeComponent();
            // Keeps the page content out of the notch and home-indicator areas on iOS; other
            // platforms ignore this call.
            On<iOS>().SetUseSafeArea(true);

            // Each button has its own handler, so adding a level means adding a button, a handler,
            // a subscription here and a storage read below and in DisableAllButtons.
            Level1Button.Clicked += Level1Button_Clicked;
            Level2Button.Clicked += Level2Button_Clicked;
            Level3Button.Clicked += Level3Button_Clicked;
            Level4Button.Clicked += Level4Button_Clicked;
            Level5Button.Clicked += Level5Button_Clicked;
            Level6Button.Clicked += Level6Button_Clicked;
            Level7Button.Clicked += Level7Button_Clicked;
            Level8Button.Clicked += Level8Button_Clicked;
            Level9Button.Clicked += Level9Button_Clicked;
            Level10Button.Clicked += Level10Button_Clicked;
            Level11Button.Clicked += Level11Button_Clicked;
            Level12Button.Clicked += Level12Button_Clicked;

            // Level 1 is not read from storage here and keeps whatever state the XAML gives it. A
            // missing key counts as locked because the default is false.
            Level2Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false);
            Level3Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", false);
            Level4Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_4_unlocked", false);
            Level5Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_5_unlocked", false);
            Level6Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_6_unlocked", false);
            Level7Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_7_unlocked", false);
            Level8Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_8_unlocked", false);
            Level9Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_9_unlocked", false);
            Level10Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_10_unlocked", false);
            Level11Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_11_unlocked", false);
            Level12Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", false);
        }

        /// <summary>
        /// Closes a short window against repeated taps, then restores the buttons from storage
        /// instead of from their earlier state.
        /// </summary>
        async Task DisableAllButtons()
        {
            // The handlers call this without awaiting it. An async method runs synchronously up to
            // its first pending await, so all twelve buttons are already disabled when the handler
            // goes on to PushAsync.
            Level1Button.IsEnabled = false;
            Level2Button.IsEnabled = false;
            Level3Button.IsEnabled = false;
            Level4Button.IsEnabled = false;
            Level5Button.IsEnabled = false;
            Level6Button.IsEnabled = false;
            Level7Button.IsEnabled = false;
            Level8Button.IsEnabled = false;
            Level9Button.IsEnabled = false;
            Level10Button.IsEnabled = false;
            Level11Button.IsEnabled = false;
            Level12Button.IsEnabled = false;

            // A second tap within these 500 milliseconds lands on a disabled button and cannot
            // push a second GamePage.
            await Task.Delay(500);

            // Level 1 has no unlock flag and is always switched back on.
            Level1Button.IsEnabled = true;
            // The flags are read again rather than cached, so an unlock written after the
            // constructor ran shows up once the delay ends.
            Level2Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_2_unlocked", false);
            Level3Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_3_unlocked", false);
            Level4Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_4_unlocked", false);
            Level5Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_5_unlocked", false);
            Level6Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_6_unlocked", false);
            Level7Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_7_unlocked", false);
            Level8Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_8_unlocked", false);
            Level9Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_9_unlocked", false);
            Level10Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_10_unlocked", false);
            Level11Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_11_unlocked", false);
            Level12Button.IsEnabled = LocalStorage.GetValueBool("selnerel_perfect_pitch_practice_level_12_unlocked", false);
        }

        /// <summary>
        /// Every handler follows the same pattern: level N opens GamePage(N, button of level N+1).
        /// </summary>
        private void Level1Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            // For example, tapping level 1 builds GamePage(1, Level2Button). The GamePage receives
            // the live button object of the following level, not its stored flag.
            Navigation.PushAsync(new GamePage(1, Level2Button));
        }

        private void Level2Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            // Level 2 hands over Level3Button, keeping the offset of one.
            Navigation.PushAsync(new GamePage(2, Level3Button));
        }

        private void Level3Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(3, Level4Button));
        }

        private void Level4Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(4, Level5Button));
        }

        private void Level5Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(5, Level6Button));
        }

        private void Level6Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(6, Level7Button));
        }

        private void Level7Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(7, Level8Button));
        }

        private void Level8Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(8, Level9Button));
        }

        private void Level9Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(9, Level10Button));
        }

        private void Level10Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            // Level 10 hands over Level11Button.
            Navigation.PushAsync(new GamePage(10, Level11Button));
        }

        private void Level11Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            Navigation.PushAsync(new GamePage(11, Level12Button));
        }

        private void Level12Button_Clicked(object sender, EventArgs e)
        {
            DisableAllButtons();
            // Level 12 is the last level, so there is no next button and null is passed.
            Navigation.PushAsync(new GamePage(12, null));
        }
    }
}

/*
 * Home screen whose buttons each push a newly built page onto the navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            // Must run before the handlers below, since it creates the named buttons from the
            // XAML; otherwise those fields would still be null.
            InitializeComponent();

            // Each tap constructs a fresh page, so no page state carries over between visits.
            StartButton.Clicked += (s, e) => Navigation.PushAsync(new LevelSelectPage());
            SelectInstrumentButton.Clicked += (s, e) => Navigation.PushAsync(new SelectInstrumentPage());
            RelativePitchButton.Clicked += (s, e) => Navigation.PushAsync(new RelativePitchInfoPage());
			SettingsButton.Clicked += (s, e) => Navigation.PushAsync(new SettingsPage());
			HighScoresButton.Clicked += (s, e) => Navigation.PushAsync(new HighScoresPage());
        }
    }
}

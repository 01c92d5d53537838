/*
 * Builds the app from its XAML and opens MainPage as the root of a navigation stack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            MainPage = new NavigationPage(new Pages.MainPage());
        }
    }
}

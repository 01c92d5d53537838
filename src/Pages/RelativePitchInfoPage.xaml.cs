/*
 * A page whose code-behind only loads the content defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PerfectPitchPractice.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelativePitchInfoPage : ContentPage
    {
        public RelativePitchInfoPage()
        {
            InitializeComponent();
        }
    }
}

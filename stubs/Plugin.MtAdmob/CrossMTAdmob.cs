// Stand-in for the Plugin.MtAdmob ad service, which is not rebuilt here: the banner view is a
// plain empty View and the interstitial shows nothing.
using Xamarin.Forms;

namespace MarcTron.Plugin
{
    public class CrossMTAdmob
    {
        public static CrossMTAdmob Current { get; } = new CrossMTAdmob();

        public void ShowInterstitial()
        {
        }
    }
}

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
    }
}

// Stand-in for the phone platform's Forms.Init, which a platform head calls before it loads the
// app. It draws nothing and is no renderer: it gives Xamarin.Forms the platform services and the
// system resources that it asks for, so that the app's pages and their logic run. Calls for the
// main thread run at once on the calling thread, timers tick on the caller's synchronization
// context, and everything else answers with a plain default.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init()
        {
            var platform = new PlatformServices();
            Device.PlatformServices = platform;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(platform);
        }

        class PlatformServices : IPlatformServices, ISystemResourcesProvider
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => "Console";

            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            public void BeginInvokeOnMainThread(Action action) => action();

            public async void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                do
                {
                    await Task.Delay(interval);
                }
                while (callback());
            }

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public IResourceDictionary GetSystemResources() => new ResourceDictionary();

            public Ticker CreateTicker() => null;

            public string GetHash(string input) => null;

            public string GetMD5Hash(string input) => null;

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 0;

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);

            public IIsolatedStorageFile GetUserStoreForApplication() => null;

            public void OpenUriAction(Uri uri)
            {
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}

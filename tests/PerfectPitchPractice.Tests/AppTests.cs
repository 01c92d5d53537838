using System;
using System.IO;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PerfectPitchPractice.Tests
{
    /// <summary>
    /// Each test starts on an empty settings store, then starts App as the program does and reaches
    /// its page by tapping.
    /// </summary>
    public abstract class AppTests
    {
        protected NavigationPage navigation;

        protected AppTests()
        {
            // Deleting the file empties the store, so every test starts from defaults; tests run
            // one at a time because they share this file.
            File.Delete(Path.Combine(AppContext.BaseDirectory, "Plugin.Settings.xml"));
            Forms.Init();
        }

        protected Page CurrentPage => navigation.CurrentPage;

        protected void Start()
        {
            navigation = (NavigationPage)new App().MainPage;
        }

        protected T Open<T>(string menuButton) where T : Page
        {
            Start();
            Tap(menuButton);
            return Assert.IsType<T>(CurrentPage);
        }

        protected void Tap(string name, Element owner = null)
        {
            Button button = (owner ?? CurrentPage).FindByName<Button>(name);
            // A disabled button fails the test here rather than being clicked.
            Assert.True(button.IsEnabled, name + " is disabled");
            button.SendClicked();
        }

        protected string Text(string name) => CurrentPage.FindByName<Label>(name).Text;

        protected Button Button(string name) => CurrentPage.FindByName<Button>(name);

        protected bool Enabled(string name) => Button(name).IsEnabled;
    }
}

// The phone's stand-in: starts the app on the platform stand-in and does the host's part. It shows
// the current page as text and taps the button whose x:Name is typed, one line at a time; "back"
// goes back a page and an empty line shows the page again. All of the app's code runs on one
// thread, as it does on a phone's main thread.
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PerfectPitchPractice.Example
{
    class Program
    {
        static App app;

        static void Main()
        {
            // Setting MainThread as the context before anything awaits makes each continuation in
            // Run post back to the queue and run on this thread; Complete, called once Run's task
            // has finished, lets mainThread.Run return.
            var mainThread = new MainThread();
            SynchronizationContext.SetSynchronizationContext(mainThread);
            mainThread.Post(async _ =>
            {
                await Run();
                mainThread.Complete();
            }, null);
            // Runs queued callbacks in order on this thread until the queue is completed and
            // empty.
            mainThread.Run();
        }

        static async Task Run()
        {
            Forms.Init();
            app = new App();
            Show();
            string line;
            // ReadLine runs on a pool thread so the main thread stays free for timer ticks and
            // other posted work while waiting; a null line at end of input ends the loop, and with
            // it the program.
            while ((line = await Task.Run(Console.ReadLine)) != null)
            {
                line = line.Trim();
                if (line == "back")
                {
                    await app.MainPage.Navigation.PopAsync();
                }
                else if (line != "")
                {
                    await Tap(line);
                }
                Show();
            }
        }

        static Page CurrentPage => app.MainPage.Navigation.NavigationStack.Last();

        static async Task Tap(string name)
        {
            // Finds the first Button whose x:Name is the typed text; a label with that name is
            // skipped.
            Button button = Names(CurrentPage).Where(n => n.Value == name).Select(n => n.Key).OfType<Button>().FirstOrDefault();
            if (button == null)
            {
                Console.WriteLine("There is no button " + name + " on this page.");
                return;
            }
            bool Tappable() => button.IsEnabled && Shown(button);
            // Polls every 100 ms, up to 100 times or about ten seconds, until the button is
            // enabled and visible up its parent chain; each Delay resumes on the main thread,
            // letting the app's timers run between checks.
            for (int waited = 0; waited < 100 && !Tappable(); waited++)
            {
                await Task.Delay(100);
            }
            if (Tappable())
            {
                button.SendClicked();
            }
            else
            {
                Console.WriteLine(name + " can't be tapped.");
            }
        }

        // Each label and button on a line of its own, but those side by side in a row of a
        // horizontal StackLayout or a Grid share one.
        static void Show()
        {
            Page page = CurrentPage;
            Dictionary<Element, string> names = Names(page);
            Console.WriteLine();
            Console.Write("== " + page.Title + " ==");
            object lastRow = null;
            // Labels with text and all buttons, in logical-tree order, each only if it and all its
            // visual ancestors are visible.
            foreach (Element element in Descendants(page).Where(e => e is Label label ? !string.IsNullOrEmpty(label.Text) : e is Button).Where(e => Shown((VisualElement)e)))
            {
                string text;
                if (element is Label label)
                {
                    text = label.Text;
                }
                else
                {
                    var button = (Button)element;
                    // A button with no x:Name leaves name null, which prints as "[]".
                    names.TryGetValue(button, out string name);
                    text = "[" + name + "] " + button.Text + (button.IsEnabled ? "" : " (disabled)");
                    if (button.BackgroundColor == Color.Green)
                    {
                        text += " (green)";
                    }
                    else if (button.BackgroundColor == Color.Red)
                    {
                        text += " (red)";
                    }
                    else if (button.BackgroundColor.Equals(app.Resources["AccentColor"]))
                    {
                        text += " (highlighted)";
                    }
                }
                // The row key decides line breaks: children of a horizontal StackLayout share the
                // stack as key, and a Grid gives a (grid, row) tuple compared by both parts, so
                // two buttons in row 1 of one grid print side by side.
                object row = element;
                if (element.Parent is StackLayout stack && stack.Orientation == StackOrientation.Horizontal)
                {
                    row = stack;
                }
                else if (element.Parent is Grid grid)
                {
                    row = (grid, Grid.GetRow(element));
                }
                // The first element never equals the null start value, so it opens a new line,
                // which also ends the title line.
                Console.Write((row.Equals(lastRow) ? "  " : "\n  ") + text);
                lastRow = row;
            }
            Console.WriteLine();
        }

        static bool Shown(VisualElement element)
        {
            // Climbs while the parent is a VisualElement and stops at the first parent that is not
            // one.
            return element.IsVisible && (!(element.Parent is VisualElement parent) || Shown(parent));
        }

        static IEnumerable<Element> Descendants(Element element)
        {
            foreach (Element child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (Element descendant in Descendants(child))
                {
                    yield return descendant;
                }
            }
        }

        // The x:Name of each named element, from the fields that XAML generates in the page and
        // in the app's own controls on it.
        static Dictionary<Element, string> Names(Page page)
        {
            var names = new Dictionary<Element, string>();
            // Only the page and its descendants whose types come from the app's assembly are
            // searched, so the app's own controls give names while built-in controls do not; if
            // two owners name one element, the later field wins.
            foreach (Element owner in Descendants(page).Prepend(page).Where(e => e.GetType().Assembly == typeof(App).Assembly))
            {
                foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                {
                    if (field.IsDefined(typeof(GeneratedCodeAttribute)) && field.GetValue(owner) is Element named)
                    {
                        names[named] = field.Name;
                    }
                }
            }
            return names;
        }

        class MainThread : SynchronizationContext
        {
            /// <summary>
            /// Post can be called from any thread, such as one finishing a Task.Delay, while Run
            /// blocks waiting for work.
            /// </summary>
            readonly BlockingCollection<(SendOrPostCallback, object)> work = new BlockingCollection<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback callback, object state) => work.Add((callback, state));

            public void Run()
            {
                foreach ((SendOrPostCallback callback, object state) in work.GetConsumingEnumerable())
                {
                    callback(state);
                }
            }

            public void Complete() => work.CompleteAdding();
        }
    }
}

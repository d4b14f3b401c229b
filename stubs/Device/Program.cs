// Stands in for the device's screen and touch input: a text console instead. It loads the app, points the Android
// stand-in (stubs/Android, AndroidHost) at the app's resources, starts its MainLauncher activity and then, after each
// command, shows the current screen as text (the activity, its visible views, showing dialogs, new toasts) and reads
// the next command from stdin. Run it with the server replacement started:
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
//   CALLENEX_SERVER=http://127.0.0.1:5080/ dotnet run --project stubs/Device [-- <appDir> [<filesDir>]]
// <appDir> is 002_CALLENEXDroid (found above the program when not given); <filesDir> keeps the app's files between
// runs (a fresh folder under the temp folder when not given). Commands: see Help below; end of input quits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Stopwatch = System.Diagnostics.Stopwatch;
using Android.App;
using Android.Content;
using Android.Host;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CALLENEX.Droid;
using CALLENEX.Droid.Activities;

namespace CALLENEX.Device
{
    internal static class Program
    {
        private const string Help = "commands (a name:N picks the Nth match): tap <id-name|text> | item <list-id> <position> | type <id-name> <text> | enter <id-name> | back | up | button positive|negative|neutral | link <url> | wait [seconds] | quit";
        private const int CommandTimeoutMs = 5000;
        private const int StartTimeoutMs = 20000;
        private const int QuietMs = 1000;
        private static readonly Dictionary<int, string> idNames = new Dictionary<int, string>();
        private static int toastsShown, intentsShown;

        private static int Main(string[] args)
        {
            var appDir = args.Length > 0 ? args[0] : FindAppDir();
            if (appDir == null || !Directory.Exists(Path.Combine(appDir, "Resources")))
            {
                Console.Error.WriteLine("The app's folder (002_CALLENEXDroid) was not found; give it as the first argument.");
                return 2;
            }
            foreach (var f in typeof(Resource.Id).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                idNames.TryAdd((int)f.GetValue(null), f.Name);
            AndroidHost.Reset();
            AndroidHost.UseApp(typeof(Resource), Path.GetFullPath(appDir));
            if (args.Length > 1) AndroidHost.FilesDir = Path.GetFullPath(args[1]);
            AndroidHost.UnhandledException = Print;
            // A background task's fault is silent on a device; here it is printed once the task is collected.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (o, e) => Print(e.Exception, "background task: ");
            Console.WriteLine("server: " + (Environment.GetEnvironmentVariable("CALLENEX_SERVER") ?? "(CALLENEX_SERVER not set)") + "; files: " + AndroidHost.FilesDir);
            Console.WriteLine(Help);
            Act(() => AndroidHost.StartMainLauncher(typeof(MainActivity).Assembly), StartTimeoutMs);
            string line;
            while (AndroidHost.CurrentActivity != null && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                var space = line.IndexOf(' ');
                var verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
                var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
                if (verb == "quit" || verb == "exit") break;
                Action action = Command(verb, rest);
                if (action == null) Console.WriteLine(Help);
                else Act(action, CommandTimeoutMs);
            }
            if (AndroidHost.CurrentActivity == null) Console.WriteLine("(the app has closed)");
            return 0;
        }

        /// <summary>The action a command stands for, or null for an unknown command.</summary>
        private static Action Command(string verb, string rest)
        {
            switch (verb)
            {
                case "tap": return () => Tap(rest);
                case "item": return () => Item(rest);
                case "type": return () => Type(rest);
                case "enter": return () => Enter(rest);
                case "back": return AndroidHost.Back;
                case "up": return () => { if (!AndroidHost.SelectOptionsItem(Android.Resource.Id.Home)) Console.WriteLine("(up is not handled here)"); };
                case "button": return () => DialogButton(rest);
                case "link": return () => Link(rest);
                case "wait": return () => AndroidHost.RunUntil(() => false, int.TryParse(rest, out var s) ? s * 1000 : CommandTimeoutMs);
                default: return null;
            }
        }

        /// <summary>Runs a command, pumps the main thread until idle, and shows the screen. Errors are printed, not fatal.</summary>
        private static void Act(Action action, int timeoutMs)
        {
            try { action(); } catch (Exception e) { Print(e); }
            try
            {
                if (!Settle(timeoutMs)) Console.WriteLine("(still busy after " + timeoutMs / 1000 + " s; 'wait <seconds>' pumps longer)");
            }
            catch (Exception e) { Print(e); }
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Show();
        }

        /// <summary>
        /// Pumps until idle and then until no work has come back from background tasks (Task.Run, timers) for
        /// QuietMs, as a screen would show it once it has stopped changing. Returns false when the timeout passes first.
        /// </summary>
        private static bool Settle(int timeoutMs)
        {
            var clock = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            if (!AndroidHost.RunUntilIdle(timeoutMs)) return false;
            while (quiet.ElapsedMilliseconds < QuietMs)
            {
                if (clock.ElapsedMilliseconds > timeoutMs) return false;
                Thread.Sleep(20);
                if (AndroidHost.Pump() == 0) continue;
                quiet.Restart();
                if (!AndroidHost.RunUntilIdle((int)Math.Max(1, timeoutMs - clock.ElapsedMilliseconds))) return false;
            }
            return true;
        }

        private static void Print(Exception e) => Print(e, "");

        /// <summary>A command that cannot be done on this screen (printed without a stack).</summary>
        private sealed class Usage : Exception
        {
            public Usage(string message) : base(message) { }
        }

        private static void Print(Exception e, string where)
        {
            if (e is Usage) { Console.WriteLine("? " + e.Message); return; }
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("! " + where + e.GetType().Name + ": " + e.Message);
            foreach (var frame in (e.StackTrace ?? "").Split('\n').Take(4)) Console.WriteLine("!   " + frame.Trim());
        }

        // ---- the screen ----

        /// <summary>Showcase overlays over the current activity's views.</summary>
        private static List<SmartDevelop.Ir.Eram.ShowCaseViewLib.GuideView> Guides =>
            AndroidHost.Guides.Where(g => g.TargetView == null || g.TargetView.Context == AndroidHost.CurrentActivity).ToList();

        private static IEnumerable<Dialog> Dialogs =>
            AndroidHost.ShowingDialogs.Where(d => !(d.Context is Activity a) || a == AndroidHost.CurrentActivity).ToList();

        private static void Show()
        {
            var activity = AndroidHost.CurrentActivity;
            Console.WriteLine("== " + (activity == null ? "(no activity)" : activity.GetType().Name + (string.IsNullOrEmpty(activity.Title) ? "" : " \"" + activity.Title + "\"")) + " ==");
            if (activity != null) WriteTree(Roots(activity.ContentView));
            foreach (var dialog in Dialogs)
            {
                Console.WriteLine("-- dialog" + (string.IsNullOrEmpty(dialog.TitleText) ? "" : " " + Quote(dialog.TitleText)) + " --");
                if (dialog is AlertDialog alert && !string.IsNullOrEmpty(alert.Message)) Console.WriteLine("  " + Quote(alert.Message));
                WriteTree(Roots(dialog.ContentView), 1);
                var buttons = Buttons(dialog).Select(b => "[" + ((DialogButtonType)b.Id).ToString().ToLowerInvariant() + "] " + Quote(b.Text));
                if (buttons.Any()) Console.WriteLine("  " + string.Join("  ", buttons));
            }
            foreach (var guide in Guides) Console.WriteLine("guide: " + Quote(guide.ContentText) + " (a tap dismisses it)");
            List<string> toasts;
            lock (AndroidHost.Toasts) toasts = AndroidHost.Toasts.Skip(toastsShown).ToList();
            toastsShown += toasts.Count;
            foreach (var toast in toasts) Console.WriteLine("toast: " + Quote(toast));
            foreach (var intent in AndroidHost.ExternalIntents.Skip(intentsShown).ToList())
                Console.WriteLine("opened outside the app: " + intent.Action + " " + intent.DataString);
            intentsShown = AndroidHost.ExternalIntents.Count;
        }

        private static IEnumerable<(View View, int Depth, string Prefix)> Roots(ViewGroup content, int depth = 0) =>
            Enumerable.Range(0, content.ChildCount).SelectMany(i => Walk(content.GetChildAt(i), depth, ""));

        private static void WriteTree(IEnumerable<(View View, int Depth, string Prefix)> views, int indent = 0)
        {
            foreach (var (view, depth, prefix) in views)
            {
                Console.WriteLine(new string(' ', 2 * (depth + indent)) + prefix + Describe(view));
                // An edit box's drop-down shows under it; 'item <id> N' picks its Nth entry.
                if (view is AutoCompleteTextView box)
                    foreach (var (position, i) in box.DropDownPositions.Select((p, i) => (p, i)))
                        Console.WriteLine(new string(' ', 2 * (depth + indent + 1)) + "drop-down [" + i + "] " + Quote(box.Adapter.GetItem(position)?.ToString()));
            }
        }

        /// <summary>The visible views under a view, in order: a pager shows its current page, a closed drawer its content only.</summary>
        private static IEnumerable<(View View, int Depth, string Prefix)> Walk(View view, int depth, string prefix)
        {
            if (view == null || view.Visibility != ViewStates.Visible) yield break;
            yield return (view, depth, prefix);
            if (!(view is ViewGroup group)) yield break;
            var children = Enumerable.Range(0, group.ChildCount).Select(i => (View: group.GetChildAt(i), Prefix: ""));
            if (view is ViewPager pager) children = new[] { (pager.CurrentView, "") };
            else if (view is DrawerLayout drawer && !drawer.IsOpen) children = children.Take(1);
            else if (view is AdapterView || view is RecyclerView) children = children.Select((c, i) => (c.View, "[" + i + "] "));
            foreach (var (child, childPrefix) in children.ToList())
                foreach (var item in Walk(child, depth + 1, childPrefix)) yield return item;
        }

        private static string Describe(View view)
        {
            var text = view.GetType().Name;
            if (idNames.TryGetValue(view.Id, out var name)) text += " #" + name;
            if (view is CompoundButton check) text += check.Checked ? " [x]" : " [ ]";
            if (view is TextView t) text += " " + Quote(t.Text) + (t.Text.Length == 0 && !string.IsNullOrEmpty(t.Hint) ? " (hint " + Quote(t.Hint) + ")" : "");
            if (view is Android.Widget.SearchView search) text += " " + Quote(search.Query);
            if (view is Android.Webkit.WebView web) text += " <" + web.Url + ">";
            if (view is AdapterView || view is RecyclerView) text += " (" + ((ViewGroup)view).ChildCount + " items)";
            if (view is ViewPager pager && pager.Adapter != null) text += " (page " + (pager.CurrentItem + 1) + " of " + pager.Adapter.Count + ")";
            if (view is DrawerLayout drawer) text += drawer.IsOpen ? " (drawer open)" : " (drawer closed)";
            if (!view.Enabled) text += " (disabled)";
            return text;
        }

        private static string Quote(string s)
        {
            s = (s ?? "").Replace("\r", "").Replace("\n", "\\n");
            return "\"" + (s.Length > 100 ? s.Substring(0, 100) + "..." : s) + "\"";
        }

        private static IEnumerable<Button> Buttons(Dialog dialog) =>
            dialog is AlertDialog alert
                ? new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral }
                    .Select(w => alert.GetButton((int)w)).Where(b => b != null && b.Visibility == ViewStates.Visible)
                : Enumerable.Empty<Button>();

        // ---- touch and keys ----

        /// <summary>What a tap can reach: the top dialog (its views and buttons) when one shows, else the activity's views.</summary>
        private static List<View> Reachable()
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog != null) return Roots(dialog.ContentView).Select(v => v.View).Concat(Buttons(dialog)).ToList();
            var activity = AndroidHost.CurrentActivity;
            return activity == null ? new List<View>() : Roots(activity.ContentView).Select(v => v.View).ToList();
        }

        /// <summary>
        /// The first reachable view whose id name is the given one, else whose text is, else whose text holds it;
        /// "name:N" picks the Nth such view (a row's button or list in a list of rows).
        /// </summary>
        private static View Find(string what)
        {
            var colon = what.LastIndexOf(':');
            var nth = colon > 0 && int.TryParse(what.Substring(colon + 1), out var n) && n > 0 ? n : 1;
            if (nth > 1 || what.EndsWith(":1", StringComparison.Ordinal)) what = what.Substring(0, colon);
            var views = Reachable();
            bool Text(View v, Func<string, bool> test) => v is TextView t && test(t.Text.Trim());
            var found = new[]
            {
                views.Where(v => idNames.TryGetValue(v.Id, out var name) && string.Equals(name, what, StringComparison.OrdinalIgnoreCase)),
                views.Where(v => Text(v, s => string.Equals(s, what, StringComparison.OrdinalIgnoreCase))),
                views.Where(v => Text(v, s => what.Length > 0 && s.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0))
            }.Select(matches => matches.ToList()).FirstOrDefault(matches => matches.Count > 0);
            return found?.ElementAtOrDefault(nth - 1) ?? throw new Usage("no visible view '" + what + "'" + (nth > 1 ? " (" + nth + "th)" : ""));
        }

        /// <summary>
        /// A tap: the view or the nearest ancestor that handles it; a row of a list raises the list's ItemClick. A disabled
        /// view on the way takes the touch and does nothing, as on a touch screen.
        /// </summary>
        private static void Tap(string what)
        {
            if (DismissGuide()) return;
            for (var view = Find(what); view != null; view = view.Parent as View)
            {
                Enabled(view, what);
                if (view.PerformClick()) return;
                if (view.Parent is AdapterView list && list.PerformItemClick(list.IndexOfChild(view))) return;
            }
            Console.WriteLine("(nothing handles a tap on '" + what + "')");
        }

        /// <summary>A disabled view refuses a touch (PerformClick alone would not): the command is refused and says so.</summary>
        private static View Enabled(View view, string what) =>
            view.Enabled ? view : throw new Usage("'" + what + "' is disabled; a tap on it does nothing");

        /// <summary>A showcase overlay takes the touch: it goes away, and the view under it is not tapped.</summary>
        private static bool DismissGuide()
        {
            var guide = Guides.LastOrDefault();
            guide?.Dismiss();
            return guide != null;
        }

        /// <summary>item &lt;list-id&gt; &lt;position&gt;: taps a list's or a recycler's item or an edit box's drop-down entry, or turns a pager to the page.</summary>
        private static void Item(string rest)
        {
            if (DismissGuide()) return;
            var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2 || !int.TryParse(parts[1], out var position)) throw new Usage("item <list-id> <position>");
            var view = Enabled(Find(parts[0]), parts[0]);
            var handled = view switch
            {
                AdapterView list when list.GetChildAt(position - list.FirstVisiblePosition) != null => list.PerformItemClick(position),
                ViewPager pager => Run(() => pager.CurrentItem = position),
                AutoCompleteTextView box when position >= 0 && position < box.DropDownPositions.Count => Run(() => box.PerformCompletion(box.DropDownPositions[position])),
                ViewGroup group when group.GetChildAt(position) is View child => Enabled(child, parts[0] + " " + position).PerformClick(),
                _ => throw new Usage("'" + parts[0] + "' has no item " + position)
            };
            if (!handled) Console.WriteLine("(nothing handles a tap on item " + position + ")");
        }

        /// <summary>link &lt;url&gt;: a tapped link, as a device hands it on: the launcher starts with an ACTION_VIEW intent for the URL.</summary>
        private static void Link(string url)
        {
            if (url.Length == 0) throw new Usage("link <url>");
            AndroidHost.StartMainLauncher(typeof(MainActivity).Assembly, new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        private static bool Run(Action action)
        {
            AndroidHost.RunOnMain(action);
            return true;
        }

        /// <summary>type &lt;id-name&gt; &lt;text&gt;: the text field's text becomes the given text.</summary>
        private static void Type(string rest)
        {
            var space = rest.IndexOf(' ');
            var view = Find(space < 0 ? rest : rest.Substring(0, space));
            var text = space < 0 ? "" : rest.Substring(space + 1);
            if (view is Android.Widget.SearchView search) Run(() => search.SetQuery(text, false));
            else if (view is EditText edit) Run(() => edit.Text = text);
            else throw new Usage("'" + rest + "' is not a text field");
        }

        /// <summary>enter &lt;id-name&gt;: the keyboard's action key (Done) on a text field, or submits a search view's query.</summary>
        private static void Enter(string what)
        {
            var view = Find(what);
            if (view is Android.Widget.SearchView search) search.SetQuery(search.Query, true);
            else if (view is TextView field) field.OnEditorAction(ImeAction.Done);
            else throw new Usage("'" + what + "' is not a text field");
        }

        private static void DialogButton(string which)
        {
            if (!Enum.TryParse<DialogButtonType>(which, true, out var type)) throw new Usage("button positive|negative|neutral");
            var dialog = Dialogs.LastOrDefault() ?? throw new Usage("no dialog is showing");
            var button = Buttons(dialog).FirstOrDefault(b => b.Id == (int)type) ?? throw new Usage("the dialog has no " + which + " button");
            Enabled(button, which);
            button.PerformClick();
        }

        /// <summary>002_CALLENEXDroid beside CALLENEX.sln, above the program's folder or the current folder.</summary>
        private static string FindAppDir()
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "CALLENEX.sln"))) return Path.Combine(dir.FullName, "002_CALLENEXDroid");
            return null;
        }
    }
}

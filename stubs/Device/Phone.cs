// Stand-in for the phone and its Xamarin.Forms platform, which can't run here (no renderer, no pixels).
// It starts the app as a platform head would, runs its main thread, shows the top page or dialog as
// text and takes taps and typing: a number taps that item, "N text" types into it, "back" goes back.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZalvaTra.UI;

namespace DeviceStandIn;

public class Phone : SynchronizationContext, IPlatformServices, ISystemResourcesProvider
{
    private static readonly double[] NamedSizes = { 14, 10, 12, 16, 20, 14, 24, 20, 16, 12 };

    private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
    private readonly Thread mainThread = Thread.CurrentThread;
    private readonly List<Action<string>> targets = new List<Action<string>>();
    private readonly StringBuilder screen = new StringBuilder();
    private int running;
    private object dialog;
    private Page shown;

    public Phone()
    {
        Device.PlatformServices = this;
        DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
        MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => dialog = alert);
        MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => dialog = sheet);
        new App().MainPage.IsPlatformEnabled = true;
        Input("");
    }

    public static void Main()
    {
        var phone = new Phone();
        for (var line = ""; line != null; line = Console.ReadLine())
        {
            phone.Input(line);
            Console.Write(phone.Screen());
        }
    }

    private static Page TopPage => Shell.Current.CurrentPage;

    /// <summary>A number taps the item of the last screen, "N text" types into it, "back" goes back.</summary>
    public void Input(string line)
    {
        SetSynchronizationContext(this);
        var words = line.Trim().Split(new[] { ' ' }, 2);
        if (words[0] == "back" && dialog == null && Shell.Current.Navigation.NavigationStack.Count > 1)
            Shell.Current.Navigation.PopAsync();
        else if (int.TryParse(words[0], out var number) && number > 0 && number <= targets.Count)
            targets[number - 1](words.Length > 1 ? words[1] : "");
        Settle();
    }

    /// <summary>The dialog waiting for an answer, else the top page, as text; items are numbered.</summary>
    public string Screen()
    {
        screen.Clear();
        targets.Clear();
        if (dialog is AlertArguments alert)
        {
            screen.AppendLine($"{alert.Title}: {alert.Message}");
            if (alert.Accept != null)
                Item(alert.Accept, () => alert.SetResult(true));
            Item(alert.Cancel, () => alert.SetResult(false));
        }
        else if (dialog is ActionSheetArguments sheet)
        {
            screen.AppendLine(sheet.Title);
            foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(button => button != null))
                Item(button, () => sheet.SetResult(button));
        }
        else
        {
            var page = TopPage;
            screen.AppendLine($"== {page.Title}");
            foreach (var item in page.ToolbarItems)
                Item(page.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(field => field.GetValue(page) == item)?.Name ?? item.Text,
                    ((IMenuItemController)item).Activate);
            if (Shell.GetSearchHandler(page) is { } search)
                Item($"search: {search.Query}", text => search.Query = text);
            if (page is TabbedPage tabbedPage)
            {
                foreach (var tab in tabbedPage.Children)
                    Item((tab == tabbedPage.CurrentPage ? "tab* " : "tab ") + tab.Title, () => tabbedPage.CurrentPage = tab);
                page = tabbedPage.CurrentPage;
            }
            Draw(page, "", true);
            if (Shell.Current.Navigation.NavigationStack.Count == 1)
                foreach (var section in Shell.Current.CurrentItem.Items)
                    Item((section == Shell.Current.CurrentItem.CurrentItem ? "tab* " : "tab ") + section.Title, () => Shell.Current.CurrentItem.CurrentItem = section);
        }
        return screen.ToString();
    }

    private void Item(string text, Action tap) => Item(text, _ => { dialog = null; tap(); });

    private void Item(string text, Action<string> input)
    {
        targets.Add(input);
        screen.AppendLine($"[{targets.Count}] {text}");
    }

    private void Draw(Element element, string indent, bool labels)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            return;
        switch (element)
        {
            case Label label when labels && !string.IsNullOrEmpty(label.Text):
                screen.AppendLine(indent + label.Text);
                break;
            case Entry entry:
                Item($"{indent}{entry.Placeholder}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}",
                    text => entry.Text = entry.UpdateFormsText(text, entry.TextTransform));
                break;
            case Button button when button.IsEnabled:
                Item(indent + button.Text, ((IButtonController)button).SendClicked);
                break;
            case Button button:
                screen.AppendLine($"{indent}{button.Text} (disabled)");
                break;
            case CheckBox checkBox:
                Item(indent + (checkBox.IsChecked ? "[x]" : "[ ]"), () => checkBox.IsChecked = !checkBox.IsChecked);
                break;
            case BoxView _ when labels:
                screen.AppendLine(indent + "────");
                break;
            case ActivityIndicator spinner when spinner.IsRunning:
                screen.AppendLine(indent + "(busy)");
                break;
            case Image image when TouchEffect.GetCommand(image) is { } command:
                Item($"{indent}icon {char.ConvertToUtf32(((FontImageSource)image.Source).Glyph, 0):X}", () => command.Execute(null));
                break;
            case ListView list:
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                for (var i = 0; i < cells.Count; i++)
                {
                    var (index, cell) = (i, cells[i]);
                    Item(indent + string.Join(" | ", Texts(cell)), () => list.NotifyRowTapped(index, cell));
                    Draw(cell, indent + "    ", false);
                }
                break;
            default:
                if (element is View view && view.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer tap)
                {
                    Item(indent + string.Join(" | ", Texts(view)), () => tap.SendTapped(view));
                    labels = false;
                }
                foreach (var child in ((IElementController)element).LogicalChildren)
                    Draw(child, indent, labels);
                break;
        }
    }

    private static IEnumerable<string> Texts(Element element) =>
        element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<string>()
        : element is Label label ? new[] { label.Text }.Where(text => !string.IsNullOrEmpty(text))
        : element is BoxView ? new[] { "█" }
        : ((IElementController)element).LogicalChildren.SelectMany(Texts);

    /// <summary>Runs the main thread until the app waits for nothing but the user, then shows the top page.</summary>
    private void Settle()
    {
        while (true)
        {
            if (queue.TryTake(out var action, running > 0 && dialog == null ? 50 : 0))
                action();
            else if (TopPage != shown)
            {
                (shown as IPageController)?.SendDisappearing();
                shown = TopPage;
                ((IPageController)shown).SendAppearing();
            }
            else if (running == 0 || dialog != null)
                return;
        }
    }

    public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

    public override void OperationStarted() => running++;

    public override void OperationCompleted() => running--;

    public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

    public string RuntimePlatform => "Phone";

    /// <summary>
    /// Always Light, unlike a real Xamarin.Forms platform, which reports the phone's setting, so
    /// the system theme shows light here.
    /// </summary>
    public OSAppTheme RequestedTheme => OSAppTheme.Light;

    public void BeginInvokeOnMainThread(Action action) => queue.Add(action);

    /// <summary>
    /// Only prints the address, where a real platform opens it in the browser.
    /// </summary>
    public void OpenUriAction(Uri uri) => Console.WriteLine($"open {uri}");

    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => NamedSizes[(int)size];

    public Color GetNamedColor(string name) => Color.Default;

    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

    /// <summary>
    /// Empty, where a real platform supplies the system styles behind Device.Styles.
    /// </summary>
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();

    /// <summary>
    /// Every native view measures zero by zero, where a real platform asks the view's renderer.
    /// </summary>
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

    public void QuitApplication() => Environment.Exit(0);

    /// <summary>
    /// Throws, so animations fail here, where a real platform gives a ticker that drives them.
    /// </summary>
    public Ticker CreateTicker() => throw new NotSupportedException("no animations");

    public string GetHash(string input) => throw new NotSupportedException();

    public string GetMD5Hash(string input) => throw new NotSupportedException();

    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

    public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

    /// <summary>
    /// Throws, where on a real platform Device.StartTimer calls the callback each interval until it
    /// returns false.
    /// </summary>
    public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
}

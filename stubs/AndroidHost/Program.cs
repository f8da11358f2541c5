// Stand-in for the Android device and its user. It does Android's part of starting the app (the
// MainLauncher activity, on one main thread), prints the visible screen as text after each input
// line and takes these inputs:
//   tap TEXT [@ ROW]    tap a button, text or list row by its text, within the row showing ROW;
//                       TEXT "image" is a row's picture
//   type TEXT           type into the search bar (replacing its text); "TEXT" keeps spaces
//   search              press the keyboard's search key
//   tab TITLE           switch tab
//   back                hardware back
//   scroll              scroll the lists to their ends
//   home / open         send the app to the background / bring it back
//   wait SECONDS        let time pass
//   notification [ID]   tap a posted notification (the newest by default)
//   barcode DIGITS      show a barcode to the camera
//   camera allow|deny   how the user answers the camera permission
//   ads fill|empty      whether ad requests are filled
//   screen              print the screen again
// Options: --data DIR (the app's files folder), --locale ja_JP (the device locale).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.OS;
using FFImageLoading.Forms;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ZXing.Net.Mobile.Forms;
using Application = Android.App.Application;

static class Program
{
    static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") Application.Files_dir = args[i + 1];
            if (args[i] == "--locale") Java.Util.Locale.Default = new Java.Util.Locale(args[i + 1]);
        }
        var culture = new CultureInfo(Java.Util.Locale.Default.ToString().Replace('_', '-'));
        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        Console.OutputEncoding = Encoding.UTF8;

        var phone = new Phone(Looper.StartMainLooper());
        ActivityStack.Launch(typeof(FenroTro.Droid.MainActivity).Assembly);
        Console.WriteLine(phone.Show());
        string line;
        while (!ActivityStack.Is_closed && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("$ " + line);
            string answer;
            try { answer = phone.Input(line); }
            catch (Exception ex) { answer = $"(could not do that: {ex.Message})"; }
            if (answer != null) Console.WriteLine(answer);
            Console.WriteLine(phone.Show());
        }
        return 0;
    }
}

/// <summary>The screen and the user's hands.</summary>
class Phone
{
    /// <summary>
    /// A fixed four rows of each list count as on screen, whatever the row height, whereas a real
    /// ListView shows as many rows as fit its height.
    /// </summary>
    const int Rows_on_screen = 4;

    record Item(string Text, Element Element, ListView List, Cell Row);

    readonly Looper _looper;
    readonly ConditionalWeakTable<ListView, HashSet<object>> _appeared = new ConditionalWeakTable<ListView, HashSet<object>>();
    readonly HashSet<VisualElement> _keyboard_owners = new HashSet<VisualElement>();
    int _toasts_seen, _shares_seen, _ads_seen, _vibrations_seen;

    public Phone(Looper looper) => _looper = looper;

    T OnMain<T>(Func<T> work)
    {
        T result = default;
        Exception error = null;
        using (var done = new ManualResetEventSlim())
        {
            new Handler(_looper).Post(() =>
            {
                try { result = work(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            done.Wait();
        }
        if (error != null) throw error;
        return result;
    }

    void Settle()
    {
        for (int i = 0; i < 3; i++)
        {
            _looper.WaitIdle();
            Thread.Sleep(20);
        }
    }

    public string Show()
    {
        Settle();
        if (ActivityStack.Is_closed) return "(app closed)";
        OnMain(() => { foreach (var list in ListsShown()) Appear(list, Rows_on_screen); return 0; });
        Settle();
        return OnMain(Screen);
    }

    public string Input(string line)
    {
        string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
        if (rest.Length > 1 && rest[0] == '"' && rest[rest.Length - 1] == '"') rest = rest.Substring(1, rest.Length - 2);
        switch (verb)
        {
            case "back": ActivityStack.BackPressed(); return null;
            case "home": ActivityStack.MoveToBackground(); return null;
            case "open": ActivityStack.MoveToForeground(); return null;
            case "wait": Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture))); return null;
            case "screen": return null;
            case "camera": ActivityStack.Permission_answers["android.permission.CAMERA"] = rest == "deny" ? Permission.Denied : Permission.Granted; return null;
            case "ads": AdNetwork.Fills = rest != "empty"; return null;
        }
        Settle();
        return OnMain(() =>
        {
            switch (verb)
            {
                case "tap": return Tap(rest);
                case "type": return Type(rest);
                case "search": return Search();
                case "tab": return SwitchTab(rest);
                // Scrolling jumps straight to the end, so every remaining row appears at once
                // rather than page by page as a fling would.
                case "scroll": foreach (var list in ListsShown()) Appear(list, int.MaxValue); return null;
                case "notification": return TapNotification(rest);
                case "barcode": return ShowBarcode(rest);
                default: return $"(unknown input: {line})";
            }
        });
    }

    static Page Shown(Page page)
    {
        while (page is IPageContainer<Page> container && container.CurrentPage != null) page = container.CurrentPage;
        return page;
    }

    static HeadlessPlatform Platform => (ActivityStack.Top as FormsAppCompatActivity)?.Platform;

    /// <summary>What the user can see and touch: the popup on top, else the shown page and its title bar.</summary>
    List<Item> Items()
    {
        var items = new List<Item>();
        var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
        if (popup != null)
        {
            Walk(popup, items, null, null);
            return items;
        }
        var page = Shown(Platform?.Top);
        if (page == null) return items;
        if (page.Parent is NavigationPage && NavigationPage.GetTitleView(page) is View title) Walk(title, items, null, null);
        else if (!string.IsNullOrEmpty(page.Title) && page.Parent is NavigationPage) items.Add(new Item(page.Title, page, null, null));
        Walk(page, items, null, null);
        return items;
    }

    T FirstShown<T>() where T : Element => Items().Select(item => item.Element).OfType<T>().FirstOrDefault();

    IEnumerable<ListView> ListsShown() => Items().Select(item => item.List).OfType<ListView>().Distinct();

    void Walk(Element element, List<Item> items, ListView list, Cell row)
    {
        if (element is VisualElement visual && !visual.IsVisible) return;
        switch (element)
        {
            case ListView list_view:
                var cells = ((ITemplatedItemsView<Cell>)list_view).TemplatedItems;
                for (int i = 0; i < cells.Count; i++) Walk(cells[i], items, list_view, cells[i]);
                return;
            case ViewCell cell: Walk(cell.View, items, list, row); return;
            case Button button: items.Add(new Item($"[{button.Text}]" + (button.IsEnabled ? "" : " (off)"), button, list, row)); return;
            case RadioButton radio: items.Add(new Item($"({(radio.IsChecked ? "x" : " ")}) {radio.Content}", radio, list, row)); return;
            case Label label: if (!string.IsNullOrEmpty(label.Text)) items.Add(new Item(label.Text, label, list, row)); return;
            case SearchBar search_bar: items.Add(new Item($"search: {(string.IsNullOrEmpty(search_bar.Text) ? "(" + search_bar.Placeholder + ")" : search_bar.Text)}", search_bar, list, row)); return;
            case CachedImage image: items.Add(new Item("image: " + (HasRenderer(image) ? image.Shown.Replace("FenroTro.AppRes.", "") : "(no renderer)"), image, list, row)); return;
            case ZXingScannerView scanner: items.Add(new Item("camera" + (!HasRenderer(scanner) ? " (no renderer)" : scanner.IsTorchOn ? " (torch on)" : ""), scanner, list, row)); return;
        }
        foreach (var child in element.LogicalChildren) Walk(child, items, list, row);
    }

    /// <summary>Views of the packages are drawn only once their renderer is registered.</summary>
    static bool HasRenderer(View view) => Registrar.Registered.GetHandlerType(view.GetType()) != null;

    static string Name(Item item) => item.Element switch
    {
        Button button => button.Text,
        RadioButton radio => radio.Content?.ToString(),
        CachedImage _ => "image",
        _ => item.Text,
    };

    string Screen()
    {
        var screen = new StringBuilder();
        if (!ActivityStack.Is_foreground) screen.AppendLine("(home screen)");
        else
        {
            var color = ActivityStack.Top?.Window.StatusBarColor;
            screen.AppendLine($"status bar: {(color?.ToString() ?? "default")}");
            if (Platform?.Top is TabbedPage tabs)
                screen.AppendLine("tabs: " + string.Join(" ", tabs.Children.Select(tab => tab == tabs.CurrentPage ? $"<{tab.Title}>" : tab.Title)));
            bool in_popup = PopupNavigation.Instance.PopupStack.Count > 0;
            if (in_popup) screen.AppendLine("popup:");
            Cell last_row = null;
            foreach (var item in Items())
            {
                if (item.Row != null && item.Row == last_row) screen.Append(" | " + item.Text);
                else
                {
                    if (last_row != null) screen.AppendLine();
                    screen.Append(item.Row != null ? "> " + item.Text : item.Text);
                    if (item.Row == null) screen.AppendLine();
                }
                last_row = item.Row;
            }
            if (last_row != null) screen.AppendLine();
        }
        foreach (var toast in Since(Android.Widget.Toast.Shown, ref _toasts_seen)) screen.AppendLine($"toast: {toast.Text}");
        foreach (var share in Since(Share.Requests, ref _shares_seen)) screen.AppendLine($"share: {share.Title} {share.Uri}");
        foreach (var ad in Since(AdNetwork.Shown, ref _ads_seen)) screen.AppendLine($"ad shown: {ad}");
        foreach (var vibration in Since(Vibration.Requests, ref _vibrations_seen)) screen.AppendLine($"vibrate: {vibration.TotalSeconds} s");
        if (Vibration.Is_vibrating) screen.AppendLine("vibrating");
        lock (SimpleAudioPlayer.Players)
            if (SimpleAudioPlayer.Players.Any(player => player.IsPlaying)) screen.AppendLine("sound playing");
        foreach (var posted in NotificationManager.Instance.Posted) screen.AppendLine($"notification {posted.Key}: {posted.Value.Title} {posted.Value.Text}".TrimEnd());
        foreach (var alarm in AlarmManager.Instance.Alarms) screen.AppendLine($"alarm at {DateTimeOffset.FromUnixTimeMilliseconds(alarm.trigger_at_millis).ToLocalTime():HH:mm:ss}");
        return screen.ToString().TrimEnd();
    }

    /// <summary>What was added to a record since it was last printed.</summary>
    static List<T> Since<T>(List<T> record, ref int seen)
    {
        lock (record)
        {
            var added = record.Skip(seen).ToList();
            seen = record.Count;
            return added;
        }
    }

    /// <summary>Rows come into view from the top: the first <paramref name="count"/> rows, or all when scrolled to the end.</summary>
    void Appear(ListView list, int count)
    {
        var appeared = _appeared.GetOrCreateValue(list);
        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        int end = Math.Min(cells.Count, count);
        for (int i = 0; i < end; i++)
        {
            // Each item appears at most once per list, keyed by its binding context, while on
            // Android ItemAppearing comes again whenever a row scrolls back into view.
            if (appeared.Add(cells[i].BindingContext)) list.SendCellAppearing(cells[i]);
        }
    }

    string Tap(string target)
    {
        string row_text = null;
        int at = target.IndexOf(" @ ", StringComparison.Ordinal);
        if (at >= 0)
        {
            row_text = target.Substring(at + 3);
            target = target.Substring(0, at);
        }
        var items = Items();
        bool InRow(Item candidate, Func<string, bool> shows) => items.Any(other => other.Row != null && other.Row == candidate.Row && shows(other.Text));
        var item = items.FirstOrDefault(candidate => Name(candidate) == target && (row_text == null || InRow(candidate, text => text == row_text)))
            ?? items.FirstOrDefault(candidate => Name(candidate) == target && row_text != null && InRow(candidate, text => text.Contains(row_text)));
        if (item == null) return $"(nothing to tap: {target})";
        switch (item.Element)
        {
            case Button button:
                if (button.IsEnabled) button.SendClicked();
                return null;
            case RadioButton radio:
                radio.IsChecked = true;
                return null;
        }
        for (var element = item.Element; element != null && element != item.Row; element = element.Parent)
        {
            var tap = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
            if (tap != null)
            {
                tap.SendTapped((View)element);
                return null;
            }
        }
        if (item.List != null) item.List.NotifyRowTapped(((ITemplatedItemsView<Cell>)item.List).TemplatedItems.GetGlobalIndexOfItem(item.Row.BindingContext), item.Row);
        return null;
    }

    string Type(string text)
    {
        var search_bar = FirstShown<SearchBar>();
        if (search_bar == null) return "(nothing to type into)";
        if (_keyboard_owners.Add(search_bar))
            search_bar.FocusChangeRequested += (sender, e) => { SetFocused(search_bar, e.Focus); e.Result = true; };
        SetFocused(search_bar, true);
        // The whole text is set in one step, so TextChanged fires once, where typing on a keyboard
        // changes the text one character at a time.
        search_bar.Text = text;
        return null;
    }

    static void SetFocused(VisualElement element, bool focused)
        => ((IVisualElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

    string Search()
    {
        var search_bar = FirstShown<SearchBar>();
        if (search_bar == null) return "(no search bar)";
        search_bar.OnSearchButtonPressed();
        return null;
    }

    string SwitchTab(string title)
    {
        if (!(Platform?.Top is TabbedPage tabs)) return "(no tabs)";
        var tab = tabs.Children.FirstOrDefault(child => child.Title == title);
        if (tab == null) return $"(no tab: {title})";
        tabs.CurrentPage = tab;
        return null;
    }

    string TapNotification(string id)
    {
        var posted = NotificationManager.Instance.Posted;
        if (posted.Count == 0) return "(no notification)";
        NotificationManager.Instance.Tap(id.Length > 0 ? int.Parse(id) : posted.Keys.Max());
        return null;
    }

    string ShowBarcode(string digits)
    {
        var scanner = FirstShown<ZXingScannerView>();
        if (scanner == null) return "(no camera on screen)";
        if (!HasRenderer(scanner)) return "(the camera read nothing)";
        // The camera sees a generated picture of the code instead of a photo: 13 digits are drawn
        // as EAN-13, anything else as Code 128.
        var writer = new ZXing.BarcodeWriterPixelData
        {
            Format = digits.Length == 13 ? ZXing.BarcodeFormat.EAN_13 : ZXing.BarcodeFormat.CODE_128,
            Options = new ZXing.Common.EncodingOptions { Width = 400, Height = 160, Margin = 20 },
        };
        var frame = writer.Write(digits);
        var rgb = new byte[frame.Width * frame.Height * 3];
        // The writer gives four bytes per pixel in blue, green, red, alpha order; the frame handed
        // to the scanner takes three per pixel, red, green and blue, dropping alpha.
        for (int i = 0, j = 0; i < frame.Pixels.Length; i += 4, j += 3)
        {
            rgb[j] = frame.Pixels[i + 2];
            rgb[j + 1] = frame.Pixels[i + 1];
            rgb[j + 2] = frame.Pixels[i];
        }
        return scanner.ShowFrame(rgb, frame.Width, frame.Height) == null ? "(the camera read nothing)" : null;
    }
}

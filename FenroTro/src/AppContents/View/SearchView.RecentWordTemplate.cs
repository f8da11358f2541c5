/*
 * Builds the row template for the search page's recent-words list, where each row is a grid
 * holding a one-line label bound to the item's Search_word and a light gray bar under it. Tapping
 * a row runs a command taken from the list's binding context and passes it the tapped item. Styles
 * are looked up by key, first in the page's resources and then in the application's.
 */
namespace FenroTro.AppContents.View
{
    using System.Net.Http;
    using Autofac;
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ZXing.Net.Mobile.Forms;
    using FenroTro.AppContents.Controls;
    using FenroTro.AppContents.Model;
    using Plugin.SimpleAudioPlayer;
    using static Xamarin.Essentials.Permissions;

    public partial class SearchView : ContentPage
    {
        // Item template for a recent search word row.
        private DataTemplate CreateRecentSearchWordTemplate()
        {
            // The factory runs for each realized row, so every row gets its own grid, gesture and
            // label.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(8d, 0d, 12d, 0d)
                };

                var tapGesture = new TapGestureRecognizer();
                // The row's own binding context is the item, so the path goes through
                // RecentSearchWordList's BindingContext to reach the page-level command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.BTCommandSelectRecentSearchWord", source: RecentSearchWordList));
                // The "." path passes the whole item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGesture);

                var stack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };

                var label = new Label
                {
                    Style = FindStyleResource("StyleLabelCommon"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                // With MaxLines 1 and TailTruncation, a long search word is cut to one line ending
                // in an ellipsis.
                label.SetBinding(Label.TextProperty, new Binding("Search_word"));
                stack.Children.Add(label);

                var rowBar = new BoxView
                {
                    Style = FindStyleResource("StyleBoxViewRowBar"),
                    Color = Color.LightGray
                };
                stack.Children.Add(rowBar);

                grid.Children.Add(stack);
                return grid;
            });
        }

        private Style FindStyleResource(string key)
        {
            // Page resources are checked first, so a page key overrides an application key of the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // If the key exists here but its value is not a Style, this returns null without
                // checking the application resources.
                return value as Style;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            // Reached when neither dictionary has the key, so the caller receives null.
            return null;
        }
    }
}

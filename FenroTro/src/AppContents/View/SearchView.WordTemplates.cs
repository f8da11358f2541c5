/*
 * Builds the item templates for the search page's popular-word list and autocomplete list. Each
 * template makes a tappable grid whose command is bound through the list control to a view-model
 * command, with the tapped item as the parameter. Labels and bars get their styles from FindStyle,
 * which checks page resources before application resources.
 */
using FenroTro.AppContents.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    ///<summary>
    ///搜寻页面
    ///</summary>
    public partial class SearchView : ContentPage
    {
        ///<summary>
        ///热门搜索词模板
        ///</summary>
        private DataTemplate CreatePopularSearchWordTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid { Margin = new Thickness(8, 0, 12, 0) };

                var tap = new TapGestureRecognizer();
                // The binding's source is the list control, not the item, so the path reaches the
                // command on the list's own BindingContext. Inside a row, BindingContext is the
                // item itself.
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.BTCommandSelectPopularSearchWord", source: PopularSearchWordList));
                // The "." path passes the whole tapped item to the command, not just its text.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var stack = new StackLayout { Orientation = StackOrientation.Vertical };

                var label = new Label
                {
                    Style = FindStyle("StyleLabelCommon"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                // Shows the item's Search_word value on a single line, cut off at the end if too
                // long.
                label.SetBinding(Label.TextProperty, "Search_word");
                stack.Children.Add(label);

                var bar = new BoxView
                {
                    Style = FindStyle("StyleBoxViewRowBar"),
                    Color = Color.LightGray
                };
                // The bar is stacked below the word, so each row is a word with a light-gray bar
                // under it.
                stack.Children.Add(bar);

                grid.Children.Add(stack);
                // Unlike the autocomplete template, the root here is the Grid itself, not a
                // ViewCell.
                return grid;
            });
        }

        ///<summary>
        ///自动完成模板
        ///</summary>
        private DataTemplate CreateAutoCompleteTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 1, 0, 1),
                    Padding = new Thickness(0, 0, 0, 0)
                };

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.BTCommandSelectAutoComplete", source: Auto_complete_list));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var label = new Label
                {
                    Style = FindStyle("StyleLabelCommon"),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1
                };
                label.SetBinding(Label.TextProperty, "Auto_complete_word");
                grid.Children.Add(label);

                // The grid is wrapped in a ViewCell, the form that cell-based lists need.
                return new ViewCell { View = grid };
            });
        }

        private Style FindStyle(string key)
        {
            // Page resources are checked first, so a page style overrides an application style
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            // Returns null if neither dictionary has the key. A value that exists but is not a
            // Style also gives null through the as cast.
            return null;
        }
    }

}

/*
 * Builds the card cell for the ramen search list entirely in code: a shadowed frame holding an
 * icon, a "new" mark, product and company names, and favorite and timer buttons. Each control
 * binds its data to the list item in the cell's BindingContext. The icon tap and every button send
 * their commands to RamenListView's BindingContext and pass the item itself as the parameter.
 * Styles, colors and sizes are looked up through FindResource, and captions go through Translate.
 */
using ZXing;
using FenroTro.AppContents.ViewModel;
using FenroTro.MarkupExtension;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    public partial class SearchView : ContentPage
    {
        /// <summary>
        /// Page resources take precedence over application resources. If neither holds the key, the
        /// application dictionary's indexer throws instead of returning null.
        /// </summary>
        private object FindResource(string key)
        {
            // Resources can be null when the page has no local dictionary, so the lookup skips
            // straight to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Uses the XAML translation markup extension directly from code, with no service provider;
        /// callers cast the result to string.
        /// </summary>
        private static object Translate(string text)
        {
            return new TranslateExtension { Text = text }.ProvideValue(null);
        }

        /// <summary>
        /// Every card button has the same fixed 110 by 36 size and zero padding; only style,
        /// caption, margin and command differ. commandPath names a command property on the list's
        /// BindingContext.
        /// </summary>
        private Button CreateCardButton(string styleKey, string textKey, Thickness margin, string commandPath)
        {
            var button = new Button
            {
                Style = (Style)FindResource(styleKey),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 36d,
                WidthRequest = 110d,
                Margin = margin,
                Padding = new Thickness(0d, 0d, 0d, 0d),
                Text = (string)Translate(textKey)
            };
            // Taking RamenListView as the source makes the path resolve against the list's
            // context, not the row item; for example, "BTCommandTimer" becomes
            // "BindingContext.BTCommandTimer" on the list.
            button.SetBinding(Button.CommandProperty, new Binding("BindingContext." + commandPath, source: RamenListView));
            // Path "." with no source binds to the cell's own BindingContext, so the command
            // receives the row item it was pressed on.
            button.SetBinding(Button.CommandParameterProperty, new Binding("."));
            return button;
        }

        /// <summary>
        /// Nesting is frame, outerGrid, rowGrid, contentGrid. Each call builds new controls, so
        /// cells share no views.
        /// </summary>
        private ViewCell CreateRamenItemCell()
        {
            var frame = new Frame
            {
                HasShadow = true,
                BackgroundColor = (Color)FindResource("BackGroundColor0"),
                Margin = new Thickness(12d, 6d, 12d, 6d),
                Padding = new Thickness(4d, 4d, 12d, 4d),
                CornerRadius = 8f
            };

            var outerGrid = new Grid();
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var rowGrid = new Grid();
            Grid.SetRow(rowGrid, 0);

            var contentGrid = new Grid();
            // Three auto-height rows and three equal star columns: column 0 holds the icon and the
            // mark, and columns 1–2 hold the texts and buttons.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Product icon; tapping it opens the detail view
            var icon = new CachedImage
            {
                Style = (Style)FindResource("StyleImageRamenIcon"),
                ErrorPlaceholder = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString((string)new DefaultRamenIconExt().ProvideValue(null))
            };
            Grid.SetRow(icon, 0);
            Grid.SetColumn(icon, 0);
            // Spanning all three rows keeps the icon beside the name, the company and the button
            // row.
            Grid.SetRowSpan(icon, 3);
            Grid.SetColumnSpan(icon, 1);
            // Icon_url is passed through LRImageConverter before loading; the ErrorPlaceholder set
            // above is shown if the load fails.
            icon.SetBinding(CachedImage.SourceProperty, new Binding("Icon_url", converter: (IValueConverter)FindResource("LRImageConverter")));
            var iconTap = new TapGestureRecognizer();
            iconTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.BTCommandRamenDetailView", source: RamenListView));
            iconTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            icon.GestureRecognizers.Add(iconTap);
            contentGrid.Children.Add(icon);

            var newMark = new Label
            {
                Style = (Style)FindResource("StyleBoldLabelCommon"),
                FontSize = (OnPlatform<double>)FindResource("MediumSize"),
                TextColor = (Color)FindResource("PrimaryColor300"),
                Text = (string)Translate("TXT_ID_NEW_MARK"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10d, 2d, 0d, 0d)
            };
            // The mark shares row 0, column 0 with the icon and is added after it, so it is drawn
            // over the icon's top-left corner, offset by its margin.
            Grid.SetRow(newMark, 0);
            Grid.SetColumn(newMark, 0);
            Grid.SetRowSpan(newMark, 1);
            Grid.SetColumnSpan(newMark, 1);
            newMark.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is_new"));
            contentGrid.Children.Add(newMark);

            var nameGrid = new Grid { Margin = new Thickness(0d, 12d, 0d, 0d) };
            Grid.SetRow(nameGrid, 0);
            Grid.SetColumn(nameGrid, 1);
            Grid.SetColumnSpan(nameGrid, 2);
            var nameLabel = new Label
            {
                Style = (Style)FindResource("StyleBoldLabelCommon"),
                FontSize = (OnPlatform<double>)FindResource("LargerSize"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            // TailTruncation keeps long names on one line, cut with an ellipsis, so card heights
            // stay stable.
            nameLabel.SetBinding(Label.TextProperty, new Binding("Ramen_name"));
            nameGrid.Children.Add(nameLabel);
            contentGrid.Children.Add(nameGrid);

            var companyGrid = new Grid { Margin = new Thickness(4d, 0d, 0d, 0d) };
            Grid.SetRow(companyGrid, 1);
            Grid.SetColumn(companyGrid, 1);
            Grid.SetColumnSpan(companyGrid, 2);
            var companyLabel = new Label
            {
                Style = (Style)FindResource("StyleLabelCommon"),
                FontSize = (OnPlatform<double>)FindResource("LargeSize"),
                TextColor = (Color)FindResource("BlackColorText2"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            companyLabel.SetBinding(Label.TextProperty, new Binding("Company_name"));
            companyGrid.Children.Add(companyLabel);
            contentGrid.Children.Add(companyGrid);

            var favoriteGrid = new Grid { Margin = new Thickness(0d, 10d, 0d, 0d) };
            Grid.SetRow(favoriteGrid, 2);
            Grid.SetColumn(favoriteGrid, 1);
            // Both favorite buttons share one grid cell. InverseBoolConverter shows "add" only
            // while Is_favorite is false, and the release button binds the same flag directly.
            var addFavoriteButton = CreateCardButton("StyleButtonCommonBold", "TXT_ID_FAVORITE_ADD", new Thickness(0d, 0d, 2d, 0d), "BTCommandRegistFavorite");
            addFavoriteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is_favorite", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            favoriteGrid.Children.Add(addFavoriteButton);
            var releaseFavoriteButton = CreateCardButton("StyleButtonCommonReverseBold", "TXT_ID_FAVORITE_DEL", new Thickness(0d, 0d, 2d, 0d), "BTCommandReleaseFavorite");
            releaseFavoriteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("Is_favorite"));
            favoriteGrid.Children.Add(releaseFavoriteButton);
            contentGrid.Children.Add(favoriteGrid);

            var timerGrid = new Grid { Margin = new Thickness(0d, 10d, 0d, 0d) };
            Grid.SetRow(timerGrid, 2);
            Grid.SetColumn(timerGrid, 2);
            // The timer button stays visible whatever the favorite state. Its 2-unit left margin
            // plus the favorite buttons' 2-unit right margin leaves a 4-unit gap.
            var timerButton = CreateCardButton("StyleButtonCommonBold", "TXT_ID_TIMER", new Thickness(2d, 0d, 0d, 0d), "BTCommandTimer");
            timerGrid.Children.Add(timerButton);
            contentGrid.Children.Add(timerGrid);

            rowGrid.Children.Add(contentGrid);
            outerGrid.Children.Add(rowGrid);
            frame.Content = outerGrid;

            // The frame becomes the cell's view; the cell's BindingContext is the row item that
            // all of the item bindings above read.
            return new ViewCell { View = frame };
        }
    }
}

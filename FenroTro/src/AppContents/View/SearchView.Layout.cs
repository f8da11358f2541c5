/*
 * Builds the search page in code: page styles, a title bar with a barcode-scan button, then a
 * vertical stack holding the search bar, a no-result label, recent and popular word lists,
 * auto-complete suggestions and results. Each view binds by property name to the page's binding
 * context, and bound flags switch sections visible.
 */
using FFImageLoading;
using FenroTro.MarkupExtension;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro.AppContents.View
{
    public partial class SearchView : ContentPage
    {
        // The page's named views; there is no XAML, so InitializeComponent creates them.
        private SearchBar RamenSearchBar;
        private ScrollView SearchWordListScrollView;
        private StackLayout RecentSearchWordList;
        private StackLayout PopularSearchWordList;
        private ListView Auto_complete_list;
        private ListView RamenListView;

        // Item templates: each row is built by the page's factory for that list.
        private abstract class ItemTemplate
        {
            /// <summary>
            /// Page whose factory method builds each row.
            /// </summary>
            internal SearchView root;
            internal object[] parentValues;
            internal abstract object LoadDataTemplate();
        }

        private class RecentSearchWordTemplate : ItemTemplate
        {
            internal override object LoadDataTemplate() => root.CreateRecentSearchWordTemplate().CreateContent();
        }

        private class PopularSearchWordTemplate : ItemTemplate
        {
            internal override object LoadDataTemplate() => root.CreatePopularSearchWordTemplate().CreateContent();
        }

        private class AutoCompleteTemplate : ItemTemplate
        {
            internal override object LoadDataTemplate() => root.CreateAutoCompleteTemplate().CreateContent();
        }

        private class RamenResultTemplate : ItemTemplate
        {
            /// <summary>
            /// Returns the cell itself rather than the content of a returned template.
            /// </summary>
            internal override object LoadDataTemplate() => root.CreateRamenItemCell();
        }

        /// <summary>
        /// Res checks page resources before application resources, so the two search-bar styles
        /// must be added before the search bar reads one.
        /// </summary>
        private void InitializeComponent()
        {
            object Res(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out var value))
                    return value;
                return Application.Current.Resources[key];
            }

            string Translate(string key)
            {
                return (string)new TranslateExtension { Text = key }.ProvideValue(null);
            }

            // Page resources
            Resources = new ResourceDictionary();

            var searchBarStyle = new Style(typeof(SearchBar));
            searchBarStyle.Setters.Add(new Setter { Property = SearchBar.FontFamilyProperty, Value = Res("LRFontNormal") });
            searchBarStyle.Setters.Add(new Setter { Property = SearchBar.TextColorProperty, Value = Res("BlackColorText") });
            Resources.Add("StyleSearchBarCommon", searchBarStyle);

            var searchBarBoldStyle = new Style(typeof(SearchBar));
            searchBarBoldStyle.Setters.Add(new Setter { Property = SearchBar.FontFamilyProperty, Value = Res("LRFontBold") });
            searchBarBoldStyle.Setters.Add(new Setter { Property = SearchBar.TextColorProperty, Value = Res("BlackColorText") });
            searchBarBoldStyle.Setters.Add(new Setter { Property = SearchBar.FontAttributesProperty, Value = FontAttributes.Bold });
            Resources.Add("StyleSearchBarCommonBold", searchBarBoldStyle);

            // Title view
            var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var titleLabel = new Label
            {
                Style = (Style)Res("StyleBoldLabelCommon"),
                FontSize = (OnPlatform<double>)Res("LargerSize"),
                Text = Translate("TXT_ID_SEARCH"),
                TextColor = (Color)Res("WhiteColorText"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0)
            };
            titleLayout.Children.Add(titleLabel);

            var barcodeButton = new Button
            {
                Style = (Style)Res("StyleButtonCommonBold"),
                TextColor = (Color)Res("BlackColorText"),
                BorderColor = (Color)Res("PrimaryColor50"),
                BorderWidth = 1,
                HeightRequest = 34,
                WidthRequest = 120,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 14, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Text = Translate("TXT_ID_BARCODE_SCAN")
            };
            barcodeButton.SetBinding(Button.CommandProperty, "BTCommandBarcodeScan");
            titleLayout.Children.Add(barcodeButton);

            NavigationPage.SetTitleView(this, titleLayout);

            // Page content
            var rootLayout = new StackLayout { BackgroundColor = (Color)Res("BackGroundColor100") };

            RamenSearchBar = new SearchBar
            {
                Style = (Style)Res("StyleSearchBarCommonBold"),
                Placeholder = Translate("TXT_ID_SEARCH"),
                Keyboard = Keyboard.Text
            };
            RamenSearchBar.SetBinding(SearchBar.TextProperty, "Input_search_ramen");
            RamenSearchBar.SetBinding(SearchBar.SearchCommandProperty, "VCommandSearchRamen");
            RamenSearchBar.SetBinding(SearchBar.SearchCommandParameterProperty, new Binding("Text", source: RamenSearchBar));
            RamenSearchBar.TextChanged += RamenSearchBarOnTextChanged;
            rootLayout.Children.Add(RamenSearchBar);

            var noResultLabel = new Label
            {
                Style = (Style)Res("StyleLabelCommon"),
                TextColor = (Color)Res("BlackColorText2"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                MaxLines = 5,
                LineHeight = 1.2,
                Margin = new Thickness(4, 80, 4, 0)
            };
            noResultLabel.SetBinding(Label.TextProperty, "Str_none_search_result");
            noResultLabel.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_none_result_search_ui");
            rootLayout.Children.Add(noResultLabel);

            // Recent and popular search words
            SearchWordListScrollView = new ScrollView();
            SearchWordListScrollView.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_search_word_list");

            var wordListGrid = new Grid();
            wordListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            wordListGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var recentGrid = new Grid { Margin = new Thickness(0, 2, 0, 0) };
            Grid.SetRow(recentGrid, 0);
            recentGrid.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_recent_search_word");
            recentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            recentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var recentHeaderGrid = new Grid { Margin = new Thickness(0, 6, 0, 0) };
            Grid.SetRow(recentHeaderGrid, 0);

            var recentTitleLabel = new Label
            {
                Style = (Style)Res("StyleBoldLabelCommon"),
                Text = Translate("TXT_ID_RECENT_SEARCH_WORD"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineHeight = 1,
                MaxLines = 1
            };
            recentHeaderGrid.Children.Add(recentTitleLabel);

            var deleteAllLabel = new Label
            {
                Style = (Style)Res("StyleLabelCommon"),
                Text = Translate("TXT_ID_DELETE_ALL"),
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                TextColor = Color.OrangeRed,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                MaxLines = 1
            };
            var deleteAllTap = new TapGestureRecognizer();
            deleteAllTap.SetBinding(TapGestureRecognizer.CommandProperty, "BTCommandDeleteAllRecentSearchWord");
            deleteAllLabel.GestureRecognizers.Add(deleteAllTap);
            recentHeaderGrid.Children.Add(deleteAllLabel);

            recentGrid.Children.Add(recentHeaderGrid);

            var recentListGrid = new Grid { Margin = new Thickness(0, 4, 0, 0) };
            Grid.SetRow(recentListGrid, 1);

            RecentSearchWordList = new StackLayout();
            RecentSearchWordList.SetBinding(BindableLayout.ItemsSourceProperty, "Recent_search_word_list");
            var recentSearchWordTemplate = new RecentSearchWordTemplate { root = this };
            var recentSearchWordDataTemplate = new DataTemplate(recentSearchWordTemplate.LoadDataTemplate);
            recentSearchWordTemplate.parentValues = new object[] { recentSearchWordDataTemplate, RecentSearchWordList, recentListGrid, recentGrid, wordListGrid, SearchWordListScrollView, rootLayout, this };
            BindableLayout.SetItemTemplate(RecentSearchWordList, recentSearchWordDataTemplate);
            recentListGrid.Children.Add(RecentSearchWordList);

            recentGrid.Children.Add(recentListGrid);
            wordListGrid.Children.Add(recentGrid);

            var popularGrid = new Grid { Margin = new Thickness(0, 6, 0, 0) };
            Grid.SetRow(popularGrid, 1);
            popularGrid.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_popular_search_word");
            popularGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            popularGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var popularHeaderGrid = new Grid();
            Grid.SetRow(popularHeaderGrid, 0);

            var popularHeaderLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            var popularTitleLabel = new Label
            {
                Style = (Style)Res("StyleBoldLabelCommon"),
                Text = Translate("TXT_ID_POPULAR_SEARCH_WORD"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineHeight = 1,
                MaxLines = 1
            };
            popularHeaderLayout.Children.Add(popularTitleLabel);
            popularHeaderGrid.Children.Add(popularHeaderLayout);
            popularGrid.Children.Add(popularHeaderGrid);

            var popularListGrid = new Grid { Margin = new Thickness(0, 4, 0, 0) };
            Grid.SetRow(popularListGrid, 1);

            PopularSearchWordList = new StackLayout();
            PopularSearchWordList.SetBinding(BindableLayout.ItemsSourceProperty, "Popular_search_word_list");
            var popularSearchWordTemplate = new PopularSearchWordTemplate { root = this };
            var popularSearchWordDataTemplate = new DataTemplate(popularSearchWordTemplate.LoadDataTemplate);
            popularSearchWordTemplate.parentValues = new object[] { popularSearchWordDataTemplate, PopularSearchWordList, popularListGrid, popularGrid, wordListGrid, SearchWordListScrollView, rootLayout, this };
            BindableLayout.SetItemTemplate(PopularSearchWordList, popularSearchWordDataTemplate);
            popularListGrid.Children.Add(PopularSearchWordList);

            popularGrid.Children.Add(popularListGrid);
            wordListGrid.Children.Add(popularGrid);

            SearchWordListScrollView.Content = wordListGrid;
            rootLayout.Children.Add(SearchWordListScrollView);

            // Auto complete suggestions
            Auto_complete_list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = false,
                IsPullToRefreshEnabled = false,
                Margin = new Thickness(26, 2, 2, 0)
            };
            Auto_complete_list.SetBinding(ListView.ItemsSourceProperty, "Search_auto_complete_list");
            Auto_complete_list.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_auto_complete_list");
            var autoCompleteTemplate = new AutoCompleteTemplate { root = this };
            var autoCompleteDataTemplate = new DataTemplate(autoCompleteTemplate.LoadDataTemplate);
            autoCompleteTemplate.parentValues = new object[] { autoCompleteDataTemplate, Auto_complete_list, rootLayout, this };
            Auto_complete_list.ItemTemplate = autoCompleteDataTemplate;
            rootLayout.Children.Add(Auto_complete_list);

            // Search results
            RamenListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                HasUnevenRows = true,
                IsPullToRefreshEnabled = false,
                BackgroundColor = (Color)Res("BackGroundColor100")
            };
            RamenListView.SetBinding(ListView.ItemsSourceProperty, "List_search_ramen");
            RamenListView.ItemAppearing += OnItemAppearing;
            RamenListView.SetBinding(VisualElement.IsVisibleProperty, "Is_visible_search_ramen_result");
            var ramenResultTemplate = new RamenResultTemplate { root = this };
            var ramenResultDataTemplate = new DataTemplate(ramenResultTemplate.LoadDataTemplate);
            ramenResultTemplate.parentValues = new object[] { ramenResultDataTemplate, RamenListView, rootLayout, this };
            RamenListView.ItemTemplate = ramenResultDataTemplate;
            rootLayout.Children.Add(RamenListView);

            Content = rootLayout;
        }
    }
}

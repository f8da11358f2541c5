/*
 * Static helpers that read Xamarin.Forms Application.Current.MainPage to find the displayed page
 * and to tell whether navigation is at its root. They handle three layouts: TabbedPage,
 * NavigationPage and ContentPage. A tabbed main page is unwrapped to its selected tab first, and
 * other main page types are treated as having no page.
 */
using System;

using Xamarin.Forms;

namespace FenroTro.Droid.TouchTracking
{
    public static class LRUtilAndroid
    {
        /// <summary>
        /// A TabbedPage gives the selected tab, unwrapped to the top page if that tab is a
        /// NavigationPage. A NavigationPage gives its top page, and a ContentPage gives itself.
        /// Anything else, including a tab of another page type, gives null.
        /// </summary>
        public static Page GetCurrentPage()
        {
            Page current_page = null;
            var mainPage = Xamarin.Forms.Application.Current.MainPage;
            if (mainPage is TabbedPage tabbedPage)
            {
                var tabbed_current_page = tabbedPage.CurrentPage;
                if (tabbed_current_page is NavigationPage navigationPage)
                {
                    current_page = navigationPage.CurrentPage;
                }
                else if (tabbed_current_page is ContentPage tabbed_contentPage)
                {
                    current_page = tabbed_contentPage;
                }
            }
            else if (mainPage is NavigationPage navigationPage)
            {
                current_page = navigationPage.CurrentPage;
            }
            else if (mainPage is ContentPage contentPage)
            {
                current_page = contentPage;
            }

            return current_page;
        }

        /// <summary>
        /// Returns false when any modal page is open or more than the root page is pushed, checking
        /// the tabbed container and then the chosen page. Otherwise it returns true.
        /// </summary>
        public static bool IsEndCurrentPage()
        {
            Page current_page = null;
            var mainPage = Xamarin.Forms.Application.Current.MainPage;
            if (mainPage is TabbedPage tabbedPage)
            {
                if (0 < tabbedPage.Navigation.ModalStack.Count)
                {
                    return false;
                }

                if (1 < tabbedPage.Navigation.NavigationStack.Count)
                {
                    return false;
                }

                current_page = tabbedPage.CurrentPage;
            }
            else if (mainPage is NavigationPage navigationPage)
            {
                // Unlike GetCurrentPage, the NavigationPage itself is checked, not its top page.
                current_page = navigationPage;
            }
            else if (mainPage is ContentPage contentPage)
            {
                current_page = contentPage;
            }

            // An unrecognised main page, or a tabbed page with no selected tab, counts as being at
            // the end.
            if (current_page == null)
            {
                return true;
            }

            if (0 < current_page.Navigation.ModalStack.Count)
            {
                return false;
            }

            // A count of 1 means only the root page is on the stack.
            if (1 < current_page.Navigation.NavigationStack.Count)
            {
                return false;
            }
            return true;
        }
    }
}

/*
 * Lists the app's navigation pages as an enum, plus the ordered pairs of page and label that a
 * menu can show. Each read of MenuItems builds a new array, so a caller can change its copy
 * without affecting later reads.
 */
using System.Collections.Generic; 

namespace CALLENEX.DataLib
{
    public class Menu
    {
        /// <summary>
        /// Newspapers has no entry in MenuItems, so it never shows up in that list.
        /// </summary>
        public enum PageType
        {
            Home,
            Books,
            Magazines,
            Journals,
            Newspapers,
            Mybooks,
            Mywishlist,
            Settings,
            Aboutus,
            Login
        }

        /// <summary>
        /// The array order is the order in which the pages are listed, with display labels such as
        /// "My Books" that differ from the enum names.
        /// </summary>
        public static KeyValuePair<PageType, string>[] MenuItems
        {
            get
            {
                return new KeyValuePair<PageType, string>[]
                {
                new KeyValuePair<PageType, string>(PageType.Home, "Home"),
                new KeyValuePair<PageType, string>(PageType.Books, "Books"),
                new KeyValuePair<PageType, string>(PageType.Magazines, "Magazines"),
                new KeyValuePair<PageType, string>(PageType.Journals, "Journals"),
                new KeyValuePair<PageType, string>(PageType.Mybooks, "My Books"),
                new KeyValuePair<PageType, string>(PageType.Mywishlist, "My Wishlist"),
                new KeyValuePair<PageType, string>(PageType.Settings, "Settings"),
                new KeyValuePair<PageType, string>(PageType.Aboutus, "About us"),
                new KeyValuePair<PageType, string>(PageType.Login, "Login")
                };
            }

        }
    }
}

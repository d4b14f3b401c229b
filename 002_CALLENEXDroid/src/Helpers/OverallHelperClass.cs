/*
 * Holds two shared static lists and turns a number into its English ordinal suffix.
 */
using System;
using System.Collections.Generic;
using Android.Views;

namespace CALLENEX.Droid.Helpers
{
    public class OverallHelperClass
    {
        /// <summary>
        /// Static and shared across the process; nothing in this class fills or clears them.
        /// </summary>
        public static List<View> views = new List<View>();
        public static List<string> content = new List<string>();

        public static string GetSuffixForRank(int num)
        {
            int val = num % 10;

            // The tens digit is checked first, so 11, 12 and 13 give "th". For example, 112 gives
            // Floor(11.2) = 11 and 11 % 10 = 1, so "th", while 22 gives "nd".
            if (((int)Math.Floor((decimal)num / 10)) % 10 == 1)
            {
                return "th";
            }
            else
            {
                switch (val)
                {
                    case 1:
                        return "st";                        
                    case 2:
                        return "nd";                        
                    case 3:
                        return "rd";                        
                    default:
                        return "th";                        
                }
            }
        }
    }
}

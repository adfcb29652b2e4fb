/*
 * Supplies the filter-mode choices shown in the UI, each pairing an icon with a label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace PartsBin.Helpers
{
    public class FilterHelper
    {
        public enum FilterType { Contains, StartsWith, EndsWith };
        public static List<FilterSelectionOptions> FilterOptions { get; set; } = new List<FilterSelectionOptions>();

        /// <summary>
        /// Rebuilds the shared static list on every call and returns that same instance, so lists
        /// held from earlier calls see the new entries. Options are added in the same order as
        /// FilterType: Contains, StartsWith, EndsWith.
        /// </summary>
        public static List<FilterSelectionOptions> GetFilterOptions()
        {
            FilterOptions.Clear();
            BitmapImage endsWithImage = new BitmapImage(new Uri("../../Resources/Images/media-goto-next.ico", UriKind.Relative));
            BitmapImage startsWithImage = new BitmapImage(new Uri("../../Resources/Images/media-goto-previous.ico", UriKind.Relative));
            BitmapImage containsImage = new BitmapImage(new Uri("../../Resources/Images/media-pause.ico", UriKind.Relative));

            FilterOptions.Add(new FilterSelectionOptions(containsImage, "Contains"));
            FilterOptions.Add(new FilterSelectionOptions(startsWithImage, "Starts With"));
            FilterOptions.Add(new FilterSelectionOptions(endsWithImage, "Ends With"));
            return FilterOptions;
        }
    }

    /// <summary>
    /// Plain holder pairing an icon with its display text.
    /// </summary>
    public class FilterSelectionOptions
    {
        public BitmapImage TypeImage { get; set; }
        public string Content { get; set; }
        public FilterSelectionOptions(BitmapImage img, string str)
        {
            TypeImage = img;
            Content = str;
        }
    }
}

/*
 * Describes the part columns a user can filter on, and keeps one shared DataView of parts that
 * searches narrow and resets restore. Row filters change the current view in place. Tag and
 * location lookups swap in a new view from the part repository and set NeedToReloadTable, so
 * ResetFilter rebuilds the full view rather than only clearing the filter. Searches and resets
 * publish UpdateControlEvent so bound controls refresh.
 */
using PartsBin.Events;
using PartsBin.Helpers;
using PartsBin.Repository;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace PartsBin.Managers
{
    public class PartFilterItem
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        /// <summary>
        /// Tells what kind of value a filterable column holds: text, whole number or true/false.
        /// </summary>
        public enum PartFilterItemType
        {
            pfit_none,
            pfit_string,
            pfit_int,
            pfit_bool
        };
        public PartFilterItemType ItemType { get; set; }

        public PartFilterItem(string nm, string aka, PartFilterItemType type)
        {
            Name = nm;
            Alias = aka;
            ItemType = type;
        }
    }

    public static class PartFilterManager
    {
        private static DataView PartView;
        /// <summary>
        /// Set when PartView was replaced by a tag or location view. ResetFilter clears it after
        /// rebuilding the full view.
        /// </summary>
        private static bool NeedToReloadTable;

        /// <summary>
        /// The part repository must exist before first use. Otherwise PartView stays null, and the
        /// methods that set its RowFilter fail.
        /// </summary>
        static PartFilterManager()
        {
            if (MasterRepository._Part != null)
            {
                PartView = App.GetView(MasterRepository._Part.EntityDataTable);
            }
        }

        public static DataView GetAllAlerted()
        {
            // Stock must be strictly below the alert count, so a part with 5 in stock and
            // AlertCount 5 is not listed. Parts with AlertWhenLow false never appear.
            PartView.RowFilter = "CurrentStock < AlertCount and AlertWhenLow";
            return PartView;
        }

        public static DataView GetFilteredView(string tag)
        {
            NeedToReloadTable = true;
            PartView = MasterRepository._Part.GetFilteredView(tag);
            return PartView;
        }

        public static DataView GetViewFromLocationName(string locationName)
        {
            NeedToReloadTable = true;
            PartView = MasterRepository._Part.GetViewFromLocationName(locationName);
            return PartView;
        }

        public static void GetSearchResults(string query)
        {
            try
            {
                // The query uses DataView RowFilter expression syntax. An invalid expression
                // throws, the error is shown, and no update event is published.
                PartView.RowFilter = query;

                // update the view
                App.g_eventAggregator.GetEvent<UpdateControlEvent>().Publish(new UpdateControlMessage());
            }
            catch (Exception e)
            {
                MessageHelper.Error("ErrorMsg", e.Message);
            }
        }

        public static void ResetFilter()
        {
            // A tag or location search replaced the view with a subset, so the full part view is
            // fetched again.
            if (NeedToReloadTable)
            {
                PartView = MasterRepository._Part.GetAllAsView();
            }

            if (PartView.RowFilter != string.Empty)
            {
                // Setting the filter to null clears it and shows every row of the view.
                PartView.RowFilter = null;
            }
            NeedToReloadTable = false;
            // The update event is published once the view is reloaded and cleared.
            App.g_eventAggregator.GetEvent<UpdateControlEvent>().Publish(new UpdateControlMessage());
        }

        /// <summary>
        /// Builds a new list on each call. Name holds the column name, Alias the label, and the
        /// type tells how the value is read.
        /// </summary>
        public static List<PartFilterItem> GetPartFilterItemList()
        {
            // Go field by field and setup Public Names, Alias, Type
            return new List<PartFilterItem>
            {
                new PartFilterItem("Name","Part Name", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("Manufacturer","Manufacturer", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("Location","Location", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("Package","Package", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("Description","Description", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("CurrentStock","In Stock", PartFilterItem.PartFilterItemType.pfit_int),
                new PartFilterItem("Footprint","Footprint", PartFilterItem.PartFilterItemType.pfit_string),
                new PartFilterItem("AlertCount","Alert Count", PartFilterItem.PartFilterItemType.pfit_int),
                new PartFilterItem("AlertWhenLow","Low Alert", PartFilterItem.PartFilterItemType.pfit_bool),
            };
        }
    }
}

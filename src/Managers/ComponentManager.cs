using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PartsBin.Events;
using PartsBin.Helpers;
using PartsBin.Model;
using PartsBin.Repository;

namespace PartsBin.Managers
{
    // This manager handles the components selection and saving
    public static class ComponentManager
    {
        /// <summary>
        /// Set once the view pool has been created, so the pool is not created again.
        /// </summary>
        private static bool IsViewPoolCreated;

        // We handle the collections

        // Use these paramater reference for inventory and dependant classes to use:
        public static string CurrentComponentId { get; set; }
        public static string CurrentStorageLocationId { get; set; }
        public static DataRowView CurrentPart { get; set; }
        public static DataRowView CurrentAlertPart { get; set; }
        public static DataView CurrentAttachmentView { get; set; }
        public static DataView CurrentPartHistoryView { get; set; }
        public static DataView CurrentNoteView { get; set; }
        public static DataRowView SelectedSupplier { get; set; }
        public static DataRowView SelectedAttachment { get; set; }
        public static DataRowView SelectedManufacturer { get; set; }
        public static DataView PriceView { get; set; }
        public static DataView PartTagView { get; set; }
        public static string Tags { get; set; }

        // Setup a new Component
        public static void SetComponent(string cid)
        {
            // Validate creation
            CurrentComponentId = cid;
            // An empty id only clears the current id; the views from the previous part stay
            // loaded.
            if (cid != string.Empty)
            {
                try
                {
                    // Pepare data
                    if (!IsViewPoolCreated)
                    {
                        // Creates the pool once, before the first repository read.
                        App.CreateNewPool(); // does not have to be added every time
                        IsViewPoolCreated = true;
                    }

                    CurrentPart = MasterRepository._Part.GetByIdAsDataRowView(cid);
                    CurrentAttachmentView = MasterRepository._PartAttachmentView.GetAllAttachmentForPartById(cid);
                    CurrentPartHistoryView = MasterRepository._PartHistory.GetAllPartHistoryForPartById(cid);
                    if (CurrentPart != null)
                    {
                        // Kept as text because the dependent views pass ids around as strings.
                        CurrentStorageLocationId = CurrentPart.Row["StorageLocationId"].ToString();
                        MasterRepository._StorageLocation.GetAllAsView();
                    }

                    // Tags
                    PartTagView = MasterRepository._PartTag.GetAllTagByPartId(cid);
                    // Rebuilds the comma-separated Tags string from the new tag view.
                    ConvertTags();

                }

                // error handling
                catch (Exception e)
                {
                    // Load failures are logged and shown, then swallowed, so callers continue with
                    // partly updated state.
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "The component problem loading <id=" + cid + ">  " + e.Message);
                    MessageHelper.Error("LoadFailed", "Component", cid.ToString());
                }
            }
        }

        /// <summary>
        /// Returns false only when the user declines the low-stock warning; nothing is saved in
        /// that case.
        /// </summary>
        public static bool SavePart(string tags)
        {
            // Save warning
            if (int.Parse(CurrentPart.Row["CurrentStock"].ToString()) <= int.Parse(CurrentPart.Row["AlertCount"].ToString()))
            {
                // Warns when stock is at or below the alert count, for example 5 in stock with an
                // alert at 5.
                if (MessageHelper.GetFeedback("AlertError", false) == DialogResult.No)
                    return false;
            }

            // Other wise update normally
            // Update to the database
            MasterRepository._Part.Update(CurrentPart.Row);

            // Save Tags based on a csv list of tags
            SaveTags(tags);

            // Other views refresh only after both the part and its tags have been saved.
            App.g_eventAggregator.GetEvent<RefreshEvent>().Publish(new RefreshMessage());

            return true;
        }

        public static void RejectPartChange()
        {
            // Restores the row to its last accepted values.
            CurrentPart.Row.RejectChanges();
        }

        /// <summary>
        /// partList maps part id to display name; the name is used only in the history text.
        /// </summary>
        public static void BulkMoveParts(Dictionary<string, string> partList, DataRowView target)
        {
            string _locationId = target["StorageLocationId"].ToString();
            string _loc = target["Location"].ToString();
            foreach (KeyValuePair<string, string> part in partList)
            {
                // Each part is moved, then its history row is written; nothing undoes earlier
                // moves if one fails.
                MasterRepository._Part.Move(part.Key, _locationId, _loc);
                string msg = "The component [" + part.Value + "] has moved inventory to new location [" + _loc + "] (Bulk Move)";
                MasterRepository._PartHistory.Add(part.Key, ReasonCode.Moved, msg);
            }
        }

        public static void MovePart(DataRow dr)
        {
            StorageLocation location = new StorageLocation(dr);
            MasterRepository._Part.Move(CurrentComponentId, location.StorageLocationId.ToString(), location.Location);

            // Uses the name from CurrentPart, so CurrentComponentId and CurrentPart must refer to
            // the same part.
            string msg = "The component [" + CurrentPart["Name"].ToString() + "] has moved inventory to new location [" + location.Location + "]";
            MasterRepository._PartHistory.Add(CurrentComponentId, ReasonCode.Moved, msg);
            return;
        }

        public static string ConvertTags()
        {
            Tags = string.Empty;
            // Joins the tags with commas, for example a and b become "a,b"; with no tags the
            // result is empty.
            foreach (DataRowView drv in PartTagView)
            {
                Tags += drv["Content"].ToString() + ",";
            }
            if (Tags.Length > 0)
            {
                // Removes the trailing comma left by the loop.
                Tags = Tags.Substring(0, Tags.Length - 1);
            }
            return Tags;
        }

        public static void SaveTags(string tags)
        {
            // I don't want to manage notion of tags, just wipe out the release and reapply based on a string csv
            MasterRepository._PartTag.DeleteTags(CurrentComponentId);
            string tagId;
            foreach (var tag in tags.Split(','))
            {
                // Skips empty entries, for example from "a,,b", "a, " or an empty string; each
                // tag is looked up, created and linked by its trimmed text.
                if (tag.Trim() != string.Empty)
                {
                    // Get the TagId
                    DataRowView existingTag = MasterRepository._Tag.GetTagByContent(tag.Trim());

                    if (existingTag == null)
                    {
                        // Create a new Tag
                        tagId = MasterRepository._Tag.SaveTag(tag.Trim()).ToString();
                    }
                    else
                    {
                        // Extract our tag
                        tagId = existingTag["TagId"].ToString();
                    }
                    // Save the tag id
                    MasterRepository._PartTag.SaveTag(tagId, CurrentComponentId, tag.Trim());
                }
            }

            // DELETE ALL orphaned tags
            DeleteOrphanedTags();

            ConvertTags();
        }

        private static void DeleteOrphanedTags()
        {
            // The view is expected to list only tags that no part references.
            DataView tagView = MasterRepository._OrphanedTagView.GetAllAsView();

            foreach (DataRowView tag in tagView)
            {
                MasterRepository._Tag.Delete(tag["TagId"].ToString());
            }
        }
    }
}

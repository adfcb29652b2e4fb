/*
 * Coordinates a project's bill of materials across the database repositories and the in-memory
 * ProjectBomView. The methods work on CurrentProjectId, and updates also on CurrentBomId. Each
 * save, update and delete writes to the repository first and then mirrors the change into the
 * view. ProcessBomItems consumes checked BOM rows by decreasing part stock, records history and
 * sets the project to Completed or Pending. The save, update and process methods catch errors in
 * their main work, log and show them, and return false.
 */
using PartsBin.Repository;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Diagnostics;
using PartsBin.Model;

namespace PartsBin.Managers
{
    public static class ProjectManager
    {
        #region Properties

        /// <summary>
        /// Read only by UpdateProjectBomItem, which refuses to run while it is null; SetProject
        /// does not set it.
        /// </summary>
        public static string CurrentBomId { get; set; }
        /// <summary>
        /// Shared by every method below; SaveProjectBomItem and UpdateProjectBomItem stop and
        /// return false while it is null.
        /// </summary>
        public static string CurrentProjectId { get; set; }

        #endregion

        #region Methods

        public static void SetProject( string pid)
        {
            CurrentProjectId = pid;
        }

        /// <summary>
        /// Adds one BOM row to the database and mirrors it into the in-memory ProjectBomView,
        /// reusing the id the repository returns so both stay keyed alike. Returns true once saved.
        /// </summary>
        public static bool SaveProjectBomItem( DataRowView part, DataRowView bom)
        {
            // Without a project, a debugger break is requested and nothing is written.
            if (CurrentProjectId == null)
            {
                Debugger.Break();
                return false;
            }

            // A null part is logged and reported, and the method returns false.
            if (part != null)
            {
                try
                {
                    var drproject = MasterRepository._ProjectRepository.GetById(CurrentProjectId);
                    // The storage, project and status rows are read first because the view row
                    // needs the location, the project title and the status name alongside the
                    // part.
                    var drstorage = MasterRepository._StorageLocation.GetById(part["StorageLocationId"].ToString());
                    var drprojectstatus = MasterRepository._ProjectStatusRepository.GetById(drproject["ProjectStatusId"].ToString());
                    // A part whose storage location is missing is reported, and nothing is saved
                    // to either store.
                    if (drstorage != null)
                    {
                        // Count and Cost are parsed with current-culture rules before the call
                        // runs, so a non-numeric value throws into the catch below and nothing is
                        // written.
                        long bomid = MasterRepository._ProjectBomRepository.Add(
                                                    CurrentProjectId,
                                                    part["PartId"].ToString(),
                                                    int.Parse(bom.Row["Count"].ToString()),
                                                    decimal.Parse(bom.Row["Cost"].ToString()),
                                                    bom.Row["Comment"].ToString());

                        // Because the view row shares the database id, the single id passed to
                        // DeleteProjectBomItem reaches both the table and the view.
                        MasterRepository._ProjectBomView.Add(bomid.ToString(), CurrentProjectId, part["PartId"].ToString(),
                            part["CurrentStock"].ToString(),
                            int.Parse(bom.Row["Count"].ToString()),
                            decimal.Parse(bom.Row["Cost"].ToString()), part["Name"].ToString(), 
                            drstorage["Location"].ToString(), 
                            bom.Row["Comment"].ToString(),
                            drproject["Title"].ToString(),
                            drprojectstatus["Name"].ToString());
                        return true;
                    }
                    else
                    {
                        MessageHelper.LogError(MessageHelper.LogLevel.Error, "StorageLocation for part not found", "SaveProjectBomItem");
                        MessageHelper.Error("ObjectNotFound", "Storage Location");
                    }
                }
                catch (Exception ex)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message, "SaveProjectBomItem");
                    MessageHelper.Error("ErrorMsg", ex.Message);
                }
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Part Null Reference", "SaveProjectBomItem");
                MessageHelper.Error("NullReference", "Part");
            }
            return false;
        }
        /// <summary>
        /// Needs both CurrentBomId and CurrentProjectId; the database row is updated first and then
        /// the view, so a failure between them leaves the two out of step. Returns true once saved.
        /// </summary>
        public static bool UpdateProjectBomItem(DataRowView part, DataRowView bom)
        {
            // Both ids must be set; otherwise a debugger break is requested and nothing changes.
            if (CurrentBomId == null || CurrentProjectId == null)
            {
                Debugger.Break();
                return false;
            }

            if (part != null)
            {
                try
                {
                    //get existing
                    var drbom = MasterRepository._ProjectBomRepository.GetById(CurrentBomId);
                    // The BOM row's id is taken from the stored record rather than from
                    // CurrentBomId, and the project row supplies the status id used for the view.
                    var drproject = MasterRepository._ProjectRepository.GetById(CurrentProjectId);

                    //update the database
                    MasterRepository._ProjectBomRepository.Update(
                                                        drbom["ProjectBomId"].ToString(),
                                                        CurrentProjectId,
                                                        part["PartId"].ToString(),
                                                        int.Parse(bom.Row["Count"].ToString()),
                                                        decimal.Parse(bom.Row["Cost"].ToString()),
                                                        bom.Row["Comment"].ToString());

                    var drprojectstorage = MasterRepository._StorageLocation.GetById(part["StorageLocationId"].ToString());
                    var drprojectstatus = MasterRepository._ProjectStatusRepository.GetById(drproject["ProjectStatusId"].ToString());
                    if (drprojectstorage != null)
                    {
                        var id = part["StorageLocationId"].ToString();
                    }

                    //Update the ProjectBomView
                    MasterRepository._ProjectBomView.Update(
                        drbom["ProjectBomId"].ToString(), CurrentProjectId, part["PartId"].ToString(),
                         part["CurrentStock"].ToString(),
                        int.Parse(bom.Row["Count"].ToString()),
                        decimal.Parse(bom.Row["Cost"].ToString()), part["Name"].ToString(),                      
                        bom.Row["Comment"].ToString(),
                        drprojectstatus["Name"].ToString());
                    return true;
                }
                catch (Exception ex)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message, "UpdateProjectBomItem");
                    MessageHelper.Error("ErrorMsg", ex.Message);
                }
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "null reference Part", "UpdateProjectBomItem");
                MessageHelper.Error("NullReference", "Part");
            }
            return false;
        }
        /// <summary>
        /// Removes one BOM row by id from the database and then from the view; exceptions from
        /// either call reach the caller.
        /// </summary>
        public static void DeleteProjectBomItem( string id)
        {
            MasterRepository._ProjectBomRepository.Delete(id);
            MasterRepository._ProjectBomView.Delete(id);
        }
        /// <summary>
        /// Applies every checked BOM row of the current project to stock once the user confirms the
        /// step cannot be undone; answering No returns false with nothing changed.
        /// </summary>
        public static bool ProcessBomItems()
        {
            var drproject = MasterRepository._ProjectRepository.GetById(CurrentProjectId);
            var mr = MessageHelper.GetFeedback("CannotUndo", false);
            if (mr == System.Windows.Forms.DialogResult.No) return false;

            bool success = true;
            DataRowView drv_status = null;
            try
            {
                // Rows whose stock decrease fails are unchecked in the database and stay
                // unprocessed; rows that succeed are marked processed in the view and get a
                // history entry. For example, with three checked rows where one asks for more than
                // is in stock, two are processed, one stays unprocessed, and the project ends as
                // Pending.
                var view = MasterRepository._ProjectBomView.GetAllCheckedByProjectId(CurrentProjectId);
                if (view != null)
                {
                    foreach (DataRowView drv in view)
                    {
                        // The BOM Count is the amount taken from CurrentStock; CheckResult turns
                        // the repository's result code into success or a shown error.
                        if (!CheckResult(MasterRepository._Part.UpdateCurrentStock(
                                                drv["PartId"].ToString(),
                                                drv["Count"].ToString(),
                                            PartRepository.UpdateCountDirection.Decrease), drv["Name"].ToString()))
                        {
                            MasterRepository._ProjectBomRepository.UpdateIsCheckedStatus(drv["ProjectBOMId"].ToString(), false);
                        }
                        else
                        {
                            //Set the item as processed
                            drv["IsProcessed"] = true;

                            MasterRepository._ProjectHistoryRepository.Add(drv["ProjectId"].ToString(), ReasonCode.InventoryReduce,
                                "Part <" + drv["Name"].ToString() + "> has reduced items in inventory by <" + drv["Count"].ToString() + ">");
                        }

                        //reset the IsChecked - no feedback on this busines
                        drv["IsChecked"] = false;

                    }
                    //update the views - this way it doesn't rebuild on each item in the bom
                    view.Table.AcceptChanges();

                    //set IsProcessed in the ProjectBom table
                    MasterRepository._ProjectBomRepository.UpdateIsProcessedStatus(CurrentProjectId, true);
                    // Checked flags are cleared for the whole project in the database, matching
                    // the view rows reset in the loop.
                    MasterRepository._ProjectBomRepository.ResetIsCheckedStatus(CurrentProjectId);

                    //we need to updated the ProjectStatus in the Project table
                    var unprocessedCount = MasterRepository._ProjectBomView.GetAllUnprocessedByProjectId(CurrentProjectId).Count;
                
                    // The status follows from the view after the loop: no unprocessed rows gives
                    // Completed, and any left gives Pending.
                    if (unprocessedCount == 0)
                    {
                        drv_status = MasterRepository._ProjectStatusRepository.GetStatusByName("Completed");
                    }
                    else
                    {
                        drv_status = MasterRepository._ProjectStatusRepository.GetStatusByName("Pending");
                    }

                    MasterRepository._ProjectRepository.UpdateStatus(CurrentProjectId, drv_status["ProjectStatusId"].ToString());


                }
                else
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "view, null reference", "ProcessBomItems");
                    MessageHelper.Error("NullReference", "Project Part");
                }
            }
            catch (Exception ex)
            {
                // Any exception from the loop or the status update is logged and shown, and the
                // method returns false.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Error processing" + ex.Message, "ProcessBomItems");
                MessageHelper.Error("ErrorMsg", ex.Message);
                success = false;
            }
            return success; 
        }
        /// <summary>
        /// Turns a stock-update result into a user message and a log entry. UR_NULL, UR_ZERO and
        /// UR_GREATER give false; any other result gives true without a message.
        /// </summary>
        private static bool CheckResult(PartRepository.UpdateResult updres, string name)
        {
            bool success = true;
            switch (updres)
            {
                case PartRepository.UpdateResult.UR_NULL:
                    MessageHelper.Error("NullReference", "Part");
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Updated failed because the Part is null", "CheckResult");
                    success = false;
                    break;
                case PartRepository.UpdateResult.UR_ZERO:
                    MessageHelper.Error("UpdateFailed", "Part: " + name, " count is zero");
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Updated failed because the Part count cannot be zero", "CheckResult");
                    success = false;
                    break;
                case PartRepository.UpdateResult.UR_GREATER:
                    MessageHelper.Error("UpdateFailed", "Part: " + name,  " count is greater than stock");
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Updated failed because the Part count cannot be greater than stock", "CheckResult");
                    success = false;
                    break;
            }
            return success;
        }
        #endregion

    }
}

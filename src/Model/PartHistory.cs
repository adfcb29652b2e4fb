/*
 * Loads a part history entry from a DataRow or DataRowView of the history table, copying each
 * column into a typed property. Numbers, dates, the reason and the selection flag are read with
 * TryParse, so a bad or empty value falls back to that type's default instead of throwing.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Xml.Serialization;

namespace PartsBin.Model
{
    // Table type model
    public class PartHistory : EntityBase
    {
        // Public view
        public Int64 PartHistoryId { get; set; }
        public Int64 PartId { get; set; }
        public DateTime ActionDate { get; set; }
        public ReasonCode Reason { get; set; }
        public string Comment { get; set; }
        public bool IsSelected { get; set; }

        // Constructors
        public PartHistory() { }
        public PartHistory(object obj)
        {
            Int64 phId = 0;
            Int64 partId = 0;
            DateTime aDt = DateTime.Now;
            DataRow dr = null;
            ReasonCode rc = ReasonCode.Unknown;
            string comment;
            bool isSelected = false;

            // Any object that is not a DataRow is cast to DataRowView; other types throw
            // InvalidCastException.
            if (obj is DataRow)
            {
                dr = obj as DataRow;
            }
            else
            {
                dr = ((DataRowView)obj).Row;
            }

            comment = NormalizeText.Normalize(dr["Comment"].ToString());

            Int64.TryParse(dr["PartHistoryId"].ToString(), out phId);
            Int64.TryParse(dr["PartId"].ToString(), out partId);
            // On failure TryParse sets the date to DateTime.MinValue, not to the DateTime.Now it
            // started with.
            DateTime.TryParse(dr["ActionDate"].ToString(), out aDt);
            // An unknown reason text leaves rc at the enum's default value, not at
            // ReasonCode.Unknown.
            Enum.TryParse(dr["Reason"].ToString(), out rc);
            bool.TryParse(dr["IsSelected"].ToString(), out isSelected);

            // Setup public values
            PartHistoryId = phId;
            PartId = partId;
            ActionDate = aDt;
            Reason = rc;
            IsSelected = isSelected;
            Comment = comment;
            Comment = Convert(dr, "Comment");
        }
    }
}

using System;
using System.Data;

namespace PartsBin.Model
{
    // This is a work around, PartTag should be set up like Attachment and PartHistory
    // but I have different results sets for the part view and this is a just a work around for that
    // normally we would always use a DataRow but because of the Union filter that I use in the 
    // PartTag table we have a rowfiltervia data view (aka DataRowView)
    public class PartTag : EntityBase
    {
        public Int64 PartTagId { get; set; }
        public Int64 PartId { get; set; }
        public Int64 TagId { get; set; }
        public string Content { get; set; }

        public PartTag() { }
        /// <summary>
        /// Rows may come straight from the table or through a filtered DataView, so both forms are
        /// unwrapped to a DataRow.
        /// </summary>
        public PartTag(object obj)
        {
            // Setup defaults
            Int64 ptId = 0;
            Int64 partId = 0;
            Int64 tagId = 0;

            // Handle our working object
            DataRow dr = null;

            // Create our test
            if (obj is DataRow)
            {
                dr = obj as DataRow;
            }
            else
            {
                dr = ((DataRowView)obj).Row;
            }

            // Get our integers
            Int64.TryParse(dr["PartTagId"].ToString(), out ptId);
            Int64.TryParse(dr["PartId"].ToString(), out partId);
            Int64.TryParse(dr["TagId"].ToString(), out tagId);

            // Setup public view
            PartTagId = ptId;
            PartId = partId;
            TagId = tagId;
            // Content goes through Convert, so it follows the same text handling as the other
            // string columns.
            Content = Convert(dr, "Content");
        }
    }
}

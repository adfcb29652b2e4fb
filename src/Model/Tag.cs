/*
 * Loads a tag's id and text from a DataRow or DataRowView, using 0 for an id that does not parse.
 */
using System;
using System.Data;

namespace PartsBin.Model
{
    public class Tag : EntityBase
    {
        public Int64 TagId { get; set; }
        public string Content { get; set; }

        public Tag() { }
        public Tag(object obj)
        {
            Int64 tagId = 0;

            // Create our test
            DataRow dr = null;
            if (obj is DataRow)
            {
                dr = obj as DataRow;
            }
            else
            {
                dr = ((DataRowView)obj).Row;
            }
            // The tag's text comes from the Content column, read through Convert.
            Int64.TryParse(dr["TagId"].ToString(), out tagId);

            TagId = tagId;
            Content = Convert(dr, "Content");
        }
    }
}

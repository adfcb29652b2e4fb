/*
 * Builds an external tool record from a DataRow, or from a DataRowView by taking its Row. It
 * copies the numeric id and four text columns into properties.
 */
using System;
using System.Data;
namespace PartsBin.Model
{
    public class ExternalTool : EntityBase
    {
        public long ExternalToolId { get; set; }
        public String Title { get; set; }
        public String FileExtension { get; set; }
        public String Command { get; set; }
        public String Parameters { get; set; }

        public ExternalTool(object obj)
        {
            long lResult = 0;

            DataRow dataRow = null;
            if(obj is DataRow)
            {
                dataRow = (DataRow)obj;
            }
            else
            {
                dataRow = ((DataRowView)obj).Row;
            }
            // A non-numeric or empty id leaves ExternalToolId at 0. The text columns go through
            // the inherited Convert helper.
            long.TryParse(dataRow["ExternalToolId"].ToString(), out lResult);
            this.ExternalToolId = lResult;
            this.Title = Convert(dataRow, "Title");
            this.FileExtension = Convert(dataRow, "FileExtension");
            this.Command = Convert(dataRow, "Command");
            this.Parameters = Convert(dataRow, "Parameters");
        }

    }
}

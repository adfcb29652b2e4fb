/*
 * Builds an external widget record from a DataRow, or from a DataRowView by taking its Row. It
 * copies the numeric id and the title, widget type, command and parameters columns into
 * properties.
 */
using System;
using System.Data;
namespace PartsBin.Model
{
    public class ExternalWidget : EntityBase
    {
        public long ExternalWidgetId { get; set; }
        public String Title { get; set; }
        public String WidgetType { get; set; }
        public String Command { get; set; }
        public String Parameters { get; set; }

        public ExternalWidget(object obj)
        {
            long lResult = 0;

            DataRow dataRow = null;
            // Any object that is not a DataRow is cast to DataRowView, so an object of any other
            // type throws InvalidCastException.
            if(obj is DataRow)
            {
                dataRow = (DataRow)obj;
            }
            else
            {
                dataRow = ((DataRowView)obj).Row;
            }
            // When the id is not numeric, ExternalWidgetId stays 0.
            long.TryParse(dataRow["ExternalWidgetId"].ToString(), out lResult);
            this.ExternalWidgetId = lResult;
            this.Title = Convert(dataRow, "Title");
            this.WidgetType = Convert(dataRow, "WidgetType");
            this.Command = Convert(dataRow, "Command");
            this.Parameters = Convert(dataRow, "Parameters");
        }

    }
}

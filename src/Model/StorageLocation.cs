/*
 * Loads a storage location from a DataRow or DataRowView into properties whose setters all go
 * through EntityBase's SetProperty with their own name. The id and the delete flag are parsed with
 * TryParse, so invalid values become 0 and false, and the text columns are read through Convert.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace PartsBin.Model
{
    public class StorageLocation : EntityBase
    {
        // IDs
        private Int64 _storageLocationId;

        // Public accessors

        public Int64 StorageLocationId
        {
            // Setters pass the property name as a string, so renaming a property means updating
            // that string too.
            get { return _storageLocationId; }
            set
            {
                SetProperty(ref _storageLocationId, value, "StorageLocationId");
            }
        }
        private string _location;
        public string Location
        {
            get { return _location; }
            set
            {
                SetProperty(ref _location, value, "Location");
            }
        }

        // Description
        private string _description;
        public string Description
        {
            get { return _description; }
            set
            {
                SetProperty(ref _description, value, "Description");
            }
        }

        private bool _canDelete;
        /// <summary>
        /// Read from the CanDelete column; if that column does not parse as a boolean, the value is
        /// false.
        /// </summary>
        public bool CanDelete
        {
            get { return _canDelete; }
            set { SetProperty(ref _canDelete, value, "CanDelete"); }
        }

        public StorageLocation(object obj)
        {
            // Create our test
            DataRow dr = null;
            // A DataRowView is unwrapped to its underlying row. Any other non-DataRow object
            // throws InvalidCastException.
            if (obj is DataRow)
            {
                dr = obj as DataRow;
            }
            else
            {
                dr = ((DataRowView)obj).Row;
            }
            Int64 id = 0;
            bool cd = false;

            // An id that does not parse gives 0.
            Int64.TryParse(dr["StorageLocationId"].ToString(), out id);
            bool.TryParse(dr["CanDelete"].ToString(), out cd);

            // Ids
            StorageLocationId = id;
            Location = Convert(dr, "Location");
            Description = Convert(dr, "Description");
            CanDelete = cd;
        }
    }
}

/*
 * Holds one supplier's contact details, either built empty or loaded from a DataRow or
 * DataRowView. Each property keeps a private field, and its setter calls EntityBase's SetProperty
 * with the property's name. The loading constructor reads every text column through Convert and
 * parses the id with TryParse, so an id that does not parse becomes 0.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace PartsBin.Model
{
    public class Supplier : EntityBase
    {
        /// <summary>
        /// The supplier's key; it stays 0 until set or when the row's id does not parse.
        /// </summary>
        private long _supplierId;
        public long SupplierId
        {
            get { return _supplierId; }
            set
            {
                SetProperty(ref _supplierId, value, "SupplierId");
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                SetProperty(ref _name, value, "Name");
            }
        }

        /// <summary>
        /// Contact fields are kept as plain text from the row; the code does not check their
        /// format.
        /// </summary>
        private string _address;
        public string Address
        {
            get { return _address; }
            set
            {
                SetProperty(ref _address, value, "Address");
            }
        }

        private string _webAddress;
        public string WebAddress
        {
            get { return _webAddress; }
            set
            {
                SetProperty(ref _webAddress, value, "WebAddress");
            }
        }

        private string _emailAddress;
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                SetProperty(ref _emailAddress, value, "EmailAddress");
            }
        }

        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                SetProperty(ref _phone, value, "Phone");
            }
        }

        private string _phoneAlt;
        public string PhoneAlt
        {
            get { return _phoneAlt; }
            set
            {
                SetProperty(ref _phoneAlt, value, "PhoneAlt");
            }
        }

        private string _fax;
        public string Fax
        {
            get { return _fax; }
            set
            {
                SetProperty(ref _fax, value, "Fax");
            }
        }

        /// <summary>
        /// Free-form note, read from the Comment column like the other text fields.
        /// </summary>
        private string _comment;
        public string Comment
        {
            get { return _comment; }
            set
            {
                SetProperty(ref _comment, value, "Comment");
            }

        }

        /// <summary>
        /// Leaves every field at its default value: 0 for the id and null for the strings.
        /// </summary>
        public Supplier() { }

        // We can also create from a DataRow
        public Supplier(object obj) : this()
        {
            // long and Int64 are the same type, so this passes directly to Int64.TryParse.
            long id = 0;

            // Create our test
            DataRow dr = null;
            // A DataRowView is unwrapped to its row. Any other non-DataRow object throws
            // InvalidCastException.
            if (obj is DataRow)
            {
                dr = obj as DataRow;
            }
            else
            {
                dr = ((DataRowView)obj).Row;
            }

            // The id is parsed first but assigned last, after all the text properties are set.
            Int64.TryParse(dr["SupplierId"].ToString(), out id);
            Name = Convert(dr, "Name");
            Address = Convert(dr, "Address");
            WebAddress = Convert(dr, "WebAddress");
            EmailAddress = Convert(dr, "EmailAddress");
            Phone = Convert(dr, "Phone");
            PhoneAlt = Convert(dr, "PhoneAlt");
            Fax = Convert(dr, "Fax");
            Comment = Convert(dr, "Comment");

            // Ids
            SupplierId = id;
        }
    }
}

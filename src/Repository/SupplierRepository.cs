/*
 * Writes supplier rows to the database and keeps the cached Supplier table in step. Add inserts a
 * row built in the UI, then attaches it to the cache with its new id. Update writes the pending
 * edits found by GetChanges, and Delete removes a supplier from both. Name, address, web address,
 * email and comment pass through NormalizeText.Normalize before going into SQL; the prefix, phones
 * and fax pass through SqlText.
 */
using log4net;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;
using static PartsBin.Helpers.MessageHelper;
namespace PartsBin.Repository
{
    public class SupplierRepository : RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Constructor section
        public SupplierRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }
        #endregion
        #region Public method section
        /// <summary>
        /// A null view only shows NoChanges. Any failure is logged and its message shown.
        /// </summary>
        public void Add(DataRowView dt)
        {
            try
            {
                if (dt != null)
                {
                    string normname = NormalizeText.Normalize(dt["Name"].ToString());
                    string normAddress = NormalizeText.Normalize(dt["Address"].ToString());
                    string normWebAddress = NormalizeText.Normalize(dt["WebAddress"].ToString());
                    string normEmail = NormalizeText.Normalize(dt["EmailAddress"].ToString());
                    string webPrefix = dt["WebAddressPrefix"].ToString();
                    string phone1 = dt["Phone"].ToString();
                    string phone2 = dt["PhoneAlt"].ToString();
                    string fax = dt["Fax"].ToString();
                    string normComment = NormalizeText.Normalize(dt["Comment"].ToString());
                    string strCmd = "INSERT INTO " + EntityDataTable.TableName +
                                    " (Name, Address, WebAddressPrefix, WebAddress, EmailAddress, Phone, PhoneAlt, Fax, Comment) VALUES ('" +
                                            normname + "', '" +
                                            normAddress + "', '" +
                                            SqlText(webPrefix) + "', '" +
                                            normWebAddress + "', '" +
                                            normEmail + "', '" +
                                            SqlText(phone1) + "', '" +
                                            SqlText(phone2) + "', '" +
                                            SqlText(fax) + "', '" +
                                            normComment + "')"; //Medium trust issue
                    // The value returned by ExecuteNonQuery is stored as SupplierId before the row
                    // joins the cache, so the cached row carries the database id.
                    long returnVal = MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd);
                    dt["SupplierId"] = returnVal;
                    // The row joins the table only after the insert returns, so a failed insert
                    // leaves the cache as it was.
                    EntityDataTable.Rows.Add(dt.Row);
                    // Accepting marks the new row as stored.
                    EntityDataTable.AcceptChanges();
                }
                else
                {
                    MessageHelper.Information("NoChanges", new string[] { });
                }
            }
            catch  (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, e.Message, "Add");
                MessageHelper.Error(e.Message, new string[] { });
            }
        }
        //Called when user is moving from a control, finished editing row 
        public void Update()
        {
            // GetChanges returns null when nothing is pending, which leads to the NoChanges
            // message.
            DataTable dt = EntityDataTable.GetChanges();
            if (dt != null && dt.Rows.Count > 0)
            {
                // The values and the key are read from the first row of the changes copy.
                string normname = NormalizeText.Normalize(dt.Rows[0]["Name"].ToString());
                string normAddress = NormalizeText.Normalize(dt.Rows[0]["Address"].ToString());
                string normWebAddress = NormalizeText.Normalize(dt.Rows[0]["WebAddress"].ToString());
                string normEmail = NormalizeText.Normalize(dt.Rows[0]["EmailAddress"].ToString());
                string webPrefix = dt.Rows[0]["WebAddressPrefix"].ToString();
                string phone1 = dt.Rows[0]["Phone"].ToString();
                string phone2 = dt.Rows[0]["PhoneAlt"].ToString();
                string fax = dt.Rows[0]["Fax"].ToString();
                string normComment = NormalizeText.Normalize(dt.Rows[0]["Comment"].ToString());
                //Create cmd string and call Update method
                string strCmd = "UPDATE " + EntityDataTable.TableName +
                                " SET Name='" + normname + "', Address='" + normAddress + 
                                        "', WebAddressPrefix='" + SqlText(webPrefix) +
                                        "', WebAddress='" + normWebAddress +
                                        "', EmailAddress='" + normEmail +
                                        "', Phone='" + SqlText(phone1) + 
                                        "', PhoneAlt='" + SqlText(phone2) +
                                        "', Fax='" + SqlText(fax) +
                                        "', Comment='" + normComment +
                                        "'" +
                                        "  WHERE SupplierId=" + dt.Rows[0]["SupplierId"].ToString();  //Medium trust issue
                MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd);
                // Accepting the table makes the pending edits the stored values.
                EntityDataTable.AcceptChanges();
            }
            else
            {
                MessageHelper.Information("NoChanges", new string[] { });
            }
        }
        public void Delete(String id)
        {
            // The database delete runs before the cache lookup. An id missing from the cache is
            // therefore still deleted there and only logged.
            string sqlStr = "delete from Supplier where SupplierId = " + id;
            MasterRepository.ExecuteScalar(EntityDataTable, sqlStr); //Medium trust issue
            DataRow row = base.GetById(id);
            if (row == null)
            {
                MessageHelper.LogError(LogLevel.Error, "Supplier not found, id = " + id, "Delete");
                return;
            }
            // Rows.Remove takes the row out of the table at once.
            EntityDataTable.Rows.Remove(row);
            EntityDataTable.AcceptChanges();
        }
        #endregion
        #region Override section
        public override string GetQueryString()
        {
            // Loads the suppliers sorted by name, ignoring case.
            return "select * from Supplier order by Name COLLATE NOCASE";
        }

       
        #endregion
    }
}

/*
 * Holds the shared SQLite access for every repository. On first use, the static constructor
 * resolves the database path from the DatabaseLocation setting, builds one repository per table or
 * view, and fills each table registered through AddTable. ReloadDatabase rebuilds ConnectionString
 * from that setting and checks the schema version. If the check fails, it switches to PartsBin.db
 * beside the executable, then refills each registered table with its full or lazy query.
 * ExecuteQuery, ExecuteNonQuery and ExecuteScalar open a new connection on every call, log
 * exceptions raised in their SQL work, and return a default value in place of a result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using Config = PartsBin.Configuration.ConfigMgr;
using PartsBin.Helpers;

namespace PartsBin.Repository
{
  public static class MasterRepository
  {
    private static readonly log4net.ILog log =
      log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Holds the tables that ReloadDatabase refreshes, in the order they were added. AddTable does
    /// not check for duplicates, so a table added twice is queried twice on each reload.
    /// </summary>
    private static List<RepositoryBase> TableList = new List<RepositoryBase>();

    /// <summary>
    /// The connection, command and reader are shared by all three Execute methods and are replaced
    /// on every call.
    /// </summary>
    private static SQLiteConnection conn = null;
    private static SQLiteCommand _command = null;
    /// <summary>
    /// Only ExecuteQuery assigns reader; ExecuteNonQuery closes it if it is still open.
    /// </summary>
    private static SQLiteDataReader reader = null;

    /// <summary>
    /// After ReloadDatabase this is a full connection string, so a saved path of D:\Bins\parts.db
    /// gives "Data Source=D:\Bins\parts.db". Between ValidateDatabase and ReloadDatabase it can
    /// hold a bare path.
    /// </summary>
    public static string ConnectionString { get; set; }

    /// <summary>
    /// Each repository property is assigned again on every LoadDatabase call; the string passed to
    /// its constructor is the table or view name.
    /// </summary>
    public static AttachmentRepository _Attachment { get; set; }
    public static StorageLocationRepository _StorageLocation { get; set; }
    public static SupplierRepository _Supplier { get; set; }
    public static ExternalToolRepository _ExternalTool { get; set; }
    public static ExternalWidgetRepository _ExternalWidget { get; set; }
    public static TagRepository _Tag { get; set; }
    public static PreferencesRepository _Preferences { get; set; }

    public static ManufacturerRepository _Manufacturer { get; set; }

    public static PartRepository _Part { get; set; }
    public static PartAttachmentRepository _PartAttachment { get; set; }

    public static PartHistoryRepository _PartHistory { get; set; }
    public static PartTagRepository _PartTag { get; set; }
    public static PartPricingRepository _PartPricing { get; set; }

    public static OrderRepository _OrderRepository { get; set; }
    public static OrderPartRepository _OrderPartRepository { get; set; }
    public static OrderStatusRepository _OrderStatusRepository { get; set; }
    public static OrderHistoryRepository _OrderHistory { get; set; }

    public static ProjectRepository _ProjectRepository { get; set; }
    public static ProjectHistoryRepository _ProjectHistoryRepository { get; set; }
    public static ProjectAttachmentRepository _ProjectAttachmentRepository { get; set; }
    public static ProjectBomRepository _ProjectBomRepository { get; set; }
    public static ProjectStatusRepository _ProjectStatusRepository { get; set; }

    public static PartAttachmentViewRepository _PartAttachmentView { get; set; }
    public static OrphanedTagViewRepository _OrphanedTagView { get; set; }

    public static OrderViewRepository _OrderView { get; set; }
    public static OrderPartViewRepository _OrderPartView { get; set; }

    public static ProjectAttachmentViewRepository _ProjectAttachmentView { get; set; }
    public static ProjectBomViewRepository _ProjectBomView { get; set; }

    public static PartStorageViewRepository _PartStorageView { get; set; }
    public static PartOrderHistoryViewRepository _PartOrderHistoryView { get; set; }

    public static ProjectViewRepository _ProjectViewRepository { get; set; }

    /// <summary>
    /// Any exception from resolving the path or loading the tables is logged as Fatal and
    /// swallowed, so later members see whatever state existed before the failure.
    /// </summary>
    static MasterRepository()
    {
      try
      {
        ValidateDatabase();

        LoadDatabase();
      }
      catch (Exception ex)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Fatal, ex.Message);
      }
    }

    public static void AddTable(RepositoryBase table)
    {
      TableList.Add(table);
    }

    public static void ReloadDatabase()
    {
      // Always rebuilt from the saved setting, so this replaces the value LoadDatabase prefixed.
      ConnectionString = "Data Source=" + Config.Instance.settingProvider.GetSingleValue("DatabaseLocation", "value");

      // A failed check clears DatabaseLocation, which makes ValidateDatabase point
      // ConnectionString at PartsBin.db next to the executable and save that path.
      if (!CheckVersion())
      {
        ValidateDatabase();
      }

      foreach (var table in TableList)
      {
        // Lazy tables get only the narrower lazy query here, unless LoadTable already filled them
        // with the full query, which they then get again.
        table.EntityDataTable.Clear();
        if (!table.LazyLoad || table.IsTableLoaded)
        {
          ExecuteQuery(table.EntityDataTable, table.GetQueryString());
        }
        else
        {
          ExecuteQuery(table.EntityDataTable, table.GetLazyLoadQueryString());
        }
      }
    }

    /// <summary>
    /// Returns false when the Version table is missing or empty, or when its first row's
    /// MajorVersion.MinorVersion, for example "3.1", differs from the configured DatabaseVersion;
    /// it then warns and clears the saved DatabaseLocation.
    /// </summary>
    private static bool CheckVersion()
    {
      bool retval = true;

      DataTable versionTable = new DataTable("Version");
      string dbversion = Config.Instance.appProvider.GetKeyValue("DatabaseVersion");

      // A query that fails, for example because the file cannot be opened, also leaves zero rows
      // and counts as a mismatch.
      string query = "SELECT name FROM sqlite_master WHERE type='table' and name = 'Version'";
      ExecuteQuery(versionTable, query);
      if (versionTable.Rows.Count == 0)
      {
        retval = false;
      }
      else
      {
        query = "SELECT * FROM Version";
        // Reuses versionTable; ExecuteQuery clears its rows first, so only the Version rows are
        // counted.
        ExecuteQuery(versionTable, query);
        if (versionTable.Rows.Count > 0)
        {
          // MajorVersion 3 and MinorVersion 1 give "3.1", which is compared as an exact string
          // with the configured value.
          string ver = versionTable.Rows[0]["MajorVersion"].ToString() + "." + versionTable.Rows[0]["MinorVersion"].ToString();
          retval = dbversion == ver;
        }
        else
        {
          retval = false;
        }
      }

      if (!retval)
      {
        // Substring(12) drops the 12-character "Data Source=" prefix so the message shows only the
        // path.
        string msg = "The database [" + ConnectionString.Substring(12)
                    + "] version is not the latest and needs to be updated,"
                    + System.Environment.NewLine + "    Please run the DatabaseUpdated application."
                    + System.Environment.NewLine + "    Falling back to the default database.";
        MessageHelper.LogError(MessageHelper.LogLevel.Error, msg);
        MessageHelper.Error("DatabaseError", msg);
        // Clearing the saved location here is what makes the ValidateDatabase call in
        // ReloadDatabase pick the default database.
        Config.Instance.settingProvider.SetValue("DatabaseLocation", "value", "");
        Config.Instance.configMgr.SaveConfigChanges();
      }

      return retval;
    }

    public static void LoadDatabase()
    {
      // ReloadDatabase below rebuilds ConnectionString from the setting, and that later value is
      // the one the queries use.
      ConnectionString = "Data Source=" + ConnectionString;

      _Attachment = new AttachmentRepository("Attachment", true);
      _StorageLocation = new StorageLocationRepository("StorageLocation", true);
      _Supplier = new SupplierRepository("Supplier", true);
      _ExternalTool = new ExternalToolRepository("ExternalTool", true);
      _ExternalWidget = new ExternalWidgetRepository("ExternalWidget", true);
      // Tag and Part are the only repositories here built with lazyload false; all the others pass
      // true.
      _Tag = new TagRepository("Tag", false);
      _Preferences = new PreferencesRepository("Preferences", true);
      _Manufacturer = new ManufacturerRepository("Manufacturer", true);
      _PartAttachment = new PartAttachmentRepository("PartAttachment", true);
      _Part = new PartRepository("Part", false);
      _PartHistory = new PartHistoryRepository("PartHistory", true);
      _PartTag = new PartTagRepository("PartTag", true);
      _PartPricing = new PartPricingRepository("PartPricing", true);
      // The order repository and its view are backed by PartOrder and PartOrderView.
      _OrderRepository = new OrderRepository("PartOrder", true);
      _OrderPartRepository = new OrderPartRepository("OrderPart", true);
      _OrderStatusRepository = new OrderStatusRepository("OrderStatus", true);
      _OrderHistory = new OrderHistoryRepository("OrderHistory", true);
      _ProjectRepository = new ProjectRepository("Project", true);
      _ProjectHistoryRepository = new ProjectHistoryRepository("ProjectHistory", true);
      _ProjectAttachmentRepository = new ProjectAttachmentRepository("ProjectAttachment", true);
      _ProjectBomRepository = new ProjectBomRepository("ProjectBom", true);
      _ProjectStatusRepository = new ProjectStatusRepository("ProjectStatus", true);
      _PartAttachmentView = new PartAttachmentViewRepository("PartAttachmentView", true);
      _OrphanedTagView = new OrphanedTagViewRepository("OrphanedTagView", true);
      _OrderView = new OrderViewRepository("PartOrderView", true);
      _OrderPartView = new OrderPartViewRepository("OrderPartView", true);
      _ProjectAttachmentView = new ProjectAttachmentViewRepository("ProjectAttachmentView", true);
      _ProjectBomView = new ProjectBomViewRepository("ProjectBomView", true);
      _PartStorageView = new PartStorageViewRepository("PartStorageView", true);
      _PartOrderHistoryView = new PartOrderHistoryViewRepository("PartOrderHistoryView", true);
      _ProjectViewRepository = new ProjectViewRepository("ProjectView", true);

      // The version check runs as part of this call, so even the first load can fall back to the
      // default database.
      ReloadDatabase();
    }

    private static void ValidateDatabase()
    {
      // GetEntryAssembly can return null, for example when the code is hosted from unmanaged code,
      // so the location falls back to this assembly.
      var asm = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
      string exeLocation = System.IO.Path.GetDirectoryName(asm.Location);
      ConnectionString = Config.Instance.settingProvider.GetSingleValue("DatabaseLocation", "value");
      // With no saved location, the default PartsBin.db beside the executable is used and written
      // back to the settings, so the next start reads that path directly.
      if ((ConnectionString == null) || (ConnectionString == String.Empty))
      {
        ConnectionString = "Data Source=" + exeLocation + "\\PartsBin.db";
        Config.Instance.settingProvider.SetValue("DatabaseLocation", "value", exeLocation + "\\PartsBin.db");
        Config.Instance.configMgr.SaveConfigChanges();
      }
    }

    /// <summary>
    /// Setting IsTableLoaded after the fill switches this table to its full query in every later
    /// ReloadDatabase call.
    /// </summary>
    public static void LoadTable(RepositoryBase tab)
    {
      ExecuteQuery(tab.EntityDataTable, tab.GetQueryString());
      tab.IsTableLoaded = true;
    }

    public static object ExecuteScalar(DataTable table, string sql)
    {
      // An empty parameter array goes through the same path as a call with parameters; AddRange
      // with no items adds nothing.
      return ExecuteScalar(table, sql, new SQLiteParameter[0]);
    }

    /// <summary>
    /// Returns the first column of the first result row, or null when the query yields nothing or
    /// throws; exceptions in the try are logged, not rethrown.
    /// </summary>
    public static object ExecuteScalar(DataTable table, string sql, params SQLiteParameter[] parameters)
    {
      object retval = null;

      // A null table is only logged; the SQL still runs, and the error report below then has no
      // row errors to list.
      if (table == null)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "sql [" + sql + "]");
      }

      // create a new SQLite command and assign the command string
      try
      {
        // and execute the command
        conn = new SQLiteConnection(ConnectionString);

        conn.Open();
        _command = conn.CreateCommand();
        _command.CommandText = sql;
        if (parameters != null)
        {
          _command.Parameters.AddRange(parameters);
        }

        retval = _command.ExecuteScalar();
      }
      catch (Exception ex)
      {
        string msg = string.Empty;
        // Any rows the table has flagged with errors are listed here. The ?? turns a null table
        // into an empty array, so the column loop never runs against a null table.
        var rows = table?.GetErrors() ?? new DataRow[0];
        for (int i = 0; i < rows.Length; i++)
        {
          foreach (DataColumn column in table.Columns)
          {
            msg += rows[i].GetColumnError(column) + System.Environment.NewLine;
          }
        }

        MessageHelper.LogError(MessageHelper.LogLevel.Error, "table [" + table?.TableName + "] sql [" + sql + "] msg [" + ex.Message + "] error:: " + msg);
      }
      finally
      {
        // close the connection
        conn.Close();

        _command?.Dispose();
      }
      return retval;
    }

    public static long ExecuteNonQuery(DataTable table, string sql)
    {
      return ExecuteNonQuery(table, sql, new SQLiteParameter[0]);
    }

    /// <summary>
    /// Returns the number of affected rows, or the new rowid for an INSERT, and 0 when the command
    /// throws.
    /// </summary>
    public static long ExecuteNonQuery(DataTable table, string sql, params SQLiteParameter[] parameters)
    {
      long retval = 0;

      // Unlike the other two Execute methods, a null table is logged here only at Information
      // level.
      if (table == null)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Information, "sql [" + sql + "]");
      }

      // create a new SQLite command and assign the command string
      try
      {
        // and execute the command
        conn = new SQLiteConnection(ConnectionString);

        conn.Open();
        _command = conn.CreateCommand();
        _command.CommandText = sql;
        if (parameters != null)
        {
          _command.Parameters.AddRange(parameters);
        }

        retval = _command.ExecuteNonQuery();

        // if a row was inserted then get its key
        if (_command.CommandText.Contains("INSERT"))
        {
          reader?.Close();
          sql = "SELECT last_insert_rowid()";
          // last_insert_rowid() takes no parameters and is tracked per SQLite connection, so it
          // must run on this same open connection.
          _command.Parameters.Clear();
          _command.CommandText = sql;
          retval = (long)_command.ExecuteScalar();
        }
      }
      catch (Exception ex)
      {
        string msg = string.Empty;
        var rows = table?.GetErrors() ?? new DataRow[0];
        for (int i = 0; i < rows.Length; i++)
        {
          foreach (DataColumn column in table.Columns)
          {
            msg += rows[i].GetColumnError(column) + System.Environment.NewLine;
          }
        }

        MessageHelper.LogError(MessageHelper.LogLevel.Error, "table [" + table?.TableName + "] sql [" + sql + "] msg [" + ex.Message + "] error:: " + msg);
      }
      finally
      {
        // close the connection
        if (reader != null && !reader.IsClosed)
        {
          reader.Close();
        }
        conn.Close();

        _command?.Dispose();
      }

      return retval;
    }

    public static long ExecuteQuery(DataTable table, string sql)
    {
      return ExecuteQuery(table, sql, new SQLiteParameter[0]);
    }

    /// <summary>
    /// The result is the rows loaded into table; the returned value stays 0 on every path.
    /// </summary>
    public static long ExecuteQuery(DataTable table, string sql, params SQLiteParameter[] parameters)
    {
      long retval = 0;

      if (table == null)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "sql [" + sql + "]");
      }

      // create a new SQLite command and assign the command string
      try
      {
        // and execute the command
        conn = new SQLiteConnection(ConnectionString);
        conn.Open();
        // Once this line runs, a query that then fails leaves table empty rather than holding old
        // rows. A null table throws here, and the catch logs it.
        table.Clear();
        _command = conn.CreateCommand();
        _command.CommandText = sql;
        if (parameters != null)
        {
          _command.Parameters.AddRange(parameters);
        }

        reader = _command.ExecuteReader();
        // DataTable.Load adds any reader columns the table lacks, so one DataTable can take
        // results of different shapes.
        table.Load(reader);
      }
      catch (Exception ex)
      {
        string msg = string.Empty;
        var rows = table?.GetErrors() ?? new DataRow[0];
        for (int i = 0; i < rows.Length; i++)
        {
          foreach (DataColumn column in table.Columns)
          {
            msg += rows[i].GetColumnError(column) + System.Environment.NewLine;
          }
        }

        MessageHelper.LogError(MessageHelper.LogLevel.Error, "table [" + table?.TableName + "] sql [" + sql + "] msg [" + ex.Message + "] error:: " + msg);
      }
      finally
      {
        // close the connection
        if (reader != null && !reader.IsClosed)
        {
          reader.Close();
        }
        conn.Close();

        _command?.Dispose();
      }

      return retval;
    }
  }
}

/*
 * Opens links, files and configured external tools. Links go straight to the shell. Files are
 * matched by extension against the external-tool repository, which picks the program (asking the
 * user when several match) or falls back to the shell's default handler. Tool rows from a grid
 * launch their own Command with their Parameters. Launch failures are shown through MessageHelper
 * message keys rather than thrown.
 */
using System.Data;
using PartsBin.Repository;
using System.Diagnostics;
using System.IO;
using System;
using log4net;
using System.Reflection;
using System.Windows.Forms;
using PartsBin.Views;

namespace PartsBin.Helpers
{
    public static class ExternalTools
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        //Will start a link,document or external program
        public static void RunExternalApp(string filename, string type = "LINK")
        {
            // The type is compared case-insensitively; FILE and NOTE take the same route, and any
            // other type does nothing.
            switch (type.ToUpper())
            {
                case "FILE": StartExternalToolApplication(filename);
                    break;
                case "LINK":
                    Process.Start(new ProcessStartInfo { FileName = filename, UseShellExecute = true });
                    break;
                case "NOTE":
                    StartExternalToolApplication(filename);
                    break;
            }
            
        }
        /// <summary>
        /// Launches the tool in a selected row, using its Command column as the program and its
        /// Parameters column as the arguments.
        /// </summary>
        public static void RunExternalTool(DataRowView drv)
        {
            if (drv == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            try
            {
                DataRow dr = drv.Row;
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = dr["Command"].ToString();
                psi.UseShellExecute = true;

                if (dr["Parameters"] != null)
                {
                    psi.Arguments = dr["Parameters"].ToString();
                }
                System.Diagnostics.Process.Start(psi);
            }
            catch (System.Exception ex)
            {
                // Any start failure, such as a program that cannot be found, is reported to the
                // user and swallowed.
                MessageHelper.Error("LaunchFailed", ex.Message);
            }
        }

        private static void StartExternalToolApplication(string path, string param = null)
        {
          
            // A path that does not exist is reported, and nothing is launched.
            if (!File.Exists(path))
            {
                MessageHelper.Error("InvalidFile", path);
                return;
            }
            
            try
            {
                //Determine if we need a tool
                string ext = Path.GetExtension(path);
                if (ext == null) return;
                // A file with no extension is not opened at all, since every launch happens inside
                // this branch.
                if (ext != String.Empty)
                {
                    //remove the leading '.'
                    if (ext.StartsWith("."))
                    {
                        ext = ext.Substring(1);
                    }

                    DataRow dr = null;
                    // Tools are looked up by the bare extension, e.g. "pdf" for "manual.pdf".
                    var rows = MasterRepository._ExternalTool.GetByExtension(ext);

                    if (rows == null)
                    {
                        Process.Start(new ProcessStartInfo { FileName = path, UseShellExecute = true });
                        return;
                    }

                    if (rows.Count > 1) //user must select
                    {
                        // When several tools match, a selection dialog opens; cancelling it
                        // launches nothing.
                        ToolSelectionWindow tsw = new ToolSelectionWindow(rows);
                        var result = tsw.ShowDialog();
                        if (result == true)
                        {
                            dr = tsw.VM.SelectedTool;

                            string command = CheckForSystemEnvironmentVariables(dr["Command"].ToString());
                            
                            //Create the Process start string
                            if (dr != null)
                            {
                                // The path is quoted ahead of the tool's own parameters so that
                                // spaces stay inside one argument, e.g. C:\My Docs\a.txt with
                                // parameters -r gives "C:\My Docs\a.txt" -r.
                                Process.Start(command, "\"" + path + "\" " + dr["Parameters"].ToString());
                            }
                        }
                    }
                    else
                    {
                        // A single matching tool is used without asking.
                        dr = rows[0];
                        string command = CheckForSystemEnvironmentVariables(dr["Command"].ToString());

                        //Create the Process start string
                        if (dr != null)
                        {
                            Process.Start(command, "\"" + path + "\" " + dr["Parameters"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while choosing or starting a tool is logged and shown as an
                // invalid-file message.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "There was a problem trying to invoke file: " + ex.Message, "StartExternalToolApplication");
                MessageHelper.Error("InvalidFile", path);
            }
        }
        /// <summary>
        /// Expands %SystemDrive% in a tool command and adds a backslash after it: if it expands to
        /// C:, then %SystemDrive%Tools\x.exe becomes C:\Tools\x.exe. Other variables are left as
        /// written.
        /// </summary>
        private static string CheckForSystemEnvironmentVariables(string path)
        {
            string systemDrive = Environment.ExpandEnvironmentVariables("%SystemDrive%");

            //support other system environment variables as necessary. 
            if (path.Contains("SystemDrive"))
                path = path.Replace("%SystemDrive%", systemDrive + "\\");

            return path;
        }

    }
}

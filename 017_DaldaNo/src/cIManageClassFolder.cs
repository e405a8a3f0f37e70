/*
 * Reads class-and-folder pairs from a stored procedure after tagging the KHData session with an
 * application name and the logged-on handler code. Each row of the first result table becomes one
 * cIManageClassFolder holding both strings. A failed query, or a result that lacks either column,
 * yields an empty list rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using GalvoNix;
using ComponentLogon;

namespace DaldaNo
{
    internal class cIManageClassFolder
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _IManageClass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _IManageFolder;

        public string IManageClass
        {
            get
            {
                return _IManageClass;
            }
            set
            {
                _IManageClass = value;
            }
        }

        public string IManageFolder
        {
            get
            {
                return _IManageFolder;
            }
            set
            {
                _IManageFolder = value;
            }
        }

        /// <summary>
        /// Returns a new list on each call, in the row order of the result table; when nothing can
        /// be read the list is empty, never null.
        /// </summary>
        public static List<cIManageClassFolder> ListIManageClassFolders()
        {
            DataSet dsResult = null;
            List<cIManageClassFolder> vReturn = new List<cIManageClassFolder>();

            KHData adKHData = new KHData();

            try
            {
                // Failures setting the application name or the handler code are swallowed, so the
                // query still runs without them.
                adKHData.ApplicationName("KHDesktop_OfficeAddin");
            }
            catch (Exception ex)
            {
            }

            try
            {
                adKHData.CurrentHandlerCode = LogonHandler.sHandler;
            }
            catch
            {
            }

            var KeyhouseConnection = adKHData.EvlavelConnection();

            try
            {
                // If the query throws, dsResult stays null, the parsing block is skipped and the
                // empty list is returned.
                dsResult = adKHData.FillDataSetWithoutTransaction("[dbo].[ky_NETSPListIManageClassFolders]", true);
            }
            catch
            {
            }

            if (dsResult != null)
            {
                // Every guard must pass before any row is read. For example, a table with
                // IManageClass but no IManageFolder column returns zero items.
                if (dsResult.Tables != null)
                    if (dsResult.Tables.Count > 0)
                        if (dsResult.Tables[0].Columns != null)
                            if (dsResult.Tables[0].Columns.Contains("IManageClass") == true)
                                if (dsResult.Tables[0].Columns.Contains("IManageFolder") == true)
                                    if (dsResult.Tables[0].Rows != null)
                                        if (dsResult.Tables[0].Rows.Count > 0)
                                        {

                                            foreach (DataRow dr in dsResult.Tables[0].Rows)
                                            {
                                                cIManageClassFolder anclass = new cIManageClassFolder();

                                                anclass.IManageClass = Conversions.ToString(dr["IManageClass"]);
                                                anclass.IManageFolder = Conversions.ToString(dr["IManageFolder"]);

                                                vReturn.Add(anclass);
                                            }
                                        }

                try
                {
                    // The data set is disposed once the rows are copied into plain objects, so the
                    // returned list holds no reference to it.
                    dsResult.Dispose();
                }
                catch { }

                dsResult = null;
            }

            return vReturn;
        }
    }
}

/*
 * Fetches the mapping from KeyhouseClass values to IManageClass and IManageFolder through a stored
 * procedure, after tagging the KHData session with an application name and the logged-on handler
 * code. Each row of the first result table becomes one cIManageClassReference with four strings. A
 * failed setup step is ignored, and a failed query or a table lacking the checked columns gives an
 * empty list.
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
    /// <summary>
    /// Holds one mapping row: a KeyhouseClass with its description, paired with an IManageClass and
    /// an IManageFolder.
    /// </summary>
    internal class cIManageClassReference
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _KeyhouseClass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _KeyhouseClassDescription;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _IManageClass;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _IManageFolder;

        public string KeyhouseClass
        {
            get
            {
                return _KeyhouseClass;
            }
            set
            {
                _KeyhouseClass = value;
            }
        }

        public string KeyhouseClassDescription
        {
            get
            {
                return _KeyhouseClassDescription;
            }
            set
            {
                _KeyhouseClassDescription = value;
            }
        }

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
        /// Returns a fresh list on each call, ordered as the result rows; it is empty, never null,
        /// when nothing could be read.
        /// </summary>
        public static List<cIManageClassReference> ListIManageClassReferences()
        {
            DataSet dsResult = null;
            List<cIManageClassReference> vReturn = new List<cIManageClassReference>();

            KHData adKHData = new KHData();

            try
            {
                // Setup errors here are swallowed, so the query is still attempted with whatever
                // settings took effect.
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
                // A query that throws leaves dsResult null, which skips parsing and returns the
                // empty list.
                dsResult = adKHData.FillDataSetWithoutTransaction("[dbo].[ky_NETSPListIManageClassReferences]", true);
            }
            catch
            {
            }

            if (dsResult != null)
            {
                // Only KeyhouseClass and IManageFolder are checked here. The loop also reads
                // KeyhouseClassDescription and IManageClass, so the procedure's result must
                // include those columns too, because DataRow's indexer throws ArgumentException
                // for a column name the table lacks.
                if (dsResult.Tables != null)
                    if (dsResult.Tables.Count > 0)
                        if (dsResult.Tables[0].Columns != null)
                            if (dsResult.Tables[0].Columns.Contains("KeyhouseClass") == true)
                                if (dsResult.Tables[0].Columns.Contains("IManageFolder") == true)
                                    if (dsResult.Tables[0].Rows != null)
                                        if (dsResult.Tables[0].Rows.Count > 0)
                                        {

                                            foreach (DataRow dr in dsResult.Tables[0].Rows)
                                            {
                                                cIManageClassReference anclass = new cIManageClassReference();

                                                anclass.KeyhouseClass = Conversions.ToString(dr["KeyhouseClass"]);
                                                anclass.KeyhouseClassDescription = Conversions.ToString(dr["KeyhouseClassDescription"]);
                                                anclass.IManageClass = Conversions.ToString(dr["IManageClass"]);
                                                anclass.IManageFolder = Conversions.ToString(dr["IManageFolder"]);

                                                vReturn.Add(anclass);
                                            }
                                        }

                try
                {
                    // The data set is disposed once its strings are copied out, so the returned
                    // objects keep no link to it.
                    dsResult.Dispose();
                }
                catch { }

                dsResult = null;
            }

            return vReturn;
        }
    }
}

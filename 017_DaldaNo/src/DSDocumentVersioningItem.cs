/*
 * Holds one stored version of a document and builds the version history for a document list item
 * from the database. GetDocumentHistory passes the item's track reference and IM doc ID to a
 * stored procedure through SharedGlobals.GetDataSet. It reads the first result table and turns
 * each row with a non-null DAVID into an item that points back to the given list item. A failed
 * query call, a missing first table or an empty table gives an empty list instead of an exception.
 * The data set and table are disposed on each path that obtains them.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DaldaNo
{
    public class DSDocumentVersioningItem
    {
        /// <summary>
        /// The list item whose history produced this record; GetDocumentHistory sets it to the list
        /// item it was given.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DSDocumentListItem _oDLI;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _ID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Trackreference;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _IMDocID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _Version;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _FilePath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _ShortComments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Comments;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime _Timestamp;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _Handler;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _HandlerName;

        public DSDocumentListItem oDLI
        {
            get
            {
                return _oDLI;
            }
            set
            {
                _oDLI = value;
            }
        }

        public int ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }

        public int Trackreference
        {
            get
            {
                return _Trackreference;
            }
            set
            {
                _Trackreference = value;
            }
        }

        public string IMDocID
        {
            get
            {
                return _IMDocID;
            }
            set
            {
                _IMDocID = value;
            }
        }

        public int Version
        {
            get
            {
                return _Version;
            }
            set
            {
                _Version = value;
            }
        }

        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
            }
        }

        public string ShortComments
        {
            get
            {
                return _ShortComments;
            }
            set
            {
                _ShortComments = value;
            }
        }

        public string Comments
        {
            get
            {
                return _Comments;
            }
            set
            {
                _Comments = value;
            }
        }

        public DateTime Timestamp
        {
            get
            {
                return _Timestamp;
            }
            set
            {
                _Timestamp = value;
            }
        }

        public string Handler
        {
            get
            {
                return _Handler;
            }
            set
            {
                _Handler = value;
            }
        }

        public string HandlerName
        {
            get
            {
                return _HandlerName;
            }
            set
            {
                _HandlerName = value;
            }
        }

        /// <summary>
        /// Never returns null: callers always get a list, possibly empty, and must not assume that
        /// its count equals the number of rows returned. A null oDLI throws while the query text is
        /// built, before any database call.
        /// </summary>
        public static System.Collections.Generic.List<DSDocumentVersioningItem> GetDocumentHistory(DSDocumentListItem oDLI)
		    {
			    var tmpList = new System.Collections.Generic.List<DSDocumentVersioningItem>();

			    System.Data.DataSet tmpDSSource = null;
			    // Single quotes in the IM doc ID are doubled so that a quote stays inside the SQL
			    // string literal; for example, A'B is sent as 'A''B'.
			    string SQLQuery = (("EXEC [dbo].[ky_NETSPGetDocumentVersioning] \'" + oDLI.TrackReference.ToString()) + "\', '") + oDLI.RowIMDocID.Replace("'", "''") + "'";
			    try
			    {
				    // Any exception from the query is swallowed and leaves the data set null,
				    // which the later checks turn into an empty list.
				    tmpDSSource = SharedGlobals.GetDataSet(SQLQuery);
			    }
			    catch (Exception ex)
			    {}
			

			    System.Data.DataTable tmpSource = null;

			    // get the first table
			    if (tmpDSSource != null)
			    {
				    try
				    {
					    // If the data set holds no tables, this indexer throws, so the catch
					    // disposes the data set and returns the empty list.
					    tmpSource = tmpDSSource.Tables[0];
				    }
				    catch (Exception ex)
				    {
					    try
					    {
						    tmpDSSource.Dispose();
					    }
					    catch (Exception ex1)
					    {}
					
					    return tmpList;
					
				    }
			    }
			    // This branch is also reached when the query call failed, so the data set is
			    // disposed only if one was actually obtained.
			    if (tmpSource == null)
			    {
				    try
				    {
					    if (tmpDSSource != null)
					    {
						    tmpDSSource.Dispose();
					    }
				    }
				    catch (Exception ex)
				    {}
				
				    // No results
				    return tmpList;
			    }
			    else if (tmpSource.Rows.Count == 0)
			    {
				    // Both the table and its data set are released before returning, because
				    // nothing reads them after this point.
				    tmpSource.Dispose();
				    tmpSource = null;
				
				    try
				    {
					    tmpDSSource.Dispose();
				    }
				    catch (Exception ex)
				    {}
				
				    // No Results
				    return tmpList;
			    }

			    foreach (System.Data.DataRow tmpRow in tmpSource.Rows)
			    {
				    var tmpListItem = new DSDocumentVersioningItem();

				    // Rows whose DAVID is null are skipped entirely, so three rows with one null
				    // DAVID yield two items.
				    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(tmpRow["DAVID"])))
				    {
					    tmpListItem.ID = Conversions.ToInteger(tmpRow["DAVID"]);
					    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(tmpRow["TrackReference"])))
					    {
						    tmpListItem.Trackreference = Conversions.ToInteger(tmpRow["TrackReference"]);
					    }
					    else
					    {
						    // A null track reference becomes 0, which looks the same as a stored
						    // 0.
						    tmpListItem.Trackreference = 0;
					    }
					    // Text columns are read with ToString, so a null value becomes an empty
					    // string instead of null.
					    tmpListItem.IMDocID = tmpRow["IMDocID"].ToString();
					    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(tmpRow["Version"])))
					    {
						    tmpListItem.Version = Conversions.ToInteger(tmpRow["Version"]);
					    }
					    else
					    {
						    tmpListItem.Version = 0;
					    }
					    tmpListItem.FilePath = tmpRow["FilePath"].ToString();
					    tmpListItem.ShortComments = tmpRow["ShortComments"].ToString();
					    tmpListItem.Comments = tmpRow["Comments"].ToString();
					    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(tmpRow["Timestamp"])))
					    {
						    tmpListItem.Timestamp = Conversions.ToDate(tmpRow["Timestamp"]);
					    }
					    else
					    {
						    // A null timestamp becomes DateTime.MinValue, which callers can test
						    // for to detect a missing date.
						    tmpListItem.Timestamp = DateTime.MinValue;
					    }
					    tmpListItem.Handler = tmpRow["Handler"].ToString();
					    tmpListItem.HandlerName = tmpRow["HandlerName"].ToString();
					    // Every item shares the same list item reference that the caller passed
					    // in.
					    tmpListItem.oDLI = oDLI;

					    // Append the version to the return list
					    tmpList.Add(tmpListItem);
				    }
			    }

			    // clear the querying table
			    try
			    {
				    // The table is disposed only after the loop, because the rows are read from it
				    // up to this point.
				    tmpSource.Dispose();
			    }
			    catch (Exception ex)
			    {}
			    tmpSource = null;

			    try
			    {
				    // The data set is disposed last, after the table it contains has been
				    // released.
				    tmpDSSource.Dispose();
			    }
			    catch (Exception ex)
			    {}

			    return tmpList;
		    }
    }
}

using System;
using System.Data;
using System.Data.OleDb;
using GalvoNix;

namespace DaldaNo
{
    /// <summary>
    /// Static database helpers around one shared KHData instance held in moKHD, so every caller
    /// works through the same connection object.
    /// </summary>
    internal class SharedGlobals
    {
        internal static KHData moKHD = null;

        // check DB connection
        internal static bool OpenDBConnection()
        {
            if (moKHD == null)
            {
                moKHD = new KHData();
            }

            try
            {
                var oSQLConnection = moKHD.EvlavelConnection();
                if (oSQLConnection == null)
                {
                    return false;
                }
                else if (oSQLConnection.State != ConnectionState.Open)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // close the DB connection
        internal static bool CloseDBConnection()
        {
            try
            {
                if (moKHD == null)
                {
                    return true;
                }
                moKHD.CloseConnection();
                moKHD = null;
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        // return a dataset using SQL; null when there is no connection or the query fails
        internal static DataSet GetDataSet(string sql)
        {
            OleDbTransaction oTransaction = null;
            try
            {
                if (OpenDBConnection())
                {
                    oTransaction = moKHD.EvlavelConnection().BeginTransaction(IsolationLevel.ReadUncommitted);
                    var oCommand = new OleDbCommand(sql, moKHD.EvlavelConnection());
                    var oAdapter = new OleDbDataAdapter(oCommand);
                    oAdapter.SelectCommand.Transaction = oTransaction;
                    var oDataSet = new DataSet();
                    oAdapter.Fill(oDataSet, "dataset");
                    try
                    {
                        oTransaction.Commit();
                        oTransaction.Dispose();
                        oTransaction = null;
                    }
                    catch (Exception e)
                    {
                    }
                    return oDataSet;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (oTransaction != null)
                    {
                        oTransaction.Rollback();
                        oTransaction.Dispose();
                        oTransaction = null;
                    }
                }
                catch (Exception e)
                {
                }
                return null;
            }
            finally { CloseDBConnection(); }
        }

        // return a dataset from a stored procedure and its parameters; null when there is no
        // connection or the procedure fails
        internal static DataSet GetDataSet(string sProcedure, OleDbParameter[] oParameters)
        {
            try
            {
                if (OpenDBConnection())
                {
                    return moKHD.FillDataSet(sProcedure, oParameters, false);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
            finally { CloseDBConnection(); }
        }

        // run a statement and leave the connection open for the next one
        internal static bool ExecuteQueryStayConnected(string sql)
        {
            try
            {
                if (OpenDBConnection())
                {
                    return moKHD.RunSQLCommand(sql);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Does nothing; invoked through the dispatcher at a given priority so that the work queued
        /// above that priority runs first.
        /// </summary>
        internal static void DummySub()
        {
        }
    }
}

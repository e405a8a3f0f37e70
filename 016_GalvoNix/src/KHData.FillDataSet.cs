/*
 * Runs a named stored procedure inside a transaction and returns its rows as a DataSet, retrying
 * once on a fresh connection when the fill or commit fails. The connection comes from
 * EvlavelConnection, and a null from it makes the method return null instead of throwing. Each
 * failure is recorded through SetKHError and LogError before the exception is rethrown. Command
 * and adapter are disposed on every exit from the transaction block, and the connection is too
 * unless the caller asks to keep it open.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {
        /// <summary>
        /// With the default true, bKeepConnectionOpen leaves the connection open after a successful
        /// fill; false makes the finally block close and dispose it.
        /// </summary>
        public DataSet FillDataSet(string procedureName, bool bKeepConnectionOpen = true)
        {
            OleDbConnection oConn = EvlavelConnection();
            if (oConn == null) return null;

            // bRetried limits the loop to two attempts: the first failure inside the transaction
            // block sets it and loops, and the second rethrows.
            bool bRetried = false;
            while (true)
            {
                OleDbCommand oCmd = null;
                OleDbDataAdapter oDataAdpt = null;

                // Failures while building the command or adapter are logged and rethrown at once,
                // with no retry.
                try
                {
                    oCmd = new OleDbCommand(procedureName, oConn);
                    oCmd.CommandType = CommandType.StoredProcedure;
                    oCmd.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception e)
                {
                    try
                    {
                        oCmd.Dispose();
                    }
                    catch { }
                    try
                    {
                        LogError(e, procedureName);
                    }
                    catch { }
                    SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                    throw e;
                }

                oDataAdpt = null;
                try
                {
                    oDataAdpt = new OleDbDataAdapter();
                    oDataAdpt.SelectCommand = oCmd;
                }
                catch (Exception e)
                {
                    try
                    {
                        LogError(e, procedureName);
                    }
                    catch { }
                    SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                    try { oCmd.Dispose(); } catch (Exception f) { }
                    try { oDataAdpt.Dispose(); } catch (Exception f) { }
                    throw e;
                }

                // Opening happens outside the retrying try, so an error from Open goes straight to
                // the caller; a connection that is already open is reused.
                if (oConn.State != ConnectionState.Open)
                    oConn.Open();

                try
                {
                    DataSet rsResult = null;
                    using (OleDbTransaction oTransaction = oConn.BeginTransaction(moIsolationLevel))
                    {

                        try
                        {
                            oDataAdpt.SelectCommand.Transaction = oTransaction;
                            // This fixed 120-second timeout replaces the mnCommandTimeout value
                            // set when the command was created, so it is the one that governs the
                            // Fill.
                            oDataAdpt.SelectCommand.CommandTimeout = 120;

                            // AddWithKey copies primary key information into the new tables, and
                            // Passthrough keeps source column names when no table mapping exists.
                            oDataAdpt.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            oDataAdpt.MissingMappingAction = MissingMappingAction.Passthrough;
                            rsResult = new DataSet();
                            oDataAdpt.Fill(rsResult);

                            // The finally block still runs after this return, so with
                            // bKeepConnectionOpen false the caller gets the DataSet with the
                            // connection already closed and disposed.
                            oTransaction.Commit();

                            return rsResult;
                        }
                        catch (Exception e)
                        {
                            // After a failed fill or commit the transaction is rolled back and the
                            // partial DataSet discarded; the connection is disposed here whatever
                            // bKeepConnectionOpen says, before the outer catch either rethrows or
                            // fetches a new one.
                            SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);

                            try
                            {
                                oTransaction.Rollback();
                            }
                            catch { }

                            try
                            {
                                LogError(e, procedureName);
                            }
                            catch { }

                            try
                            {
                                rsResult.Dispose();
                            }
                            catch { }
                            rsResult = null;

                            try { oCmd.Dispose(); } catch (Exception f) { }
                            try { oDataAdpt.Dispose(); } catch (Exception f) { }
                            try { oConn.Dispose(); } catch (Exception f) { }

                            throw e;
                        }
                        finally
                        {
                            if (!bKeepConnectionOpen)
                            {
                                try
                                {
                                    if (oConn.State == ConnectionState.Open) oConn.Close();
                                }
                                catch { }
                            }

                            // Command and adapter are disposed after success and failure alike;
                            // the outer catch disposes them again inside its own try blocks.
                            try { oCmd.Dispose(); } catch (Exception f) { }
                            try { oDataAdpt.Dispose(); } catch (Exception f) { }
                            if (!bKeepConnectionOpen)
                            {
                                try { oConn.Dispose(); } catch (Exception f) { }
                            }
                        }
                    }
                }
                catch
                {
                    try { oCmd.Dispose(); } catch { }
                    try { oDataAdpt.Dispose(); } catch { }
                    // Example: a fill that fails twice goes failure one, bRetried set,
                    // CloseConnection, new connection, loop; failure two arrives here with
                    // bRetried true and rethrows that second exception.
                    if (bRetried) throw;
                    bRetried = true;

                    try
                    {
                        // CloseConnection runs before EvlavelConnection is asked again, and a null
                        // from it ends the method with null rather than a second attempt.
                        CloseConnection();
                    }
                    catch { }

                    oConn = EvlavelConnection();
                    if (oConn == null) return null;
                }
            }
        }
    }
}

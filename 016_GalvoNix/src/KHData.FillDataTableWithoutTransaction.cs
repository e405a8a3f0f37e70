/*
 * Runs a stored procedure over OLE DB and returns its result set as a DataTable, without a
 * transaction, and retries once on a new connection if filling fails. The main method gets a
 * connection from EvlavelConnection, builds a stored-procedure command and a data adapter, opens
 * the connection if needed and fills a new table; the two shorter overloads forward to it with
 * bKeepConnectionOpen set to true. Failures while building the command or adapter are logged
 * through LogError, recorded through SetKHError and rethrown. Errors during cleanup are recorded
 * in the Visual Basic project error state and then swallowed. The finally block releases the
 * command, the adapter and the parameter attachments, and closes and disposes the connection only
 * when the caller does not ask to keep it open.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using ProjectData = Microsoft.VisualBasic.CompilerServices.ProjectData;

namespace GalvoNix
{
    // Provides data access and other utility methods and properties
    public partial class KHData : IDisposable
    {
        // Calls the stored procedure to execute without using a transaction
        public DataTable FillDataTableWithoutTransaction(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen)
        {
            DataTable oDataTable = null;
            OleDbConnection oConnection;
            OleDbCommand oCommand = null;
            OleDbDataAdapter oDataAdapter;
            // Set after the first failed fill attempt; it turns off the retry catch's filter, so a
            // second failure reaches the caller.
            bool bRetried = false;

            // A null connection ends the call with a null result instead of an exception, so
            // callers must check the returned table for null.
            oConnection = EvlavelConnection();

            if (oConnection == null)
                return null;

            // The loop body runs at most twice, so one call makes at most four Fill calls: a fill
            // and an immediate refill on the first connection, then the same pair again on a new
            // connection.
            while (true)
            {
                // Create a command for the stored procedure with the parameters for the sproc.
                try
                {
                    oCommand = new OleDbCommand(procedureName, oConnection);
                    oCommand.CommandType = CommandType.StoredProcedure;
                    // The 120-second value set just before Fill replaces this timeout, so
                    // mnCommandTimeout does not bound the fill itself.
                    oCommand.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception ex1)
                {
                    // SetProjectError copies the exception into the Visual Basic Err state; each
                    // swallowed cleanup error below is set and then cleared at once, so it does
                    // not linger there.
                    ProjectData.SetProjectError(ex1);
                    Exception ex = ex1;
                    try
                    {
                        // If the constructor threw, oCommand is still null; the exception this
                        // raises is caught and swallowed, and the original error is still
                        // rethrown.
                        oCommand.Dispose();
                    }
                    catch (Exception ex3)
                    {
                        ProjectData.SetProjectError(ex3);
                        ProjectData.ClearProjectError();
                    }

                    try
                    {
                        // The log context is the procedure name followed by the ListParameters
                        // text in parentheses; a logging failure is swallowed so it cannot replace
                        // the original exception.
                        LogError(ex, (procedureName + "(" + ListParameters(parameters) + ")"));
                    }
                    catch (Exception ex5)
                    {
                        ProjectData.SetProjectError(ex5);
                        ProjectData.ClearProjectError();
                    }

                    // The stored error text is the full exception string, then a CR/LF pair, then
                    // the message.
                    SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    throw ex;
                }

                // A null array attaches nothing. AddRange attaches the caller's own parameter
                // objects, which is why every cleanup path removes them from the command again.
                if (parameters != null)
                    oCommand.Parameters.AddRange(parameters);

                oDataAdapter = null;
                // Create the data adapter.
                try
                {
                    oDataAdapter = new OleDbDataAdapter();
                    oDataAdapter.SelectCommand = oCommand;
                }
                catch (Exception ex6)
                {
                    ProjectData.SetProjectError(ex6);
                    Exception ex = ex6;
                    try
                    {
                        LogError(ex, (procedureName + "(" + ListParameters(parameters) + ")"));
                    }
                    catch (Exception ex7)
                    {
                        ProjectData.SetProjectError(ex7);
                        ProjectData.ClearProjectError();
                    }

                    SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    try
                    {
                        if ((oCommand != null) && (oCommand.Parameters != null))
                        {
                            // An OleDbParameter can belong to only one parameter collection at a
                            // time, so detaching them lets the same caller array be added to
                            // another command later.
                            while (oCommand.Parameters.Count > 0)
                                oCommand.Parameters.RemoveAt(0);
                        }
                    }
                    catch (Exception ex9)
                    {
                        ProjectData.SetProjectError(ex9);
                        ProjectData.ClearProjectError();
                    }

                    try
                    {
                        oCommand.Dispose();
                    }
                    catch (Exception ex10)
                    {
                        ProjectData.SetProjectError(ex10);
                        ProjectData.ClearProjectError();
                    }

                    oCommand = null;

                    try
                    {
                        // If the adapter constructor itself threw, oDataAdapter is null here and
                        // the resulting exception is swallowed.
                        oDataAdapter.Dispose();
                    }
                    catch (Exception ex12)
                    {
                        ProjectData.SetProjectError(ex12);
                        ProjectData.ClearProjectError();
                    }

                    throw ex;
                }

                // The connection is opened outside the retried block, so an Open failure here
                // propagates straight to the caller with no retry and no cleanup of the command or
                // adapter.
                if (oConnection.State != ConnectionState.Open)
                    oConnection.Open();

                try
                {
                    try
                    {
                        // Set this to 120 seconds b/c some procedures do a lot (diamond import)
                        oDataAdapter.SelectCommand.CommandTimeout = 120;

                        // AddWithKey copies primary-key information from the result schema into
                        // the table, and Passthrough keeps the source column names as they are.
                        oDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        oDataAdapter.MissingMappingAction = MissingMappingAction.Passthrough;
                        oDataTable = new DataTable();
                        // Try to fill the dataset.
                        try
                        {
                            // A failure here gets one immediate refill on the same adapter and
                            // connection before the failure handler below runs.
                            oDataAdapter.Fill(oDataTable);
                        }
                        catch (Exception ex15)
                        {
                            ProjectData.SetProjectError(ex15);
                            try
                            {
                                // This reopens the connection if the failed fill left it closed;
                                // if it is still open, Open throws and that exception is
                                // swallowed, so the refill proceeds either way.
                                oConnection.Open();
                            }
                            catch (Exception ex16)
                            {
                                ProjectData.SetProjectError(ex16);
                                ProjectData.ClearProjectError();
                            }

                            // Clear drops any rows the failed attempt loaded, so the second Fill
                            // starts from an empty table.
                            oDataTable.Clear();
                            oDataAdapter.Fill(oDataTable);
                            ProjectData.ClearProjectError();
                        }
                    }
                    // Log the exception and throw it.
                    catch (Exception ex17)
                    {
                        // Reached when the refill also fails. The handler releases the table,
                        // command, adapter and connection (the connection even when
                        // bKeepConnectionOpen is true) and rethrows to the retry catch below.
                        ProjectData.SetProjectError(ex17);
                        Exception ex = ex17;
                        SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                        try
                        {
                            LogError(ex, (procedureName + "(" + ListParameters(parameters) + ")"));
                        }
                        catch (Exception ex18)
                        {
                            ProjectData.SetProjectError(ex18);
                            ProjectData.ClearProjectError();
                        }

                        try
                        {
                            oDataTable.Dispose();
                        }
                        catch (Exception ex19)
                        {
                            ProjectData.SetProjectError(ex19);
                            ProjectData.ClearProjectError();
                        }

                        oDataTable = null;
                        try
                        {
                            if ((oCommand != null) && (oCommand.Parameters != null))
                            {
                                while (oCommand.Parameters.Count > 0)
                                    oCommand.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex20)
                        {
                            ProjectData.SetProjectError(ex20);
                            ProjectData.ClearProjectError();
                        }

                        try
                        {
                            oCommand.Dispose();
                        }
                        catch (Exception ex21)
                        {
                            ProjectData.SetProjectError(ex21);
                            ProjectData.ClearProjectError();
                        }

                        oCommand = null;
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception ex23)
                        {
                            ProjectData.SetProjectError(ex23);
                            ProjectData.ClearProjectError();
                        }

                        try
                        {
                            oConnection.Dispose();
                        }
                        catch (Exception ex25)
                        {
                            ProjectData.SetProjectError(ex25);
                            ProjectData.ClearProjectError();
                        }

                        throw ex;
                    }
                    // Finally, call the procedure to remove the parameters from the command, close/dispose the connection, dispose the command, and dispose the data adapter.
                    finally
                    {
                        // With bKeepConnectionOpen the connection stays open and undisposed after
                        // a successful fill, which is the default in both shorter overloads.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (oConnection.State == ConnectionState.Open)
                                    oConnection.Close();
                            }
                            catch (Exception ex27)
                            {
                                ProjectData.SetProjectError(ex27);
                                ProjectData.ClearProjectError();
                            }
                        }

                        try
                        {
                            if ((oCommand != null) && (oCommand.Parameters != null))
                            {
                                while (oCommand.Parameters.Count > 0)
                                    oCommand.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex28)
                        {
                            ProjectData.SetProjectError(ex28);
                            ProjectData.ClearProjectError();
                        }

                        try
                        {
                            // On the failure path the handler has already disposed the command and
                            // set it to null, so this call throws and the exception is swallowed.
                            oCommand.Dispose();
                        }
                        catch (Exception ex29)
                        {
                            ProjectData.SetProjectError(ex29);
                            ProjectData.ClearProjectError();
                        }

                        oCommand = null;
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception ex30)
                        {
                            ProjectData.SetProjectError(ex30);
                            ProjectData.ClearProjectError();
                        }

                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception ex31)
                            {
                                ProjectData.SetProjectError(ex31);
                                ProjectData.ClearProjectError();
                            }
                        }
                    }

                    // Return the table.
                    if (bRetried)
                        ProjectData.ClearProjectError();
                    // A successful fill returns the populated table, possibly an empty one; by
                    // this point the command and adapter have already been released.
                    return oDataTable;
                }
                // On the first failure, reconnect and run the procedure once more.
                catch (Exception exRetry) when (!bRetried)
                {
                    // The filter only lets the first failure from the fill block in, after its
                    // cleanup has run; a failure on the second pass propagates to the caller.
                    ProjectData.SetProjectError(exRetry);
                    try
                    {
                        // Errors from CloseConnection are swallowed so the method can still ask
                        // EvlavelConnection for a new connection.
                        CloseConnection();
                    }
                    catch (Exception ex32)
                    {
                        ProjectData.SetProjectError(ex32);
                        ProjectData.ClearProjectError();
                    }

                    oConnection = EvlavelConnection();
                    // If no new connection is available, the original exception is cleared from
                    // the Err state and the caller gets null instead of the error.
                    if (oConnection == null)
                    {
                        ProjectData.ClearProjectError();
                        return null;
                    }

                    if ((oCommand != null) && (oCommand.Parameters != null))
                    {
                        while (oCommand.Parameters.Count > 0)
                            oCommand.Parameters.RemoveAt(0);
                    }

                    oCommand = null;
                    // The next pass builds a new command and adapter and attaches the same caller
                    // parameters again.
                    bRetried = true;
                }
            }
        }

        /// <summary>
        /// Forwards with bKeepConnectionOpen set to true, so the connection is left open after a
        /// successful fill.
        /// </summary>
        public DataTable FillDataTableWithoutTransaction(string procedureName, OleDbParameter[] parameters)
        {
            return FillDataTableWithoutTransaction(procedureName, parameters, true);
        }

        public DataTable FillDataTableWithoutTransaction(string procedureName)
        {
            // Runs the procedure with no parameters and also keeps the connection open.
            return FillDataTableWithoutTransaction(procedureName, (OleDbParameter[])null, true);
        }
    }
}

/*
 * Runs a stored procedure through OLE DB inside a transaction and returns its first result set as
 * a new DataTable. If the first attempt fails, it retries once on a new connection. Both overloads
 * take the same path: get a connection from EvlavelConnection, build a stored-procedure command
 * and a data adapter, begin a transaction at moIsolationLevel, fill, commit, and dispose the
 * command and adapter in finally blocks. A failed fill is recorded through SetKHError and
 * LogError, rolled back, and its connection disposed before the exception reaches the outer
 * handler, which calls CloseConnection and repeats the whole sequence once; a failure during the
 * retry reaches the caller. The parameter overload also attaches the caller's OleDbParameter
 * objects and detaches them again before each command is disposed, so the same array can be added
 * to the retry command.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {
        /// <summary>
        /// Returns the filled table, or null when EvlavelConnection yields no connection on the
        /// first attempt or on the retry. Exceptions from building the command or the adapter on
        /// the first attempt are rethrown at once without a retry; only failures from
        /// BeginTransaction onward lead to the retry. With bKeepConnectionOpen true, the default,
        /// the connection is left open after a successful fill; with false it is closed and then
        /// disposed in the finally block. Example: a call with false that succeeds the first time
        /// returns the table and leaves that connection disposed.
        /// </summary>
        public DataTable FillDataTable(string procedureName, bool bKeepConnectionOpen = true)
        {
            // Result handed back at the end; it stays null unless a fill completes and its
            // transaction commits.
            DataTable FillDataTableRet = null;
            // Table being filled. It is set to null after a failed fill, so a partly filled table
            // is never returned.
            DataTable NewTable = null;

            OleDbConnection oConnection = this.EvlavelConnection();
            // A null connection ends the call with null; no error is recorded and no exception is
            // thrown on this path.
            if (oConnection == null)
            {
                return null;
            }

            OleDbCommand oCommand = null;
            try
            {
                // The text is run as a stored procedure name, not as SQL. The timeout taken from
                // mnCommandTimeout is replaced with 120 seconds before the fill.
                oCommand = new OleDbCommand(procedureName, oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.CommandTimeout = this.mnCommandTimeout;
            }
            catch (Exception ex)
            {
                // oCommand is still null if the constructor itself threw, so this Dispose raises
                // an exception that the empty catch absorbs. The same pattern wraps every cleanup
                // call below, so a failing cleanup step cannot replace the exception that is
                // rethrown.
                try
                {
                    oCommand.Dispose();
                }
                catch (Exception)
                {
                }
                try
                {
                    this.LogError(ex, procedureName);
                }
                catch (Exception)
                {
                }
                // The recorded error text is the full exception string, then a CRLF, then the
                // message again.
                this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                // This failure bypasses the retry, because the outer try that leads to the retry
                // starts only after the adapter is built.
                throw ex;
            }
            OleDbDataAdapter oDataAdapter = null;
            try
            {
                // The command becomes the adapter's SelectCommand, so Fill runs the stored
                // procedure and reads its first result set into the table.
                oDataAdapter = new OleDbDataAdapter();
                oDataAdapter.SelectCommand = oCommand;
            }
            catch (Exception ex)
            {
                try
                {
                    this.LogError(ex, procedureName);
                }
                catch (Exception)
                {
                }
                this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    oCommand.Dispose();
                }
                catch (Exception)
                {
                }
                try
                {
                    // oDataAdapter may still be null here if its constructor threw; the resulting
                    // exception is swallowed by the empty catch.
                    oDataAdapter.Dispose();
                }
                catch (Exception)
                {
                }
                throw ex;
            }
            // Everything from BeginTransaction through the fill sits in this try. Any exception
            // there, including the rethrow from the inner catch, sends control to the single retry
            // in the catch below.
            try
            {
                // The transaction uses the class-wide isolation level moIsolationLevel, and the
                // using block disposes it after Commit or Rollback. BeginTransaction needs an open
                // connection, so a closed connection throws here and leads straight to the retry.
                using (OleDbTransaction oTransaction = oConnection.BeginTransaction(this.moIsolationLevel))
                {
                    try
                    {
                        try
                        {
                            // With a local transaction pending, OLE DB requires the command to be
                            // given that transaction explicitly; without it, executing the command
                            // throws.
                            oDataAdapter.SelectCommand.Transaction = oTransaction;
                            // This overrides mnCommandTimeout, so the fill always gets 120 seconds
                            // whatever timeout the class holds.
                            oDataAdapter.SelectCommand.CommandTimeout = 120;
                            // AddWithKey lets Fill create the columns and take primary-key
                            // information from the result schema, so the returned table carries
                            // keys where the result exposes them.
                            oDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            // Passthrough keeps the source column names as they are, since the
                            // adapter has no table mappings.
                            oDataAdapter.MissingMappingAction = MissingMappingAction.Passthrough;
                            NewTable = new DataTable();
                            // Each attempt fills a new DataTable, so rows from a failed first
                            // attempt never mix with rows from the retry.
                            oDataAdapter.Fill(NewTable);
                            // Commit runs only after the whole result set has been read; if
                            // reading fails, the rollback in the catch undoes the procedure's
                            // changes instead.
                            oTransaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Records the failure under CommandFailure. Nothing in this method
                            // resets it if the retry later succeeds.
                            this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                            try
                            {
                                // The rollback's own exception is ignored, so the original
                                // exception is the one rethrown.
                                oTransaction.Rollback();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                this.LogError(ex, procedureName);
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                NewTable.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            // Cleared so that FillDataTableRet can never receive the disposed
                            // table.
                            NewTable = null;
                            try
                            {
                                oCommand.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oDataAdapter.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                // The failed connection is disposed here, before the retry. The
                                // retry then gets a new one from EvlavelConnection.
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            // Rethrown to the outer catch, which starts the retry; the finally
                            // below runs first.
                            throw ex;
                        }
                    }
                    finally
                    {
                        // This finally runs on success and on failure. With bKeepConnectionOpen
                        // false, the connection is closed here if it is still open and disposed
                        // further down.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (oConnection.State == ConnectionState.Open)
                                {
                                    oConnection.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // The command and adapter are disposed on every path. After a failed fill,
                        // the catch above has already disposed them once, and this second call is
                        // wrapped the same way.
                        try
                        {
                            oCommand.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // Reached only when the fill committed, because a failure rethrows from the
                    // inner catch before this line.
                    FillDataTableRet = NewTable;
                }
            }
            catch (Exception)
            {
                try
                {
                    // CloseConnection is called before EvlavelConnection so that the retry does
                    // not get back the broken connection.
                    this.CloseConnection();
                }
                catch (Exception)
                {
                }
                // A second connection is requested. If it is null, the method returns null and the
                // first exception is not passed on.
                oConnection = this.EvlavelConnection();
                if (oConnection == null)
                {
                    return null;
                }
                // The retry repeats the first attempt step for step, but no catch surrounds it.
                // Any failure here, including in BeginTransaction or Fill, goes to the caller
                // after the same error recording, rollback and cleanup.
                oCommand = null;
                try
                {
                    oCommand = new OleDbCommand(procedureName, oConnection);
                    oCommand.CommandType = CommandType.StoredProcedure;
                    oCommand.CommandTimeout = this.mnCommandTimeout;
                }
                catch (Exception ex)
                {
                    try
                    {
                        oCommand.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        this.LogError(ex, procedureName);
                    }
                    catch (Exception)
                    {
                    }
                    this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    throw ex;
                }
                oDataAdapter = null;
                try
                {
                    oDataAdapter = new OleDbDataAdapter();
                    oDataAdapter.SelectCommand = oCommand;
                }
                catch (Exception ex)
                {
                    try
                    {
                        this.LogError(ex, procedureName);
                    }
                    catch (Exception)
                    {
                    }
                    this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    try
                    {
                        oCommand.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        oDataAdapter.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    throw ex;
                }
                // Same transaction setup as the first attempt, now on the new connection.
                using (OleDbTransaction oTransaction2 = oConnection.BeginTransaction(this.moIsolationLevel))
                {
                    try
                    {
                        try
                        {
                            oDataAdapter.SelectCommand.Transaction = oTransaction2;
                            oDataAdapter.SelectCommand.CommandTimeout = 120;
                            oDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            oDataAdapter.MissingMappingAction = MissingMappingAction.Passthrough;
                            NewTable = new DataTable();
                            oDataAdapter.Fill(NewTable);
                            oTransaction2.Commit();
                        }
                        catch (Exception ex)
                        {
                            this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                            try
                            {
                                oTransaction2.Rollback();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                this.LogError(ex, procedureName);
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                NewTable.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            NewTable = null;
                            try
                            {
                                oCommand.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oDataAdapter.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            // Leaves the method; no further retry follows.
                            throw ex;
                        }
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (oConnection.State == ConnectionState.Open)
                                {
                                    oConnection.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        try
                        {
                            oCommand.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // Only reached after the retry committed; otherwise the exception above has
                    // already left the method.
                    FillDataTableRet = NewTable;
                }
            }
            // Null only when no connection could be obtained; a fill that fails twice always ends
            // in an exception.
            return FillDataTableRet;
        }

        /// <summary>
        /// Follows the same flow as the overload without parameters, with the caller's parameters
        /// attached to each command. Before the command is disposed on any path after AddRange, the
        /// parameters are removed from its collection one by one, so the caller gets its parameter
        /// objects back unattached.
        /// </summary>
        public DataTable FillDataTable(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen = true)
        {
            DataTable FillDataTableRet = null;
            DataTable NewTable = null;

            OleDbConnection oConnection = this.EvlavelConnection();
            // As in the first overload, a null connection returns null without recording an error.
            if (oConnection == null)
            {
                return null;
            }

            OleDbCommand oCommand = null;
            try
            {
                oCommand = new OleDbCommand(procedureName, oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.CommandTimeout = this.mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    oCommand.Dispose();
                }
                catch (Exception)
                {
                }
                try
                {
                    // The logged context is the procedure name followed by the parameters, as
                    // rendered by ListParameters, in parentheses.
                    this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                }
                catch (Exception)
                {
                }
                this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                throw ex;
            }
            // A null array runs the procedure without parameters.
            if (parameters != null)
            {
                // An OleDbParameter can belong to only one parameter collection at a time, and
                // adding one still attached elsewhere throws. That is why the parameters are
                // removed from this command before it is disposed.
                oCommand.Parameters.AddRange(parameters);
            }
            OleDbDataAdapter oDataAdapter = null;
            try
            {
                oDataAdapter = new OleDbDataAdapter();
                oDataAdapter.SelectCommand = oCommand;
            }
            catch (Exception ex)
            {
                try
                {
                    this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                }
                catch (Exception)
                {
                }
                this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // Parameters are removed from the front, one at a time, until the collection
                    // is empty. This detaches each one from this command, so it can be added to
                    // another command later.
                    if (oCommand != null)
                    {
                        if (oCommand.Parameters != null)
                        {
                            while (oCommand.Parameters.Count > 0)
                            {
                                oCommand.Parameters.RemoveAt(0);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                try
                {
                    oCommand.Dispose();
                }
                catch (Exception)
                {
                }
                // Set to null so that the cleanup at the start of the retry skips a command that
                // has already been cleaned up.
                oCommand = null;
                try
                {
                    oDataAdapter.Dispose();
                }
                catch (Exception)
                {
                }
                throw ex;
            }
            // BeginTransaction needs an open connection, so the connection is opened here if
            // EvlavelConnection returned it closed.
            if (oConnection.State != ConnectionState.Open)
            {
                oConnection.Open();
            }
            // The Open call above sits outside this try, so a failure to open the connection is
            // not retried and reaches the caller without being logged.
            try
            {
                using (OleDbTransaction oTransaction = oConnection.BeginTransaction(this.moIsolationLevel))
                {
                    try
                    {
                        try
                        {
                            oDataAdapter.SelectCommand.Transaction = oTransaction;
                            oDataAdapter.SelectCommand.CommandTimeout = 120;
                            oDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            oDataAdapter.MissingMappingAction = MissingMappingAction.Passthrough;
                            NewTable = new DataTable();
                            oDataAdapter.Fill(NewTable);
                            oTransaction.Commit();
                        }
                        catch (Exception ex)
                        {
                            // Same error recording as in the first overload, with the parameter
                            // list in the logged context.
                            this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                            try
                            {
                                oTransaction.Rollback();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                NewTable.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            NewTable = null;
                            // Detaching the parameters here lets the retry attach the same
                            // parameter objects to its new command.
                            try
                            {
                                if (oCommand != null)
                                {
                                    if (oCommand.Parameters != null)
                                    {
                                        while (oCommand.Parameters.Count > 0)
                                        {
                                            oCommand.Parameters.RemoveAt(0);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oCommand.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            oCommand = null;
                            try
                            {
                                oDataAdapter.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            throw ex;
                        }
                    }
                    finally
                    {
                        // Same closing rule as the first overload: with bKeepConnectionOpen false,
                        // the connection is closed here and disposed after the command and
                        // adapter.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (oConnection.State == ConnectionState.Open)
                                {
                                    oConnection.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // This also runs on success, so the caller's parameter objects leave this
                        // command detached and can be reused by the caller.
                        try
                        {
                            if (oCommand != null)
                            {
                                if (oCommand.Parameters != null)
                                {
                                    while (oCommand.Parameters.Count > 0)
                                    {
                                        oCommand.Parameters.RemoveAt(0);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            oCommand.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        // After this finally, oCommand is always null. The cleanup at the start of
                        // the retry therefore only does work when BeginTransaction threw, because
                        // this finally never ran in that case.
                        oCommand = null;
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    FillDataTableRet = NewTable;
                }
            }
            catch (Exception)
            {
                // Same retry as in the first overload: CloseConnection first, then a new
                // connection from EvlavelConnection.
                try
                {
                    this.CloseConnection();
                }
                catch (Exception)
                {
                }
                oConnection = this.EvlavelConnection();
                if (oConnection == null)
                {
                    return null;
                }
                // Needed when BeginTransaction threw: the first command then still holds the
                // parameters, and the AddRange on the new command would throw unless they are
                // detached first.
                if (oCommand != null)
                {
                    if (oCommand.Parameters != null)
                    {
                        while (oCommand.Parameters.Count > 0)
                        {
                            oCommand.Parameters.RemoveAt(0);
                        }
                    }
                }
                oCommand = null;
                try
                {
                    oCommand = new OleDbCommand(procedureName, oConnection);
                    oCommand.CommandType = CommandType.StoredProcedure;
                    oCommand.CommandTimeout = this.mnCommandTimeout;
                }
                catch (Exception ex)
                {
                    try
                    {
                        oCommand.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                    }
                    catch (Exception)
                    {
                    }
                    this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    throw ex;
                }
                // The caller's parameter objects are reused as they are, now free of the first
                // command.
                if (parameters != null)
                {
                    oCommand.Parameters.AddRange(parameters);
                }
                oDataAdapter = null;
                try
                {
                    oDataAdapter = new OleDbDataAdapter();
                    oDataAdapter.SelectCommand = oCommand;
                }
                catch (Exception ex)
                {
                    try
                    {
                        this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                    }
                    catch (Exception)
                    {
                    }
                    this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                    try
                    {
                        if (oCommand != null)
                        {
                            if (oCommand.Parameters != null)
                            {
                                while (oCommand.Parameters.Count > 0)
                                {
                                    oCommand.Parameters.RemoveAt(0);
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        oCommand.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    oCommand = null;
                    try
                    {
                        oDataAdapter.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                    throw ex;
                }
                // Unlike the first attempt's Open, this one runs inside the outer catch, so a
                // failure to open here goes straight to the caller.
                if (oConnection.State != ConnectionState.Open)
                {
                    oConnection.Open();
                }
                // Same transaction setup as the first attempt, on the new connection.
                using (OleDbTransaction oTransaction2 = oConnection.BeginTransaction(this.moIsolationLevel))
                {
                    try
                    {
                        try
                        {
                            oDataAdapter.SelectCommand.Transaction = oTransaction2;
                            oDataAdapter.SelectCommand.CommandTimeout = 120;
                            oDataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                            oDataAdapter.MissingMappingAction = MissingMappingAction.Passthrough;
                            NewTable = new DataTable();
                            oDataAdapter.Fill(NewTable);
                            oTransaction2.Commit();
                        }
                        catch (Exception ex)
                        {
                            this.SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                            try
                            {
                                oTransaction2.Rollback();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                this.LogError(ex, procedureName + "(" + this.ListParameters(parameters) + ")");
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                NewTable.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            NewTable = null;
                            try
                            {
                                if (oCommand != null)
                                {
                                    if (oCommand.Parameters != null)
                                    {
                                        while (oCommand.Parameters.Count > 0)
                                        {
                                            oCommand.Parameters.RemoveAt(0);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oCommand.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            oCommand = null;
                            try
                            {
                                oDataAdapter.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                            // A second failure leaves the method; no further retry follows.
                            throw ex;
                        }
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (oConnection.State == ConnectionState.Open)
                                {
                                    oConnection.Close();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Detaches the parameters on success as well, so the caller's objects are
                        // free after the call.
                        try
                        {
                            if (oCommand != null)
                            {
                                if (oCommand.Parameters != null)
                                {
                                    while (oCommand.Parameters.Count > 0)
                                    {
                                        oCommand.Parameters.RemoveAt(0);
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        try
                        {
                            oCommand.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        oCommand = null;
                        try
                        {
                            oDataAdapter.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                oConnection.Dispose();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Assigned after the using block rather than inside it, with the same effect: it
                // is reached only after the retry commits.
                FillDataTableRet = NewTable;
            }
            // Null only when EvlavelConnection returned null; otherwise the result is a committed
            // table or the call ends in an exception.
            return FillDataTableRet;
        }
    }
}

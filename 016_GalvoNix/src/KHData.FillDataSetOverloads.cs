/*
 * Fills DataSets over OleDb in three variants: a stored procedure with parameters inside a
 * transaction, a SQL statement with no transaction, and a parameterless stored procedure with no
 * transaction. Each variant gets its connection from EvlavelConnection, builds an OleDbCommand,
 * wraps it in an OleDbDataAdapter, opens the connection if it is not open, fills a new DataSet and
 * returns it, or returns null when no connection is available. Failures are recorded through
 * SetKHError and LogError before the exception is rethrown, and most cleanup steps sit in their
 * own empty catch so that one failed dispose does not stop the rest. Each variant retries a failed
 * fill once. The transactional one rebuilds command, adapter and transaction on a connection
 * fetched again after CloseConnection, while the other two reopen the same connection and fill
 * again. bKeepConnectionOpen decides whether a successful call leaves the connection open or
 * closes and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace GalvoNix
{
    public partial class KHData: IDisposable
    {
        /// <summary>
        /// Runs procedureName as a stored procedure with the given parameters, inside a transaction
        /// at moIsolationLevel, and returns the filled DataSet. A failure from beginning the
        /// transaction through the fill is handled once by the outer catch, which fetches a
        /// connection again and repeats the whole sequence; a failure during that repeat reaches
        /// the caller. With bKeepConnectionOpen left at true, a successful call leaves the
        /// connection open and undisposed.
        /// </summary>
        public DataSet FillDataSet(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen = true)
        {
            DataSet FillDataSetRet;
            // Declared outside the try blocks so that the inner catch can dispose a partly filled
            // DataSet and both attempts can return it.
            DataSet otData = null;
            // The connection comes from EvlavelConnection. A null result means no connection is
            // available, and the method then returns null without throwing.
            var connection = EvlavelConnection();
            if (connection is null)
                return default;
            OleDbCommand cmd = null;
            try
            {
                // The constructor ties the command to this connection. The timeout set here is
                // replaced by a fixed 120 seconds just before the fill.
                cmd = new OleDbCommand(procedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                try
                {
                    // The log entry shows the call as the procedure name followed by the
                    // ListParameters text in parentheses, so the failing arguments can be read
                    // from the log. A failure while logging is swallowed so that it cannot replace
                    // ex.
                    LogError(ex, Conversions.ToString(((procedureName + "(")
                                    + ListParameters(parameters)) + ")"));
                }
                catch (Exception exp2)
                {
                }
                // The error text is ex.ToString(), which already holds the message and stack
                // trace, then a CRLF, then the message a second time.
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                throw ex;
            }

            // A null array means the procedure is called with no arguments. The retry path adds
            // these same parameter objects to a new command, which is why the failure paths empty
            // cmd.Parameters first: an OleDbParameter that still belongs to one collection cannot
            // be added to another.
            if (parameters != null) cmd.Parameters.AddRange(parameters);
            OleDbDataAdapter adapter = default;
            try
            {
                adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, Conversions.ToString(((procedureName + "(")
                                    + ListParameters(parameters)) + ")"));
                }
                catch (Exception exp2)
                {
                }

                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // Detaching the caller's parameters before disposing the command frees them
                    // for use in another command.
                    if ((cmd != null) && (cmd.Parameters != null))
                    {
                        while (cmd.Parameters.Count > 0)
                            cmd.Parameters.RemoveAt(0);
                    }
                }
                catch (Exception e)
                {
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                cmd = null;

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp)
                {
                }

                throw ex;
            }

            // Opening happens outside the try below. A failure to open is therefore neither
            // retried nor logged here, and it goes straight to the caller.
            if (!(connection.State == ConnectionState.Open))
            {
                connection.Open();
            }

            try
            {
                // The using block disposes the transaction on every exit: after Commit, after
                // Rollback, or when an exception passes through it.
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        // OleDb requires a command run on a connection with a pending transaction
                        // to carry that transaction, so the fill would throw without this
                        // assignment.
                        adapter.SelectCommand.Transaction = transaction;
                        // The fixed 120 seconds overrides mnCommandTimeout, so the fill runs with
                        // this limit whatever the configured timeout is.
                        adapter.SelectCommand.CommandTimeout = 120;
                        // AddWithKey makes Fill add primary key information to the tables it
                        // creates. Passthrough keeps the source table and column names as they
                        // come from the provider.
                        adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        adapter.MissingMappingAction = MissingMappingAction.Passthrough;
                        otData = new DataSet();
                        // With no table mappings, Fill names the tables Table, Table1 and so on,
                        // one for each result set the procedure returns.
                        adapter.Fill(otData);
                        // Commit comes only after Fill returns, so a failing fill leaves the work
                        // to the Rollback in the catch.
                        transaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        // The error is recorded before rollback and cleanup, so the KH error state
                        // is set even if a later step throws and is swallowed.
                        SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception e)
                        {
                        }

                        try
                        {
                            LogError(ex,
                                Conversions.ToString(((procedureName + "(") + ListParameters(parameters))
                                                     + ")"));
                        }
                        catch (Exception exp1)
                        {
                        }

                        // The partly filled DataSet is discarded; the retry builds a new one.
                        try
                        {
                            otData.Dispose();
                        }
                        catch (Exception e)
                        {
                        }

                        otData = null;

                        // Emptying the collection here is what allows the outer catch to add the
                        // same parameters to its new command.
                        try
                        {
                            if ((cmd != null) && (cmd.Parameters != null))
                            {
                                while (cmd.Parameters.Count > 0)
                                    cmd.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        try
                        {
                            cmd.Dispose();
                        }
                        catch (Exception exp)
                        {
                        }

                        cmd = null;

                        try
                        {
                            adapter.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        // The connection is disposed here whatever bKeepConnectionOpen says. The
                        // outer catch then asks EvlavelConnection for one again.
                        try
                        {
                            connection.Dispose();
                        }
                        catch (Exception exp23)
                        {
                        }

                        // The rethrow runs the finally below, then the using block disposes the
                        // transaction, and then the exception lands in the outer catch, where the
                        // single retry runs.
                        throw ex;
                    }
                    finally
                    {
                        // The finally runs after success and after the inner catch alike. Only
                        // when the caller passed false is the connection closed here and disposed
                        // further down, so with true a successful call hands back an open
                        // connection.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (connection.State == ConnectionState.Open)
                                    connection.Close();
                            }
                            catch (Exception e)
                            {
                            }
                        }

                        // On the failure path cmd is already null and this check is skipped. On
                        // success it detaches the caller's parameters before the command is
                        // disposed.
                        try
                        {
                            if ((cmd != null) && (cmd.Parameters != null))
                            {
                                while (cmd.Parameters.Count > 0)
                                    cmd.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        try
                        {
                            cmd.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        cmd = null;

                        try
                        {
                            adapter.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                connection.Dispose();
                            }
                            catch (Exception exp23)
                            {
                            }
                        }
                    }

                    // Reached only when Fill and Commit both succeeded, so otData holds the
                    // complete result.
                    FillDataSetRet = otData;
                    return FillDataSetRet;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    // CloseConnection runs before the new EvlavelConnection call. Its own failure
                    // is ignored so that the retry still goes ahead.
                    CloseConnection();
                }
                catch (Exception exp1)
                {
                }

                // With no connection available now, the method returns null and the exception is
                // dropped. When the failure came from the fill, SetKHError has already recorded it
                // in the inner catch.
                connection = EvlavelConnection();
                if (connection is null)
                {
                    FillDataSetRet = default;
                    return FillDataSetRet;
                }

                // Usually cmd is already null here because the inner catch cleared it. A failure
                // from BeginTransaction, however, arrives with cmd still set and its parameters
                // still attached, so they are detached before the command is replaced.
                if ((cmd != null) && (cmd.Parameters != null))
                {
                    while (cmd.Parameters.Count > 0)
                        cmd.Parameters.RemoveAt(0);
                }

                cmd = null;

                try
                {
                    // From here the steps repeat the first attempt on the new connection. Nothing
                    // catches exceptions from this point on, so each one reaches the caller after
                    // its own cleanup.
                    cmd = new OleDbCommand(procedureName, connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception exp)
                {
                    try
                    {
                        cmd.Dispose();
                    }
                    catch (Exception exp1)
                    {
                    }

                    try
                    {
                        LogError(exp,
                            Conversions.ToString(((procedureName + "(")
                                                  + ListParameters(parameters)) + ")"));
                    }
                    catch (Exception exp2)
                    {
                    }

                    SetKHError(KHErrorCodes.CommandFailure, exp.ToString() + "\r\n" + exp.Message);

                    throw exp;
                }

                // Adding the same parameters again works because the old command's collection was
                // emptied above or in the inner catch.
                if (parameters != null) cmd.Parameters.AddRange(parameters);
                adapter = null;

                try
                {
                    adapter = new OleDbDataAdapter();
                    adapter.SelectCommand = cmd;
                }
                catch (Exception exp)
                {
                    try
                    {
                        LogError(exp,
                            Conversions.ToString(((procedureName + "(") + ListParameters(parameters))
                                                 + ")"));
                    }
                    catch (Exception exp2)
                    {
                    }

                    SetKHError(KHErrorCodes.CommandFailure, exp.ToString() + "\r\n" + exp.Message);
                    try
                    {
                        if ((cmd != null) && (cmd.Parameters != null))
                        {
                            while (cmd.Parameters.Count > 0)
                                cmd.Parameters.RemoveAt(0);
                        }
                    }
                    catch (Exception e)
                    {
                    }

                    try
                    {
                        cmd.Dispose();
                    }
                    catch (Exception exp11)
                    {
                    }

                    cmd = null;

                    try
                    {
                        adapter.Dispose();
                    }
                    catch (Exception exp11)
                    {
                    }

                    throw exp;
                }

                // The new connection is opened if needed. A failure here is outside any retry and
                // reaches the caller directly.
                if (!(connection.State == ConnectionState.Open))
                {
                    connection.Open();
                }

                // The second attempt uses the same transaction isolation, timeout and schema
                // settings as the first.
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        adapter.SelectCommand.Transaction = transaction;
                        adapter.SelectCommand.CommandTimeout = 120;
                        adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        adapter.MissingMappingAction = MissingMappingAction.Passthrough;
                        otData = new DataSet();
                        adapter.Fill(otData);
                        // As in the first attempt, Commit follows a successful Fill and nothing
                        // else.
                        transaction.Commit();
                    }
                    catch (Exception exp)
                    {
                        SetKHError(KHErrorCodes.CommandFailure, exp.ToString() + "\r\n" + exp.Message);
                        try
                        {
                            transaction.Rollback();
                        }
                        catch (Exception exp1)
                        {
                        }

                        try
                        {
                            LogError(exp,
                                Conversions.ToString(((procedureName + "(") + ListParameters(parameters))
                                                     + ")"));
                        }
                        catch (Exception exp2)
                        {
                        }

                        try
                        {
                            otData.Dispose();
                        }
                        catch (Exception exp1)
                        {
                        }

                        otData = null;

                        try
                        {
                            if ((cmd != null) && (cmd.Parameters != null))
                            {
                                while (cmd.Parameters.Count > 0)
                                    cmd.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        try
                        {
                            cmd.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        cmd = null;

                        try
                        {
                            adapter.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        try
                        {
                            connection.Dispose();
                        }
                        catch (Exception exp22)
                        {
                        }

                        // This rethrow leaves the method. No catch remains, so the caller sees the
                        // second failure after SetKHError and LogError have recorded it and the
                        // connection has been disposed.
                        throw exp;
                    }
                    finally
                    {
                        // Same rule as in the first attempt: with false the connection is closed
                        // here and disposed at the end; with true a successful retry leaves it
                        // open.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (connection.State == ConnectionState.Open)
                                    connection.Close();
                            }
                            catch (Exception e)
                            {
                            }
                        }

                        try
                        {
                            if ((cmd != null) && (cmd.Parameters != null))
                            {
                                while (cmd.Parameters.Count > 0)
                                    cmd.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception e)
                        {
                        }

                        try
                        {
                            cmd.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        cmd = null;

                        try
                        {
                            adapter.Dispose();
                        }
                        catch (Exception exp11)
                        {
                        }

                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                connection.Dispose();
                            }
                            catch (Exception exp22)
                            {
                            }
                        }
                    }

                    // A successful retry returns its DataSet just as the first attempt would have.
                    FillDataSetRet = otData;
                    return FillDataSetRet;
                }
            }
        }

        // Added this to fill a dataset from a sql statement; 5/19/2005
        public DataSet FillDataSetFromStatementWithoutTransaction(string sSQL, bool bKeepConnectionOpen = true)
        {
            // Runs sSQL as command text with no parameters and no transaction, and returns the
            // filled DataSet, or null when EvlavelConnection gives no connection.
            DataSet moData = null;
            var connection = EvlavelConnection();
            if (connection is null)
                return default;
            OleDbCommand cmd = null;
            try
            {
                // CommandType.Text sends the statement to the provider exactly as passed in sSQL.
                cmd = new OleDbCommand(sSQL, connection);
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                try
                {
                    // This variant has no parameters, so only the statement text goes to the log.
                    LogError(ex, Conversions.ToString(sSQL));
                }
                catch (Exception exp2)
                {
                }

                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                throw ex;
            }

            OleDbDataAdapter adapter = default;
            try
            {
                adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, Conversions.ToString(sSQL));
                }
                catch (Exception exp2)
                {
                }

                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp)
                {
                }

                throw ex;
            }

            // Opening sits outside the try, so a failure to open is neither retried nor recorded
            // through SetKHError here.
            if (!(connection.State == ConnectionState.Open))
            {
                connection.Open();
            }

            try
            {
                // No transaction is set on this command, so the fill runs outside any explicit
                // transaction. The 120-second limit overrides mnCommandTimeout.
                adapter.SelectCommand.CommandTimeout = 120;
                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                adapter.MissingMappingAction = MissingMappingAction.Passthrough;
                moData = new DataSet();
                // The first failure is not logged or passed to SetKHError. Only a failure of the
                // retry, or of the settings above, reaches the outer catch and is recorded.
                try
                {
                    adapter.Fill(moData);
                }
                catch (Exception ex)
                {
                    // After performing maintenance, or if there has been no use on the connection for a long time, the connection would be
                    // closed causing the process to fail suddenly, we will just re-open the connection and process will succeed.

                    try
                    {
                        // OleDbConnection.Open throws if the connection is already open, so a
                        // failure here is ignored and the refill is attempted either way.
                        connection.Open();
                    }
                    catch (Exception exp)
                    {
                    }

                    // This second fill is the only retry. Its exception goes to the outer catch
                    // and then to the caller. It fills a fresh DataSet, not the one the first
                    // attempt used.
                    moData = new DataSet();
                    adapter.Fill(moData);
                }
            }
            catch (Exception ex)
            {
                // Cleanup after a failure disposes the connection even when bKeepConnectionOpen is
                // true, so a failed call never hands back its connection for reuse.
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    LogError(ex, Conversions.ToString(sSQL));
                }
                catch (Exception exp)
                {
                }

                try
                {
                    moData.Dispose();
                }
                catch (Exception exp)
                {
                }

                moData = null;

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    connection.Dispose();
                }
                catch (Exception exp11)
                {
                }

                throw ex;
            }
            finally
            {
                // Runs after success and after the catch. With false the connection is closed here
                // and disposed at the end; with true a successful call leaves it open.
                if (!bKeepConnectionOpen)
                {
                    try
                    {
                        if (connection.State == ConnectionState.Open)
                            connection.Close();
                    }
                    catch (Exception exp)
                    {
                    }
                }

                try
                {
                    // The command is disposed on every exit. Unlike the transactional variant,
                    // this one adds no parameters, so nothing needs to be detached first.
                    cmd.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp11)
                {
                }

                if (!bKeepConnectionOpen)
                {
                    try
                    {
                        connection.Dispose();
                    }
                    catch (Exception exp11)
                    {
                    }
                }
            }

            // Reached only after a successful fill, either on the first attempt or on the retry.
            return moData;
        }

        // Added this to fill a dataset from a sql storedprocedure using no transaction; 5/19/2005
        public DataSet FillDataSetWithoutTransaction(string procedureName, bool bKeepConnectionOpen = true)
        {
            // Runs procedureName as a stored procedure with no parameters and no transaction.
            // Apart from the command type and what gets logged, it follows the statement variant
            // step for step, including the single reopen-and-refill.
            DataSet moData = null;
            var connection = EvlavelConnection();
            if (connection is null)
                return default;
            OleDbCommand cmd = null;
            try
            {
                cmd = new OleDbCommand(procedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                try
                {
                    // Only the procedure name is logged, with no parameter list, since none is
                    // passed.
                    LogError(ex, Conversions.ToString(procedureName));
                }
                catch (Exception exp2)
                {
                }

                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                throw ex;
            }

            OleDbDataAdapter adapter = default;
            try
            {
                adapter = new OleDbDataAdapter();
                adapter.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, Conversions.ToString(procedureName));
                }
                catch (Exception exp2)
                {
                }

                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp)
                {
                }

                throw ex;
            }

            // As in the other variants, a failure to open here is not retried.
            if (!(connection.State == ConnectionState.Open))
            {
                connection.Open();
            }

            try
            {
                // The fixed 120-second limit overrides mnCommandTimeout here as well.
                adapter.SelectCommand.CommandTimeout = 120;
                adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                adapter.MissingMappingAction = MissingMappingAction.Passthrough;
                moData = new DataSet();
                try
                {
                    // As in the statement variant, a failed fill triggers one reopen-and-refill on
                    // the same connection, into a fresh DataSet.
                    adapter.Fill(moData);
                }
                catch (Exception ex)
                {
                    // After performing maintenance, or if there has been no use on the connection for a long time, the connection would be
                    // closed causing the process to fail suddenly, we will just re-open the connection and process will succeed.

                    try
                    {
                        // A failure to reopen is ignored. If the connection stays unusable, the
                        // second Fill throws, and the outer catch records that error.
                        connection.Open();
                    }
                    catch (Exception exp)
                    {
                    }

                    moData = new DataSet();
                    adapter.Fill(moData);
                }
            }
            catch (Exception ex)
            {
                // Only a failure of the retry, or of the settings above, reaches this point. Its
                // cleanup disposes the connection whatever bKeepConnectionOpen says.
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    LogError(ex, Conversions.ToString(procedureName));
                }
                catch (Exception exp)
                {
                }

                try
                {
                    moData.Dispose();
                }
                catch (Exception exp)
                {
                }

                moData = null;

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    connection.Dispose();
                }
                catch (Exception exp11)
                {
                }

                throw ex;
            }
            finally
            {
                // With false the connection is closed here and disposed at the end of the finally;
                // with true a successful call returns with it still open.
                if (!bKeepConnectionOpen)
                {
                    try
                    {
                        if (connection.State == ConnectionState.Open)
                            connection.Close();
                    }
                    catch (Exception exp)
                    {
                    }
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exp11)
                {
                }

                try
                {
                    adapter.Dispose();
                }
                catch (Exception exp11)
                {
                }

                if (!bKeepConnectionOpen)
                {
                    try
                    {
                        connection.Dispose();
                    }
                    catch (Exception exp11)
                    {
                    }
                }
            }

            // Reached only after a successful fill; any failure leaves the method by throwing
            // instead.
            return moData;
        }
    }
}

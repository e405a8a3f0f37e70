/*
 * Runs an OLE DB stored procedure and loads every result set it returns into a new DataSet, with
 * no transaction attached to the command. Each overload follows the same path: build the command,
 * attach the caller's parameters, wrap the command in an adapter, open the connection, and fill,
 * retrying once on a fresh DataSet if the first Fill fails. A failure at any stage is passed to
 * LogError with the procedure name and the listed parameters, recorded through SetKHError as
 * CommandFailure, and rethrown after the parameters are detached and the command and adapter are
 * disposed. The first overload works on a connection the caller supplies, while the other two get
 * theirs from EvlavelConnection and may close and dispose it.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;


namespace GalvoNix
{
	public partial class KHData : IDisposable
	{
        /// <summary>
        /// Runs the procedure on the caller's connection and returns a DataSet with one table per
        /// result set. Any failure is logged, recorded and rethrown, so a returned value is never
        /// null. The timeout taken from mnCommandTimeout is overwritten with 120 seconds just
        /// before Fill, so 120 seconds is the limit that applies.
        /// </summary>
        internal System.Data.DataSet FillDataSetWithoutTransaction(System.Data.OleDb.OleDbConnection oConnection, string procedureName, System.Data.OleDb.OleDbParameter[] parameters)
        {
            System.Data.DataSet ds = null;
            System.Data.OleDb.OleDbCommand cmd = null;
            System.Data.OleDb.OleDbDataAdapter da;
            // Create the command object
            try
            {
                // The command gets no transaction, so if the caller's connection has a local
                // transaction pending, OLE DB rejects the command when Fill executes it, and that
                // error goes through the fill failure path.
                cmd = new System.Data.OleDb.OleDbCommand(procedureName, oConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                // A negative mnCommandTimeout makes this setter throw ArgumentException, which the
                // catch below logs, records and rethrows.
                cmd.CommandTimeout = mnCommandTimeout;

            }
            catch (Exception ex)
            {
                // Logging is wrapped so that a failure inside LogError or ListParameters cannot
                // replace the original exception, which is still rethrown at the end of this
                // block.
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                // The text stored with the error code is the full ToString output, then the bare
                // Message on a new line.
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // If the constructor itself threw, cmd is still null here, and the resulting
                    // exception is swallowed by the inner catch.
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                throw ex;
            }

            // Add the parameters to the command object
            if (parameters != null) cmd.Parameters.AddRange(parameters);
            // Create the DataAdapter & DataSet


            da = null;
            try
            {
                da = new System.Data.OleDb.OleDbDataAdapter();
                // The adapter reads through this same command object, so later settings made on
                // da.SelectCommand are made on cmd.
                da.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // Parameters are removed one at a time before disposal so the caller's
                    // OleDbParameter objects leave this command's collection. A parameter that
                    // still belongs to one collection cannot be added to another, so without this
                    // the caller could not pass the same array to a later command.
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }
                cmd = null;

                try
                {
                    da.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }
                throw ex;
            }
            // Open the connection and fill the DataSet

            try
            {
                // The connection is opened here so that Fill finds it open and leaves it open;
                // when Fill opens a closed connection itself, it closes it again afterwards. If
                // Open throws, the catch below is skipped, so nothing is logged or recorded and
                // only the finally cleanup runs.
                if (oConnection.State != ConnectionState.Open) oConnection.Open();
                try
                {
                    // da.SelectCommand is cmd, so this replaces the mnCommandTimeout value set
                    // earlier, and the procedure gets 120 seconds whatever that field holds.
                    da.SelectCommand.CommandTimeout = 120;
                    // AddWithKey copies primary key and constraint information from the result
                    // schema into each new table. Passthrough keeps the source names unchanged, so
                    // a procedure that returns two result sets yields tables named Table and
                    // Table1.
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
                    da.MissingMappingAction = System.Data.MissingMappingAction.Passthrough;

                    ds = new System.Data.DataSet();
                    //*************************************************************************
                    //                this charged as an error if connection had been closed first
                    try
                    {
                        da.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // Open throws if the connection is already open. That exception is
                            // ignored, so the retry runs with the connection in whatever state it
                            // is in.
                            oConnection.Open();
                        }
                        catch (Exception exx)
                        {
                            //Ignore error
                        }
                        // The retry fills a fresh DataSet, so nothing the first Fill added before
                        // it failed is kept. A second failure goes to the outer catch and is
                        // rethrown from there.
                        ds = new System.Data.DataSet();
                        da.Fill(ds);
                    }

                    //*************************************************************************
                }
                catch (Exception ex)
                {
                    // A failed retry, or a failure in the adapter settings above, ends up here.
                    // The order is to record the error, log it, and release the DataSet, command
                    // and adapter, then close the connection and rethrow.
                    SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                    try
                    {
                        LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                    }
                    catch (Exception eee)
                    {
                        //Ignore error
                    }


                    try
                    {
                        // ds is disposed and set to null, but the exception is rethrown, so the
                        // return statement is never reached on this path.
                        ds.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    ds = null;

                    try
                    {
                        // This detaches the caller's parameters, as in the adapter failure path,
                        // so the array can be reused.
                        if (cmd != null)
                            if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        cmd.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    cmd = null;
                    try
                    {
                        da.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        // The connection belongs to the caller, so on a fill failure it is only
                        // closed here before the exception is rethrown, and the caller can still
                        // use it afterwards.
                        oConnection.Close();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    throw ex;
                }
            }
            finally
            {
                // The finally runs on success and on failure. On success it is where the command
                // and adapter are released; the DataSet already holds its rows, so it stays usable
                // after they are disposed. On the failure path cmd is already null, so the null
                // check skips the loop.
                try
                {
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception ex)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
                cmd = null;
                try
                {
                    da.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
            }

            // This is reached only after a successful Fill. ds may hold no tables if the procedure
            // returned no result set.
            return ds;
        }


        /// <summary>
        /// Same flow as the overload above, but it uses the connection from EvlavelConnection and
        /// returns null when there is none, without recording any error. By default the connection
        /// is left open after the call; pass false to close and dispose it.
        /// </summary>
        public System.Data.DataSet FillDataSetWithoutTransaction(string procedureName, System.Data.OleDb.OleDbParameter[] parameters, bool bKeepConnectionOpen=true)
        {
            System.Data.DataSet ds = null;
            // Whether this is a new or a shared connection depends on EvlavelConnection; a
            // connection disposed after a failure or after a call with bKeepConnectionOpen false
            // must not be handed out again.
            System.Data.OleDb.OleDbConnection oConnection = EvlavelConnection();
            if (oConnection == null) return null;
            System.Data.OleDb.OleDbCommand cmd = null;
            System.Data.OleDb.OleDbDataAdapter da;
            // Create the command object
            try
            {
                cmd = new System.Data.OleDb.OleDbCommand(procedureName, oConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                // This value only lasts until the fill step, where 120 seconds replaces it, as in
                // the first overload.
                cmd.CommandTimeout = mnCommandTimeout;

            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                throw ex;
            }

            // Add the parameters to the command object
            if (parameters != null) cmd.Parameters.AddRange(parameters);
            // Create the DataAdapter & DataSet


            da = null;
            try
            {
                da = new System.Data.OleDb.OleDbDataAdapter();
                da.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // This detaches the caller's parameters so the same array can be passed to a
                    // later call.
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }
                cmd = null;

                try
                {
                    da.Dispose();
                }
                catch (Exception exx)
                { 
                    //Ignore error
                
                }
                throw ex;
            }
            // Open the connection and fill the DataSet

            if (oConnection.State != ConnectionState.Open) oConnection.Open();
            // The connection is opened before this try, so if Open throws, the exception leaves
            // the method without logging, an error code, or the finally cleanup of cmd and da.
            try
            {
                try
                {
                    // As in the first overload, 120 seconds is the timeout the procedure actually
                    // gets.
                    da.SelectCommand.CommandTimeout = 120;
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
                    da.MissingMappingAction = System.Data.MissingMappingAction.Passthrough;

                    ds = new System.Data.DataSet();
                    //*************************************************************************
                    //                this charged as an error if connection had been closed first
                    try
                    {
                        da.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // This reopens a connection that had been closed; if it is still open,
                            // the exception from Open is ignored.
                            oConnection.Open();
                        }
                        catch (Exception exx)
                        {
                            //Ignore error
                        }
                        // The retry fills a fresh DataSet, so no partial rows from the failed
                        // attempt are kept.
                        ds = new System.Data.DataSet();
                        da.Fill(ds);
                    }
                    
                    //*************************************************************************
                }
                catch (Exception ex)
                {
                    // The first overload only closes the caller's connection. This path disposes
                    // the connection obtained from EvlavelConnection whatever bKeepConnectionOpen
                    // says, and the exception is then rethrown.
                    SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                    try
                    {
                        LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                    }
                    catch (Exception eee)
                    {
                        //Ignore error
                    }


                    try
                    {
                        ds.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    ds = null;

                    try
                    {
                        // This is the same parameter detaching as in the other failure paths.
                        if (cmd != null)
                            if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        cmd.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    cmd = null;
                    try
                    {
                        da.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        // After this the connection is disposed, and the finally below may also
                        // try to close and dispose it when bKeepConnectionOpen is false; errors
                        // from those calls are ignored.
                        oConnection.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    throw ex;
                }
            }
            finally
            {
                // The connection is closed before the command and adapter are released. With the
                // default true and a successful fill, the connection stays open after the call.
                if (bKeepConnectionOpen == false)
                {
                    try
                    {
                        if (oConnection.State == ConnectionState.Open) oConnection.Close();
                    }
                    catch (Exception ex)
                    {
                        //Ignore error
                    }
                }
                try
                {
                    // This runs on success too, so the caller's parameter objects are free again
                    // whatever the outcome.
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception ex)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
                cmd = null;
                try
                {
                    da.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
                // Dispose follows Close only when the caller asked not to keep the connection. On
                // the failure path it was already disposed in the catch.
                if (bKeepConnectionOpen == false)
                {
                    try
                    {
                        oConnection.Dispose();
                    }
                    catch (Exception ex)
                    {
                        //Ignore error
                    }
                }
            }

            // Here ds is a filled DataSet; this overload returns null only when EvlavelConnection
            // gave no connection.
            return ds;
        }

        /// <summary>
        /// Follows the same flow as the previous overload, but bKeepConnectionOpen has no default,
        /// and nTimeout is applied both when the command is built and again before Fill, so the
        /// caller's timeout is the one in effect. For example, nTimeout 30 lets the procedure run
        /// 30 seconds, 0 means no limit, and a negative value throws ArgumentException at the first
        /// assignment, which is logged, recorded and rethrown.
        /// </summary>
        public System.Data.DataSet FillDataSetWithoutTransaction(string procedureName, System.Data.OleDb.OleDbParameter[] parameters, bool bKeepConnectionOpen, int nTimeout)
        {
            System.Data.DataSet ds = null;
            System.Data.OleDb.OleDbConnection oConnection = EvlavelConnection();
            // If there is no connection, the method returns null before anything is logged or
            // recorded.
            if (oConnection == null) return null;
            System.Data.OleDb.OleDbCommand cmd = null;
            System.Data.OleDb.OleDbDataAdapter da;
            // Create the command object
            try
            {
                cmd = new System.Data.OleDb.OleDbCommand(procedureName, oConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                // A negative nTimeout throws here and goes to the catch below.
                cmd.CommandTimeout = nTimeout;

            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                throw ex;
            }

            // Add the parameters to the command object
            if (parameters != null) cmd.Parameters.AddRange(parameters);
            // Create the DataAdapter & DataSet


            da = null;
            try
            {
                da = new System.Data.OleDb.OleDbDataAdapter();
                da.SelectCommand = cmd;
            }
            catch (Exception ex)
            {
                try
                {
                    LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception eee)
                {
                    //Ignore error
                }
                SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                try
                {
                    // This detaches the caller's parameters so the same array can be passed to a
                    // later call.
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception exx)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }
                cmd = null;

                try
                {
                    da.Dispose();
                }
                catch (Exception exx)
                {
                    //Ignore error
                }
                throw ex;
            }
            // Open the connection and fill the DataSet

            if (oConnection.State != ConnectionState.Open) oConnection.Open();
            // As in the previous overload, an Open failure before this try leaves the method
            // without logging, an error code, or cleanup.
            try
            {
                try
                {
                    // This assigns the same nTimeout the command already holds, so the effective
                    // timeout does not change here.
                    da.SelectCommand.CommandTimeout = nTimeout;
                    da.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;
                    da.MissingMappingAction = System.Data.MissingMappingAction.Passthrough;

                    ds = new System.Data.DataSet();
                    //*************************************************************************
                    //                this charged as an error if connection had been closed first
                    try
                    {
                        da.Fill(ds);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // This reopens a connection that had been closed; if it is still open,
                            // the exception from Open is ignored.
                            oConnection.Open();
                        }
                        catch (Exception exx)
                        {
                            //Ignore error
                        }
                        // As in the overload above, a second failure goes to the outer catch, the
                        // connection is disposed and the error is rethrown.
                        ds = new System.Data.DataSet();
                        da.Fill(ds);
                    }

                    //*************************************************************************
                }
                catch (Exception ex)
                {
                    // The order matches the previous overload: record, log, then release the
                    // DataSet, command and adapter, and dispose the connection before rethrowing.
                    SetKHError(KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);

                    try
                    {
                        LogError(ex, procedureName + "(" + ListParameters(parameters) + ")");
                    }
                    catch (Exception eee)
                    {
                        //Ignore error
                    }


                    try
                    {
                        ds.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    ds = null;

                    try
                    {
                        if (cmd != null)
                            if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        cmd.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }
                    cmd = null;
                    try
                    {
                        da.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    try
                    {
                        oConnection.Dispose();
                    }
                    catch (Exception exx)
                    {
                        //Ignore error
                    }

                    throw ex;
                }
            }
            finally
            {
                // With bKeepConnectionOpen true, the connection stays open after a successful
                // fill. With false, it is closed here and disposed once the command and adapter
                // are released.
                if (bKeepConnectionOpen == false)
                {
                    try
                    {
                        if (oConnection.State == ConnectionState.Open) oConnection.Close();
                    }
                    catch (Exception ex)
                    {
                        //Ignore error
                    }
                }
                try
                {
                    // This runs on success too, so the caller's parameter objects are free again
                    // whatever the outcome.
                    if (cmd != null)
                        if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                }
                catch (Exception ex)
                {
                    //Ignore error
                }

                try
                {
                    cmd.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
                cmd = null;
                try
                {
                    da.Dispose();
                }
                catch (Exception ex)
                {
                    //Ignore error
                }
                if (bKeepConnectionOpen == false)
                {
                    try
                    {
                        oConnection.Dispose();
                    }
                    catch (Exception ex)
                    {
                        //Ignore error
                    }
                }
            }

            // This is reached only after a successful Fill; every failure above is rethrown.
            return ds;
        }        
    } 



}

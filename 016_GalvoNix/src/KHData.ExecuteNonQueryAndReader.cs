/*
 * Runs stored procedures over OLE DB inside a transaction and retries once. Each of the three
 * execute methods asks EvlavelConnection for a connection, builds a stored-procedure command with
 * mnCommandTimeout and opens the connection if needed. It then executes under moIsolationLevel. On
 * any failure after opening, it calls CloseConnection, asks for a connection again and repeats the
 * whole sequence one more time, and a failure there reaches the caller. Failures are recorded
 * through SetKHError and the private LogError, which gathers assembly names and versions from the
 * call stack and then calls the six-argument LogError; bKeepConnectionOpen decides whether each
 * attempt closes and disposes the connection.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {

        /// <summary>
        /// Runs a parameterless stored procedure and returns the affected-row count from
        /// ExecuteNonQuery. Returns -1 when EvlavelConnection yields no connection. OLE DB can also
        /// report -1 for procedures that touch no counted rows, so callers cannot tell the two
        /// cases apart from the value alone.
        /// </summary>
        public int ExecuteNonQuery(string procedureName, bool bKeepConnectionOpen = true)
        {
            // A null connection is a quiet failure: no exception, no SetKHError and no log entry,
            // only the -1 return.
            OleDbConnection objConn = EvlavelConnection ();
            if (objConn == null )
                return -1;
            OleDbCommand objComm = null;
            int nReturn;

            try
            {
                // If the constructor throws, objComm is still null, so the Dispose in the catch
                // raises a NullReferenceException that its empty catch swallows.
                objComm = new OleDbCommand(procedureName, objConn);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    objComm.Dispose();
                }
                catch (Exception ex2)
                {
                }
                try
                {
                    LogError (ex, procedureName);
                }
                catch (Exception ex3)
                {
                }
                // ex.ToString() already contains the message, so the recorded text holds the
                // message twice.
                SetKHError (KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                // This throw is outside the retry try below, so a failure to build the command is
                // never retried.
                throw ex;
            }
            
            // Opening happens before the retry try, so a failure to open propagates straight to
            // the caller with no SetKHError or LogError.
            if (objConn.State != ConnectionState.Open)
                objConn.Open();

            // Any exception inside this try lands in the catch below and triggers exactly one
            // retry. That includes a BeginTransaction failure and the exception rethrown by the
            // inner catch.
            try
            {
                using (OleDbTransaction objTran = objConn.BeginTransaction(this.moIsolationLevel))
                {
                    try
                    {
                        // OLE DB refuses to run a command on a connection with a pending local
                        // transaction unless the command is enlisted in it, so this assignment
                        // must come before ExecuteNonQuery.
                        objComm.Transaction = objTran;
                        nReturn = objComm.ExecuteNonQuery ();
                        objTran.Commit ();
                    }
                    catch (Exception ex)
                    {
                        // The error is recorded first, before any cleanup runs, so the failure
                        // code is set even though each later step swallows its own exceptions.
                        SetKHError (KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                        try
                        {
                            objTran.Rollback();
                        }
                        catch (Exception ex2)
                        {
                        }
                        try
                        {
                            LogError(ex, procedureName);
                        }
                        catch (Exception exx)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            // The connection is disposed here whatever bKeepConnectionOpen says,
                            // so the retry has to get a connection again from EvlavelConnection.
                            objConn.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }
                        
                        // Rethrown into the outer catch, which starts the second attempt rather
                        // than returning to the caller.
                        throw ex;
                    }
                    finally
                    {
                        // The finally runs after both commit and failure. When bKeepConnectionOpen
                        // is false it closes and then disposes the connection, so every call that
                        // passes false pays for a new connection.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                // Only the first attempt's count is returned here; the retry path returns its own
                // count below.
                return nReturn;
                
            }
            catch (Exception ex)
            {
                try
                {
                    // Errors from CloseConnection are ignored so that the retry always goes on to
                    // ask EvlavelConnection for a connection again.
                    CloseConnection();
                }
                catch(Exception ex2)
                {
                }
                objConn = EvlavelConnection();
                // Returns -1 if no connection is available for the retry. The first failure's
                // exception is then dropped, and only the SetKHError and log entry from the first
                // attempt remain.
                if (objConn == null)
                    return -1;
                
                // objComm is reset so that, if the new constructor throws, the catch does not
                // dispose the command from the first attempt a second time.
                objComm = null;
                try
                {
                    objComm = new OleDbCommand(procedureName, objConn);
                    objComm.CommandType = CommandType.StoredProcedure;
                    objComm.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception ex2)
                {
                    try
                    {
                        objComm.Dispose();
                    }
                    catch (Exception ex3)
                    {
                    }
                    try
                    {
                        LogError(ex2, procedureName);
                    }
                    catch (Exception ex4)
                    {
                    }
                    SetKHError (KHErrorCodes.CommandFailure, ex2.ToString() + "\r\n" + ex2.Message);
                    throw ex2;
                }
                
                if (objConn.State != ConnectionState.Open)
                    objConn.Open();

                
                // The second attempt has no surrounding retry: after rollback, logging and
                // disposal, its exception reaches the caller.
                using (OleDbTransaction objTran = objConn.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        objComm.Transaction = objTran;
                        nReturn = objComm.ExecuteNonQuery();
                        objTran.Commit();
                    }
                    catch (Exception ex2)
                    {
                        SetKHError (KHErrorCodes.CommandFailure, ex2.ToString() + "\r\n" + ex2.Message);

                        try
                        {
                            objTran.Rollback();
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            LogError(ex2, procedureName);
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            objConn.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }
                        throw ex2;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }

                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex2)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }


                    }
                }
                
                // Row count from the second attempt, returned only if the first one failed.
                return nReturn;
                
            }
        }

        /// <summary>
        /// Same flow as the parameterless overload, with three additions. It adds the caller's
        /// parameter array to the command, it writes log entries as procedureName(ListParameters
        /// output), and it detaches the parameters on every exit so the same array can be attached
        /// again. A null array runs the procedure without parameters.
        /// </summary>
        public int ExecuteNonQuery(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen = true)
        {
            OleDbConnection objConn = EvlavelConnection ();
            if (objConn == null )
                return -1;
            OleDbCommand objComm = null;
            int nReturn;
             
            try
            {
                objComm = new OleDbCommand(procedureName, objConn);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    objComm.Dispose();
                }
                catch (Exception ex2)
                {
                }
                try
                {
                    // CompareString with textCompare false is a case-sensitive ordinal comparison
                    // that returns 0 on a match. No LogError entry is written when the failing
                    // procedure is spInsertErrorLog itself.
                    if (Operators.CompareString(procedureName, "spInsertErrorLog", false) != 0)
                        LogError (ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception ex3)
                {
                }
                SetKHError (KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                throw ex;
            }
            
            if (objConn.State != ConnectionState.Open)
                objConn.Open();

            try
            {
                using (OleDbTransaction objTran = objConn.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        // AddRange sits inside the transaction try, so a parameter that cannot be
                        // added is handled like an execution failure and goes to the retry.
                        if (parameters != null)
                            objComm.Parameters.AddRange(parameters);

                        objComm.Transaction = objTran;
                        nReturn = objComm.ExecuteNonQuery();
                        objTran.Commit();
                    }
                    catch (Exception ex2)
                    {
                        SetKHError (KHErrorCodes.CommandFailure, ex2.ToString() + "\r\n" + ex2.Message);

                        try
                        {
                            objTran.Rollback();
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            if (Operators.CompareString(procedureName, "spInsertErrorLog", false) != 0)
                                LogError (ex2, procedureName + "(" + ListParameters(parameters) + ")");
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            // An OleDbParameter can belong to only one parameter collection at a
                            // time. Removing the caller's parameters before disposal frees them
                            // for the retry's new command, and for later calls that reuse the same
                            // array.
                            if (objComm != null && objComm.Parameters != null)
                            {
                                while (objComm.Parameters.Count > 0)
                                    objComm.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex3)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }
                        // Setting objComm to null makes the finally's Dispose hit null, which is
                        // swallowed. It also makes the outer catch skip its parameter cleanup.
                        objComm = null;
                        try
                        {
                            objConn.Dispose();
                        }
                        catch (Exception ex3)
                        {
                        }

                        throw ex2;
                    }
                    finally
                    {
                        // As in the first overload, this runs on both success and failure and
                        // releases the connection only when bKeepConnectionOpen is false.
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                        try
                        {
                            // The parameters are detached again on the success path, so a caller
                            // can pass the same OleDbParameter array to another call afterwards.
                            if (objComm != null && objComm.Parameters != null)
                            {
                                while (objComm.Parameters.Count > 0)
                                    objComm.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex2)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex2)
                        {
                        }
                        objComm = null;
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                    }
                }
            
            }
            catch (Exception ex)
            {
                // Retry path: the connection is closed and then fetched again, mirroring the first
                // overload.
                try
                {
                    CloseConnection();
                }
                catch(Exception ex2)
                {
                }
                objConn = EvlavelConnection();
                if (objConn == null)
                    return -1;
                
                // objComm is non-null here only when BeginTransaction threw before the inner try
                // ran. In that case no parameters were added yet, so the loop finds nothing to
                // remove.
                if (objComm != null && objComm.Parameters != null)
                {
                    while (objComm.Parameters.Count > 0)
                        objComm.Parameters.RemoveAt(0);
                }
                objComm = null;
                try
                {
                    // A fresh command is built on the new connection, because the old command was
                    // disposed or never got its parameters.
                    objComm = new OleDbCommand(procedureName, objConn);
                    objComm.CommandType = CommandType.StoredProcedure;
                    objComm.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception ex2)
                {
                    try
                    {
                        objComm.Dispose();
                    }
                    catch (Exception ex3)
                    {
                    }
                    try
                    {
                        if (Operators.CompareString(procedureName, "spInsertErrorLog", false) != 0)
                            LogError (ex2, procedureName + "(" + ListParameters(parameters) + ")");
                    }
                    catch (Exception ex4)
                    {
                    }
                    SetKHError (KHErrorCodes.CommandFailure, ex2.ToString() + "\r\n" + ex2.Message);
                    throw ex2;
                }
                
                if (objConn.State != ConnectionState.Open)
                    objConn.Open();
                
                // The second attempt repeats the add, enlist, execute and commit steps. Its
                // cleanup detaches the parameters too, and its exception propagates to the caller.
                using (OleDbTransaction objTran = objConn.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        if (parameters != null)
                            objComm.Parameters.AddRange( parameters);

                        objComm.Transaction = objTran;
                        nReturn = objComm.ExecuteNonQuery();
                        objTran.Commit();
                    }
                    catch (Exception ex4)
                    {
                        SetKHError (KHErrorCodes.CommandFailure, ex4.ToString() + "\r\n" + ex4.Message);

                        try
                        {
                            objTran.Rollback();
                        }
                        catch (Exception ex5)
                        {
                        }
                        try
                        {
                            // The same spInsertErrorLog exclusion applies on the retry, so a
                            // failing log procedure never produces a log call from here.
                            if (Operators.CompareString(procedureName, "spInsertErrorLog", false) != 0)
                                LogError (ex4, procedureName + "(" + ListParameters(parameters) + ")");
                        }
                        catch (Exception ex5)
                        {
                        }
                        try
                        {
                            if (objComm != null && objComm.Parameters != null)
                            {
                                while (objComm.Parameters.Count > 0)
                                    objComm.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex5)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex5)
                        {
                        }
                        objComm = null;
                        try
                        {
                            objConn.Dispose();
                        }
                        catch (Exception ex5)
                        {
                        }
                        throw ex4;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex4)
                            {
                            }
                        }
                        try
                        {
                            if (objComm != null && objComm.Parameters != null)
                            {
                                while (objComm.Parameters.Count > 0)
                                    objComm.Parameters.RemoveAt(0);
                            }
                        }
                        catch (Exception ex4)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex4)
                        {
                        }
                        objComm = null;
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex4)
                            {
                            }
                        }
                    }
                }
                
            }
            // Reached after a successful first attempt or a successful retry; every failure path
            // either throws or returns -1 earlier.
            return nReturn;
        }


        public string ExecuteReader(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen = true)
        {
            // Starts empty, but every path that returns it assigns the parameter text first.
            string nReturn = string.Empty;

            OleDbConnection objConn = EvlavelConnection ();
            if (objConn == null )
                return null;
            
            OleDbCommand objComm = null;
            
            try
            {
                objComm = new OleDbCommand(procedureName, objConn);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception ex)
            {
                try
                {
                    objComm.Dispose();
                }
                catch (Exception ex2)
                {
                }
                try
                {
                    LogError (ex, procedureName + "(" + ListParameters(parameters) + ")");
                }
                catch (Exception ex3)
                {
                }
                SetKHError (KHErrorCodes.CommandFailure, ex.ToString() + "\r\n" + ex.Message);
                throw ex;
            }
            
            if (objConn.State != ConnectionState.Open)
                objConn.Open();
            
            
            try
            {
                using (OleDbTransaction objTran = objConn.BeginTransaction(moIsolationLevel))
                {
                    // This try has no catch, so a first-attempt failure is neither logged nor sent
                    // to SetKHError. The finally still cleans up, and the outer catch then
                    // retries. Unlike ExecuteNonQuery, the connection stays undisposed here when
                    // bKeepConnectionOpen is true.
                    try
                    {
                        if (parameters != null)
                            objComm.Parameters.AddRange(parameters);

                        objComm.Transaction = objTran;
                        // The reader is closed at once because output parameter values are filled
                        // in only after the reader is closed. Reading @IsLogoChanged before Close
                        // would see no value.
                        objComm.ExecuteReader().Close();

                        // The indexer throws IndexOutOfRangeException when no parameter is named
                        // @IsLogoChanged, which triggers the retry. A DBNull value becomes an
                        // empty string through ToString.
                        nReturn = objComm.Parameters["@IsLogoChanged"].Value.ToString();

                        // Returning from inside the try still runs the finally first, so the
                        // parameters are detached and the command disposed before the caller gets
                        // the string.
                        return nReturn;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                        try
                        {
                            // No null check is needed here, because objComm was built before this
                            // try began.
                            while (objComm.Parameters.Count > 0)
                                objComm.Parameters.RemoveAt(0);
                        }
                        catch (Exception ex2)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex2)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                try
                {
                    // Retry path: as in ExecuteNonQuery, errors from CloseConnection are swallowed
                    // and a connection is requested again.
                    CloseConnection();
                }
                catch(Exception ex2)
                {
                }
                objConn = EvlavelConnection();
                if (objConn == null)
                    return null;
                
                objComm = null;
                try
                {
                    objComm = new OleDbCommand(procedureName, objConn);
                    objComm.CommandType = CommandType.StoredProcedure;
                    objComm.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception ex2)
                {
                    try
                    {
                        objComm.Dispose();
                    }
                    catch (Exception ex3)
                    {
                    }
                    try
                    {
                        // Unlike the other construction-failure paths in this method, this log
                        // entry carries only the procedure name and not the parameter list.
                        LogError (ex2, procedureName);
                    }
                    catch (Exception ex4)
                    {
                    }
                    SetKHError (KHErrorCodes.CommandFailure, ex2.ToString() + "\r\n" + ex2.Message);
                    throw ex2;
                }

                if (objConn.State != ConnectionState.Open)
                    objConn.Open();
                
                // The second attempt is also uncaught apart from its finally, so its exception
                // reaches the caller without SetKHError or LogError.
                using (OleDbTransaction objTran = objConn.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        if (parameters != null)
                            objComm.Parameters.AddRange(parameters);

                        objComm.Transaction = objTran;
                        objComm.ExecuteReader().Close();

                        // Parameters were detached from the first command in its finally, so the
                        // same array is attached to this command and read back the same way.
                        nReturn = objComm.Parameters["@IsLogoChanged"].Value.ToString();

                        return nReturn;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                if (objConn.State == ConnectionState.Open)
                                    objConn.Close();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                        try
                        {
                            while (objComm.Parameters.Count > 0)
                                objComm.Parameters.RemoveAt(0);
                        }
                        catch (Exception ex2)
                        {
                        }
                        try
                        {
                            objComm.Dispose();
                        }
                        catch (Exception ex2)
                        {
                        }
                        if (!bKeepConnectionOpen)
                        {
                            try
                            {
                                objConn.Dispose();
                            }
                            catch (Exception ex2)
                            {
                            }
                        }
                    }
                }
                
                

            }
        }
        
        /// <summary>
        /// Gathers two assembly name and version pairs and forwards them with the exception and the
        /// method text to the six-argument LogError. One pair is for the assembly that called this
        /// method, the other for the nearest stack frame outside this class's assembly. Each lookup
        /// is wrapped separately, so a failed lookup leaves that value empty instead of stopping
        /// the log.
        /// </summary>
        private string LogError(Exception objEx, string sMethod)
        {
            string sAssembly = string.Empty;
            string sVersion = string.Empty;
            StackFrame[] objFrames = null;
            try
            {
                // The new StackTrace holds the current thread's frames, innermost first, beginning
                // with this method.
                objFrames = new StackTrace().GetFrames();
            }
            catch (Exception ex)
            {
            }
            if (objFrames != null)
            {
                Assembly objThisAssembly = null;
                try
                {
                    objThisAssembly = Assembly.GetExecutingAssembly();
                }
                catch (Exception ex)
                {
                }
                if (objThisAssembly != null)
                {
                    // Walks outward from the innermost frame and stops at the first method
                    // declared in a different assembly. Example: LogError, then ExecuteNonQuery,
                    // then a form's save handler in another assembly sets sAssembly and sVersion
                    // to that other assembly's simple name and version. If every frame belongs to
                    // this assembly, both stay empty.
                    foreach (StackFrame objFrame in objFrames)
                    {
                        MethodBase objMethod = null;
                        try
                        {
                            objMethod = objFrame.GetMethod();
                        }
                        catch (Exception ex)
                        {
                        }
                        if (objMethod != null)
                        {
                            try
                            {
                                // DeclaringType can be null, for example for global or dynamic
                                // methods, so such frames are skipped.
                                if (objMethod.DeclaringType != null)
                                {
                                    if (objMethod.DeclaringType.Assembly != objThisAssembly)
                                    {
                                        Assembly objThatAssembly = objMethod.DeclaringType.Assembly;
                                        sAssembly = objThatAssembly.GetName().Name;
                                        sVersion = objThatAssembly.GetName().Version.ToString();
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
            }

            string sCallerName = string.Empty;
            try
            {
                // GetCallingAssembly names the assembly of the method that called LogError. Here
                // the callers shown are KHData methods, so this normally names this class's own
                // assembly. On failure it falls back to the executing assembly's name.
                sCallerName = Assembly.GetCallingAssembly().GetName().Name;
            }
            catch (Exception ex)
            {
                try
                {
                    sCallerName = Assembly.GetExecutingAssembly().GetName().Name;
                }
                catch (Exception ex2)
                {
                }
            }

            string sCallerVersion = string.Empty;
            try
            {
                // Version.ToString gives the four-part form, such as 1.2.0.0. If the lookup fails,
                // the executing assembly's version is used instead, and if that fails too the
                // value stays empty.
                sCallerVersion = Assembly.GetCallingAssembly().GetName().Version.ToString();
            }
            catch (Exception ex)
            {
                try
                {
                    sCallerVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                }
                catch (Exception ex2)
                {
                }
            }

            // The calling assembly's pair fills the third and fourth arguments, and the pair from
            // the external frame fills the last two.
            return LogError (objEx, sMethod, sCallerName, sCallerVersion, sAssembly, sVersion);

        }


        /// <summary>
        /// Public entry for callers that supply their own assembly name and version. The last two
        /// arguments are left empty, so no stack walk is done.
        /// </summary>
        public string LogError(Exception objEx, string sMethod, string sAssembly, string sVersion)
        {
            return LogError (objEx, sMethod, sAssembly, sVersion, string.Empty, string.Empty);
        }

         
    }
}

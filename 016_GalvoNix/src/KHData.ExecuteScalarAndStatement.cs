/*
 * Runs a stored procedure for one scalar value (with or without parameters), or a text statement
 * for an affected-row count, each inside its own transaction on the connection returned by
 * EvlavelConnection. Each method builds a command with mnCommandTimeout, opens the connection on
 * the first attempt when it is closed, begins a transaction at moIsolationLevel, executes and
 * commits. If execution fails, the error is recorded with SetKHError and LogError, the transaction
 * is rolled back, the command and connection are disposed, and the exception is rethrown. That
 * exception, or one from BeginTransaction, reaches an outer handler that calls CloseConnection,
 * fetches a fresh connection and repeats the sequence once; a second failure reaches the caller.
 * bKeepConnectionOpen decides whether the connection is closed and disposed after each attempt.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace GalvoNix
{
    public partial class KHData : IDisposable
    {
        /// <summary>
        /// 執行指定的預存程序並取得第一個資料列的第一個資料欄
        /// 參數1. procedureName: 預存程序名稱 
        /// 參數2. bKeepConnectionOpen: 是否保持連線開啟
        /// 回傳: 第一個資料列的第一個資料欄 (若無回傳值，則為空參考)
        /// </summary>
        public object ExecuteScalar(string procedureName, bool bKeepConnectionOpen = true)
        {
            // retv stays null unless cmd.ExecuteScalar runs, so a null result can mean an empty
            // result set or no available connection.
            object retv = null;

            OleDbConnection connection;
            connection = EvlavelConnection();
            // A null connection ends the call before any command exists, and this method records
            // no error for it, so the caller sees the same null as for a procedure that returned
            // no rows.
            if (connection == null) { return null; }

            OleDbCommand cmd = null;
            try
            {       // 建立指令
                cmd = new OleDbCommand(procedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception e)
            {
                // cmd is still null if the constructor threw; the try swallows the resulting
                // exception so logging and SetKHError still run.
                try { cmd.Dispose(); } catch { }
                try { LogError(e, procedureName); } catch { }
                SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                // Construction failures sit outside the try that leads to the retry, so they reach
                // the caller at once and are never retried.
                throw e;
            }

            // An exception from Open is likewise outside the retried region and propagates to the
            // caller without SetKHError or LogError.
            if (connection.State != ConnectionState.Open)
                connection.Open();

            try
            {
                // If BeginTransaction throws, control goes straight to the outer catch with no
                // SetKHError or LogError, so that failure is only recorded if the retry fails too.
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        // retv is assigned before Commit; if Commit throws, the retry assigns it
                        // again, so a returned value always comes from a committed attempt.
                        retv = cmd.ExecuteScalar();         // 執行 Command
                        transaction.Commit();               // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        // The error is recorded before the rollback, so it describes the execution
                        // failure even when Rollback also throws and is swallowed.
                        SetKHError(KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, procedureName); } catch { }
                        try { cmd.Dispose(); } catch { }
                        // The connection is disposed on failure, so the retry below must call
                        // EvlavelConnection again instead of reusing it.
                        try { connection.Dispose(); } catch { }
                        // The rethrow passes through the finally below first and then lands in the
                        // outer catch, which makes the single retry.
                        throw se;
                    }
                    finally
                    {
                        // The finally runs on success and on failure; on failure cmd and
                        // connection are already disposed, and the repeated calls are wrapped so
                        // they cannot replace the exception being rethrown.
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        // The command is always disposed here; with bKeepConnectionOpen true only
                        // the connection is left open for later calls.
                        try { cmd.Dispose(); } catch { }
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                } // end of using {} 
            }
            catch (Exception)
            {       // 處理整個 transaction 的建立、rollback 發生的例外
                              
                // 關閉並重設連線
                try
                {
                    // CloseConnection runs before EvlavelConnection is asked for a new connection;
                    // any error it raises is ignored so the retry still happens.
                    CloseConnection();
                }
                catch { }
                connection = EvlavelConnection();

                if (connection == null) { return null; }        // 連線應被重設, 若重設失敗時離開

                cmd = null;
                try
                {       // 建立指令
                    cmd = new OleDbCommand(procedureName, connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception e)
                {
                    try { cmd.Dispose(); } catch { }
                    try { LogError(e, procedureName); } catch { }
                    SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                    throw e;
                }

                if (connection.State != ConnectionState.Open)
                    connection.Open();

                // This second transaction has no outer handler: a failure here is recorded, rolled
                // back and rethrown to the caller, so each call makes at most two attempts.
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        retv = cmd.ExecuteScalar();         // 執行 Command
                        transaction.Commit();       // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        SetKHError(KHData.KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, procedureName); } catch { }
                        try { cmd.Dispose(); } catch { }
                        try { connection.Dispose(); } catch { }
                        throw se;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        try { cmd.Dispose(); } catch { }
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                } // end of using {} 
            }

            // 回傳執行指令的結果
            return retv;
        }

        /// <summary>
        /// 執行指定的預存程序並取得第一個資料列的第一個資料欄
        /// 參數1. procedureName: 預存程序名稱 
        /// 參數2. parameters: 指令預存程序名稱的參數
        /// 參數3. bKeepConnectionOpen: 是否保持連線開啟
        /// 回傳: 第一個資料列的第一個資料欄 (若無回傳值，則為空參考)
        /// </summary>
        public object ExecuteScalar(string procedureName, OleDbParameter[] parameters, bool bKeepConnectionOpen = true)
        {
            object retv = null;

            OleDbConnection connection;
            connection = EvlavelConnection();
            if (connection == null) { return null; }

            OleDbCommand cmd = null;
            try
            {       // 建立指令
                cmd = new OleDbCommand(procedureName, connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception e)
            {
                try { cmd.Dispose(); } catch { }
                // The log entry is the procedure name followed by ListParameters' text of the
                // array in parentheses; ListParameters gets the array even when it is null.
                try { LogError(e, procedureName + '(' + ListParameters(parameters) + ')'); } catch { }
                SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                throw e;
            }

            if (connection.State != ConnectionState.Open)
                connection.Open();

            try
            {
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        // Parameters are attached inside the transaction try, so an AddRange
                        // failure is rolled back and retried like an execution failure; a null
                        // array runs the procedure with no arguments.
                        if (parameters != null) cmd.Parameters.AddRange(parameters);     // 加入指令參數
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        retv = cmd.ExecuteScalar();         // 執行 Command
                        transaction.Commit();               // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        SetKHError(KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, procedureName + '(' + ListParameters(parameters) + ')'); } catch { }
                        // An OleDbParameter belongs to only one OleDbParameterCollection at a
                        // time, so the caller's parameters are detached before the command is
                        // dropped; otherwise adding the same array to the retry command, or in a
                        // later call, would throw.
                        try { if (cmd != null) if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0); } catch { }
                        try { cmd.Dispose(); } catch { }
                        // With cmd null, the finally's detach and dispose steps do nothing useful
                        // after this cleanup, their exceptions being swallowed.
                        cmd = null;
                        try { connection.Dispose(); } catch { }

                        throw se;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        // On success this detach is what frees the parameters, so the caller can
                        // pass the same array to another call.
                        try { if (cmd != null) if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0); } catch { }
                        try { cmd.Dispose(); } catch { }
                        cmd = null;
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                }
            }
            catch (Exception)
            {       // 處理整個 transaction 的建立、rollback 發生的例外
                
                // 關閉並重設連線
                try
                {
                    CloseConnection();  // 若連線開啟, 則關閉
                }
                catch { }
                connection = EvlavelConnection();

                if (connection == null) { return null; }        // 連線應被重設, 若重設失敗時離開

                // cmd is usually null here; it is non-null when BeginTransaction threw, and then
                // it holds no parameters yet. Unlike the other detach steps, this one is not
                // wrapped in a try.
                if (cmd != null) if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0);
                cmd = null;
                try
                {       // 建立指令
                    cmd = new OleDbCommand(procedureName, connection);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception e)
                {
                    try { cmd.Dispose(); } catch { }
                    try { LogError(e, procedureName + '(' + ListParameters(parameters) + ')'); } catch { }
                    SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                    throw e;
                }

                if (connection.State != ConnectionState.Open)
                    connection.Open();

                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        // This is the same array the first attempt used; adding it again works
                        // only because the failed command detached it.
                        if (parameters != null) cmd.Parameters.AddRange(parameters);     // 加入指令參數
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        retv = cmd.ExecuteScalar();         // 執行 Command
                        transaction.Commit();               // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        SetKHError(KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, procedureName + '(' + ListParameters(parameters) + ')'); } catch { }
                        try { if (cmd != null) if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0); } catch { }
                        try { cmd.Dispose(); } catch { }
                        cmd = null;
                        try { connection.Dispose(); } catch { }

                        throw se;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        try { if (cmd != null) if (cmd.Parameters != null) while (cmd.Parameters.Count > 0) cmd.Parameters.RemoveAt(0); } catch { }
                        try { cmd.Dispose(); } catch { }
                        cmd = null;
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                } // end of using {} 
            }

            // 回傳執行指令的結果
            return retv;
        }

        /// <summary>
        /// 執行指定的陳述式
        /// 參數1. sStatement: 陳述式 
        /// 參數2. bKeepConnectionOpen: 是否保持連線開啟
        /// 回傳: 受影響的列數
        /// </summary>
        public int ExecuteStatement(string sStatement, bool bKeepConnectionOpen = true)
        {
            int retv = 0;

            OleDbConnection connection;
            connection = EvlavelConnection();
            // -1 marks a missing connection, but ExecuteNonQuery also returns -1 for statements
            // other than INSERT, UPDATE or DELETE, so -1 alone does not tell the caller which case
            // occurred.
            if (connection == null) { return -1; }

            OleDbCommand cmd = null;
            try
            {       // 建立指令
                // No CommandType is set, so sStatement runs as command text, and this method
                // offers no way to pass parameters.
                cmd = new OleDbCommand(sStatement, connection);
                cmd.CommandTimeout = mnCommandTimeout;
            }
            catch (Exception e)
            {
                try { cmd.Dispose(); } catch { }
                try { LogError(e, sStatement); } catch { }
                SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                throw e;
            }

            if (connection.State != ConnectionState.Open)
                connection.Open();

            try
            {
                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        // The affected-row count is kept only if Commit succeeds; a Commit failure
                        // sends control to the retry, which overwrites retv.
                        retv = cmd.ExecuteNonQuery();       // 執行 Command
                        transaction.Commit();               // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        SetKHError(KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, sStatement); } catch { }
                        try { cmd.Dispose(); } catch { }
                        try { connection.Dispose(); } catch { }

                        throw se;
                    }
                    finally
                    {
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        try { cmd.Dispose(); } catch { }
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                } // end of using {} 
            }
            catch (Exception)
            {       // 處理整個 transaction 的建立、rollback 發生的例外

                try
                {
                    // As in ExecuteScalar, the shared connection is closed before a new one is
                    // requested, and errors from closing are ignored.
                    CloseConnection();  // 若連線開啟, 則關閉
                }
                catch { }
                connection = EvlavelConnection();
                if (connection == null) { return -1; }     // 連線應被重設, 若重設失敗時離開
                
                cmd = null;
                try
                {       // 建立指令
                    cmd = new OleDbCommand(sStatement, connection);
                    cmd.CommandTimeout = mnCommandTimeout;
                }
                catch (Exception e)
                {
                    try { cmd.Dispose(); } catch { }
                    try { LogError(e, sStatement); } catch { }
                    SetKHError(KHErrorCodes.CommandFailure, e.ToString() + "\r\n" + e.Message);
                    throw e;
                }

                using (OleDbTransaction transaction = connection.BeginTransaction(moIsolationLevel))
                {
                    try
                    {
                        cmd.Transaction = transaction;      // 設定指令屬於剛建立的 transaction 
                        retv = cmd.ExecuteNonQuery();       // 執行 Command
                        transaction.Commit();               // 提交作業
                    }
                    catch (Exception se)
                    {       // 執行指令失敗時，執行以下動作

                        // A failure in this second attempt is final: it is recorded, rolled back
                        // and rethrown to the caller with no further retry.
                        SetKHError(KHData.KHErrorCodes.CommandFailure, se.ToString() + "\r\n" + se.Message);
                        try { transaction.Rollback(); } catch { }

                        try { LogError(se, sStatement); } catch { }
                        try { cmd.Dispose(); } catch { }
                        try { connection.Dispose(); } catch { }

                        throw se;
                    }
                    finally
                    {
                        // With bKeepConnectionOpen false, a successful statement leaves this
                        // connection closed and disposed, so the next call relies on
                        // EvlavelConnection to supply a usable one.
                        if (!bKeepConnectionOpen)
                        {
                            try { if (connection.State == ConnectionState.Open) { connection.Close(); } } catch { }
                        }
                        try { cmd.Dispose(); } catch { }
                        if (!bKeepConnectionOpen)
                        {
                            try { connection.Dispose(); } catch { }
                        }
                    }
                } // end of using {} 
            }

            // 回傳執行指令的結果
            return retv;
        }
    }
}

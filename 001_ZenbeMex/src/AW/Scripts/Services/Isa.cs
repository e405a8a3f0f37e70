/*
 * Exposes an IMailMergeDataSource through the ssa and rsa interfaces by forwarding the table name,
 * value lookups, child lookups and row advancing to it. Index-based lookups, name-to-index
 * lookups, the int property c and rsa1RIc throw NotSupportedException.
 */
using System;
using ZenbeMex.MailMerging;

namespace AW.Scripts.Services
{
    /// <summary>
    /// Adapter for <see cref="IMailMergeDataSource" />.
    /// </summary>
    internal sealed class Isa : ssa, rsa
    {
        private readonly IMailMergeDataSource mDataSource;

        private Isa(IMailMergeDataSource dataSource)
        {
            mDataSource = dataSource;
        }

        #region Factory Methods

        /// <summary>
        /// Returns the data source adapter for an IMailMergeDataSource.
        /// </summary>
        internal static ssa b(IMailMergeDataSource dataSource)
        {
            // A null source yields null instead of an adapter, so callers must check the result.
            return dataSource == null ? null : new Isa(dataSource);
        }

        #endregion

        #region Implementation of ssa

        string ssa.a =>
            mDataSource.TableName;

        /// <summary>
        /// Always false for this adapter.
        /// </summary>
        bool ssa.b =>
            false;

        int ssa.c =>
            throw new NotSupportedException();

        bool ssa.ssa1RIf(string columnName, out object value)
        {
            return mDataSource.GetValue(columnName, out value);
        }

        /// <summary>
        /// isForeignKeyEmpty is ignored. Going through b means a null child source comes back as
        /// null rather than as an empty adapter.
        /// </summary>
        ssa ssa.ssa1RIg(string relationName, bool isForeignKeyEmpty)
        {
            return b(mDataSource.GetChildDataSource(relationName));
        }

        #endregion

        #region Implementation of ssa (non properties)

        /// <summary>
        /// The wrapped source is only reachable by column name, so access by index is rejected.
        /// </summary>
        bool ssa.ssa1RIe(int index, out object value)
        {
            throw new NotSupportedException();
        }

        int ssa.ssa1RId(string name)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Implementation of rsa

        bool rsa.rsa1RIb()
        {
            // Moving to the next record is left to the wrapped source.
            return mDataSource.MoveNext();
        }

        bool rsa.rsa1RIa()
        {
            return false;
        }

        void rsa.rsa1RIc()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

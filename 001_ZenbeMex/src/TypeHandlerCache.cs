/*
 * Keeps a static map from Type to Dispatcher that callers can swap out and back. DetachCache
 * installs an empty map and returns the previous one as an object. AttachCache reinstalls a map
 * and expects a value that DetachCache returned, because it casts the argument back to the
 * dictionary type. Both swaps hold the same lock.
 */
using System;
using System.Collections.Generic;

internal static class TypeHandlerCache
{
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    // Internal members
    ////////////////////////////////////////////////////////////////////////////////////////////////////
    #region Internal types

    private static Dictionary<Type, Dispatcher> m_tableDynAccessors =
        new Dictionary<Type, Dispatcher>();

    private static readonly object m_csTableSync = new object();

    #endregion

    /// <summary>
    /// Replaces the cache with an empty one and returns the old cache.
    /// </summary>
    /// <returns>old cache</returns>
    internal static object DetachCache()
    {
        lock (m_csTableSync)
        {
            Dictionary<Type, Dispatcher> oldCache = m_tableDynAccessors;
            m_tableDynAccessors = new Dictionary<Type, Dispatcher>();

            return oldCache;
        }
    }

    internal static void AttachCache(object _oldModel)
    {
        lock (m_csTableSync)
        {
            m_tableDynAccessors = (Dictionary<Type, Dispatcher>)_oldModel;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Registry of operation handles identified by unique IDs.
/// </summary>
internal sealed class SessionRegistry
{
    private readonly Dictionary<Guid, OperationHandle> sessions = new Dictionary<Guid, OperationHandle>();
    private readonly object syncRoot = new object();

    /// <summary>
    /// Initializes a new instance of the <see cref="SessionRegistry"/> class.
    /// </summary>
    public SessionRegistry()
    {
    }

    /// <summary>
    /// Registers a new operation handle with a new unique ID.
    /// </summary>
    /// <returns>The registered operation handle</returns>
    public OperationHandle CreateSession()
    {
        // Passing lockTaken by reference ensures Monitor.Exit runs only when the lock was
        // acquired, even if Enter is interrupted by an exception.
        object lockObject = this.syncRoot;
        bool lockTaken = false;

        try
        {
            Monitor.Enter(lockObject, ref lockTaken);

            Guid id;
            // A new ID is drawn until it is unused, so the later Add never meets a duplicate key.
            do
            {
                id = Guid.NewGuid();
            } while (this.sessions.ContainsKey(id));

            OperationHandle session = new OperationHandle(id);
            // Keyed by the handle's own ID, which must equal the id it was created with so
            // RemoveSession can find it.
            this.sessions.Add(session.GetId(), session);
            return session;
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }
    }

    /// <summary>
    /// Removes the operation handle with the given ID and returns it, or null if there is none.
    /// </summary>
    public OperationHandle RemoveSession(Guid id)
    {
        object lockObject = this.syncRoot;
        bool lockTaken = false;

        try
        {
            Monitor.Enter(lockObject, ref lockTaken);

            // Lookup and removal happen under one lock, so two callers can never both receive the
            // same handle; an unknown id yields null.
            if (this.sessions.ContainsKey(id))
            {
                OperationHandle session = this.sessions[id];
                this.sessions.Remove(id);
                return session;
            }
        }
        finally
        {
            if (lockTaken)
            {
                Monitor.Exit(lockObject);
            }
        }

        return null;
    }
}

/*
 * Abstract base for a container whose items come over an email connection. The constructor rejects
 * a null connection, runs CapacityLimits.Configure, and stores the connection and a ByteCounter
 * root. Subclasses supply how items are loaded, opened and released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

/// <summary>
/// Base container of items read over an email connection
/// </summary>
internal abstract class EmailConnectionContainer<TConnection> : IItemCollection, IDisposable, IContainerReader
    where TConnection : EmailConnection
{
    /// <summary>
    /// Loaded on the first GetItems call and reused after that; null until then.
    /// </summary>
    private IList<ContainerItem> _items;
    private TConnection _connection;
    private ByteCounter _root;

    public abstract Stream OpenItem(ContainerItem item);

    protected abstract void ReleaseResources(bool disposing);

    protected abstract IList<ContainerItem> LoadItems();

    protected EmailConnectionContainer(TConnection connection, ByteCounter root)
    {
        // The connection is checked before Configure runs, so a null connection throws without
        // configuring limits.
        if (connection == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844077907));
        }

        CapacityLimits.Configure();
        SetConnection(connection);
        SetRoot(root);
    }

    public TConnection GetConnection()
    {
        return _connection;
    }

    private void SetConnection(TConnection connection)
    {
        _connection = connection;
    }

    public ByteCounter GetRoot()
    {
        return _root;
    }

    private void SetRoot(ByteCounter root)
    {
        _root = root;
    }

    public IEnumerable<ContainerItem> GetItems()
    {
        // LoadItems runs only while the cache is null, so if it returns null it is called again on
        // the next GetItems.
        if (_items == null)
        {
            _items = LoadItems();
        }

        return _items;
    }

    public void Dispose()
    {
        // Finalization is suppressed before release, and true is passed because the call comes
        // from Dispose.
        GC.SuppressFinalize(this);
        ReleaseResources(true);
    }
}

/*
 * Base class for readers that list and stream the items of a container reached through an email
 * connection. The constructor rejects a null connection and initializes LayoutMath, then stores
 * the connection and the context. Subclasses supply the item list, the item streams and the
 * cleanup, and Dispose calls that cleanup with true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;

internal abstract class ContainerParserBase<T0> : IContainerReader, IDisposable, IContainerStream where T0 : EmailConnection
{
	private IList<ContainerItem> items;

	private T0 connection;

	private ContainerContext context;

	public abstract Stream GetItemStream(ContainerItem item);

	protected abstract void ReleaseResources(bool disposing);

	protected abstract IList<ContainerItem> LoadContainerItems();

	protected ContainerParserBase(T0 connection, ContainerContext context)
	{
		if (connection == null)
		{
			throw new ArgumentNullException("connection");
		}
		LayoutMath.Initialize();
		SetConnection(connection);
		SetContext(context);
	}

	public T0 GetConnection()
	{
		return connection;
	}

	private void SetConnection(T0 value)
	{
		connection = value;
	}

	public ContainerContext Context
	{
		get
		{
			return context;
		}
	}

	private void SetContext(ContainerContext value)
	{
		context = value;
	}

	public IEnumerable<ContainerItem> EnumerateItems()
	{
		// The subclass is asked for items only while the cache is null, so a list is loaded once
		// and then reused, and a null result is requested again on the next call.
		if (items == null)
		{
			items = LoadContainerItems();
		}
		return items;
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
		ReleaseResources(true);
	}
}

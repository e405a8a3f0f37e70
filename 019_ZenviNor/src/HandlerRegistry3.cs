using System;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// Represents the helper class for document load.
/// </summary>
internal sealed class HandlerRegistry3
{
    /// <summary>
    /// The is loading flag
    /// </summary>
    private int loadingFlag = 0;

    /// <summary>
    /// ThreadStatic gives each thread its own registry, so registrations on one thread are not seen
    /// on another.
    /// </summary>
    [ThreadStatic]
    private static HandlerRegistry3 instance;

    /// <summary>
    /// The parallel load sync object.
    /// </summary>
    private readonly object syncRoot = new object();

    /// <summary>
    /// The array of document loaders.
    /// </summary>
    private List<SearchIndexer> loaders = new List<SearchIndexer>();

    private HandlerRegistry3()
    {
    }

    /// <summary>
    /// Helper object for lock operator.
    /// </summary>
    private static object instanceLock = new object();

    /// <summary>
    /// Registers the document loader.
    /// </summary>
    /// <param name="loader">The loader.</param>
    internal void  Register(SearchIndexer loader)
    {
		// All changes to the loader list happen under syncRoot so lookups under the same lock see
		// a consistent list.
		lock (syncRoot)
		{
			loaders.Add(loader);
		}
	}

    /// <summary>
    /// Unregisters the document loader.
    /// </summary>
    /// <param name="loader">The loader.</param>
    public void  Unregister(SearchIndexer loader)
    {
		lock (syncRoot)
		{
			loader.Clear();
			loaders.Remove(loader);
			if (loaders.Count == 0)
			{
				// Dropping the last loader clears this thread's instance, so the next GetInstance
				// builds a new, empty registry.
				instance = null;
			}
		}
	}

    /// <summary>
    /// Reset list of document loaders
    /// </summary>
    public void  DisposeAll()
    {
		lock (syncRoot)
		{
			SearchIndexer[] array = loaders.ToArray();
			foreach (SearchIndexer item in array)
			{
				loaders.Remove(item);
			}
		}
	}

    /// <summary>
    /// Gets the instance.
    /// </summary>
    public static HandlerRegistry3 GetInstance()
    {
		// The instance field is per thread, so the double-checked lock only guards against reentry
		// on the same thread.
		if (instance == null)
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new HandlerRegistry3();
				}
			}
		}
		return instance;
	}

    /// <summary>
    /// Gets a value indicating whether no instance exists.
    /// </summary>
    public static bool HasNoInstance()
    {
		return instance == null;
	}

    /// <summary>
    /// Gets the names supported by all registered document loaders
    /// </summary>
    public string[] CollectNames()
    {
		List<string> list = new List<string>();
		lock (syncRoot)
		{
			foreach (SearchIndexer loader in loaders)
			{
				list.AddRange(loader.GetNames());
			}
		}
		return list.ToArray();
	}

    /// <summary>
    /// Brings the document.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="loadOptions">The load options.</param>
    public TextLayout5 Resolve(string filePath, FontStyle3 loadOptions)
    {
		// Compares the flag with its own current value, so the exchange always succeeds; it
		// returns the old value, and only a flag of 0 takes the locked path.
		if (Interlocked.CompareExchange(ref loadingFlag, 1, this.loadingFlag) == 0)
		{
			return ResolveLocked(filePath, loadOptions);
		}
		// While a locked resolve is running, nested calls on the same thread use the list without
		// taking the lock again.
		return ResolveUnlocked(filePath, loadOptions);
	}

    private TextLayout5 ResolveLocked(string filePath, FontStyle3 loadOptions)
    {
		TextLayout5 result = null;
		lock (syncRoot)
		{
			Interlocked.Increment(ref loadingFlag);
			try
			{
				result = ResolveUnlocked(filePath, loadOptions);
			}
			finally
			{
				Interlocked.Decrement(ref loadingFlag);
			}
		}
		return result;
	}

    private TextLayout5 ResolveUnlocked(string filePath, FontStyle3 loadOptions)
    {
		// The first loader to return a non-null result wins, so registration order decides
		// priority; null means no loader matched.
		foreach (SearchIndexer loader in loaders)
		{
			TextLayout5 result = loader.ResolveFont(filePath, loadOptions, false, false);
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}
}

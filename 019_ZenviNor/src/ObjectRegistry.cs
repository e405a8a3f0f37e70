/*
 * Assigns integer indices to Brush3 objects and treats two objects as the same entry when their
 * ToString() text matches. Three dictionaries, kept in step under one lock, map index to text,
 * text to index, and text to the first object registered. Indices stay dense from 0 until ClearAll
 * empties all three.
 */
using System;
using System.Collections.Generic;

internal sealed class ObjectRegistry : IDisposable
{
	private readonly Dictionary<int, string> keysByIndex = new Dictionary<int, string>();

	private readonly Dictionary<string, int> indicesByKey = new Dictionary<string, int>();

	private readonly object syncRoot = new object();

	private readonly Dictionary<string, Brush3> itemsByKey = new Dictionary<string, Brush3>();

	private bool disposed;

	internal Brush3 this[int minstance]
	{
		get
		{
			Brush3 result = null;
			lock (syncRoot)
			{
				// Indices are dense, so a range check against Count is enough; an out-of-range
				// index gives null.
				if (minstance >= 0 && minstance < keysByIndex.Count)
				{
					var name = keysByIndex[minstance];
					if (itemsByKey.ContainsKey(name))
					{
						result = itemsByKey[name];
					}
				}
			}
			return result;
		}
	}

	internal int Register(Brush3 item)
	{
		var result = -1;
		if (item == null)
		{
			return result;
		}
		lock (syncRoot)
		{
			var text = item.ToString();
			if (indicesByKey.ContainsKey(text))
			{
				result = indicesByKey[text];
			}
			else
			{
				// The current count becomes the new index, so the third distinct text gets 2.
				var count = keysByIndex.Count;
				keysByIndex.Add(count, text);
				indicesByKey.Add(text, count);
				itemsByKey.Add(text, item);
				result = count;
			}
		}
		return result;
	}

	internal void ClearAll()
	{
		var obj = syncRoot;
		var lockTaken = false;
		try
		{
			System.Threading.Monitor.Enter(obj, ref lockTaken);
			keysByIndex.Clear();
			indicesByKey.Clear();
			itemsByKey.Clear();
		}
		finally
		{
			if (lockTaken)
			{
				System.Threading.Monitor.Exit(obj);
			}
		}
	}

	public void Dispose()
	{
		DisposeResources(true);
		GC.SuppressFinalize(this);
	}

	protected void DisposeResources(bool disposing)
	{
		if (disposed)
		{
			return;
		}
		if (disposing)
		{
			ClearAll();
		}
		disposed = true;
	}
}

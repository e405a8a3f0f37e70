/*
 * Keeps a list of FontProvider objects, guarded by syncRoot, and answers lookups by asking each
 * provider in registration order. Family names are gathered from every provider, and a font search
 * returns the first typeface any provider finds. The instance field is per thread, so each
 * thread's GetInstance builds and returns its own registry.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

internal sealed class FontSourceRegistry
{
	private int lookupDepth;

	private readonly object syncRoot = new object();

	private readonly List<FontProvider> providers = new List<FontProvider>();

	/// <summary>
	/// ThreadStatic gives each thread its own value, so providers registered on one thread are not
	/// visible through another thread's instance.
	/// </summary>
	[ThreadStatic]
	private static FontSourceRegistry instance;

	private FontSourceRegistry()
	{
	}

	private static object instanceLock = new object();

	public void Register(FontProvider provider)
	{
		lock (this.syncRoot)
		{
			this.providers.Add(provider);
		}
	}

	public void Unregister(FontProvider provider)
	{
		lock (this.syncRoot)
		{
			// The provider's cache is cleared before it is removed. When the last provider goes,
			// this thread's instance is dropped, and the next GetInstance creates a new, empty
			// registry.
			provider.ClearCache();
			this.providers.Remove(provider);
			if (this.providers.Count == 0)
			{
				FontSourceRegistry.instance = null;
			}
		}
	}

	public void UnregisterAll()
	{
		lock (this.syncRoot)
		{
			// Removes providers from a snapshot of the list. Unlike Unregister, it does not call
			// ClearCache or reset the instance.
			FontProvider[] snapshot = this.providers.ToArray();
			for (int i = 0; i < snapshot.Length; i++)
			{
				FontProvider provider = snapshot[i];
				this.providers.Remove(provider);
			}
		}
	}

	public static FontSourceRegistry GetInstance()
	{
		if (FontSourceRegistry.instance == null)
		{
			lock (FontSourceRegistry.instanceLock)
			{
				if (FontSourceRegistry.instance == null)
				{
					FontSourceRegistry.instance = new FontSourceRegistry();
				}
			}
		}

		return FontSourceRegistry.instance;
	}

	public static bool IsCreated()
	{
		return FontSourceRegistry.instance == null;
	}

	public string[] GetFamilyNames()
	{
		List<string> list = new List<string>();
		lock (this.syncRoot)
		{
			foreach (FontProvider provider in this.providers)
			{
				// Names are concatenated in registration order, and duplicates across providers
				// are kept.
				list.AddRange(provider.GetFontNames());
			}
		}

		return list.ToArray();
	}

	public FontMetrics2 FindFont(string name, System.Drawing.FontStyle style)
	{
		int flag = 0;
		if (System.Threading.Interlocked.CompareExchange(ref flag, 1, this.lookupDepth) == 0)
		{
			return this.FindFontLocked(name, style);
		}

		return this.FindFontUnlocked(name, style);
	}

	private FontMetrics2 FindFontLocked(string name, System.Drawing.FontStyle style)
	{
		FontMetrics2 result = null;
		lock (this.syncRoot)
		{
			// lookupDepth is raised for the duration of the search and lowered in finally, so an
			// exception from a provider still restores it.
			System.Threading.Interlocked.Increment(ref this.lookupDepth);
			try
			{
				result = this.FindFontUnlocked(name, style);
			}
			finally
			{
				System.Threading.Interlocked.Decrement(ref this.lookupDepth);
			}
		}

		return result;
	}

	private FontMetrics2 FindFontUnlocked(string name, System.Drawing.FontStyle style)
	{
		// The first non-null result wins, so an earlier-registered provider shadows later ones;
		// null means no provider matched.
		foreach (FontProvider provider in this.providers)
		{
			FontMetrics2 metrics;
			if ((metrics = provider.TryFindTypeface(name, style)) != null)
			{
				return metrics;
			}
		}

		return null;
	}
}

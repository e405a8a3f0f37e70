/*
 * Memoizes nearest-colour lookups of a wrapped IColorPalette in a dictionary. The constructor
 * chooses one of six cache classes by entry count (up to 256, up to 65536, or more) and by whether
 * PaletteUtils.IsOpaque reports the palette as opaque. It binds the chosen cache's
 * GetNearestColorIndex to an IntMapper stored as directLookup. UpdateLookup then points lookup
 * either at that mapper or at a wrapper that locks on the cache, and IsSynchronized toggles
 * between the two. Every other member passes straight through to the wrapped palette.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using SelneNo;

internal sealed class CachedColorPalette : global::SelneNo.IColorPalette
{
	/// <summary>
	/// Source for every member except GetNearestColorIndex, which goes through lookup instead.
	/// </summary>
	private readonly global::SelneNo.IColorPalette palette;

	private readonly CachedColorPalette.CachedPaletteBase cache;

	/// <summary>
	/// Lock-free delegate to the chosen cache, fixed after construction; SynchronizedLookup wraps
	/// it when IsSynchronized is on.
	/// </summary>
	private readonly IntMapper directLookup;

	private IntMapper lookup;

	private bool isSynchronized;

	public CachedColorPalette(global::SelneNo.IColorPalette palette, int cacheLimit = 262144, bool isSynchronized = false)
	{
		bool isOpaque = PaletteUtils.IsOpaque(palette);
		IntMapper mapper;
		// For up to 256 entries the byte-valued caches are used, because every index from 0 to 255
		// fits in a byte.
		if (palette.EntriesCount <= 256)
		{
			if (isOpaque)
			{
				BytePaletteCache byteCache = new BytePaletteCache(palette);
				cache = byteCache;
				mapper = new IntMapper(byteCache.GetNearestColorIndex);
			}
			else
			{
				DirectBytePaletteCache directByteCache = new DirectBytePaletteCache(palette);
				cache = directByteCache;
				mapper = new IntMapper(directByteCache.GetNearestColorIndex);
			}
		}
		else if (palette.EntriesCount <= 65536)
		{
			if (isOpaque)
			{
				DirectShortPaletteCache directShortCache = new DirectShortPaletteCache(palette);
				cache = directShortCache;
				mapper = new IntMapper(directShortCache.GetNearestColorIndex);
			}
			else
			{
				QuantizedShortPaletteCache quantizedShortCache = new QuantizedShortPaletteCache(palette);
				cache = quantizedShortCache;
				mapper = new IntMapper(quantizedShortCache.GetNearestColorIndex);
			}
		}
		else if (isOpaque)
		{
			IntPaletteCache intCache = new IntPaletteCache(palette);
			cache = intCache;
			mapper = new IntMapper(intCache.GetNearestColorIndex);
		}
		else
		{
			QuantizedIntPaletteCache quantizedIntCache = new QuantizedIntPaletteCache(palette);
			cache = quantizedIntCache;
			mapper = new IntMapper(quantizedIntCache.GetNearestColorIndex);
		}

		// Zero, negative and oversized limits all fall back to 4194304; for example, both 0 and
		// 5000000 become 4194304. As a result, the non-positive branch in SetCacheLimit is never
		// reached from here.
		if (cacheLimit <= 0 || cacheLimit > 4194304)
		{
			cacheLimit = 4194304;
		}

		cache.SetCacheLimit(cacheLimit);
		directLookup = mapper;
		this.isSynchronized = isSynchronized;
		// Must run after cache is assigned, because UpdateLookup locks on it.
		UpdateLookup();
		this.palette = palette;
	}

	public bool IsSynchronized
	{
		get
		{
			return isSynchronized;
		}
		set
		{
			// The lookup delegate is rebuilt only on a real change, so assigning the same value
			// again keeps the current delegate.
			if (isSynchronized != value)
			{
				isSynchronized = value;
				this.UpdateLookup();
			}
		}
	}

	public int EntriesCount
	{
		get
		{
			return palette.EntriesCount;
		}
	}

	public int[] Argb32Entries
	{
		get
		{
			return palette.Argb32Entries;
		}
	}

	public global::SelneNo.Color[] Entries
	{
		get
		{
			return palette.Entries;
		}
	}

	public bool IsCompactPalette
	{
		get
		{
			return palette.IsCompactPalette;
		}
	}

	public int GetNearestColorIndex(int argb32Rgba)
	{
		return lookup(argb32Rgba);
	}

	public int GetNearestColorIndex(global::SelneNo.Color color)
	{
		// The colour is converted with ToArgb, so both overloads share one cache and one key
		// space.
		return GetNearestColorIndex(color.ToArgb());
	}

	public int GetArgb32Color(int colorIndex)
	{
		return palette.GetArgb32Color(colorIndex);
	}

	public global::SelneNo.Color GetColor(int colorIndex)
	{
		return palette.GetColor(colorIndex);
	}

	private void UpdateLookup()
	{
		// Swapping under the same lock used by SynchronizedLookup keeps the swap from interleaving
		// with a locked lookup in progress.
		lock (cache)
		{
			lookup = isSynchronized ? new IntMapper(SynchronizedLookup) : directLookup;
		}
	}

	private int SynchronizedLookup(int argb32Rgba)
	{
		lock (cache)
		{
			// Locking on the cache object means concurrent callers never touch its dictionary at
			// the same time.
			return directLookup(argb32Rgba);
		}
	}

	private sealed class BytePaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, byte> indexCache = new Dictionary<int, byte>(256);

		public BytePaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			int key = argb32Color;
			byte index;
			if (!indexCache.TryGetValue(key, out index))
			{
				// The narrowing cast is lossless because this cache is only built for palettes of
				// at most 256 entries.
				index = (byte)sourcePalette.GetNearestColorIndex(argb32Color);
				AddToCache(indexCache, GetCacheLimit(), key, index);
			}

			return index;
		}
	}

	private sealed class QuantizedShortPaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, short> indexCache = new Dictionary<int, short>(256);

		public QuantizedShortPaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			int key = NormalizeArgb(argb32Color);
			short index;
			if (!indexCache.TryGetValue(key, out index))
			{
				index = (short)sourcePalette.GetNearestColorIndex(argb32Color);
				AddToCache(indexCache, GetCacheLimit(), key, index);
			}

			// Indices above 32767 are stored as negative shorts, and the ushort cast restores
			// them; for example, 40000 is stored as -25536 and returned as 40000.
			return (ushort)index;
		}
	}

	private abstract class CachedPaletteBase
	{
		protected readonly global::SelneNo.IColorPalette sourcePalette;

		private int cacheLimit;

		protected CachedPaletteBase(global::SelneNo.IColorPalette sourcePalette)
		{
			this.sourcePalette = sourcePalette;
		}

		public abstract int GetNearestColorIndex(int argb32Color);

		public int GetCacheLimit()
		{
			return cacheLimit;
		}

		public void SetCacheLimit(int limit)
		{
			if (limit <= 0)
			{
				// A non-positive limit means the cache is never cleared.
				limit = int.MaxValue;
			}

			cacheLimit = limit;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static int NormalizeArgb(int argb)
		{
			// Shift binds tighter than the mask, so the result is (argb >> 24) & 255 even when the
			// sign bit is set.
			int alpha = argb >> 24 & 255;
			// Every fully transparent colour maps to key 0, so all of them share a single cached
			// index.
			if (alpha == 0)
			{
				return 0;
			}

			if (alpha < 255)
			{
				int red = PremultipliedArgbLoader.ScaleChannel(argb >> 16 & 255, alpha);
				int green = PremultipliedArgbLoader.ScaleChannel(argb >> 8 & 255, alpha);
				int blue = PremultipliedArgbLoader.ScaleChannel(argb & 255, alpha);
				// The key keeps only the scaled RGB and drops alpha, while the source palette is
				// still queried with the original value.
				return red << 16 | green << 8 | blue;
			}

			// An opaque colour keeps only its RGB bits; for example, 0xFF123456 becomes 0x123456.
			return argb & 16777215;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		protected static void AddToCache<TValue>(Dictionary<int, TValue> cache, int limit, int key, TValue value)
		{
			// The whole dictionary is cleared rather than evicting single entries, and only once
			// the count has passed the limit. With a limit of 2, the fourth add finds 3 entries,
			// clears them, and leaves 1.
			if (cache.Count > limit)
			{
				cache.Clear();
			}

			// Add throws on a duplicate key, so callers add only after TryGetValue has missed.
			cache.Add(key, value);
		}
	}

	private sealed class IntPaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, int> indexCache = new Dictionary<int, int>(256);

		public IntPaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			int key = argb32Color;
			int index;
			if (!indexCache.TryGetValue(key, out index))
			{
				index = sourcePalette.GetNearestColorIndex(argb32Color);
				AddToCache(indexCache, GetCacheLimit(), key, index);
			}

			return index;
		}
	}

	private sealed class DirectBytePaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, byte> indexCache = new Dictionary<int, byte>(256);

		public DirectBytePaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			byte index;
			if (indexCache.TryGetValue(argb32Color, out index))
			{
				return index;
			}

			index = (byte)sourcePalette.GetNearestColorIndex(argb32Color);
			AddToCache(indexCache, GetCacheLimit(), argb32Color, index);
			return index;
		}
	}

	private sealed class QuantizedIntPaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, int> indexCache = new Dictionary<int, int>(256);

		public QuantizedIntPaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			int key = NormalizeArgb(argb32Color);
			int index;
			if (!indexCache.TryGetValue(key, out index))
			{
				index = sourcePalette.GetNearestColorIndex(argb32Color);
				AddToCache(indexCache, GetCacheLimit(), key, index);
			}

			return index;
		}
	}

	private sealed class DirectShortPaletteCache : CachedColorPalette.CachedPaletteBase
	{
		private readonly Dictionary<int, short> indexCache = new Dictionary<int, short>(256);

		public DirectShortPaletteCache(global::SelneNo.IColorPalette sourcePalette)
			: base(sourcePalette)
		{
		}

		public override int GetNearestColorIndex(int argb32Color)
		{
			int key = argb32Color;
			short index;
			if (!indexCache.TryGetValue(key, out index))
			{
				index = (short)sourcePalette.GetNearestColorIndex(argb32Color);
				AddToCache(indexCache, GetCacheLimit(), key, index);
			}

			return (ushort)index;
		}
	}
}

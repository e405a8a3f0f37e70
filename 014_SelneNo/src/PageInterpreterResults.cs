/*
 * Gathers independent internal helpers that do not call one another; the only shared state is
 * static tables and one static cache inside single classes. Most types are small value holders or
 * pure functions. The ones with real logic are the following. Buffer and tile sizes are capped so
 * one allocation stays under a fixed byte limit. Converters are cached per type with copy-on-write
 * replacement. Big-endian integers are decoded from a byte array at a moving position. A linked
 * tree of entries is written parent first, then each child in sibling order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;

/// <summary>
/// Wraps a pair comparer as a filter that tests each candidate node against a reference node with
/// the given flags.
/// </summary>
internal sealed class FilteredEnumerableProvider : FilterBase
{
	internal PairComparerBase comparer;
	public FilteredEnumerableProvider(PairComparerBase pairComparer)
	{
		comparer = pairComparer;
	}
	/// <summary>
	/// Runs lazily as an iterator, so no comparison happens until the caller enumerates. A
	/// container is never tested itself; only its direct children from cblf() are tested, one level
	/// deep. Output order follows the input order, with children in the order cblf() yields them.
	/// </summary>
	public override IEnumerable<Node> FilterItems(Node reference, IEnumerable<Node> items, FlagHolder2 flags)
	{
		foreach (Node item in items)
		{
			ContainerItem container = item as ContainerItem;
			if (container != null)
			{
				// Nested containers among the children are passed to the comparer as ordinary
				// nodes, not expanded further.
				foreach (Node child in container.cblf())
				{
					if (comparer.Compare(reference, child, flags))
					{
						yield return child;
					}
				}
			}
			else if (comparer.Compare(reference, item, flags))
			{
				yield return item;
			}
		}
	}
}
internal sealed class PairState
{
	public bool IsActive;
	/// <summary>
	/// The array reference is readonly but its two slots start as null and can be assigned freely;
	/// the length stays 2.
	/// </summary>
	public readonly ChannelBuffer[] Buffers = new ChannelBuffer[2];
	public PairState()
	{
	}
}
[Label]
internal sealed class VectorRasterizationSettings : VectorRasterizationOptions
{
	public VectorRasterizationSettings()
	{
	}
}
/// <summary>
/// Sizes arrays, matrices and tiles so that each single allocation stays within the byte limit from
/// GetMaxBlockSize. Requests larger than that get a smaller block, and the caller must work through
/// the data in several blocks.
/// </summary>
internal sealed class ResourceSizer : ArrayAllocatorBase
{
	public ResourceSizer() {}
	/// <summary>
	/// Returns the smaller of the requested count and the number of T that fit in one block. For
	/// example, with an element size of 8, 84000 / 8 = 10500, so a request for 100000 yields 10500
	/// and a request for 500 yields 500. An element size of 0 would throw DivideByZeroException.
	/// </summary>
	public long GetMaxElementCount<T>(long requestedCount)
	{
		int maxBlockSize = GetMaxBlockSize();
		int elementSize = SizeCalculator.GetTypeSize(typeof(T));
		return Math.Min((long)(maxBlockSize / elementSize), requestedCount);
	}
	/// <summary>
	/// A negative requested count reaches the array creation unchanged and throws
	/// OverflowException.
	/// </summary>
	public T[] CreateArray<T>(long requestedCount)
	{
		return new T[this.GetMaxElementCount<T>(requestedCount)];
	}
	/// <summary>
	/// Returns either the full width × height matrix or a strip of whole rows that fits one block.
	/// With width 1000, height 100 and an element size of 4, the total is 400000 bytes, which
	/// exceeds 84000. That gives 21000 elements and 21 rows, so a 1000 × 21 matrix is returned.
	/// </summary>
	public Matrix2<T> CreateTiledBlock<T>(int width, int height)
	{
		int elementCount;
		// The product is taken in long so large width × height does not overflow int before the
		// comparison.
		long totalCount = (long)width * height;
		long totalSize = totalCount * SizeCalculator.GetTypeSize(typeof(T));
		int maxBlockSize = GetMaxBlockSize();
		int rows;
		T[] buffer;
		if (totalSize <= maxBlockSize)
		{
			buffer = new T[totalCount];
			return new Matrix2<T>(width, height, buffer);
		}
		else
		{
			elementCount = maxBlockSize / SizeCalculator.GetTypeSize(typeof(T));
			rows = elementCount / width;
			T[] rowBuffer;
			if (rows > 0)
			{
				rowBuffer = new T[elementCount];
				return new Matrix2<T>(width, rows, rowBuffer);
			}
			else
			{
				// Reached only when one row is wider than a block, so elementCount < width and
				// elementCount % width equals elementCount. For example, width 30000 and 21000
				// elements give a 21000 × 1 partial row.
				T[] partialBuffer = new T[elementCount];
				return new Matrix2<T>(elementCount % width, 1, partialBuffer);
			}

		}

	}
	/// <summary>
	/// The limit is widened to ulong so sizes above int range compare without overflow.
	/// </summary>
	public bool IsWithinLimit(ulong size)
	{
		return size <= (ulong)(long)GetMaxBlockSize();
	}
	/// <summary>
	/// Computes tile dimensions with the same rules as CreateTiledBlock but allocates nothing; the
	/// iterator gets the whole area, full-width row strips, or a partial single row.
	/// </summary>
	public TileIterator CreateRectangleTile<T>(Rectangle area)
	{
		long totalSize = (long)area.Width * area.Height * (long)SizeCalculator.GetTypeSize(typeof(T));
		int maxBlockSize = GetMaxBlockSize();
		if (totalSize <= maxBlockSize)
		{
			return new TileIterator(area, area.Width, area.Height);
		}
		else
		{
			int elementCount = maxBlockSize / SizeCalculator.GetTypeSize(typeof(T));
			int rows = elementCount / area.Width;
			if (rows > 0)
			{
				return new TileIterator(area, area.Width, rows);
			}
			else
			{
				int columns = elementCount % area.Width;
				return new TileIterator(area, columns, 1);
			}

		}

	}
	/// <summary>
	/// Uses the allocation size from ArrayCopier only when it is positive and below 84000; zero,
	/// negative or larger values fall back to 84000. The call is made up to three times, so a
	/// changing value could pass the check and then return something different.
	/// </summary>
	private int GetMaxBlockSize()
	{
		if (ArrayCopier.GetMaxAllocationSize() > 0 && ArrayCopier.GetMaxAllocationSize() < 84000)
		{
			return ArrayCopier.GetMaxAllocationSize();
		}
		return 84000;
	}
}
/// <summary>
/// Looks up converters per type through a process-wide cache and supplies a shared intern pool.
/// </summary>
internal sealed class TypeResolver : MemberSerializerBase
{
	/// <summary>
	/// Copy-on-write cache: writers never change a published dictionary; they swap in a new one.
	/// Readers can therefore call TryGetValue without taking the lock.
	/// </summary>
	private static Dictionary<ValuePair2<Type, Type>, BaseDescriptor> converterCache;
	/// <summary>
	/// Stores text options with name escaping and quoting-when-needed turned on into the inherited
	/// dqmb field.
	/// </summary>
	public TypeResolver()
	{
		TextPropertyBase options = new TextPropertyBase();
		options.SetEscapeNames(true);
		options.SetQuoteWhenNeeded(true);
		dqmb = options;
	}
	private static readonly object cacheLock = new object();
	private static readonly StringInternPool internPool = new StringInternPool();
	/// <summary>
	/// Throws ArgumentNullException for a null type. Otherwise it returns the cached converter, or
	/// builds one with cnxt and publishes a new dictionary that includes it.
	/// </summary>
	public override BaseDescriptor ResolveConverter(Type type)
	{
		if ((object)type == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523566638));
		}
		// The key pairs the resolver's own runtime type with the requested type, so entries are
		// separate per resolver type.
		ValuePair2<Type, Type> key = new ValuePair2<Type, Type>(GetType(), type);
		Dictionary<ValuePair2<Type, Type>, BaseDescriptor> cache = converterCache;
		BaseDescriptor converter;
		if (cache == null || !cache.TryGetValue(key, out converter))
		{
			// The converter is built outside the lock. Two threads missing together may both build
			// one; each returns its own, and the later publish wins in the cache.
			converter = cnxt(type);
			object lockObject = cacheLock;
			Monitor.Enter(lockObject);
			try
			{
				// The field is read again under the lock so that an entry another thread added
				// since the first read is copied, not lost.
				cache = converterCache;
				Dictionary<ValuePair2<Type, Type>, BaseDescriptor> updated = cache != null
					? new Dictionary<ValuePair2<Type, Type>, BaseDescriptor>(cache)
					: new Dictionary<ValuePair2<Type, Type>, BaseDescriptor>();
				updated[key] = converter;
				// Publishes a full copy plus the new entry, so each miss costs one copy of the
				// whole cache.
				converterCache = updated;
			}
			finally
			{
				Monitor.Exit(lockObject);
			}
		}
		return converter;
	}
	internal override StringInternPool GetConcurrencyState()
	{
		return internPool;
	}
}
internal sealed class UnicodeBlocks
{
	internal UnicodeBlocks() {}
	/// <summary>
	/// These static arrays are public and mutable; any caller's change is seen by all users.
	/// </summary>
	public static char[] BracketCharacters = new char[]
	{
		'[',
		']',
		'(',
		')',
		'{',
		'}',
		'<',
		'>',
		'/',
		'%'
	};
	/// <summary>
	/// A jagged table in which each group holds one or more start–end pairs, identified by its
	/// index. Groups are not sorted by value; the group with 11392–11519 comes before the one
	/// starting at 1024. Ranges can also overlap: 65536–1114111 contains later groups such as
	/// 66304–66351, so one value can fall inside more than one group.
	/// </summary>
	public static UnicodeRange2[][] Ranges = new UnicodeRange2[][]
	{
		new UnicodeRange2[]
		{
			new UnicodeRange2(0, 127)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(128, 255)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(256, 383)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(384, 591)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(592, 687),
			new UnicodeRange2(7424, 7551),
			new UnicodeRange2(7552, 7615)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(688, 767),
			new UnicodeRange2(42752, 42783)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(768, 879),
			new UnicodeRange2(7616, 7679)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(880, 1023)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(11392, 11519)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1024, 1279),
			new UnicodeRange2(1280, 1327),
			new UnicodeRange2(11744, 11775),
			new UnicodeRange2(42560, 42655)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1328, 1423)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1424, 1535)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(42240, 42559)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1536, 1791),
			new UnicodeRange2(1872, 1919)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1984, 2047)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2304, 2431)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2432, 2559)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2560, 2687)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2688, 2815)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2816, 2943)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(2944, 3071)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3072, 3199)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3200, 3327)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3328, 3455)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3584, 3711)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3712, 3839)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(4256, 4351),
			new UnicodeRange2(11520, 11567)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6912, 7039)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(4352, 4607)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(7680, 7935),
			new UnicodeRange2(11360, 11391),
			new UnicodeRange2(42784, 43007)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(7936, 8191)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8192, 8303),
			new UnicodeRange2(11776, 11903)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8304, 8351)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8352, 8399)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8400, 8447)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8448, 8527)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8528, 8591)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8592, 8703),
			new UnicodeRange2(10224, 10239),
			new UnicodeRange2(10496, 10623),
			new UnicodeRange2(11008, 11263)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8704, 8959),
			new UnicodeRange2(10752, 11007),
			new UnicodeRange2(10176, 10223),
			new UnicodeRange2(10624, 10751)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(8960, 9215)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9216, 9279)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9280, 9311)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9312, 9471)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9472, 9599)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9600, 9631)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9632, 9727)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9728, 9983)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(9984, 10175)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12288, 12351)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12352, 12447)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12448, 12543),
			new UnicodeRange2(12784, 12799)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12544, 12591),
			new UnicodeRange2(12704, 12735)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12592, 12687)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43072, 43135)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12800, 13055)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(13056, 13311)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(44032, 55215)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65536, 1114111)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(67840, 67871)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(19968, 40959),
			new UnicodeRange2(11904, 12031),
			new UnicodeRange2(12032, 12255),
			new UnicodeRange2(12272, 12287),
			new UnicodeRange2(13312, 19903),
			new UnicodeRange2(131072, 173791),
			new UnicodeRange2(12688, 12703)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(57344, 63743)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(12736, 12783),
			new UnicodeRange2(63744, 64255),
			new UnicodeRange2(194560, 195103)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(64256, 64335)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(64336, 65023)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65056, 65071)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65040, 65055),
			new UnicodeRange2(65072, 65103)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65104, 65135)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65136, 65279)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65280, 65519)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65520, 65535)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3840, 4095)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1792, 1871)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(1920, 1983)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(3456, 3583)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(4096, 4255)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(4608, 4991),
			new UnicodeRange2(4992, 5023),
			new UnicodeRange2(11648, 11743)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(5024, 5119)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(5120, 5759)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(5760, 5791)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(5792, 5887)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6016, 6143),
			new UnicodeRange2(6624, 6655)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6144, 6319)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(10240, 10495)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(40960, 42127),
			new UnicodeRange2(42128, 42191)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(5888, 5919),
			new UnicodeRange2(5920, 5951),
			new UnicodeRange2(5952, 5983),
			new UnicodeRange2(5984, 6015)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66304, 66351)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66352, 66383)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66560, 66639)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(118784, 119039),
			new UnicodeRange2(119040, 119295),
			new UnicodeRange2(119296, 119375)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(119808, 120831)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(983040, 1048573),
			new UnicodeRange2(1048576, 1114109)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65024, 65039),
			new UnicodeRange2(917760, 917999)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(917504, 917631)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6400, 6479)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6480, 6527)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6528, 6623)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(6656, 6687)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(11264, 11359)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(11568, 11647)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(19904, 19967)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43008, 43055)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65536, 65663),
			new UnicodeRange2(65664, 65791),
			new UnicodeRange2(65792, 65855)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65856, 65935)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66432, 66463)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66464, 66527)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66640, 66687)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66688, 66735)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(67584, 67647)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(68096, 68191)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(119552, 119647)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(73728, 74751),
			new UnicodeRange2(74752, 74879)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(119648, 119679)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(7040, 7103)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(7168, 7247)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(7248, 7295)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43136, 43231)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43264, 43311)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43312, 43359)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(43520, 43615)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(65936, 65999)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66000, 66047)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(66208, 66271),
			new UnicodeRange2(66176, 66207),
			new UnicodeRange2(67872, 67903)
		},
		new UnicodeRange2[]
		{
			new UnicodeRange2(127024, 127135),
			new UnicodeRange2(126976, 127023)
		}
	};
	/// <summary>
	/// These accessors fetch each string from StringTable on every call; nothing is cached here.
	/// </summary>
	public static string GetStringOne()
	{
		return StringTable.GetString(1522883753);
	}
	public static string GetStringTwo()
	{
		return StringTable.GetString(1522883731);
	}
	public static string GetStringThree()
	{
		return StringTable.GetString(1522883717);
	}
	public static string GetStringFour()
	{
		return StringTable.GetString(1522883727);
	}
	public static string GetStringFive()
	{
		return StringTable.GetString(1522884465);
	}
	public static string GetStringSix()
	{
		return StringTable.GetString(1522884455);
	}
	public static string GetStringSeven()
	{
		return StringTable.GetString(1522884456);
	}
	public static string GetStringEight()
	{
		return StringTable.GetString(1522868230);
	}
}
/// <summary>
/// Reads big-endian numbers from a byte array at a position that advances by the size read.
/// </summary>
internal sealed class BigEndianReader4
{
	private int position;
	private byte[] data;
	public BigEndianReader4(byte[] buffer)
	{
		data = buffer;
	}
	public int GetPosition()
	{
		return position;
	}
	/// <summary>
	/// Accepts positions from 0 to the data length inclusive, so the reader may sit exactly at the
	/// end; anything outside throws ArgumentException.
	/// </summary>
	public void SetPosition(int value)
	{
		if (value < 0)
		{
			throw new ArgumentException(StringTable.GetString(1523052820));
		}
		if (value > data.Length)
		{
			throw new ArgumentException(StringTable.GetString(1523053052));
		}
		else
		{
			position = value;
			return;
		}
	}
	public int GetLength()
	{
		return data.Length;
	}
	/// <summary>
	/// The first uint is zero-extended to long, shifted into the high 32 bits, and the second is
	/// ORed into the low bits. For example, bytes 00 00 00 01 00 00 00 02 give 0x100000002.
	/// </summary>
	public long ReadInt64()
	{
		long value = ReadUInt32();
		value <<= 32;
		value |= ReadUInt32();
		return value;
	}
	/// <summary>
	/// Composed from two 16-bit reads, so bytes 12 34 56 78 give 0x1234 &lt;&lt; 16 | 0x5678 =
	/// 0x12345678. Position advances 4.
	/// </summary>
	public uint ReadUInt32()
	{
		uint value = ReadUInt16();
		value <<= 16;
		value |= ReadUInt16();
		return value;
	}
	/// <summary>
	/// Reads four bytes directly with no bounds check; a read past the end throws
	/// IndexOutOfRangeException before the position moves. A first byte of 0x80 or above gives a
	/// negative result.
	/// </summary>
	public int ReadInt32()
	{
		int value = data[position] << 24 | data[position + 1] << 16 | data[position + 2] << 8 | data[position + 3];
		position += 4;
		return value;
	}
	/// <summary>
	/// Bytes FF FE give 65534 here, while ReadInt16 turns the same bytes into -2.
	/// </summary>
	public ushort ReadUInt16()
	{
		ushort value = (ushort)(data[position] << 8 | data[position + 1]);
		position += 2;
		return value;
	}
	public short ReadInt16()
	{
		short value = (short)(data[position] << 8 | data[position + 1]);
		position += 2;
		return value;
	}
	public byte ReadByte()
	{
		byte value = data[position];
		position++;
		return value;
	}
}
/// <summary>
/// Tree node whose children form a doubly linked sibling list with first and last pointers, kept
/// consistent by AppendChild.
/// </summary>
internal sealed class ElementNode : ContentBlock
{
	internal string Title;
	internal int Level;
	internal PositionedLabel Label;
	internal ElementNode Parent;
	internal ElementNode PreviousSibling;
	internal ElementNode NextSibling;
	internal ElementNode FirstChild;
	internal ElementNode LastChild;
	internal ElementNode(RenderContext3 context, string title, int level, PositionedLabel label) : base(context)
	{
		Title = title;
		Level = level;
		Label = label;
	}
	/// <summary>
	/// Writes this node's block and then each child's block recursively, so the output is
	/// pre-order: parent before children, siblings in list order. Recursion depth grows with tree
	/// depth. Parent must be set, because it is always dereferenced.
	/// </summary>
	public override void WriteTo(IndexTableWriter writer)
	{
		// The encryptor is set before any entry is written, so the whole block uses this node's
		// value.
		writer.SetEncryptor(ayyk());
		writer.WriteEntry(this);
		writer.WriteBeginBlock();
		writer.WriteNameValue(StringTable.GetString(1522554018), Title);
		writer.WriteEntry(StringTable.GetString(1522553785), Parent.ayyh());
		if (PreviousSibling != null)
		{
			writer.WriteEntry(StringTable.GetString(1522553775), PreviousSibling.ayyh());
		}
		if (NextSibling != null)
		{
			writer.WriteEntry(StringTable.GetString(1522553747), NextSibling.ayyh());
		}
		if (FirstChild != null)
		{
			writer.WriteEntry(StringTable.GetString(1522553798), FirstChild.ayyh());
		}
		if (LastChild != null)
		{
			writer.WriteEntry(StringTable.GetString(1522553781), LastChild.ayyh());
		}
		if (FirstChild != null)
		{
			int count = CountChildren();
			// The child count is written negated once Level reaches the threshold from the
			// options. For example, 3 children at level 2 with threshold 1 write -3. With no
			// children, no count entry is written at all.
			if (Level >= ayyc.GetOptions().djqe())
			{
				count = -count;
			}
			writer.WriteEntry(StringTable.GetString(1522553735), count);
		}
		writer.Write(StringTable.GetString(1522542217));
		Label.WritePosition(writer);
		writer.WriteEndBlock();
		writer.WriteFooter();
		for (ElementNode child = FirstChild; child != null; child = child.NextSibling)
		{
			child.WriteTo(writer);
		}
	}
	/// <summary>
	/// Appends at the tail in O(1). Adding A then B gives FirstChild A, A.NextSibling B,
	/// B.PreviousSibling A and LastChild B.
	/// </summary>
	internal void AppendChild(ElementNode child)
	{
		if (FirstChild == null)
		{
			FirstChild = child;
		}
		else
		{
			LastChild.NextSibling = child;
			child.PreviousSibling = LastChild;
		}
		LastChild = child;
		child.Parent = this;
	}
	private int CountChildren()
	{
		int count = 0;
		for (ElementNode child = FirstChild; child != null; child = child.NextSibling)
		{
			count ++;
		}
		return count;
	}
}
/// <summary>
/// Holds a minimum and maximum measure parsed from one style value.
/// </summary>
internal sealed class BoundsPair : StyleValueBase
{
	private CssMeasure minimum;
	private CssMeasure maximum;
	private BoundsPair(ValueCodeBase value) : base(value)
	{
		// Code 2 means the value is a list. One item sets both bounds to it; otherwise the first
		// two items are minimum and maximum, and any further items are ignored.
		if (value.GetCode() == 2)
		{
			ValueList list = (ValueList)(object)value;
			if (list.qjr() == 1)
			{
				minimum = maximum = CssLength.Create((ColorData)(object)list[0]);
				return;
			}
			else
			{
				minimum = CssLength.Create((ColorData)(object)list[0]);
				maximum = CssLength.Create((ColorData)(object)list[1]);
				return;
			}

		}
		else
		{
			minimum = maximum = CssLength.Create((ColorData)(object)value);
			return;
		}

	}
	internal static BoundsPair Create(ValueCodeBase value)
	{
		return new BoundsPair(value);
	}
	public CssMeasure GetMinimum()
	{
		return minimum;
	}
	public CssMeasure GetMaximum()
	{
		return maximum;
	}
}
internal static class TokenClassifier2
{
	/// <summary>
	/// Returns true only for the three closing tokens: EndObject, EndArray and EndConstructor.
	/// </summary>
	internal static bool IsDateOrBytesToken(JsonToken token)
	{
		if (token == JsonToken.EndObject || token == JsonToken.EndArray || token == JsonToken.EndConstructor)
		{
			return true;
		}
		return false;
	}
	internal static bool IsContainerStartToken(JsonToken token)
	{
		if (token == JsonToken.StartObject || token == JsonToken.StartArray || token == JsonToken.StartConstructor)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Covers the value tokens that stand alone; start, end, property name and comment tokens
	/// return false.
	/// </summary>
	internal static bool IsScalarToken(JsonToken token)
	{
		if (token == JsonToken.Integer || token == JsonToken.Float || token == JsonToken.String || token == JsonToken.Boolean || token == JsonToken.Null || token == JsonToken.Undefined || token == JsonToken.Date || token == JsonToken.Bytes)
		{
			return true;
		}
		return false;
	}
}
/// <summary>
/// Read values from a context and return a fixed fallback when the document or layer map is absent.
/// </summary>
internal static class SafeValueAccessors
{
	public static int GetFirstIntValue(RenderContext2 context)
	{
		if (context.GetDocument() != null)
		{
			return context.GetDocument().clre();
		}
		return 0;
	}
	public static int GetSecondIntValue(RenderContext2 context)
	{
		if (context.GetDocument() != null)
		{
			return context.GetDocument().clrg();
		}
		return 0;
	}
	public static long GetLongValue(RenderContext2 context)
	{
		if (context.GetDocument() != null)
		{
			return context.GetDocument().clrc();
		}
		// long.MinValue, not 0, is the fallback here, so callers can tell a missing document from
		// a real zero.
		return long.MinValue;
	}
	public static ushort GetUShortValue(RenderContext2 context)
	{
		if (context.GetLayerMap() != null)
		{
			return (ushort)context.GetLayerMap().cwrq();
		}
		return 0;
	}
}
[Label]
internal sealed class Defaults5
{
	private Defaults5() {}
	public static readonly string FirstLabel = StringTable.GetString(1523015174);
	public static readonly string SecondLabel = StringTable.GetString(1523015396);
	public static readonly string ThirdLabel = StringTable.GetString(1523015396);
	/// <summary>
	/// Counts used as fixed table sizes, 26 and 10.
	/// </summary>
	public static readonly int LetterCount = 26;
	public static readonly int DigitCount = 10;
}
/// <summary>
/// Describes a window of a stream by its source, start offset and maximum segment length; it reads
/// no bytes itself.
/// </summary>
internal class StreamSegmentReader : ChecksummedBlock
{
	private int segmentLength;
	private long offset;
	private Stream source;
	public StreamSegmentReader() {}
	/// <summary>
	/// Returns the bytes left from the offset, capped at the segment length. For example, a
	/// 100-byte stream, offset 90 and segment length 32 give 10. The source must be set, and an
	/// offset past the end yields a negative count.
	/// </summary>
	public int GetAvailableCount()
	{
		return (int)Math.Min(GetSource().Length - GetOffset(), segmentLength);
	}
	public void SetSegmentLength(int length)
	{
		segmentLength = length;
	}
	public long GetOffset()
	{
		return offset;
	}
	public void SetOffset(long value)
	{
		offset = value;
	}
	public Stream GetSource()
	{
		return source;
	}
	public void SetSource(Stream stream)
	{
		source = stream;
	}
	/// <summary>
	/// Always throws NotSupportedException, so this type cannot produce its payload through the
	/// base class.
	/// </summary>
	protected override byte[] GetPayload()
	{
		throw new NotSupportedException(StringTable.GetString(1522716769));
	}
}

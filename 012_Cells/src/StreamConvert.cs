/*
 * Static helpers that parse stored data and collections into typed objects. Both store readers
 * share one core, and that core turns IO, cast and argument failures into PackageException. The
 * ConvertItems pair parses each item of a collection into a list and wraps failures the same way.
 * The BuildSet pair puts serializable items into an element collection and wraps it in one of two
 * container types.
 */
using System;
using System.Collections;

internal sealed class StreamConvert
{
	/// <summary>
	/// The value always equals int.MaxValue, so the comparison is never true and int.MaxValue is
	/// returned.
	/// </summary>
	internal static int GetMaxLength()
	{
		long maxSize = (long)int.MaxValue;
		if (maxSize > (long)int.MaxValue)
		{
			return int.MaxValue;
		}
		return (int)maxSize;
	}

	internal static AlgorithmIdentifier4 ReadStore(byte[] data)
	{
		return StreamConvert.ReadStoreCore(new BinaryRecordReader(data));
	}

	internal static AlgorithmIdentifier4 ReadStoreStream(System.IO.Stream stream)
	{
		// The stream reader is given the GetMaxLength limit.
		return StreamConvert.ReadStoreCore(new BinaryRecordReader(stream, StreamConvert.GetMaxLength()));
	}

	private static AlgorithmIdentifier4 ReadStoreCore(BinaryRecordReader dataInputStream)
	{
		AlgorithmIdentifier4 des;
		try
		{
			des = AlgorithmIdentifier4.oyv(dataInputStream.bate());
		}
		catch (System.IO.IOException exp)
		{
			throw new PackageException(StringPool.Lookup(-188285530), exp);
		}
		catch (InvalidCastException exp2)
		{
			throw new PackageException(StringPool.Lookup(-188288270), exp2);
		}
		catch (System.ArgumentException exp3)
		{
			throw new PackageException(StringPool.Lookup(-188288270), exp3);
		}
		return des;
	}

	public static byte[] ReadAllBytes(System.IO.Stream paramStream)
	{
		return StreamHelpers.ReadAllBytes(paramStream);
	}

	public static byte[] ReadBytes(System.IO.Stream paramStream, int paramInt)
	{
		return StreamHelpers.ReadBytes(paramStream, paramInt);
	}

	public static IList ConvertItems(Command collection)
	{
		IList result;
		try
		{
			IList ilist = StreamUtil.CreateArrayList();
			// A null collection yields an empty list rather than an exception.
			if (collection != null)
			{
				foreach (CertificateData sbci in collection.bovp(null))
				{
					ilist.Add(Converter2.bfnw(Asn1Object.ageq(sbci.bvdd())));
				}
			}
			result = ilist;
		}
		catch (ReadError exp)
		{
			throw new PackageException(StringPool.Lookup(-188288299), exp);
		}
		catch (Exception exp2)
		{
			throw new PackageException(StringPool.Lookup(-188288338), exp2);
		}
		return result;
	}

	public static IList ConvertItemsAlt(Command collection)
	{
		IList result;
		try
		{
			IList ilist = StreamUtil.CreateArrayList();
			if (collection != null)
			{
				foreach (DatedEntry frdj in collection.bovp(null))
				{
					ilist.Add(Converter3.bppl(Asn1Object.ageq(frdj.agql())));
				}
			}
			result = ilist;
		}
		catch (ConvertError exp)
		{
			throw new PackageException(StringPool.Lookup(-188288371), exp);
		}
		catch (Exception exp2)
		{
			throw new PackageException(StringPool.Lookup(-188287641), exp2);
		}
		return result;
	}

	public static AttributeSet2 BuildSet(IList collection)
	{
		ElementCollection ccg = new ElementCollection();
		foreach (object obj in collection)
		{
			// Every element must be a SerializableBase, or the cast throws InvalidCastException.
			SerializableBase item = (SerializableBase)obj;
			ccg.xgz(item);
		}
		return new ItemSequence(ccg);
	}

	public static AttributeSet2 BuildSetAlt(IList collection)
	{
		ElementCollection ccg = new ElementCollection();
		foreach (object obj in collection)
		{
			SerializableBase item = (SerializableBase)obj;
			ccg.xgz(item);
		}
		return new RecordList(ccg);
	}

	internal static System.IO.Stream CreateBufferedStream(System.IO.Stream pSrc, int srcOffset, bool blStoreToArray, int blockSize)
	{
		return new BlockStreamWriter(pSrc, srcOffset, blStoreToArray).CreateStreamWithCapacity(blockSize);
	}

	internal static Pair2 ParseRef(CertificateData item)
	{
		return Pair2.byaj(Asn1Object.ageq(item.bvcq()));
	}

	internal static ContainerReader ParseRefPair(CertificateData item)
	{
		// Parses the pair once and builds the reader from its two parts.
		Pair2 format = StreamConvert.ParseRef(item);
		return new ContainerReader(format.byan(), format.byal().abwx());
	}
}

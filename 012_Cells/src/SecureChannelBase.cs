/*
 * Base for channel types built around a required random source; its static helpers validate format
 * indexes and counts, throwing ProtocolException2 with a code, and serialize collections to byte
 * arrays.
 */
using System;
using System.Collections;
using System.IO;

internal abstract class SecureChannelBase
{
	protected SecureChannelBase(RandomSource3 item)
	{
		if (item == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188377005));
		}
		this.codec = item;
	}

	/// <summary>
	/// Throws code 40 unless ByteUtil.mhc accepts item2 against the array StreamIO.azec returns
	/// from a read-only stream over item.
	/// </summary>
	protected virtual void VerifyChecksum(byte[] item, byte[] item2)
	{
		MemoryStream v = new MemoryStream(item, false);
		byte[] array = StreamIO.azec(item2.Length, v);
		DictionaryReader.boub(v);
		if (!ByteUtil.mhc(item2, array))
		{
			throw new ProtocolException2(40);
		}
	}

	internal static void WriteExtendedFlag(dan item, short item2)
	{
		if (item2 >= 0)
		{
			if (!PointFormatValidator.IsValidFormat((byte)item2))
			{
				throw new ProtocolException2(80);
			}
			// Addition binds before shift, so item2 = 2 yields 1 << 10 = 1024.
			int num = 1 << 8 + item2;
			item.akip(num);
		}
	}

	protected static short ValidateKeyIndex(bool item, IDictionary item2, IDictionary item3, byte item4)
	{
		short num = DictionaryCodec.GetShortValue(item3);
		// Negative indexes are returned unchecked; others must be valid formats and, unless item
		// is true, must equal item2's value.
		if (num >= 0 && (!PointFormatValidator.IsValidFormat((byte)num) || (!item && num != DictionaryCodec.GetShortValue(item2))))
		{
			throw new ProtocolException2(item4);
		}
		return num;
	}

	protected static byte[] SerializeToBytes(ItemCollection12 item)
	{
		MemoryStream memoryStream = new MemoryStream();
		item.WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	protected static byte[] SerializeList(IList item)
	{
		MemoryStream memoryStream = new MemoryStream();
		DictionaryReader.botm(memoryStream, item);
		return memoryStream.ToArray();
	}

	protected static void ValidateCount(int item, byte item2)
	{
		int num = StreamIO.azel(item);
		if (num == 1 || num == 2)
		{
			throw new ProtocolException2(item2);
		}
	}

	protected readonly RandomSource3 codec;
}

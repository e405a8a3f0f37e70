/*
 * Holds key material in one of two shapes and reads and writes it to a stream. ArrayHelper.awyi on
 * the packet's EffectFormat picks the shape. When it holds, the payload is a salt plus one
 * dictionary of item lists. Otherwise it is short key data, optional primary items and a
 * length-prefixed block of tags. Save checks that the held fields match the format before writing,
 * and Load rebuilds through the matching public constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class KeyPayload
{
	private readonly byte[] salt;

	private readonly short[] keyData;

	private readonly IList<CharsetKey> primaryItems;

	private readonly IList<CharsetKey> secondaryItems;

	private readonly IList<CertificateChain2> tags;

	public KeyPayload(short[] aKeyData, IList<CharsetKey> aSearchable, IList<CertificateChain2> aEncryptedValues)
		: this(null, aKeyData, aSearchable, null, aEncryptedValues)
	{
	}

	public KeyPayload(byte[] aSalt, IList<CharsetKey> aSearchableA, IList<CharsetKey> aSearchableB, IList<CertificateChain2> aEncryptedValues)
		: this(aSalt, null, EnsureNotNull(aSearchableA, 80), aSearchableB, aEncryptedValues)
	{
	}

	private KeyPayload(byte[] aSalt, short[] aKeyData, IList<CharsetKey> aSearchableA, IList<CharsetKey> aSearchableB, IList<CertificateChain2> aEncryptedValues)
	{
		// Both arrays must pass awyi on their length, and key data must also be non-empty.
		if (aSalt != null && !ArrayHelper.awyi(aSalt.Length))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077819568), StringTable2.Lookup(-2077819895));
		}
		if (aKeyData != null && (aKeyData.Length < 1 || !ArrayHelper.awyi(aKeyData.Length)))
		{
			throw new ArgumentException(StringTable2.Lookup(-2077819898), StringTable2.Lookup(-2077819809));
		}
		salt = ArrayHelper.awyk(aSalt);
		keyData = aKeyData;
		primaryItems = aSearchableA;
		secondaryItems = aSearchableB;
		tags = aEncryptedValues;
	}

	/// <summary>
	/// The tag marks the call site: 80 on construction, 109 on Load.
	/// </summary>
	private static IList<CharsetKey> EnsureNotNull(IList<CharsetKey> aSearchable, short aNullTag)
	{
		if (aSearchable == null)
		{
			throw new CodecException2(aNullTag, StringTable2.Lookup(-2077819820));
		}
		return aSearchable;
	}

	public byte[] GetBytes()
	{
		return ArrayHelper.awyk(salt);
	}

	public short[] GetShortValues()
	{
		return keyData;
	}

	public IList<CharsetKey> GetPrimaryItems()
	{
		return primaryItems;
	}

	public IList<CharsetKey> GetSecondaryItems()
	{
		return secondaryItems;
	}

	public IList<CertificateChain2> GetTags()
	{
		return tags;
	}

	public bool Matches(byte[] aPassword)
	{
		return ByteArrayHelper.achx(salt, aPassword);
	}

	public void Save(IPacket aPacket, Stream aStream)
	{
		EffectFormat eMU = aPacket.Third();
		bool flag = ArrayHelper.awyh(eMU);
		bool flag2 = ArrayHelper.awyi(eMU);
		// Throws when the held shape disagrees with the format. The salt must be present exactly
		// when awyi holds, and the key data exactly when it does not. Primary items must be
		// present exactly when awyh holds, and secondary items are allowed only in the salt shape.
		if (flag2 != (salt != null) || flag2 != (keyData == null) || flag != (primaryItems != null) || (!flag2 && secondaryItems != null))
		{
			throw new InvalidOperationException();
		}
		if (flag2)
		{
			ArrayHelper.awyf(salt, aStream);
			// Merges the primary, secondary and tag lists into one dictionary, written as a single
			// serialized block.
			Dictionary<int, byte[]> dictionary = new Dictionary<int, byte[]>();
			DictionaryFill.bkxx(dictionary, primaryItems);
			if (secondaryItems != null)
			{
				DictionaryFill.bkxy(dictionary, secondaryItems);
			}
			if (tags != null)
			{
				DictionaryFill.bkxx(dictionary, tags);
			}
			ArrayHelper.awyg(StreamHelper.dpuv(dictionary), aStream);
			return;
		}
		ArrayHelper.awyg(keyData, aStream);
		if (flag)
		{
			ArrayHelper.awyf(primaryItems, aStream);
		}
		// An absent or empty tag list is written as 0. On Load, an empty tag block yields null
		// tags rather than an empty list.
		if (tags == null || tags.Count < 1)
		{
			ArrayHelper.awyg(0, aStream);
			return;
		}
		List<byte[]> list = new List<byte[]>(tags.Count);
		// num adds each encoded tag's length plus 2, so tags of 10 and 6 bytes give 20, and num is
		// written before the entries.
		int num = 0;
		foreach (CertificateChain2 item in tags)
		{
			byte[] array = item.bjqy(StringTable2.Lookup(-2077904491));
			list.Add(array);
			num += array.Length + 2;
		}
		ArrayHelper.awyg(num);
		ArrayHelper.awyg(num, aStream);
		foreach (byte[] item2 in list)
		{
			ArrayHelper.awyg(item2, aStream);
		}
	}

	public static KeyPayload Load(IPacket aPacket, Stream aStream)
	{
		EffectFormat eMU = aPacket.Third();
		if (ArrayHelper.awyi(eMU))
		{
			byte[] aBuffer = ArrayHelper.awyk(aStream);
			byte[] aData = ArrayHelper.awyl(aStream);
			IDictionary<int, byte[]> dictionary = StreamHelper.dpuv(13, aData);
			IList<CharsetKey> aSearchableA = EnsureNotNull(DictionaryFill.bkzd(dictionary), 109);
			IList<CharsetKey> aSearchable = DictionaryFill.bkze(dictionary);
			IList<CertificateChain2> aEncryptedValues = DictionaryFill.bkyi(dictionary);
			return new KeyPayload(aBuffer, aSearchableA, aSearchable, aEncryptedValues);
		}
		bool flag = ArrayHelper.awyh(eMU);
		short[] aKeyData = ArrayHelper.awyi(aStream, 1);
		IList<CharsetKey> aSearchable2 = null;
		if (flag)
		{
			aSearchable2 = ArrayHelper.awyo(aStream);
		}
		List<CertificateChain2> list = null;
		byte[] array = ArrayHelper.awyl(aStream);
		if (array.Length != 0)
		{
			list = new List<CertificateChain2>();
			MemoryStream memoryStream = new MemoryStream(array, writable: false);
			// Parses entries until the block is used up. Each entry is built by ehfp and then
			// passed with its bytes to awyf.
			do
			{
				byte[] aData2 = ArrayHelper.awyg(memoryStream, 1);
				CertificateChain2 chain = CertificateChain2.ehfp(ArrayHelper.awyq(aData2));
				ArrayHelper.awyf(chain, aData2);
				list.Add(chain);
			}
			while (memoryStream.Position < memoryStream.Length);
		}
		return new KeyPayload(aKeyData, aSearchable2, list);
	}
}

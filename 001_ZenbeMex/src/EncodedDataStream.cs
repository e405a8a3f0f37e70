/*
 * Holds a key blob and an encryption-info value, either read from a source record or supplied
 * directly, and writes them back in the same layout.
 */
using System.IO;

internal abstract class EncodedDataStream : BinarySerializable, IDescriptor
{
	internal ItemKey2 keyBlob;

	internal BigNumber2 encryptionInfo;

	public string GetDescription()
	{
		return StringTable.GetString(1246076473);
	}

	protected EncodedDataStream(ISourceRecord d)
	{
		keyBlob = ItemKey2.FromObject(ReadPrefixedBlob(d));
		encryptionInfo = new WrappedObject(d).GetValue();
	}

	protected EncodedDataStream(ItemKey2 d, TreeNode4 e)
	{
		encryptionInfo = WrappedObject.GetValue(e);
		keyBlob = d;
	}

	protected EncodedDataStream(ItemKey2 d, BigNumber2 e)
	{
		encryptionInfo = e;
		keyBlob = d;
	}

	/// <summary>
	/// An IOException raised during serialization is reported as a null array instead of
	/// propagating.
	/// </summary>
	public override byte[] ToBytes()
	{
		try
		{
			return base.ToBytes();
		}
		catch (IOException)
		{
			return null;
		}
	}

	public override void WriteTo(BlockStreamWriter d)
	{
		byte[] array = keyBlob.GetEncoded();
		// The first byte of the encoded key is dropped, so the output starts with the length byte
		// that ReadPrefixedBlob reads and rebuilds the header from.
		d.Write(array, 1, array.Length - 1);
		WrappedObject wrapped = new WrappedObject(encryptionInfo);
		d.WriteItem(wrapped);
	}

	public virtual BigNumber2 GetEncryptionInfo()
	{
		return encryptionInfo;
	}

	public virtual ItemKey2 GetKeyBlob()
	{
		return keyBlob;
	}

	protected static byte[] ReadPrefixedBlob(ISourceRecord d)
	{
		// Lengths of 0, 255 or above 127 are rejected. A length of 5 yields a 7-byte array: byte
		// 6, then 5, then five content bytes.
		int num = d.ReadLength();
		if (num == 0 || num == 255)
		{
			throw new IOException(StringTable.GetString(1246076313));
		}
		if (num > 127)
		{
			throw new IOException(StringTable.GetString(1246076277));
		}
		byte[] array = new byte[num + 2];
		d.ReadFully(array, 2, array.Length - 2);
		array[0] = 6;
		array[1] = (byte)num;
		return array;
	}
}

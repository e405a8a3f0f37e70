/*
 * Reads a header and a payload from a stream or file. Save writes the payload back out after
 * undoing the transforms the header flags. Load runs the header's ReadFrom, reads an extra header
 * block only for object kind 2.2, and then reads as many payload bytes as GetFormatVersion
 * returns.
 */
using System;
using System.IO;

internal sealed class PayloadFile
{
	public ComponentHeader metadata;

	public byte[] headerBytes;

	public byte[] payload;

	public PayloadFile(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923721212), ResourceStrings2.GetString(-923354183));
		}
		metadata = new ComponentHeader();
		Load(stream);
	}

	public PayloadFile(string path)
	{
		if (path == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923720735), ResourceStrings2.GetString(-923720753));
		}
		using Stream stream = File.OpenRead(path);
		metadata = new ComponentHeader();
		Load(stream);
	}

	public void Save(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923720737), ResourceStrings2.GetString(-923354215));
		}
		// Works on a copy, so the stored payload keeps its form and Save can run more than once.
		// XOR runs before unpacking, so Unpack sees unmasked bytes.
		byte[] data = new byte[payload.Length];
		Buffer.BlockCopy(payload, 0, data, 0, payload.Length);
		if ((metadata.GetCompressionType() & CompressionKind.Masked) == CompressionKind.Masked)
		{
			XorBytes(data);
		}
		if ((metadata.GetCompressionType() & CompressionKind.Packed) == CompressionKind.Packed)
		{
			data = Unpack(data);
		}
		stream.Write(data, 0, data.Length);
	}

	public void Save(string path)
	{
		if (path == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923720773), ResourceStrings2.GetString(-923720808));
		}
		using Stream stream = File.Create(path);
		Save(stream);
	}

	private void Load(Stream stream)
	{
		BinaryReader binaryReader = new BinaryReader(stream);
		metadata.ReadFrom(binaryReader);
		if (metadata.GetObjectKind().Major == 2 && metadata.GetObjectKind().Minor == 2)
		{
			// BinaryReader.ReadBytes returns a shorter array when the stream ends early, so the
			// lengths read here are upper bounds.
			headerBytes = binaryReader.ReadBytes((int)metadata.GetFileLength());
		}
		payload = binaryReader.ReadBytes((int)metadata.GetFormatVersion());
	}

	/// <summary>
	/// XOR with the same value is its own inverse, so this routine both masks and unmasks.
	/// </summary>
	private static void XorBytes(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= 80;
		}
	}

	private static byte[] Unpack(byte[] data)
	{
		return new BinaryPackager(new PayloadSplitter(data)).Serialize();
	}
}

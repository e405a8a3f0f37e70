/*
 * Accepts a document only when its first 82 bytes pass a fixed header check, taking content either
 * from base64 text decoded into an owned memory stream or from a caller's stream starting at its
 * current position. The static helpers run the same check, and the stream-based paths put the
 * position back after peeking.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class StreamDocument : ResourceBase
{
	private static readonly ViewKind Kind = ViewKind.GetTxt();

	public StreamDocument(string name, string base64)
		: base(true)
	{
		if (TextFlow.IsNullOrEmpty(name))
		{
			throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678653948));
		}
		if (TextFlow.IsNullOrEmpty(base64))
		{
			throw new ArgumentException(StringTable.Lookup(678653897), StringTable.Lookup(678653719));
		}
		contentStream = new MemoryStream();
		DataUriHelper.WriteBase64(base64, contentStream, true);
		ByteBuffer buffer = new ByteBuffer(contentStream, 82);
		if (!IsValidHeader(buffer.CopyPrefix(82)))
		{
			// This constructor created the memory stream, so it disposes it before throwing.
			contentStream.Dispose();
			throw new ConversionException(StringTable.Lookup(678653804));
		}
		resourceName = Path.GetFileNameWithoutExtension(name);
		cachedText = base64;
		// Rewinds so later reads start at the first decoded byte.
		contentStream.Position = 0L;
		streamOffset = 0L;
	}

	public StreamDocument(string name, Stream stream, bool ownsStream)
		: base(!ownsStream)
	{
		if (TextFlow.IsNullOrEmpty(name))
		{
			throw new ArgumentException(StringTable.Lookup(678653847), StringTable.Lookup(678653790));
		}
		StreamUtilities.ValidateReadable(stream, true);
		// Keeps the caller's position so the peek is undone and content is read from where the
		// caller left it.
		streamOffset = stream.Position;
		ByteBuffer buffer = new ByteBuffer(stream, 82);
		byte[] array = buffer.CopyPrefix(82);
		stream.Position = streamOffset;
		if (!IsValidHeader(array))
		{
			throw new ConversionException(StringTable.Lookup(678653611));
		}
		resourceName = Path.GetFileNameWithoutExtension(name);
		contentStream = stream;
	}

	public static bool IsValidStream(Stream stream)
	{
		StreamUtilities.ValidateReadable(stream, true);
		long position = stream.Position;
		ByteBuffer buffer = new ByteBuffer(stream, 82);
		byte[] array = buffer.CopyPrefix(82);
		stream.Position = position;
		return IsValidHeader(array);
	}

	public static bool IsValidBase64(string base64)
	{
		if (string.IsNullOrEmpty(base64))
		{
			throw new ArgumentException(StringTable.Lookup(678653571));
		}
		return IsValidHeader(Convert.FromBase64String(base64));
	}

	/// <summary>
	/// Needs at least 82 bytes; the 32-bit value at offset 8, read in machine byte order, must be
	/// one of three accepted values, bytes 34 and 35 must hold fixed values, and bytes 64 through
	/// 81 must all be zero.
	/// </summary>
	private static bool IsValidHeader(byte[] data)
	{
		if (data == null || data.Length < 82)
		{
			return false;
		}
		List<uint> list = new List<uint>(3);
		list.Add(65536);
		list.Add(131073);
		list.Add(131074);
		uint item = BitConverter.ToUInt32(data, 8);
		if (!list.Contains(item))
		{
			return false;
		}
		if (data[34] != 76 || data[35] != 80 || data[64] != 0 || data[65] != 0 || data[66] != 0 || data[67] != 0 || data[68] != 0 || data[69] != 0 || data[70] != 0 || data[71] != 0 || data[72] != 0 || data[73] != 0 || data[74] != 0 || data[75] != 0 || data[76] != 0 || data[77] != 0 || data[78] != 0 || data[79] != 0 || data[80] != 0 || data[81] != 0)
		{
			return false;
		}
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ViewKind GetViewKind()
	{
		return Kind;
	}
}

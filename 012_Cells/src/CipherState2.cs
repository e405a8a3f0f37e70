/*
 * Holds a nonce, payload, counter and mode byte behind the CellFormat overrides. LoadFrom fills it
 * by decoding a stream and its five-int header, and CopyFrom fills it from another instance. Data
 * builds a fresh BinaryImage from the payload and counter on every read.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal sealed class CipherState2 : CellFormat
{
	internal byte[] Nonce;

	internal byte[] Payload;

	internal int Counter;

	internal byte Mode;

	/// <summary>
	/// Starts with Capacity 96 and Counter 1; Nonce and Payload stay null until LoadFrom or
	/// CopyFrom runs.
	/// </summary>
	internal CipherState2()
	{
		Capacity = 96;
		Counter = 1;
	}

	internal BinaryImage BuildSnapshot()
	{
		BinaryImage image = new BinaryImage();
		image.LoadFrom(GetPayload(), Capacity, Capacity, null);
		image.SetCounter(GetCounter());
		return image;
	}

	internal override byte[] Data => BuildSnapshot().Data;

	[SpecialName]
	internal override byte EndMarker()
	{
		return byte.MaxValue;
	}

	[SpecialName]
	internal override int GetCounter()
	{
		return Counter;
	}

	[SpecialName]
	internal override void SetCounter(int value)
	{
		Counter = value;
	}

	/// <summary>
	/// Returns the new total, e.g. Counter 1 with value 3 gives 4.
	/// </summary>
	internal override int AdvanceCounter(int value)
	{
		Counter += value;
		return Counter;
	}

	internal override ImageFormatCode ModeKind => (ImageFormatCode)Mode;

	[SpecialName]
	internal override byte[] GetPayload()
	{
		return Payload;
	}

	[SpecialName]
	internal override void SetPayload(byte[] value)
	{
		Payload = value;
	}

	[SpecialName]
	internal override byte[] GetNonce()
	{
		return Nonce;
	}

	[SpecialName]
	internal override bool IsComplete()
	{
		return false;
	}

	/// <summary>
	/// Deep-copies Nonce (16 bytes) and Payload when the other has them; a null there keeps this
	/// instance's own value, and Counter is left as is.
	/// </summary>
	internal void CopyFrom(CipherState2 other)
	{
		Length = other.Length;
		Offset = other.Offset;
		Capacity = other.Capacity;
		Mode = other.Mode;
		if (other.Nonce != null)
		{
			Nonce = new byte[16];
			Array.Copy(other.Nonce, Nonce, 16);
		}
		if (other.Payload != null)
		{
			Payload = new byte[other.Payload.Length];
			Array.Copy(other.Payload, Payload, other.Payload.Length);
		}
	}

	internal override void LoadFrom(byte[] data, int offset, int length, string name)
	{
		// Null data only resets Nonce to 16 zero bytes and keeps every other field.
		if (data == null)
		{
			Nonce = new byte[16];
			return;
		}
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			int[] header = new int[5];
			byte[] decoded = BiffStreamReader.adlq(name, memoryStream, offset, length, header);
			if (decoded != null)
			{
				data = decoded;
			}
			Mode = (byte)header[0];
			int num = header[1];
			int num2 = header[2];
			// Nonce is derived from the decoded bytes when the reader returned any, and Payload
			// keeps that same array without copying.
			byte[] array = ByteTransform.Transform(data);
			Nonce = array;
			Payload = data;
			Capacity = header[3];
			Length = num2;
			Offset = num;
		}
	}
}

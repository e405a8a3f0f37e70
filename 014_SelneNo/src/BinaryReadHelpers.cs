/*
 * Reverses the byte order of numbers read from byte arrays before BitConverter decodes them, and
 * copies exact byte counts out of a BufferedStreamReader. ReadStreamBytes serves what it can from
 * the buffered chunk, then loops over ReadNextChunk. ReadNextChunk refills the chunk for small
 * requests or reads large ones straight through. Each copy moves the reader's offset, remaining
 * count and position together.
 */
using System;
using SelneNo.FileFormats.Jpeg2000;

internal sealed class BinaryReadHelpers
{
	/// <summary>
	/// The first byte lands highest: nb 2 over bytes 0x12, 0x34 gives tcp {0x34, 0x12, 0, 0}, read
	/// as 0x1234 on a little-endian host. nb must be 0 to 4, and id is passed by value, so the
	/// caller's index does not advance.
	/// </summary>
	public static uint ReadUInt32(byte[] data, uint id, ref uint val, uint nb)
	{
		byte[] tcp = new byte[4];
		while (nb > 0)
		{
			tcp[--nb] = data[id++];
		}
		val = BitConverter.ToUInt32(tcp, 0);
		return val;
	}

	public static float ReadSingle(byte[] data, uint id, ref float val)
	{
		int nb = 4;
		byte[] temp = new byte[nb];
		while (nb-- > 0)
		{
			temp[nb] = data[id++];
		}
		val = BitConverter.ToSingle(temp, 0);
		return val;
	}

	public static double ReadDouble(byte[] data, uint id, ref double val)
	{
		int nb = 8;
		byte[] temp = new byte[nb];
		while (nb-- > 0)
		{
			temp[nb] = data[id++];
		}
		val = BitConverter.ToDouble(temp, 0);
		return val;
	}

	public static bool CheckStreamArgs(CodestreamDecodingContext context, BufferedStreamReader cinfo)
	{
		if (context == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312995599));
		}
		if (cinfo == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312995586));
		}
		return true;
	}

	/// <summary>
	/// Example: a stream length of 100 at position 30 gives 70. A negative position or one past the
	/// end throws, and an empty stream gives 0.
	/// </summary>
	public static long GetAvailableLength(BufferedStreamReader cinfo)
	{
		if (cinfo.GetPosition() < 0)
		{
			throw new Jpeg2000CustomException(StringDecoder.DecodeString(312995609));
		}
		if (cinfo.GetStreamLength() < (ulong)cinfo.GetPosition())
		{
			throw new Jpeg2000CustomException(StringDecoder.DecodeString(312995633));
		}
		if (cinfo.GetStreamLength() <= 0)
		{
			return 0L;
		}
		return (long)cinfo.GetStreamLength() - cinfo.GetPosition();
	}

	public static uint ReadStreamBytes(BufferedStreamReader cinfo, byte[] p_buffer, ref uint p_position, uint p_nb_bytes)
	{
		uint l_nb_bytes_read = 0u;
		// The whole request is already buffered, so copy it and advance the offset, the remaining
		// count and the position by the same amount.
		if (cinfo.GetBufferRemaining() >= p_nb_bytes)
		{
			Array.Copy(cinfo.GetBuffer(), (int)cinfo.GetByteOffset(), p_buffer, (int)p_position, (int)p_nb_bytes);
			cinfo.SetByteOffset(cinfo.GetByteOffset() + p_nb_bytes);
			cinfo.SetBufferRemaining(cinfo.GetBufferRemaining() - p_nb_bytes);
			l_nb_bytes_read += p_nb_bytes;
			cinfo.SetPosition(cinfo.GetPosition() + p_nb_bytes);
			return l_nb_bytes_read;
		}
		// Once end of input is flagged, nothing more is read. If no bytes remain, 4294967294 is
		// returned, which is the value ReadNextChunk also uses for an exhausted read.
		if ((cinfo.GetState() & StreamState3.EndOfInput) == StreamState3.EndOfInput)
		{
			uint remaining = cinfo.GetBufferRemaining();
			l_nb_bytes_read += remaining;
			Array.Copy(cinfo.GetBuffer(), (int)cinfo.GetByteOffset(), p_buffer, (int)p_position, (int)remaining);
			cinfo.SetByteOffset(cinfo.GetByteOffset() + remaining);
			cinfo.SetPosition(cinfo.GetPosition() + remaining);
			cinfo.SetBufferRemaining(0u);
			if (l_nb_bytes_read <= 0)
			{
				return 4294967294u;
			}
			return l_nb_bytes_read;
		}
		// Drain the partial chunk, moving p_position and shrinking p_nb_bytes so the loop below
		// fetches only the rest.
		if (cinfo.GetBufferRemaining() > 0)
		{
			uint remaining = cinfo.GetBufferRemaining();
			l_nb_bytes_read += remaining;
			Array.Copy(cinfo.GetBuffer(), (int)cinfo.GetByteOffset(), p_buffer, (int)p_position, (int)remaining);
			cinfo.SetBuffer(cinfo.GetSavedBuffer());
			cinfo.SetByteOffset(cinfo.GetStartOffset());
			p_position += remaining;
			p_nb_bytes -= remaining;
			cinfo.SetPosition(cinfo.GetPosition() + remaining);
			cinfo.SetBufferRemaining(0u);
		}
		else
		{
			cinfo.SetBuffer(cinfo.GetSavedBuffer());
			cinfo.SetByteOffset(cinfo.GetStartOffset());
		}
		uint l_result;
		// Repeats until ReadNextChunk reports that the request is met or that input has ended.
		do
		{
		}
		while (!ReadNextChunk(cinfo, p_buffer, ref p_position, ref p_nb_bytes, ref l_nb_bytes_read, out l_result));
		return l_result;
	}

	private static bool ReadNextChunk(BufferedStreamReader cinfo, byte[] p_buffer, ref uint p_position, ref uint p_nb_bytes, ref uint l_nb_bytes_read, out uint l_result)
	{
		l_result = 0u;
		byte[] data;
		// Requests smaller than the GetFlags chunk size refill the chunk, so leftover bytes serve
		// later calls. For example, a 4096-byte chunk with 7 bytes owed leaves 4089 buffered.
		if (p_nb_bytes < cinfo.GetFlags())
		{
			cinfo.SetBufferRemaining((uint)cinfo.Read(out data, cinfo.GetFlags()));
			cinfo.SetSavedBuffer(data);
			cinfo.SetBuffer(data);
			cinfo.SetStartOffset(0ul);
			cinfo.SetByteOffset(0ul);
			// Read signalled end of input, so set the flag that makes later calls stop reading.
			if (cinfo.GetBufferRemaining() == 4294967294u)
			{
				cinfo.SetBufferRemaining(0u);
				cinfo.SetState(cinfo.GetState() | StreamState3.EndOfInput);
				l_result = l_nb_bytes_read > 0u ? l_nb_bytes_read : 4294967294u;
				return true;
			}
			if (cinfo.GetBufferRemaining() < p_nb_bytes)
			{
				uint remaining = cinfo.GetBufferRemaining();
				l_nb_bytes_read += remaining;
				Array.Copy(cinfo.GetBuffer(), (int)cinfo.GetByteOffset(), p_buffer, (int)p_position, (int)remaining);
				cinfo.SetBuffer(cinfo.GetSavedBuffer());
				cinfo.SetByteOffset(cinfo.GetStartOffset());
				p_position += remaining;
				p_nb_bytes -= remaining;
				cinfo.SetPosition(cinfo.GetPosition() + remaining);
				cinfo.SetBufferRemaining(0u);
			}
			else
			{
				l_nb_bytes_read += p_nb_bytes;
				Array.Copy(cinfo.GetBuffer(), (int)cinfo.GetByteOffset(), p_buffer, (int)p_position, (int)p_nb_bytes);
				cinfo.SetByteOffset(cinfo.GetByteOffset() + p_nb_bytes);
				cinfo.SetBufferRemaining(cinfo.GetBufferRemaining() - p_nb_bytes);
				cinfo.SetPosition(cinfo.GetPosition() + p_nb_bytes);
				l_result = l_nb_bytes_read;
				return true;
			}
		}
		else
		{
			// Larger requests read straight into a temporary array that is not kept, which leaves
			// the buffer empty.
			cinfo.SetBufferRemaining((uint)cinfo.Read(out data, p_nb_bytes));
			if (cinfo.GetBufferRemaining() == 4294967294u)
			{
				cinfo.SetBufferRemaining(0u);
				cinfo.SetState(cinfo.GetState() | StreamState3.EndOfInput);
				l_result = l_nb_bytes_read > 0u ? l_nb_bytes_read : 4294967294u;
				return true;
			}
			Array.Copy(data, 0, p_buffer, (int)p_position, (int)cinfo.GetBufferRemaining());
			if (cinfo.GetBufferRemaining() < p_nb_bytes)
			{
				uint remaining = cinfo.GetBufferRemaining();
				l_nb_bytes_read += remaining;
				cinfo.SetBuffer(cinfo.GetSavedBuffer());
				cinfo.SetByteOffset(cinfo.GetStartOffset());
				p_position += remaining;
				p_nb_bytes -= remaining;
				cinfo.SetPosition(cinfo.GetPosition() + remaining);
				cinfo.SetBufferRemaining(0u);
			}
			else
			{
				l_nb_bytes_read += cinfo.GetBufferRemaining();
				cinfo.SetPosition(cinfo.GetPosition() + cinfo.GetBufferRemaining());
				cinfo.SetBuffer(cinfo.GetSavedBuffer());
				cinfo.SetByteOffset(cinfo.GetStartOffset());
				cinfo.SetBufferRemaining(0u);
				l_result = l_nb_bytes_read;
				return true;
			}
		}
		// false means bytes are still owed.
		return false;
	}
}

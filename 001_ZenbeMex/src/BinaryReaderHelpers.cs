/*
 * Wraps System.IO.BinaryReader for binary parsing. ReadWithReader scopes a reader's lifetime
 * around a callback, and ReadExactBytes turns short reads into exceptions. The paired Read*Endian
 * methods read an integer with BinaryReader and then either reverse its bytes or not, depending on
 * the host's byte order. The class keeps no state, and each call advances the reader from its
 * current position.
 */
using System.IO;

internal static class BinaryReaderHelpers {
	/// <summary>
	/// Runs read against a new UTF-8 reader over stream and disposes that reader afterwards, even
	/// if read throws; with leaveOpen false, the dispose also closes stream. The reader is gone
	/// once this returns, so read must finish all its reading before it returns, not hand back
	/// something that reads later.
	/// </summary>
	internal static T ReadWithReader<T>(System.Func<System.IO.BinaryReader, T> read, System.IO.Stream stream, bool leaveOpen) {
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream, System.Text.Encoding.UTF8, leaveOpen);
		try {
			return read.Invoke(reader);
		} finally {
			reader.Dispose();
		}
	}
	public static byte[] ReadExactBytes(System.IO.BinaryReader reader, int count) {
		// BinaryReader.ReadBytes returns a shorter array at end of stream rather than failing. For
		// example, count 8 with 5 bytes left yields 5 bytes, which throws here after the stream
		// has already moved past them. A count of 0 passes with an empty array.
		byte[] bytes = reader.ReadBytes(count);
		if (bytes == null || bytes.Length != count) {
			throw new System.IO.EndOfStreamException();
		}
		return bytes;
	}
	/// <summary>
	/// Each LittleEndian/BigEndian pair below differs only in which host order triggers the
	/// reversal: this method reverses the bytes on little-endian hosts and returns the raw value on
	/// big-endian ones, and its BigEndian partner does the opposite.
	/// </summary>
	public static short ReadInt16LittleEndian(System.IO.BinaryReader reader) {
		short value = reader.ReadInt16();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return ByteSwap16.Swap(value);
	}
	public static short ReadInt16BigEndian(System.IO.BinaryReader reader) {
		short value = reader.ReadInt16();
		if (!System.BitConverter.IsLittleEndian) {
			return ByteSwap16.Swap(value);
		}
		return value;
	}
	public static int ReadInt32LittleEndian(System.IO.BinaryReader reader) {
		int value = reader.ReadInt32();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return BitOperations.ReverseBytesSigned(value);
	}
	public static int ReadInt32BigEndian(System.IO.BinaryReader reader) {
		int value = reader.ReadInt32();
		if (!System.BitConverter.IsLittleEndian) {
			return BitOperations.ReverseBytesSigned(value);
		}
		return value;
	}
	public static long ReadInt64LittleEndian(System.IO.BinaryReader reader) {
		long value = reader.ReadInt64();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return BitOps2.ReverseBytes(value);
	}
	public static long ReadInt64BigEndian(System.IO.BinaryReader reader) {
		long value = reader.ReadInt64();
		if (!System.BitConverter.IsLittleEndian) {
			return BitOps2.ReverseBytes(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static ushort ReadUInt16LittleEndian(System.IO.BinaryReader reader) {
		ushort value = reader.ReadUInt16();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return ByteSwap16.Swap(value);
	}
	[System.CLSCompliant(false)]
	public static ushort ReadUInt16BigEndian(System.IO.BinaryReader reader) {
		ushort value = reader.ReadUInt16();
		if (!System.BitConverter.IsLittleEndian) {
			return ByteSwap16.Swap(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static uint ReadUInt32LittleEndian(System.IO.BinaryReader reader) {
		uint value = reader.ReadUInt32();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return BitOperations.ReverseBytes(value);
	}
	[System.CLSCompliant(false)]
	public static uint ReadUInt32BigEndian(System.IO.BinaryReader reader) {
		uint value = reader.ReadUInt32();
		if (!System.BitConverter.IsLittleEndian) {
			return BitOperations.ReverseBytes(value);
		}
		return value;
	}
	[System.CLSCompliant(false)]
	public static ulong ReadUInt64LittleEndian(System.IO.BinaryReader reader) {
		ulong value = reader.ReadUInt64();
		if (!System.BitConverter.IsLittleEndian) {
			return value;
		}
		return BitOps2.ReverseBytes(value);
	}
	[System.CLSCompliant(false)]
	public static ulong ReadUInt64BigEndian(System.IO.BinaryReader reader) {
		ulong value = reader.ReadUInt64();
		if (!System.BitConverter.IsLittleEndian) {
			return BitOps2.ReverseBytes(value);
		}
		return value;
	}
}

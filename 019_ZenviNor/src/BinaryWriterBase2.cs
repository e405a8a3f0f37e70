/*
 * Helpers that turn values into bytes and append them to a stream. Each one returns false when the
 * stream or a required input is null, and true once its bytes are written. Numbers go through
 * BinaryWriter, so integers and floats come out little-endian, and strings use the ASCII encoding.
 * Subclasses implement Read and build on these helpers.
 */
using System.IO;
using System.Text;

internal abstract class BinaryWriterBase2 : IFormatReader
	{
		public abstract bool Read(Stream stream, StyledElement element);
		protected bool WriteNode(Stream stream, StyledElement element)
		{
			if (stream == null)
			{
				return false;
			}
			if (element == null)
			{
				return false;
			}
			// GetKind supplies one byte, so exactly one byte is written per node. For a
			// ByteTagNode that byte is 20.
			byte[] bytes = new byte[1] { element.GetKind() };
			return WriteBytes(stream, bytes);
		}
		protected bool WriteByte(Stream stream, byte value)
		{
			if (stream == null)
			{
				return false;
			}
			return WriteBytes(stream, new byte[1] { value });
		}
		protected bool WriteBytes(Stream stream, byte[] bytes)
		{
			if (stream == null)
			{
				return false;
			}
			if (bytes == null)
			{
				return false;
			}
			// An empty array writes nothing but still counts as success.
			if (bytes.Length != 0)
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			return true;
		}
		protected bool WriteAscii(Stream stream, string text, byte[] suffix)
		{
			if (stream == null)
			{
				return false;
			}
			// Null and empty text both fail, and the suffix is then not written either. Characters
			// outside ASCII are encoded as '?' by Encoding.ASCII.
			if (string.IsNullOrEmpty(text))
			{
				return false;
			}
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			if (bytes.Length != 0)
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			if (suffix != null && suffix.Length != 0)
			{
				stream.Write(suffix, 0, suffix.Length);
			}
			return true;
		}
		protected bool WriteUInt32(Stream stream, uint value)
		{
			if (stream == null)
			{
				return false;
			}
			// BinaryWriter fills the fixed 4-byte buffer in little-endian order, so 0x01020304
			// becomes 04 03 02 01.
			byte[] array = new byte[4];
			using (MemoryStream input = new MemoryStream(array))
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(input))
				{
					binaryWriter.Write(value);
				}
			}
			if (array.Length != 0)
			{
				stream.Write(array, 0, array.Length);
			}
			return true;
		}
		protected bool WriteUInt16(Stream stream, ushort value)
		{
			if (stream == null)
			{
				return false;
			}
			// Same as WriteUInt32 but with a 2-byte buffer: 0x0102 becomes 02 01.
			byte[] array = new byte[2];
			using (MemoryStream input = new MemoryStream(array))
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(input))
				{
					binaryWriter.Write(value);
				}
			}
			if (array.Length != 0)
			{
				stream.Write(array, 0, array.Length);
			}
			return true;
		}
		protected bool WriteFloatArray(Stream stream, float[] values)
		{
			if (stream == null)
			{
				return false;
			}
			if (values == null)
			{
				return false;
			}
			byte[] array;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					for (int i = 0; i < values.Length; i++)
					{
						binaryWriter.Write(values[i]);
					}
					// Each float takes 4 bytes, so three values give 12 bytes. An empty input
					// yields no bytes and still returns true.
					array = memoryStream.ToArray();
				}
			}
			if (array.Length != 0)
			{
				stream.Write(array, 0, array.Length);
			}
			return true;
		}
		protected bool WriteSingle(Stream stream, float value)
		{
			if (stream == null)
			{
				return false;
			}
			byte[] array;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
				{
					binaryWriter.Write(value);
					array = memoryStream.ToArray();
				}
			}
			if (array.Length != 0)
			{
				stream.Write(array, 0, array.Length);
			}
			return true;
		}
	}

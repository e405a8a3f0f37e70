/*
 * Resolves integer ids to strings stored encoded in an embedded resource of the running assembly,
 * caching the decoded text. On first use, Decode opens the resource, reads its header and derives
 * a process-wide key from constants, the seed and a value from AssemblyIntegrity. Each lookup then
 * maps the id to a stream offset, reads a length word that carries flags, unmixes the bytes, may
 * apply the assembly's public key token and may expand compressed data before building the text.
 * All stream reads and key setup run under a lock on the cache.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

internal static class ResourceStrings2
{
	/// <summary>
	/// Little-endian reader over the resource stream with a four-byte scratch buffer; one instance
	/// is shared by all lookups through the static reader field.
	/// </summary>
	private sealed class EmbeddedResourceReader
	{
		private Stream stream;

		private byte[] buffer;

		public EmbeddedResourceReader(Stream stream)
		{
			this.stream = stream;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			Fill(2);
			// Bytes are combined low byte first, so 0x34 followed by 0x12 gives 0x1234.
			return (short)(buffer[0] | (buffer[1] << 8));
		}

		public int ReadInt32()
		{
			Fill(4);
			return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
		}

		private static void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than requested. A zero return before
		/// count bytes arrive raises EndOfStreamException. A count of one uses ReadByte instead.
		/// </summary>
		private void Fill(int count)
		{
			int offset = 0;
			int read;
			if (count == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, count - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			}
			while (offset < count);
		}

		public void Close()
		{
			// Both fields are cleared, so a second Close finds a null stream and does nothing.
			Stream current = stream;
			stream = null;
			current?.Close();
			buffer = null;
		}

		/// <summary>
		/// Reads until count bytes arrive or the stream ends, and shrinks the array on an early
		/// end; asking for 10 with 6 bytes left returns a 6-byte copy.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] array = new byte[count];
			int num = 0;
			while (true)
			{
				int num2 = stream.Read(array, num, count);
				if (num2 == 0)
				{
					break;
				}
				num += num2;
				count -= num2;
				if (count <= 0)
				{
					break;
				}
			}
			if (num != array.Length)
			{
				byte[] array2 = new byte[num];
				Buffer.BlockCopy(array, 0, array2, 0, num);
				array = array2;
			}
			return array;
		}
	}

	private static EmbeddedResourceReader reader;

	/// <summary>
	/// Decoded strings keyed by id; Decode also locks on this object for all stream and key work.
	/// </summary>
	private static ConcurrentDictionary<int, string> cache;

	private static int stateMask;

	private static int decodeKey;

	private static byte[] publicKeyToken;

	private static byte[] sharedHeader;

	private static int seed;

	private static int flags;

	private static short sharedHeaderLength;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static ResourceStrings2()
	{
		// Creates the cache, sets the 16 bit in flags and adds a computed amount to seed; Decode
		// reads seed once into the key and then zeroes it.
		int offset = -2019944099;
		int start = 1760783110 - offset;
		cache = new ConcurrentDictionary<int, string>();
		flags = 16 | flags;
		seed += -~~-~-~-~((823937353 + offset) ^ start);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		// A cache hit returns at once; a miss decodes with store set, which caches the result
		// unless the entry is flagged as formatted.
		if (!cache.TryGetValue(id, out var value))
		{
			return Decode(id, true);
		}
		return value;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static string Decode(int id, bool store)
	{
		int baseKey = -30081546;
		int mixKey = -1078518453 ^ baseKey;
		string result = null;
		int decodeState;
		byte[] headerBytes;
		byte[] data;
		int length;
		int flagWord;
		int mark;
		int stateValue;
		int expected;
		byte[] token;
		bool retry = false;
		while (true)
		{
			// After a redirect, another thread may already have cached the new id, so the cache is
			// checked before the lock is taken again.
			if (retry && cache.TryGetValue(id, out result))
			{
				return result;
			}
			lock (cache)
			{
				// Key setup runs once, while the lock is held, so concurrent first calls cannot
				// open the resource twice; later calls reuse decodeKey.
				if (reader == null)
				{
					Assembly assembly = Assembly.GetExecutingAssembly();
					stateMask = stateMask | (1070690613 - baseKey - mixKey);
					StringBuilder name = new StringBuilder();
					int part = (144430222 + baseKey) ^ mixKey;
					// The resource name is built four characters per integer, taking single bytes
					// from each computed value in a fixed order.
					name.Append((char)(byte)(part >> 8)).Append((char)(byte)(part >> 16)).Append((char)(byte)part).Append((char)(byte)(part >> 24));
					part = -1255388384 - baseKey - mixKey;
					name.Append((char)(byte)(part >> 8)).Append((char)(byte)part).Append((char)(byte)(part >> 16)).Append((char)(byte)(part >> 24));
					part = (baseKey ^ -806967169) + mixKey;
					name.Append((char)(byte)(part >> 16)).Append((char)(byte)(part >> 8)).Append((char)(byte)part).Append((char)(byte)(part >> 24));
					reader = new EmbeddedResourceReader(assembly.GetManifestResourceStream(name.ToString()));
					short count = (short)(reader.ReadInt16() ^ (short)(-~~-(-~-~~(baseKey + 1129265441 - mixKey))));
					// A nonzero count means one header shared by all entries follows. Zero means
					// each entry has its own header, whose size is either this stored length or,
					// when that is -1, read per entry.
					if (count != 0)
					{
						sharedHeader = reader.ReadBytes(count);
					}
					else
					{
						sharedHeaderLength = (short)(reader.ReadInt16() ^ (short)(-~-~~-(-~-~~(-1078524841 ^ baseKey ^ mixKey))));
					}
					publicKeyToken = ReadPublicKeyToken(GetAssemblyName(assembly));
					decodeState = seed;
					// Seed is cleared after it is read, so only its value at this first call
					// affects the key.
					seed = 0;
					decodeState ^= -621566948 - baseKey + mixKey;
					long integrity = AssemblyIntegrity.ComputeSeed();
					decodeState ^= (int)(uint)integrity;
					decodeState ^= baseKey + 1446357908 - mixKey;
					int start = decodeState;
					int step = 1671857730 ^ baseKey ^ mixKey ^ start;
					int hash = (baseKey + 1129248628 - mixKey) * step % (-1101501658 - baseKey + mixKey);
					int offset = baseKey ^ -1078518466 ^ mixKey;
					SequenceIterators.HashSequence sequence = new SequenceIterators.HashSequence(1129243333 + baseKey - mixKey);
					sequence.Count = hash;
					// Folds each value produced by the HashSequence enumerator into hash; the
					// final hash is added to the key below.
					ITypedEnumerator<int> enumerator = ((ITypedEnumerable<int>)sequence).GetEnumerator();
					try
					{
						while (enumerator.IsActive())
						{
							int item = enumerator.GetState();
							hash ^= item - offset;
							offset -= (3 + hash) >> 8;
						}
					}
					finally
					{
						if (enumerator != null)
						{
							enumerator.Flush();
						}
					}
					decodeState ^= -1128528277 - baseKey + mixKey + ~-~-(-~~-~((baseKey ^ -1078517122) - mixKey));
					decodeState ^= -~-~-~-~~-~((-1275050233 - baseKey) ^ mixKey);
					decodeState += hash;
					decodeKey = decodeState;
					stateMask = (stateMask & ((baseKey ^ 810083139) + mixKey)) ^ (1069087031 - baseKey - mixKey);
					if ((flags & ~-~-(-~-~~-~(-1069080261 + baseKey + mixKey))) == 0)
					{
						stateMask = baseKey ^ -1078479119 ^ mixKey;
					}
				}
				else
				{
					decodeState = decodeKey;
				}
				// When stateMask equals this constant, every lookup returns a fixed
				// three-character string without reading the stream.
				if (stateMask == -1069036281 + baseKey + mixKey)
				{
					char[] fallback = new char[3];
					fallback[0] = (char)(baseKey ^ -1078518509 ^ mixKey);
					fallback[1] = '0';
					fallback[2] = (char)(-1129243247 - baseKey + mixKey);
					result = new string(fallback);
					return result;
				}
				// The stream offset is the id mixed with the key, so the same id lands elsewhere
				// whenever the key differs.
				int position = id ^ (-388149857 ^ baseKey ^ mixKey) ^ decodeState;
				position ^= -144607548 - baseKey + mixKey;
				reader.GetStream().Position = position;
				if (sharedHeader != null)
				{
					headerBytes = sharedHeader;
				}
				else
				{
					short size;
					if (sharedHeaderLength == -1)
					{
						size = (short)(reader.ReadInt16() ^ ((-1078499416 ^ baseKey) - mixKey) ^ position);
					}
					else
					{
						size = sharedHeaderLength;
					}
					if (size == 0)
					{
						headerBytes = null;
					}
					else
					{
						headerBytes = reader.ReadBytes(size);
						for (int i = 0; i != headerBytes.Length; i++)
						{
							// Header byte i is XORed with key byte i mod 4, low byte first, so
							// bytes 0 to 3 use the key's four bytes and then the pattern repeats.
							headerBytes[i] ^= (byte)(decodeKey >> ((3 & i) << 3));
						}
					}
				}
				length = reader.ReadInt32() ^ position ^ -~-~-~~-~-~((baseKey + -1002879843) ^ mixKey) ^ decodeState;
				// This length value marks a redirect: the next four bytes give another id, and the
				// loop releases the lock and starts over with that id.
				if (length == ((1078518455 ^ baseKey) + mixKey))
				{
					byte[] redirect = reader.ReadBytes(4);
					id = ((1063042937 + baseKey) ^ mixKey) ^ decodeState;
					id = (redirect[2] | (redirect[3] << 16) | (redirect[0] << 8) | (redirect[1] << 24)) ^ -id;
					retry = true;
					continue;
				}
				expected = (1084250687 ^ baseKey) + mixKey;
				stateValue = stateMask;
				flagWord = length;
				// flagWord keeps the whole length word for the ascii, compressed and formatted
				// tests below, while the mask leaves only the size part in length.
				mark = stateValue - 12;
				length &= 1337515698 - baseKey - mixKey;
				data = reader.ReadBytes(length);
				// Everything needed later is copied into locals, so the unmixing and decoding
				// below run outside the lock.
				token = publicKeyToken;
			}
			break;
		}
		bool ascii = (flagWord & ((baseKey + 55501511) ^ mixKey)) != 0;
		bool compressed = (flagWord & (-1078403405 - baseKey - mixKey)) != 0;
		bool formatted = (flagWord & (baseKey + -532209331 + mixKey)) != 0;
		// The header is indexed at 0, 1 and 2 here, so each entry needs a header of at least three
		// bytes.
		byte pivot = headerBytes[1];
		int dataLength = data.Length;
		byte previous = (byte)((dataLength + 11) ^ (pivot + 7));
		uint generator = (headerBytes[0] | ((uint)headerBytes[2] << 8)) + ((uint)previous << 3);
		ushort bits = 0;
		// Each pair of bytes takes one 16-bit value from a linear congruential step; the even byte
		// uses its low eight bits and the odd byte its high eight. Each output byte also mixes in
		// the previous encoded byte, which starts from a value based on the data length and the
		// pivot.
		for (int i = 0; i < dataLength; i++)
		{
			if ((i & 1) == 0)
			{
				generator = generator * (uint)((-1078732468 ^ baseKey) - mixKey) + (uint)((baseKey + 1131446408) ^ mixKey);
				bits = (ushort)(generator >> 16);
			}
			byte mask = (byte)bits;
			bits >>= 8;
			byte current = data[i];
			data[i] = (byte)(pivot ^ current ^ (3 + previous) ^ mask);
			previous = current;
		}
		// The token pass runs only when token presence agrees with stateValue equalling expected.
		if ((token != null) != (stateValue != expected))
		{
			for (int i = 0; i < length; i++)
			{
				byte mix = token[7 & i];
				// Each token byte, cycling every eight positions, is rotated left by three bits
				// before the XOR; for example 0x81 becomes 0x0C.
				mix = (byte)((mix << 3) | (mix >> 5));
				data[i] = (byte)(data[i] ^ mix);
			}
		}
		byte[] text;
		int textLength;
		if (!compressed)
		{
			text = data;
			textLength = length;
		}
		else
		{
			// Compressed data starts with the expanded size in four bytes, ordered 1, 0, 3, 2 from
			// high to low; the compressed stream begins at offset 4.
			textLength = data[2] | (data[0] << 16) | (data[3] << 8) | (data[1] << 24);
			text = new byte[textLength];
			Decompress(data, 4, text);
		}
		// Single-byte text is widened to chars only when flagged and when mark matches. Otherwise
		// the bytes are read as UTF-16 little-endian.
		if (ascii && mark == expected - 12)
		{
			char[] chars = new char[textLength];
			for (int i = 0; i < textLength; i++)
			{
				chars[i] = (char)text[i];
			}
			result = new string(chars);
		}
		else
		{
			result = Encoding.Unicode.GetString(text, 0, text.Length);
		}
		mark += ((baseKey ^ -1078518582) - mixKey + (3 & mark)) << 5;
		// If mark does not match the value derived from expected, the text is replaced by a number
		// built from length and id, formatted with a one-character format string.
		if (mark != expected - 12 + ((-1129243208 - baseKey + mixKey + ((expected - 12) & 3)) << 5))
		{
			int number = (length + id) ^ ((baseKey ^ -1079585085) - mixKey) ^ (mark & (baseKey + -1069078950 + mixKey));
			StringBuilder format = new StringBuilder();
			format.Append((char)(byte)(baseKey ^ -1078518509 ^ mixKey));
			result = number.ToString(format.ToString());
		}
		// Formatted entries, and any decode with store false, are neither interned nor cached, so
		// they are decoded again on every request.
		if (!formatted & store)
		{
			result = string.Intern(result);
			cache[id] = result;
		}
		return result;
	}

	private static AssemblyName GetAssemblyName(Assembly assembly)
	{
		try
		{
			// If GetName throws, the name is parsed from FullName instead.
			return assembly.GetName();
		}
		catch
		{
			return new AssemblyName(assembly.FullName);
		}
	}

	private static byte[] ReadPublicKeyToken(AssemblyName name)
	{
		byte[] token = name.GetPublicKeyToken();
		// An empty token becomes null, so later code only needs a null test to see whether a token
		// exists.
		if (token != null && token.Length == 0)
		{
			token = null;
		}
		return token;
	}

	/// <summary>
	/// Expands an LZ-style stream. Each control byte gives eight flags, read from the low bit up. A
	/// clear flag copies one literal byte. A set flag reads two bytes: the length is the first byte
	/// shifted right by 2, plus 3, and the distance is the low 10 bits of both bytes. For example,
	/// 0x04 0x05 copies 4 bytes starting 5 back.
	/// </summary>
	private static void Decompress(byte[] input, int position, byte[] output)
	{
		int written = 0;
		int bit = 128;
		int control = 0;
		int total = output.Length;
		while (written < total)
		{
			// bit starts at 128, so the first shift reaches 256 and loads the first control byte.
			if ((bit <<= 1) == 256)
			{
				bit = 1;
				control = input[position++];
			}
			if ((control & bit) != 0)
			{
				int count = (input[position] >> 2) + 3;
				int distance = ((input[position] << 8) | input[position + 1]) & 1023;
				position += 2;
				int from = written - distance;
				// A distance that reaches before the start ends decoding, leaving the rest of
				// output as zeros.
				if (from < 0)
				{
					return;
				}
				// Copying one byte at a time lets a match overlap its own output, so distance 1
				// with length 5 repeats the last byte five times.
				while (--count >= 0 && written < total)
				{
					output[written++] = output[from++];
				}
			}
			else
			{
				output[written++] = input[position++];
			}
		}
	}
}

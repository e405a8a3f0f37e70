/*
 * Loads dependent assemblies stored as manifest resources of this assembly, and rotates 64-bit
 * pixel data. EmbeddedAssemblyLoader parses a requested name into an AssemblyIdentity and matches
 * it against entries decoded from a packed resource table. The chosen resource is read, decrypted
 * and decompressed as its flags say, then loaded from memory or from an extracted file, and the
 * result is cached per resource name. RegisterResolver has to run first so that resolution
 * failures reach OnAssemblyResolve. RotationProcessor2 maps each destination pixel back into the
 * source area through an inverse rotation, processing rows in parallel and writing each hit
 * through a delegate chosen once per call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using SelneNo;

internal static class EmbeddedAssemblyLoader
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsTrustedCaller()
	{
		// The unlabelled resource enumeration (a null filter) proceeds only when this returns
		// true.
		if (!IsCallerInOwnAssembly())
		{
			return false;
		}
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsCallerInOwnAssembly()
	{
		// Frame 3 skips this method, IsTrustedCaller and the enumerator's MoveNext, so it should
		// land on whoever iterated the resources. A missing frame, a RuntimeMethodHandle frame or
		// a type from another assembly all count as untrusted.
		StackTrace strackTrace = new StackTrace();
		StackFrame frame = strackTrace.GetFrame(3);
		MethodBase methodBase = ((frame != null) ? frame.GetMethod() : null);
		Type type = ((methodBase != null) ? methodBase.DeclaringType : null);
		if (type == typeof(RuntimeMethodHandle))
		{
			return false;
		}
		if (type == null)
		{
			return false;
		}
		if (type.Assembly != typeof(EmbeddedAssemblyLoader).Assembly)
		{
			return false;
		}
		return true;
	}

	internal static Assembly LoadAssembly(string name)
	{
		// Gives code inside the assembly a direct entry to the same lookup, load and cache path
		// the resolve event uses.
		Assembly result = ResolveAssembly(name);
		return result;
	}

	private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
	{
		Assembly result = ResolveAssembly(args.Name);
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static Assembly ResolveAssembly(string name)
	{
		EmbeddedResources.ResourceEntry match = null;
		// The requested display name is upper-cased before parsing, so the Name and Culture
		// comparisons below use the upper-cased text.
		AssemblyIdentity requested = new AssemblyIdentity(name.ToUpperInvariant());
		bool versionMismatch = false;
		int policy = 0;
		// The table scan is skipped only when a token field was given but parsed to null.
		if (!requested.HasPublicKeyToken || requested.PublicKeyToken != null)
		{
			foreach (EmbeddedResources.ResourceEntry entry in EmbeddedResources.EnumerateResources(null))
			{
				if (!entry.GetResourceName().StartsWith(StringDecoder.DecodeString(313183055), StringComparison.Ordinal))
				{
					continue;
				}
				// Drops the first five characters of the decoded resource name and parses the rest
				// as the identity of the embedded assembly.
				AssemblyIdentity available = new AssemblyIdentity(entry.GetResourceName().Substring(5));
				if (available.Name != requested.Name || available.Culture != requested.Culture)
				{
					continue;
				}
				if (requested.HasPublicKeyToken && available.PublicKeyToken != requested.PublicKeyToken)
				{
					continue;
				}
				// A version difference rejects the entry unless the policy is 2 and the embedded
				// version is higher. With policy 2, a request for 1.0 accepts an embedded 2.0 but
				// a request for 3.0 rejects it.
				if (requested.HasVersion && available.AssemblyVersion != requested.AssemblyVersion)
				{
					versionMismatch = true;
					if (policy == 0)
					{
						policy = GetVersionPolicy();
					}
					if (policy != 2 || requested.AssemblyVersion > available.AssemblyVersion)
					{
						continue;
					}
				}
				match = entry;
				break;
			}
		}
		// The fallback runs only when no candidate differed by version alone. It Base64-encodes
		// the versionless full name and asks for an entry whose encoded name is exactly that
		// string, which also skips the caller check because the filter is non-null.
		if (match == null && !versionMismatch)
		{
			string systemString = requested.ToFullName(includeVersion: false);
			string text = Convert.ToBase64String(Encoding.UTF8.GetBytes(systemString));
			foreach (EmbeddedResources.ResourceEntry item in EmbeddedResources.EnumerateResources(text))
			{
				match = item;
				break;
			}
		}
		if (match == null)
		{
			return null;
		}
		Dictionary<string, Assembly> loadedAssemblies = AssemblyCache.LoadedAssemblies;
		Assembly result;
		// The lock makes read, load and cache insertion one step per resource, so concurrent
		// resolves of the same name load it once.
		lock (loadedAssemblies)
		{
			if (!loadedAssemblies.TryGetValue(match.ResourceName, out result))
			{
				byte[] rawAssembly = EmbeddedResources.ReadResourceBytes(match);
				if (rawAssembly == null)
				{
					return null;
				}
				// Resources flagged for file loading, and images that Assembly.Load rejects with
				// FileLoadException or BadImageFormatException, go through a temp file instead.
				bool loadFromFile = match.LoadFromFileOnly;
				if (!loadFromFile)
				{
					try
					{
						result = Assembly.Load(rawAssembly);
					}
					catch (FileLoadException)
					{
						loadFromFile = true;
					}
					catch (BadImageFormatException)
					{
						loadFromFile = true;
					}
				}
				if (loadFromFile)
				{
					try
					{
						// Passes the bytes already read, so the resource is not decrypted twice,
						// and asks for the file to be deleted at reboot.
						string file = EmbeddedResources.ExtractToTempFile(match, true, rawAssembly);
						result = Assembly.LoadFrom(file);
					}
					catch
					{
					}
				}
				// A failed file load leaves result null and caches that null, so later requests
				// for the same resource return null without retrying.
				loadedAssemblies.Add(match.ResourceName, result);
			}
		}
		return result;
	}

	private static int GetVersionPolicy()
	{
		// Always 2, which lets a newer embedded version satisfy an older request.
		return 2;
	}

	internal static void RegisterResolver()
	{
		AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
	}

	private static int ReadMagic(byte[] buf, int pos)
	{
		// Assembles the four header bytes in the order 0, 2, 3, 1 from least to most significant.
		return buf[pos] | (buf[pos + 1] << 24) | (buf[pos + 2] << 8) | (buf[pos + 3] << 16);
	}

	private static int ReadLength(byte[] buf, int pos)
	{
		// Uses the order 1, 3, 2, 0 from least to most significant, which differs from ReadMagic.
		return (buf[pos] << 24) | buf[pos + 1] | (buf[pos + 2] << 16) | (buf[pos + 3] << 8);
	}

	private static byte[] Decompress(byte[] buf)
	{
		int num = ReadMagic(buf, 0);
		// Only buffers that start with this fixed header value are accepted.
		if (num != -1686991929)
		{
			throw new Exception();
		}
		int num2 = ReadLength(buf, 4);
		Stream stream = new MemoryStream(buf, writable: false);
		// The eight header bytes (magic, then length) precede the raw deflate data.
		stream.Position = 8L;
		stream = new DeflateStream(stream, CompressionMode.Decompress);
		BinaryReader binaryReader = new BinaryReader(stream);
		buf = binaryReader.ReadBytes(num2);
		binaryReader.Close();
		int num3 = buf.Length;
		// A short read means the stream ended before the declared length was reached, and that is
		// treated as an error.
		if (num3 != num2)
		{
			throw new Exception();
		}
		return buf;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static byte[] Decrypt(byte[] buf)
	{
		string s = StringDecoder.DecodeString(313183043);
		// The key comes from a decoded Base64 string and drives the RC4 keystream below.
		byte[] array = Convert.FromBase64String(s);
		Rc4Cipher cipher = new Rc4Cipher(array);
		int num = buf.Length;
		byte b = 0;
		byte b2 = 121;
		byte[] array2 = new byte[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
		// b counts 0 to 31, and a new keystream byte is drawn whenever it wraps to 0. Bytes 0 to
		// 31 share one keystream byte, bytes 32 to 63 the next, and so on. The XOR is applied in
		// place, so the input array is the one returned.
		for (int i = 0; i != num; i++)
		{
			if (b == 0)
			{
				b2 = cipher.NextKeyByte();
			}
			b++;
			if (b == 32)
			{
				b = 0;
			}
			buf[i] ^= (byte)(b2 ^ array2[(i >> 2) & 3] ^ array2[b & 3]);
		}
		return buf;
	}

	[DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
	private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);

	/// <summary>
	/// Standard RC4: the constructor runs key scheduling over a 256-byte permutation, and
	/// NextKeyByte produces one output byte per call.
	/// </summary>
	private sealed class Rc4Cipher
	{
		private int indexI;

		private int indexJ;

		private byte[] permutation = new byte[256];

		public Rc4Cipher(byte[] key)
		{
			int num = key.Length;
			indexI = 0;
			while (indexI < 256)
			{
				permutation[indexI] = (byte)indexI;
				indexI++;
			}
			// Both indices are reset after the identity fill, so key scheduling and later output
			// start from 0.
			indexI = (indexJ = 0);
			while (indexI < 256)
			{
				// Each step adds the cycling key byte and the current permutation byte modulo 256,
				// then swaps.
				indexJ = indexJ + key[indexI % num] + permutation[indexI] & 0xFF;
				Swap(indexI, indexJ);
				indexI++;
			}
		}

		private void Swap(int pos1, int pos2)
		{
			byte b = permutation[pos1];
			permutation[pos1] = permutation[pos2];
			permutation[pos2] = b;
		}

		public byte NextKeyByte()
		{
			// The indices carry over between calls, so the keystream continues rather than
			// restarting.
			indexI = indexI + 1 & 0xFF;
			indexJ = indexJ + permutation[indexI] & 0xFF;
			Swap(indexI, indexJ);
			return permutation[(byte)(permutation[indexI] + permutation[indexJ])];
		}
	}

	private static class EmbeddedResources
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IEnumerable<ResourceEntry> EnumerateResources(string filter)
		{
			// State -2 marks a fresh enumerable. The filter is copied into the enumerator when
			// GetEnumerator runs.
			return new ResourceEntryEnumerator(-2)
			{
				FilterArgument = filter
			};
		}

		internal static byte[] ReadResourceBytes(ResourceEntry assemblyDescriptor)
		{
			Stream manifestResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(assemblyDescriptor.ResourceName);
			if (manifestResourceStream == null)
			{
				return null;
			}
			int num = (int)manifestResourceStream.Length;
			byte[] array = new byte[num];
			// The whole resource is read in a single Read call sized from the stream length.
			manifestResourceStream.Read(array, 0, num);
			manifestResourceStream.Dispose();
			// Decryption runs before decompression because the compressed data is what was
			// encrypted.
			if (assemblyDescriptor.IsEncrypted)
			{
				array = Decrypt(array);
			}
			if (assemblyDescriptor.IsCompressed)
			{
				array = Decompress(array);
			}
			return array;
		}

		internal static string ExtractToTempFile(ResourceEntry assemblyDescriptor, bool scheduleDelete, byte[] rawAssembly)
		{
			// Entries flagged with 'f' get their own folder named after the resource. The others
			// share a folder named after the table's group name.
			string text = (assemblyDescriptor.UseResourceNameAsFolder ? assemblyDescriptor.ResourceName : assemblyDescriptor.GroupName);
			string text2 = Path.Combine(Path.GetTempPath(), text);
			try
			{
				Directory.CreateDirectory(text2);
			}
			catch
			{
				// If the temp folder cannot be created, a decoded subfolder under local
				// application data is used instead.
				string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				text2 = Path.Combine(folderPath, StringDecoder.DecodeString(313183142));
				text2 = Path.Combine(text2, text);
				Directory.CreateDirectory(text2);
			}
			string text3 = Path.Combine(text2, assemblyDescriptor.GetFileName());
			// A lock file beside the target serializes extraction across threads and processes, so
			// only the first writer creates the file.
			FileLock fileLock = new FileLock(text3 + StringDecoder.DecodeString(313183163));
			fileLock.AcquireWithRetry();
			try
			{
				if (!File.Exists(text3))
				{
					if (rawAssembly == null)
					{
						rawAssembly = ReadResourceBytes(assemblyDescriptor);
					}
					File.WriteAllBytes(text3, rawAssembly);
					if (scheduleDelete)
					{
						try
						{
							// Flag 4 is MOVEFILE_DELAY_UNTIL_REBOOT, and a null new name asks
							// Windows to delete the file and then the folder at the next restart.
							MoveFileEx(text3, null, 4);
							MoveFileEx(text2, null, 4);
						}
						catch
						{
						}
					}
				}
			}
			finally
			{
				fileLock.Release();
			}
			// Returns the path even when the file already existed, so an earlier extraction is
			// reused as it stands.
			return text3;
		}

		internal static void DeleteExtractedFile(string path, bool scheduleDelete)
		{
			bool flag = false;
			try
			{
				File.Delete(path);
				flag = true;
			}
			catch
			{
			}
			string directoryName = Path.GetDirectoryName(path);
			bool flag3 = false;
			try
			{
				Directory.Delete(directoryName);
				flag3 = true;
			}
			catch
			{
			}
			// Anything that could not be deleted now is queued for deletion at reboot, but only
			// when scheduleDelete is set.
			if (!scheduleDelete)
			{
				return;
			}
			if (!flag)
			{
				try
				{
					MoveFileEx(path, null, 4);
				}
				catch
				{
				}
			}
			if (!flag3)
			{
				try
				{
					MoveFileEx(directoryName, null, 4);
				}
				catch
				{
				}
			}
		}

		internal sealed class ResourceEntry
		{
			public string EncodedName;

			private string decodedName;

			public string GroupName;

			public string ResourceName;

			public bool IsEncrypted;

			public bool IsCompressed;

			public bool LoadFromFileOnly;

			public bool unusedFlagA;

			public bool unusedFlagB;

			public bool UseResourceNameAsFolder;

			public string EncodedFileName;

			private string decodedFileName;

			/// <summary>
			/// Decodes the Base64 UTF-8 name once and caches it for later calls.
			/// </summary>
			public string GetResourceName()
			{
				if (decodedName == null)
				{
					byte[] bytes = Convert.FromBase64String(EncodedName);
					decodedName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				}
				return decodedName;
			}

			public string GetFileName()
			{
				if (decodedFileName == null)
				{
					byte[] bytes = Convert.FromBase64String(EncodedFileName);
					decodedFileName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				}
				return decodedFileName;
			}
		}

		/// <summary>
		/// A hand-written iterator. State -2 means not yet enumerated, 0 means about to start, 1
		/// means an entry was just yielded, and -1 means running or finished.
		/// </summary>
		internal sealed class ResourceEntryEnumerator : IEnumerable<ResourceEntry>, IEnumerable, IEnumerator<ResourceEntry>, IDisposable, IEnumerator
		{
			private int state;

			private ResourceEntry current;

			private int initialThreadId;

			private string filter;

			public string FilterArgument;

			private string[] parts;

			private string groupName;

			private int index;

			ResourceEntry IEnumerator<ResourceEntry>.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			object IEnumerator.Current
			{
				[DebuggerHidden]
				get
				{
					return current;
				}
			}

			[DebuggerHidden]
			public ResourceEntryEnumerator(int initialState)
			{
				state = initialState;
				initialThreadId = Thread.CurrentThread.ManagedThreadId;
			}

			[DebuggerHidden]
			void IDisposable.Dispose()
			{
				parts = null;
				groupName = null;
				state = -2;
			}

			bool IEnumerator.MoveNext()
			{
				int num = state;
				if (num != 0)
				{
					if (num != 1)
					{
						return false;
					}
					state = -1;
					index += 4;
				}
				else
				{
					state = -1;
					// The decoded table is comma-separated. Field 0 is the group name, followed by
					// four-field records at 1, 5, 9 and so on: encoded name, optional flags with
					// '|' and then the resource name, encoded file name, and a fourth field that
					// is not read.
					parts = StringDecoder.DecodeString(313182657).Split(',');
					if (filter == null && !IsTrustedCaller())
					{
						return false;
					}
					groupName = parts[0];
					index = 1;
				}
				while (index < parts.Length)
				{
					string text = parts[index];
					if (filter == null || text.Equals(filter, StringComparison.Ordinal))
					{
						ResourceEntry entry = new ResourceEntry();
						entry.GroupName = groupName;
						entry.EncodedName = text;
						string text2 = parts[index + 1];
						int num2 = text2.IndexOf('|');
						// Flag letters: 'a' marks encryption, 'b' compression, 'c' file-only
						// loading and 'f' a per-resource folder. Without '|' every flag stays
						// false.
						if (num2 >= 0)
						{
							string text3 = text2.Substring(0, num2);
							text2 = text2.Substring(num2 + 1);
							entry.IsEncrypted = text3.IndexOf('a') != -1;
							entry.IsCompressed = text3.IndexOf('b') != -1;
							entry.LoadFromFileOnly = text3.IndexOf('c') != -1;
							entry.UseResourceNameAsFolder = text3.IndexOf('f') != -1;
						}
						entry.ResourceName = text2;
						entry.EncodedFileName = parts[index + 2];
						current = entry;
						state = 1;
						return true;
					}
					index += 4;
				}
				return false;
			}

			[DebuggerHidden]
			void IEnumerator.Reset()
			{
				throw new NotSupportedException();
			}

			[DebuggerHidden]
			IEnumerator<ResourceEntry> IEnumerable<ResourceEntry>.GetEnumerator()
			{
				ResourceEntryEnumerator enumerator;
				// The enumerable reuses itself only on its creating thread and before any
				// enumeration. Otherwise a new enumerator starts at state 0.
				if (state == -2 && initialThreadId == Thread.CurrentThread.ManagedThreadId)
				{
					state = 0;
					enumerator = this;
				}
				else
				{
					enumerator = new ResourceEntryEnumerator(0);
				}
				enumerator.filter = FilterArgument;
				return enumerator;
			}

			[DebuggerHidden]
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<ResourceEntry>)this).GetEnumerator();
			}
		}

		internal struct FileLock
		{
			private readonly string path;

			private FileStream stream;

			public FileLock(string s)
			{
				this = default(FileLock);
				path = s;
			}

			public bool TryAcquire()
			{
				try
				{
					if (stream != null)
					{
						return false;
					}
					// FileShare.None makes the lock exclusive, and DeleteOnClose removes the lock
					// file when Release disposes the stream.
					stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, 128, FileOptions.DeleteOnClose);
					return true;
				}
				catch
				{
					return false;
				}
			}

			public void AcquireWithRetry()
			{
				Stopwatch stopwatch = null;
				int num = 25;
				int num2 = 250;
				// The first failure only starts the stopwatch and sleeps 25 ms. Later failures
				// double the wait to 50, 100, 200 and then 250 ms, and throw after 300 seconds.
				while (!TryAcquire())
				{
					if (stopwatch == null)
					{
						stopwatch = Stopwatch.StartNew();
					}
					else
					{
						if (stopwatch.Elapsed.TotalSeconds > 300.0)
						{
							throw new TimeoutException(string.Format(StringDecoder.DecodeString(313181742), path));
						}
						if (num < num2)
						{
							num = Math.Min(num * 2, num2);
						}
					}
					Thread.Sleep(num);
				}
			}

			public void Release()
			{
				if (stream != null)
				{
					stream.Dispose();
					stream = null;
				}
			}
		}
	}

	private struct AssemblyIdentity
	{
		public Version AssemblyVersion;

		public bool HasVersion;

		public string Name;

		public string Culture;

		public bool HasCulture;

		public string PublicKeyToken;

		public bool HasPublicKeyToken;

		/// <summary>
		/// Each trimmed comma part is checked against three decoded prefixes, which set the
		/// version, the culture or the token from the remaining text. A culture or token equal to a
		/// second decoded value is stored as null. Any other part becomes Name, so the last
		/// unprefixed part wins.
		/// </summary>
		public AssemblyIdentity(string s)
		{
			this = default(AssemblyIdentity);
			AssemblyVersion = new Version();
			Name = string.Empty;
			string[] array = s.Split(',');
			foreach (string text in array)
			{
				string text2 = text.Trim();
				if (text2.StartsWith(StringDecoder.DecodeString(313181829), StringComparison.OrdinalIgnoreCase))
				{
					AssemblyVersion = new Version(text2.Substring(StringDecoder.DecodeString(313181829).Length));
					HasVersion = true;
					continue;
				}
				if (text2.StartsWith(StringDecoder.DecodeString(313181844), StringComparison.OrdinalIgnoreCase))
				{
					Culture = text2.Substring(StringDecoder.DecodeString(313181844).Length);
					if (Culture.Equals(StringDecoder.DecodeString(313181863), StringComparison.OrdinalIgnoreCase))
					{
						Culture = null;
					}
					HasCulture = true;
					continue;
				}
				if (text2.StartsWith(StringDecoder.DecodeString(313181881), StringComparison.OrdinalIgnoreCase))
				{
					PublicKeyToken = text2.Substring(StringDecoder.DecodeString(313181881).Length);
					if (PublicKeyToken.Equals(StringDecoder.DecodeString(312692139), StringComparison.OrdinalIgnoreCase))
					{
						PublicKeyToken = null;
					}
					HasPublicKeyToken = true;
					continue;
				}
				Name = text2;
			}
		}

		public string ToFullName(bool includeVersion)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(Name);
			if (includeVersion)
			{
				stringBuilder.Append(StringDecoder.DecodeString(313181763)).Append(AssemblyVersion);
			}
			// A null culture or token is written as a decoded default, so the output always has
			// both fields.
			stringBuilder.Append(StringDecoder.DecodeString(313181776)).Append(Culture ?? StringDecoder.DecodeString(313181793)).Append(StringDecoder.DecodeString(313181811)).Append(PublicKeyToken ?? StringDecoder.DecodeString(313181723));
			return stringBuilder.ToString();
		}
	}

	private static class AssemblyCache
	{
		/// <summary>
		/// Keyed ordinally by manifest resource name, and guarded by locking the dictionary itself.
		/// </summary>
		internal static readonly Dictionary<string, Assembly> LoadedAssemblies;

		static AssemblyCache()
		{
			LoadedAssemblies = new Dictionary<string, Assembly>(StringComparer.Ordinal);
		}
	}
}
internal sealed partial class RotationProcessor2 : PixelLoaderBase
{
	private sealed class RotateInverseMap : RotationMapBase
	{
		private readonly double sin;

		private readonly double cos;

		public RotateInverseMap(Size originalSize, Size rotatedSize, double num)
			: base(originalSize, rotatedSize)
		{
			// Rotating by the negative angle turns destination coordinates back into source
			// coordinates.
			sin = Math.Sin(0.0 - num);
			cos = Math.Cos(0.0 - num);
		}

		public override void MapPoint(int x, int y, out int atx, out int aty)
		{
			// The 0.5 offsets measure from pixel centers. In a 10-pixel-wide output, x = 4 gives 4
			// - 5 + 0.5 = -0.5.
			double num = (double)x - dstCenterX + 0.5;
			double num2 = (double)y - dstCenterY + 0.5;
			atx = (int)Math.Round(cos * num - sin * num2 + srcCenterX - 0.5);
			aty = (int)Math.Round(sin * num + cos * num2 + srcCenterY - 0.5);
		}
	}

	private sealed class RotateForwardMap : RotationMapBase
	{
		private readonly double sin;

		private readonly double cos;

		public RotateForwardMap(Size originalSize, Size rotatedSize, double angle)
			: base(originalSize, rotatedSize)
		{
			sin = Math.Sin(angle);
			cos = Math.Cos(angle);
		}

		public override void MapPoint(int atx, int aty, out int bix, out int biy)
		{
			// Maps source points into destination space without the half-pixel offsets.
			// GetBoundingBox uses it only to bound the area to scan.
			double num = (double)atx - srcCenterX;
			double num2 = (double)aty - srcCenterY;
			bix = (int)Math.Round(cos * num - sin * num2 + dstCenterX);
			biy = (int)Math.Round(sin * num + cos * num2 + dstCenterY);
		}
	}

	private sealed class ProcessingContext
	{
		public int startX;

		public RotationProcessor2 processor;

		public Rectangle sourceRect;

		public PixelAction pixelAction;

		public long[] pixels;

		public int[] rowOffsets;

		public int sourceTop;

		public int sourceLeft;

		public int endX;

		/// <summary>
		/// Runs for one destination row. Each column is inverse-mapped, and only points that fall
		/// inside the source rectangle are written.
		/// </summary>
		internal void ProcessRow(int y)
		{
			for (int i = startX; i < endX; i++)
			{
				processor.inverseMap.MapPoint(i, y, out var atx, out var aty);
				if (sourceRect.Contains(atx, aty))
				{
					// The flat index is the row offset plus the column within the area. For an
					// area at (10, 20) with width 100, source point (15, 22) reads index 2 × 100 +
					// 5 = 205.
					pixelAction(i, y, pixels[rowOffsets[aty - sourceTop] + atx - sourceLeft]);
				}
			}
		}
	}

	private delegate void PixelAction(int x, int y, long val);

	private abstract class RotationMapBase
	{
		protected readonly double srcCenterX;

		protected readonly double srcCenterY;

		protected readonly double dstCenterX;

		protected readonly double dstCenterY;

		public abstract void MapPoint(int x, int y, out int atx, out int aty);

		protected RotationMapBase(Size originalSize, Size rotatedSize)
		{
			srcCenterX = (double)originalSize.Width / 2.0;
			srcCenterY = (double)originalSize.Height / 2.0;
			dstCenterX = (double)rotatedSize.Width / 2.0;
			dstCenterY = (double)rotatedSize.Height / 2.0;
		}

		/// <summary>
		/// Maps the four corners and takes the minimum and maximum of each axis, because after
		/// rotation any corner can be the extreme one.
		/// </summary>
		public Rectangle GetBoundingBox(Rectangle area)
		{
			int[] array = new int[4];
			int[] array2 = new int[4];
			int x = default(int);
			int y = default(int);
			MapPoint(area.Left, area.Top, out x, out y);
			array[0] = x;
			array2[0] = y;
			MapPoint(area.Right, area.Top, out x, out y);
			array[1] = x;
			array2[1] = y;
			MapPoint(area.Right, area.Bottom, out x, out y);
			array[2] = x;
			array2[2] = y;
			MapPoint(area.Left, area.Bottom, out x, out y);
			array[3] = x;
			array2[3] = y;
			int num = int.MaxValue;
			int num2 = int.MaxValue;
			int num3 = int.MinValue;
			int num4 = int.MinValue;
			for (int i = 0; i < 4; i++)
			{
				if (num > array[i])
				{
					num = array[i];
				}
				if (num2 > array2[i])
				{
					num2 = array2[i];
				}
				if (num3 < array[i])
				{
					num3 = array[i];
				}
				if (num4 < array2[i])
				{
					num4 = array2[i];
				}
			}
			return new Rectangle(num, num2, num3 - num, num4 - num2);
		}
	}

	private readonly RotationMapBase forwardMap;

	private readonly RotationMapBase inverseMap;

	private RotationProcessor2(Size originalSize, Size rotatedSize, double angle, long backgroundColor)
		: base(rotatedSize, backgroundColor)
	{
		// The angle arrives in degrees and is converted to radians for both maps.
		double angle2 = (double)angle * Math.PI / 180.0;
		forwardMap = new RotateForwardMap(originalSize, rotatedSize, angle2);
		inverseMap = new RotateInverseMap(originalSize, rotatedSize, angle2);
	}

	public static RotationProcessor2 Create(int width, int height, float angle, bool needPaintExpandedSpace, long backgroundColor)
	{
		Size originalSize = new Size(width, height);
		// With expansion, the output grows to hold the whole rotated image. Otherwise it keeps the
		// original size and rotated corners fall outside it.
		if (needPaintExpandedSpace)
		{
			Size rotatedSize = GetRotatedSize(width, height, NormalizeAngle(angle));
			return new RotationProcessor2(originalSize, rotatedSize, angle, backgroundColor);
		}
		return new RotationProcessor2(originalSize, originalSize, angle, backgroundColor);
	}

	public static float NormalizeAngle(float angle)
	{
		// Adds or subtracts whole turns: -30 becomes 330, and 725 becomes 5.
		if (angle < 0f)
		{
			do
			{
				angle += 360f;
			}
			while (angle < 0f);
		}
		else
		{
			while (angle >= 360f)
			{
				angle -= 360f;
			}
		}
		return angle;
	}

	public override void Process(Rectangle area, int[] values, Point source, Point destination)
	{
		// Only the 64-bit path Process64 is implemented.
		throw new NotSupportedException();
	}

	public override void Process64(Rectangle area, long[] values, Point source, Point destination)
	{
		ProcessingContext context = new ProcessingContext();
		context.processor = this;
		context.sourceRect = area;
		context.pixels = values;
		// Row offsets assume values holds the area row by row, with no padding.
		context.rowOffsets = BuildRowOffsets(context.sourceRect.Width, context.sourceRect.Height);
		if (GetPixelCache() != null)
		{
			context.pixelAction = SetPixelInCache;
		}
		else
		{
			context.pixelAction = SetPixelInStream;
		}
		// Only destination pixels that are both inside the output and inside the forward image of
		// the area are visited.
		Rectangle rectangle = Rectangle.Intersect(new Rectangle(Point.Empty, GetSize()), forwardMap.GetBoundingBox(context.sourceRect));
		context.sourceTop = context.sourceRect.Top;
		context.sourceLeft = context.sourceRect.Left;
		context.startX = rectangle.Left;
		context.endX = rectangle.Right;
		// Rows run in parallel over a shared context that ProcessRow only reads.
		Parallel.For(rectangle.Top, rectangle.Bottom, context.ProcessRow);
	}

	private static float ReduceToFirstQuadrant(float phi)
	{
		// Folds the angle into 0 to 90 degrees, where sine and cosine give the bounding size: 300
		// becomes 60, 135 becomes 45, and 200 becomes 20.
		float num = ((!(phi <= 180f)) ? (360f - phi) : phi);
		if (num > 90f)
		{
			num = 180f - num;
		}
		return num;
	}

	private static Size GetRotatedSize(int w, int h, float angle)
	{
		angle = (float)((double)ReduceToFirstQuadrant(angle) * Math.PI / 180.0);
		// For a 100 × 50 image at 30 degrees, the width is 86.6 + 25 = 111.6, rounded to 112, and
		// the height is 50 + 43.3 = 93.3, rounded to 93.
		int num = (int)Math.Round(Math.Abs((double)w * Math.Sin(angle) + (double)h * Math.Cos(angle)));
		int width = (int)Math.Round(Math.Abs((double)w * Math.Cos(angle) + (double)h * Math.Sin(angle)));
		return new Size(width, num);
	}

	private static int[] BuildRowOffsets(int width, int height)
	{
		int[] array = new int[height];
		int num = 0;
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = num;
			num += width;
		}
		return array;
	}

	private void SetPixelInStream(int x, int y, long val)
	{
		Size size = GetSize();
		int num = y * size.Width + x;
		// Seek and Write must stay paired under the lock, because parallel rows share one stream
		// position.
		lock (GetCacheStream())
		{
			// Each pixel takes 8 bytes, so in a 200-wide output, point (3, 2) lands at (2 × 200 +
			// 3) × 8 = 3224.
			GetCacheStream().Seek((long)num << 3, SelneNo.SeekOrigin.Begin);
			GetCacheStream().Write(BitConverter.GetBytes(val), 0, 8);
		}
	}
}

/*
 * Loads assemblies stored as manifest resources of the executing assembly, and holds the public
 * OMR generation entry points. Once RegisterAssemblyResolver hooks AppDomain.AssemblyResolve,
 * ResolveAssembly parses the requested identity and searches a comma-separated manifest string
 * from StringResolver for a matching resource. It then reads that resource, decrypts it with an
 * RC4 key stream and inflates it as its flags say, and loads it either from memory or from a file
 * extracted under the temp folder. Loaded assemblies are cached by resource name in one dictionary
 * shared under a lock. OmrEngine turns JSON or text markup, given as a path, stream, string or
 * line array, into a TemplateConfig and draws it through ImageDrawer into a GenerationResult,
 * while PluginContent is the abstract set of readers, builders and recognizers that plugins can
 * contribute.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Buffers;

/// <summary>
/// Static helper whose members share one resolution cache; the resolver takes effect only after
/// RegisterAssemblyResolver has run.
/// </summary>
internal static class AssemblyLoader {
    /// <summary>
    /// Called with a null target and flag 4, the Win32 MOVEFILE_DELAY_UNTIL_REBOOT value, which
    /// asks Windows to delete the path at the next restart instead of moving it.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
    private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);
    /// <summary>
    /// Kept as a separate non-inlined frame because IsCalledFromOwnAssembly inspects a stack frame
    /// at a fixed depth; inlining either method would shift which frame gets inspected.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] private static bool IsTrustedCaller()
    {
        if (!IsCalledFromOwnAssembly())
            return false;
        return true;
    }
    [MethodImpl(MethodImplOptions.NoInlining)] private static bool IsCalledFromOwnAssembly()
    {
        var stackTrace = new StackTrace();
        // Frame 0 is this method, frame 1 is IsTrustedCaller and frame 2 is its caller, so frame 3
        // is the code one level above that caller; a stack shallower than that yields a null frame
        // and a false result.
        var frame = stackTrace.GetFrame(3);
        System.Reflection.MethodBase method = (frame == (null) ? null : frame.GetMethod());
        var declaringType = (method == (null) ? null : method.DeclaringType);
        // A frame declared by RuntimeMethodHandle belongs to the runtime's reflection invocation
        // path, so a call arriving that way is refused instead of being judged by its assembly.
        if (declaringType == (typeof(global::System.RuntimeMethodHandle)))
            return false;
        if (declaringType == (null))
            return false;
        // Only a method declared in the same assembly as AssemblyLoader passes; a method from any
        // other assembly gets false.
        if (declaringType.Assembly != (typeof(global::AssemblyLoader).Assembly))
            return false;
        return true;
    }
    /// <summary>
    /// Each call adds another handler, so calling it twice makes every failed load run the lookup
    /// twice.
    /// </summary>
    internal static void RegisterAssemblyResolver() => AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);
    /// <summary>
    /// Lets code request an embedded assembly directly by display name, going through the same
    /// matching and the same cache as the event handler.
    /// </summary>
    internal static Assembly LoadAssembly(string assemblyName) => ResolveAssembly(assemblyName);
    private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args) => ResolveAssembly(args.Name);
    /// <summary>
    /// Returns null when no manifest entry fits, which lets the runtime's normal load failure
    /// proceed; otherwise returns the cached or newly loaded assembly for the matched resource.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] private static Assembly ResolveAssembly(string assemblyName)
    {
        // The request is upper-cased before parsing while candidate names from the manifest are
        // not, so under ordinal comparison a candidate matches only when its stored text is
        // already upper case.
        var requested = new AssemblyLoader.AssemblyIdentity(assemblyName.ToUpperInvariant());
        AssemblyLoader.ResourceLoader.ManifestResourceInfo match = null;
        var versionMismatch = false;
        // A request whose token part held the null marker has hasPublicKeyToken set with a null
        // token; it skips this detailed scan and goes straight to the encoded-name lookup below.
        if (!requested.hasPublicKeyToken || requested.publicKeyToken != null)
        {
            // Passing a null filter makes EnumerateManifestEntries apply its caller check, so this
            // scan yields nothing unless the call chain passes IsTrustedCaller.
            foreach (var entry in AssemblyLoader.ResourceLoader.EnumerateManifestEntries(null))
            {
                if (!entry.GetFullName().StartsWith(StringResolver.Lookup(-1098475641), StringComparison.Ordinal))
                    continue;
                // Drops the first five characters of the full name and parses the remainder as an
                // identity to compare field by field.
                var candidate = new AssemblyLoader.AssemblyIdentity(entry.GetFullName().Substring(5));
                if (candidate.name != requested.name)
                    continue;
                if (candidate.culture != requested.culture)
                    continue;
                // A token is compared only when the request names one; a request without a token
                // accepts any candidate token.
                if (requested.hasPublicKeyToken && candidate.publicKeyToken != requested.publicKeyToken)
                    continue;
                // A name match with the wrong version is remembered and skipped; if no later entry
                // matches exactly, the flag blocks the fallback search and the request returns
                // null.
                if (requested.hasVersion && candidate.Version != requested.Version)
                {
                    versionMismatch = true;
                    continue;
                }
                match = entry;
                break;
            }
        }

        // The fallback builds the identity text without a version, Base64-encodes its UTF-8 bytes,
        // and takes the first manifest entry whose encoded name equals it exactly.
        if (match == null && !versionMismatch)
        {
            var identityName = requested.ToAssemblyNameString((false));
            var encodedName = Convert.ToBase64String(Encoding.UTF8.GetBytes(identityName));
            // A non-null filter bypasses the caller check, so this lookup works from any call
            // chain.
            foreach (var entry in AssemblyLoader.ResourceLoader.EnumerateManifestEntries(encodedName))
            {
                match = entry;
                break;
            }
        }

        if (match == null)
            return null;
        var cache = AssemblyLoader.AssemblyCache.LoadedAssemblies;
        System.Reflection.Assembly assembly;
        // The lock stops two threads that resolve at the same time from loading the same resource
        // twice; the whole read, decode, load and initialize sequence runs inside it.
        lock (cache)
        {
            if (!cache.TryGetValue(match.resourceName, out assembly))
            {
                var rawAssembly = AssemblyLoader.ResourceLoader.ReadResourceBytes(match);
                // A resource listed in the manifest but absent from the assembly returns null
                // without caching, so a later request tries again.
                if (rawAssembly == null)
                    return null;
                var loadFromFile = match.forceLoadFromFile;
                // Loading from bytes is tried first; a FileLoadException or a
                // BadImageFormatException switches to extracting the bytes to disk and loading
                // from that path.
                if (!loadFromFile)
                {
                    try
                    {
                        assembly = System.Reflection.Assembly.Load(rawAssembly);
                    }
                    catch (System.IO.FileLoadException)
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
                        // The decoded bytes are passed in so extraction does not read and decode
                        // the resource a second time, and true schedules the file and its folder
                        // for deletion at restart.
                        var extractedPath = AssemblyLoader.ResourceLoader.ExtractToTempFile(match, true, rawAssembly);
                        assembly = System.Reflection.Assembly.LoadFrom(extractedPath);
                    }
                    catch { }
                }

                // The d flag asks for the assembly's initializer to run, here only on first load;
                // its exceptions are swallowed so the assembly is still cached and returned.
                if (match.runInitializer)
                {
                    try
                    {
                        RunModuleInitializer(assembly);
                    }
                    catch { }
                }

                // Keyed by resource name, so any later identity that maps to the same resource
                // gets this instance without reloading.
                cache.Add(match.resourceName, assembly);
            }
        }

        return assembly;
    }
    /// <summary>
    /// Does nothing unless the type looked up by name exists in the current runtime; it then finds
    /// a type whose name derives from the assembly's simple name and invokes a static non-public
    /// method on it with no arguments.
    /// </summary>
    private static void RunModuleInitializer(Assembly assembly)
    {
        if (assembly == null)
            return;
        if (System.Type.GetType(StringResolver.Lookup(-1098452226)) == null)
            return;
        var simpleName = assembly.FullName;
        var commaIndex = simpleName.IndexOf(',');
        if (commaIndex != -1)
            simpleName = simpleName.Substring(0, commaIndex).Trim();
        var typeName = GetInitializerTypeName(simpleName);
        var initializerType = assembly.GetType(typeName);
        if (initializerType != null)
        {
            var initializer = initializerType.GetMethod(StringResolver.Lookup(-1098475637), BindingFlags.Static | BindingFlags.NonPublic);
            if (initializer != null)
                initializer.Invoke(initializerType, null);
        }
    }
    /// <summary>
    /// Hashes the UTF-16 little-endian bytes of the text: each byte is added, then the sum is mixed
    /// by adding itself shifted left 10 and XOR-ing itself shifted right 6, and three closing add
    /// and shift steps spread the bits; uint arithmetic wraps silently, and an empty string stays 0
    /// through every step.
    /// </summary>
    private static int ComputeNameHash(string text)
    {
        var hash = (uint)(0);
        foreach (var value in Encoding.Unicode.GetBytes(text))
        {
            hash = (hash + value);
            hash = (hash + (hash << 10));
            hash ^= (hash >> 6);
        }

        hash = (hash + (hash << 3));
        hash ^= (hash >> 11);
        hash = (hash + (hash << 15));
        return (int)(hash);
    }
    private static string GetInitializerTypeName(string assemblyName)
    {
        // The signed hash can be negative, and its minus sign becomes an underscore so the type
        // name stays a valid identifier, e.g. hash -123 appends "_123" and hash 45 appends "45".
        var typeName = StringResolver.Lookup(-1098475629) + ComputeNameHash(assemblyName).ToString(CultureInfo.InvariantCulture).Replace('-', '_');
        return typeName;
    }
    /// <summary>
    /// Reads four bytes in a mixed order: byte 0 into bits 0-7, byte 2 into bits 8-15, byte 3 into
    /// bits 16-23 and byte 1 into bits 24-31, so bytes 01 02 03 04 give 0x02040301.
    /// </summary>
    private static int ReadHeaderSignature(byte[] data, int offset)
    {
        return (int)(data[offset] | (data[offset + 1] << 24) | (data[offset + 2] << 8) | (data[offset + 3] << 16));
    }
    /// <summary>
    /// Standard big-endian read, e.g. bytes 00 00 01 00 give 256; a top byte of 0x80 or more makes
    /// the result negative.
    /// </summary>
    private static int ReadBigEndianInt32(byte[] data, int offset)
    {
        return (int)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | (data[offset + 3]));
    }
    /// <summary>
    /// Expects an eight-byte header, a signature in ReadHeaderSignature order followed by a
    /// big-endian uncompressed length, and then raw deflate data; a wrong signature or fewer
    /// inflated bytes than the stated length throws a plain Exception.
    /// </summary>
    private static byte[] Decompress(byte[] data)
    {
        var signature = ReadHeaderSignature(data, 0);
        if (signature != ((-1686991929)))
            throw new Exception();
        var expectedLength = ReadBigEndianInt32(data, 4);
        Stream stream = new MemoryStream(data,false);
        // The position moves past the header before DeflateStream wraps the stream, so inflating
        // starts at the compressed data.
        stream.Position = 8;
        stream = new DeflateStream(stream, CompressionMode.Decompress);
        var reader = new BinaryReader(stream);
        // ReadBytes stops early at end of stream, which is how a truncated payload shows up as a
        // shorter array that the length check catches.
        data = reader.ReadBytes(expectedLength);
        // Closing the reader also closes the DeflateStream and the MemoryStream beneath it.
        reader.Close();
        var actualLength = data.Length;
        if (actualLength != expectedLength)
            throw new Exception();
        return data;
    }
    /// <summary>
    /// Transforms the array in place and returns the same array: the key comes from a Base64
    /// string, passes through KeyDerivation.XorWithKey, and seeds an Rc4KeyStream whose output is
    /// XOR-ed into the data.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)] private static byte[] Decrypt(byte[] data)
    {
        string encodedKey = StringResolver.Lookup(-1098475539);
        byte[] key = Convert.FromBase64String(encodedKey);
        KeyDerivation.XorWithKey(key);
        var keyStream = new Rc4KeyStream(key);
        var length = data.Length;
        byte[] mixKey;
        var counter = (byte)(0);
        byte keyByte = (byte)(121);
        mixKey = new byte[]{(byte)(0x00),(byte)(0x00),(byte)(0x00),(byte)(0x00),(byte)(0x00),(byte)(0x00),(byte)(0x00),(byte)(0x00)};
        // One key-stream byte covers 32 consecutive data bytes: counter is 0 at index 0, so a byte
        // is drawn, reaches 32 at index 31 and resets, so index 32 draws the next; bytes 0-31
        // share the first key byte and bytes 32-63 the second. Because XOR undoes itself, the same
        // routine serves both directions.
        for (var index = 0; index != length; index++)
        {
            if (counter == 0)
                keyByte = keyStream.NextKeyByte();
            ++counter;
            if (counter == 32)
                counter = 0;
            data[index] ^= (byte)((int)(keyByte ^ mixKey[(index >> 2) & 3] ^ mixKey[counter & 3]));
        }

        return data;
    }
    /// <summary>
    /// Shared by all threads; every read and write goes through the lock in ResolveAssembly, and no
    /// member removes entries, so loaded assemblies stay cached for the life of the process.
    /// </summary>
    private static class AssemblyCache {
        internal static readonly Dictionary<string, Assembly> LoadedAssemblies = new Dictionary<string, Assembly>(StringComparer.Ordinal);
    }
    /// <summary>
    /// RC4 stream cipher state: a 256-byte permutation plus two indices, set up once from the key
    /// and advanced one step per NextKeyByte call.
    /// </summary>
    private sealed class Rc4KeyStream {
        private int indexI;
        private int indexJ;
        private readonly byte[] state = new byte[256];
        public Rc4KeyStream(byte[] key)
        {
            var keyLength = key.Length;
            indexI = 0;
            // Starts from the identity permutation 0..255.
            while (indexI < (256))
            {
                state[indexI] = ((byte)(indexI));
                ++indexI;
            }

            // Both indices restart at 0 because the first loop left indexI at 256, so key
            // scheduling and generation start from the standard RC4 position.
            indexJ = ((indexI = 0));
            while (indexI < (256))
            {
                // Key scheduling: j accumulates the key byte at i modulo the key length plus the
                // current state byte, masked to 0..255; an empty key makes the modulo throw
                // DivideByZeroException.
                indexJ = (((indexJ + key[indexI % keyLength]) + state[indexI]) & 255);
                Swap(indexI, indexJ);
                ++indexI;
            }
        }
        private void Swap(int first, int second)
        {
            byte temp = (state[first]);
            state[first] = (state[second]);
            state[second] = (temp);
        }
        public byte NextKeyByte()
        {
            // Advances i, mixes j with the state, swaps, and returns the state byte at the index
            // formed by the two swapped values; the byte cast wraps their sum modulo 256, e.g. 200
            // + 100 reads index 44.
            indexI = ((indexI + 1) & 255);
            indexJ = ((indexJ + state[indexI]) & 255);
            Swap(indexI, indexJ);
            return (state[(byte)(state[indexI] + state[indexJ])]);
        }
    }
    /// <summary>
    /// Turns manifest records into ManifestResourceInfo objects, then reads, extracts or deletes
    /// the resources those objects describe.
    /// </summary>
    private static class ResourceLoader {
        /// <summary>
        /// Lazily yields one entry per manifest record; because it is an iterator, the manifest
        /// lookup and the caller check run only when enumeration begins, not when this method is
        /// called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static IEnumerable<ResourceLoader.ManifestResourceInfo> EnumerateManifestEntries(string filter)
        {
            var manifest = StringResolver.Lookup(-1098476674);
            // The manifest is a comma list: item 0 is the default folder name, then four-item
            // records start at index 1, of which the first three are read as Base64 full name,
            // optional flags with resource name, and Base64 file name.
            var entries = manifest.Split(new char[]{','});
            // Unfiltered enumeration ends empty unless the call chain passes IsTrustedCaller; a
            // filtered request skips that check.
            if (filter == null && !AssemblyLoader.IsTrustedCaller())
                yield break;
            var folder = entries[0];
            for (var index = 1; index < entries.Length; index += 4)
            {
                var encodedName = entries[index];
                // With a filter, only records whose encoded name matches it exactly under ordinal
                // comparison are yielded.
                if (filter != null && !encodedName.Equals(filter, StringComparison.Ordinal))
                    continue;
                var info = new ResourceLoader.ManifestResourceInfo();
                info.folderName = folder;
                info.encodedFullName = encodedName;
                var resourceName = entries[index + 1];
                // A "|" splits flag letters from the resource name, e.g. "ab|Res" sets encrypted
                // and compressed and leaves the name Res; without "|" every flag stays false and
                // the whole item is the name.
                var separator = resourceName.IndexOf('|');
                if (separator >= 0)
                {
                    var flags = resourceName.Substring(0, separator);
                    resourceName = resourceName.Substring(separator + 1);
                    info.isEncrypted = !(flags.IndexOf('a') == -1);
                    info.isCompressed = !(flags.IndexOf('b') == -1);
                    info.forceLoadFromFile = !(flags.IndexOf('c') == -1);
                    info.runInitializer = !(flags.IndexOf('d') == -1);
                    info.useResourceNameAsFolder = !(flags.IndexOf('f') == -1);
                }

                info.resourceName = resourceName;
                info.encodedFileName = entries[index + 2];
                yield return info;
            }
        }
        /// <summary>
        /// Returns null when the resource is absent; otherwise decrypts before decompressing,
        /// because what is compressed is the plain payload, so the two steps cannot swap order.
        /// </summary>
        internal static byte[] ReadResourceBytes(ManifestResourceInfo info)
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(info.resourceName);
            if (stream == null)
                return null;
            var length = (int)(stream.Length);
            var data = new byte[length];
            stream.Read(data, 0, length);
            stream.Dispose();
            if (info.isEncrypted)
                data = Decrypt(data);
            if (info.isCompressed)
                data = Decompress(data);
            return data;
        }
        /// <summary>
        /// Returns the path of the extracted file and reuses an existing file of that name without
        /// rewriting it; data may be null, in which case the resource is read and decoded here.
        /// </summary>
        internal static string ExtractToTempFile(ManifestResourceInfo info, bool scheduleDeleteOnReboot, byte[] data)
        {
            // The f flag puts the file in a folder named after the resource instead of the shared
            // manifest folder, so entries with equal file names do not collide.
            var folderName = info.useResourceNameAsFolder ? info.resourceName : info.folderName;
            var folderPath = Path.Combine(Path.GetTempPath(), folderName);
            try
            {
                Directory.CreateDirectory(folderPath);
            }
            catch
            {
                // If the temp folder cannot be created, the file goes to a subfolder of the user's
                // local application data instead; a failure there propagates to the caller.
                folderPath = (Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                folderPath = Path.Combine(folderPath, StringResolver.Lookup(-1098475604));
                folderPath = Path.Combine(folderPath, folderName);
                Directory.CreateDirectory(folderPath);
            }

            var filePath = Path.Combine(folderPath, info.GetFileName());
            // The lock file beside the target serializes extraction across threads and processes,
            // so a second extractor waits and then finds the finished file instead of writing over
            // a partial one.
            var fileLock = new TempFileLock(filePath + StringResolver.Lookup(-1098475597));
            fileLock.AcquireLock();
            try
            {
                // An existing file is taken as complete and is not compared against the resource
                // bytes.
                if (!File.Exists(filePath))
                {
                    if (data == null)
                        data = ReadResourceBytes(info);
                    File.WriteAllBytes(filePath, data);
                    if (scheduleDeleteOnReboot)
                    {
                        try
                        {
                            // Both the file and its folder are scheduled for deletion at restart,
                            // and failures of the native call are ignored.
                            global::AssemblyLoader.MoveFileEx(filePath, null, ((4)));
                            global::AssemblyLoader.MoveFileEx(folderPath, null, ((4)));
                        }
                        catch { }
                    }

                }
            }
            finally
            {
                fileLock.ReleaseLock();
            }
            return filePath;
        }
        /// <summary>
        /// Tries to delete the file and then its folder at once, and the folder delete succeeds
        /// only if the folder is empty; with scheduleOnReboot, whichever of the two remains is
        /// queued for deletion at restart.
        /// </summary>
        internal static void DeleteFileAndFolder(string filePath, bool scheduleOnReboot)
        {
            var fileDeleted = false;
            try
            {
                File.Delete(filePath);
                fileDeleted = true;
            }
            catch { }
            var folderPath = Path.GetDirectoryName(filePath);
            var folderDeleted = false;
            try
            {
                Directory.Delete(folderPath);
                folderDeleted = true;
            }
            catch { }

            if (scheduleOnReboot)
            {
                if (!fileDeleted)
                {
                    try
                    {
                        global::AssemblyLoader.MoveFileEx(filePath, null, ((4)));
                    }
                    catch
                    {
                    }
                }

                if (!folderDeleted)
                {
                    try
                    {
                        global::AssemblyLoader.MoveFileEx(folderPath, null, ((4)));
                    }
                    catch
                    {
                    }
                }

            }
        }
        /// <summary>
        /// One manifest record; the Base64 name fields are decoded lazily and cached by GetFullName
        /// and GetFileName.
        /// </summary>
        internal sealed class ManifestResourceInfo {
            public string encodedFullName;
            private string fullName;
            public string folderName;
            public string resourceName;
            public bool isEncrypted;
            public bool isCompressed;
            public bool forceLoadFromFile;
            public bool runInitializer;
            public bool reservedFlag;
            public bool useResourceNameAsFolder;
            public string encodedFileName;
            private string fileName;
            public ManifestResourceInfo()
            {
            }

            /// <summary>
            /// Decodes the Base64 UTF-8 name on the first call and keeps it, so later calls return
            /// the same string; invalid Base64 throws FormatException.
            /// </summary>
            public string GetFullName()
            {
                if ((fullName == null))
                {
                    byte[] bytes = Convert.FromBase64String(encodedFullName);
                    fullName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                }

                return fullName;
            }
            public string GetFileName()
            {
                if ((fileName == null))
                {
                    byte[] bytes = Convert.FromBase64String(encodedFileName);
                    fileName = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                }

                return fileName;
            }
        }
        /// <summary>
        /// A mutable struct, so AcquireLock and ReleaseLock must be called on the same variable; a
        /// copy keeps its own lockStream field, and acquiring and releasing through different
        /// copies leaves those fields out of step.
        /// </summary>
        internal struct TempFileLock {
            private readonly string lockPath;
            private FileStream lockStream;
            public TempFileLock(string path)
            {
                this = default;
                lockPath = path;
            }

            /// <summary>
            /// Holding the lock means having the lock file open for writing with no sharing;
            /// returns false if this instance already holds it or if the open fails, such as when
            /// another holder has the file open.
            /// </summary>
            public bool TryAcquireLock()
            {
                try
                {
                    if (lockStream != null)
                        return false;
                    lockStream = new FileStream(lockPath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None, 128, FileOptions.DeleteOnClose);
                }
                catch
                {
                    return false;
                }

                return true;
            }
            /// <summary>
            /// Retries with backoff until the lock is held: after the first failure it starts a
            /// stopwatch and sleeps 25 ms, then 50, 100 and 200, caps at 250 ms, and throws
            /// TimeoutException once more than 300 seconds have passed.
            /// </summary>
            public void AcquireLock()
            {
                Stopwatch stopwatch = null;
                var delay = 25;
                var maxDelay = 250;
                for (; ; )
                {
                    if (TryAcquireLock())
                        break;
                    if (stopwatch == null)
                        stopwatch = Stopwatch.StartNew();
                    else
                    {
                        if (stopwatch.Elapsed.TotalSeconds > (300))
                            throw new TimeoutException(String.Format(StringResolver.Lookup(-1098476791), lockPath));
                        if (delay < maxDelay)
                            delay = Math.Min((delay * 2), maxDelay);
                    }

                    Thread.Sleep(delay);
                }
            }
            /// <summary>
            /// Disposing the stream releases the lock and, through DeleteOnClose, removes the lock
            /// file; a second call does nothing.
            /// </summary>
            public void ReleaseLock()
            {
                if (lockStream != null)
                {
                    lockStream.Dispose();
                    lockStream = null;
                }
            }
        }
    }
    /// <summary>
    /// Parsed fields of an assembly display name; the has flags record whether a part was present,
    /// so a culture or token that was given as a null marker differs from one that was absent.
    /// </summary>
    private struct AssemblyIdentity {
        public Version Version;
        public bool hasVersion;
        public string name;
        public string culture;
        public bool hasCultureSpecified;
        public string publicKeyToken;
        public bool hasPublicKeyToken;
        public AssemblyIdentity(string assemblyName)
        {
            // Clears every field first, then gives Version a 0.0 default and name an empty string,
            // so an input with no plain part yields an empty name.
            this = default;
            Version = new Version();
            name = string.Empty;
            // Each comma part is matched by case-insensitive prefix against the version, culture
            // and token keys; any other part becomes the name, so a later plain part overwrites an
            // earlier one.
            foreach (var part in assemblyName.Split(new char[]{','}))
            {
                var trimmed = part.Trim();
                if (trimmed.StartsWith(StringResolver.Lookup(-1098470222), StringComparison.OrdinalIgnoreCase))
                {
                    // The version text goes straight to the Version constructor, which throws on
                    // malformed text.
                    Version = new Version(trimmed.Substring(StringResolver.Lookup(-1098470222).Length));
                    hasVersion = true;
                }
                else
                {
                    if (trimmed.StartsWith(StringResolver.Lookup(-1098470269), StringComparison.OrdinalIgnoreCase))
                    {
                        culture = trimmed.Substring(StringResolver.Lookup(-1098470269).Length);
                        // A culture equal to a particular looked-up marker is stored as null, the
                        // same value an absent culture has, while hasCultureSpecified still
                        // records that a culture was given.
                        if (culture.Equals(StringResolver.Lookup(-1098470256), StringComparison.OrdinalIgnoreCase))
                            culture = null;
                        hasCultureSpecified = true;
                    }
                    else
                    {
                        if (trimmed.StartsWith(StringResolver.Lookup(-1098470170), StringComparison.OrdinalIgnoreCase))
                        {
                            publicKeyToken = trimmed.Substring(StringResolver.Lookup(-1098470170).Length);
                            // Likewise, a token equal to a particular looked-up marker becomes
                            // null with hasPublicKeyToken still set, and ResolveAssembly handles
                            // that case separately.
                            if (publicKeyToken.Equals(StringResolver.Lookup(-1098466933), StringComparison.OrdinalIgnoreCase))
                                publicKeyToken = null;
                            hasPublicKeyToken = true;
                        }
                        else
                            name = trimmed;
                    }
                }
            }
        }
        /// <summary>
        /// Builds the name, an optional version, then culture and token parts with looked-up
        /// separators; a null culture or token is replaced by a looked-up default, so both parts
        /// always appear.
        /// </summary>
        public string ToAssemblyNameString(bool includeVersion)
        {
            var builder = new StringBuilder();
            builder.Append(name);
            if (includeVersion)
                builder.Append(StringResolver.Lookup(-1098470148)).Append(Version);
            builder.Append(StringResolver.Lookup(-1098470193))
                .Append(culture ?? StringResolver.Lookup(-1098470178))
                .Append(StringResolver.Lookup(-1098476756)).Append(publicKeyToken ?? StringResolver.Lookup(-1098476796));
            return builder.ToString();
        }
    }
}
namespace Aspose.OMR.Api
{
    /// <summary>
    /// Named in-memory images supplied to generation; names use the default ordinal string
    /// comparer, and each stream is held by reference.
    /// </summary>
    public class ImageCollection
    {
        private Dictionary<string, MemoryStream> images;
        public ImageCollection()
        {
            SetImages(new Dictionary<string, MemoryStream>());
        }

        private Dictionary<string, MemoryStream> GetImages()
        {
            return images;
        }
        private void SetImages(Dictionary<string, MemoryStream> value)
        {
            images = value;
        }
        internal bool TryGetImage(string imageName, out MemoryStream stream)
        {
            return GetImages().TryGetValue(imageName, out stream);
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException for a name that is already present and
        /// ArgumentNullException for a null name.
        /// </summary>
        public void Add(string imageName, MemoryStream stream)
        {
            GetImages().Add(imageName, stream);
        }
    }

    /// <summary>
    /// Entry point for template generation and for creating TemplateProcessor instances, all of
    /// which share this engine's pool factory and plugin list.
    /// </summary>
    public class OmrEngine
    {
        /// <summary>
        /// Null until something fills it; the reader factories below treat null and empty alike and
        /// pass null readers on.
        /// </summary>
        internal List<Aspose.OMR.Api.Plugins.PluginContent> PluginContent;
        internal Aspose.OMR.Buffers.PoolFactory poolFactory;
        /// <summary>
        /// A null factory is replaced by a new PoolFactory, so the engine always has one.
        /// </summary>
        public OmrEngine(Aspose.OMR.Buffers.PoolFactory factory = null)
        {
            if (factory == null)
            {
                factory = new Aspose.OMR.Buffers.PoolFactory();
            }

            poolFactory = factory;
        }
        public TemplateProcessor GetTemplateProcessor(MemoryStream templateContent, Encoding textEncoding, Aspose.OMR.Recognition.Enums.FormValidationLogic logic = Aspose.OMR.Recognition.Enums.FormValidationLogic.Ignore)
        {
            // ToArray returns the whole buffer regardless of the stream's position, so the
            // template is always decoded from its start.
            var templateText = textEncoding.GetString(templateContent.ToArray());
            var processor = new TemplateProcessor(templateText, poolFactory, PluginContent, logic);
            return processor;
        }

        /// <summary>
        /// A missing path throws FileNotFoundException, and any read failure is rethrown as
        /// FileLoadException with the original as inner exception.
        /// </summary>
        public TemplateProcessor GetTemplateProcessor(string templatePath, Aspose.OMR.Recognition.Enums.FormValidationLogic logic = Aspose.OMR.Recognition.Enums.FormValidationLogic.Ignore)
        {
            if (!File.Exists(templatePath))
            {
                throw new FileNotFoundException(StringResolver.Lookup(-1098449810), templatePath);
            }

            string templateText;
            try
            {
                templateText = File.ReadAllText(templatePath);
            }
            catch (Exception exception)
            {
                throw new FileLoadException(StringResolver.Lookup(-1098449852), templatePath, exception);
            }

            var processor = new TemplateProcessor(templateText, poolFactory, PluginContent, logic);
            return processor;
        }

        public void AddPlugin(Aspose.OMR.Api.Plugins.IPlugin plugin)
        {
            plugin.Register(this);
        }

        public Aspose.OMR.Generation.GenerationResult Generate(Stream markupStream, Aspose.OMR.Generation.GlobalPageSettings settings = null, ImageCollection collection = null, Encoding encoding = null)
        {
            return GenerateFromStream(markupStream, settings, collection, encoding);
        }

        /// <summary>
        /// ImagesPaths already set on the settings wins over the imagesPaths argument, and a
        /// caller's settings object is changed in place; null settings are replaced by a fresh
        /// object.
        /// </summary>
        public Aspose.OMR.Generation.GenerationResult Generate(string markupPath, Aspose.OMR.Generation.GlobalPageSettings settings = null, string[] imagesPaths = null, Encoding encoding = null)
        {
            settings = settings ?? new Aspose.OMR.Generation.GlobalPageSettings();
            settings.ImagesPaths = settings.ImagesPaths ?? imagesPaths;
            return GenerateFromFile(markupPath, settings, null, encoding);
        }

        public Aspose.OMR.Generation.GenerationResult Generate(string[] markupContent, Aspose.OMR.Generation.GlobalPageSettings settings = null, ImageCollection collection = null)
        {
            return GenerateFromStringArray(markupContent, settings, collection);
        }

        /// <summary>
        /// Skips parsing entirely and draws the config as given into a fresh result.
        /// </summary>
        public Aspose.OMR.Generation.GenerationResult Generate(Aspose.OMR.Generation.Config.TemplateConfig config, Aspose.OMR.Generation.GlobalPageSettings settings = null, ImageCollection collection = null)
        {
            return GenerateInternal(config, settings, new Aspose.OMR.Generation.GenerationResult(), collection, null);
        }

        /// <summary>
        /// A null or empty path throws ArgumentNullException and a missing file throws
        /// FileNotFoundException; the file stream closes once generation returns.
        /// </summary>
        internal Aspose.OMR.Generation.GenerationResult GenerateFromFile(string markupPath, Aspose.OMR.Generation.GlobalPageSettings settings, ImageCollection collection, Encoding encoding)
        {
            if (string.IsNullOrEmpty(markupPath))
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098449745));
            }

            if (!File.Exists(markupPath))
            {
                throw new FileNotFoundException(StringResolver.Lookup(-1098449730), markupPath);
            }

            using (var fileStream = File.OpenRead(markupPath))
            {
                return GenerateFromStream(fileStream, settings, collection, encoding);
            }
        }

        /// <summary>
        /// Tries JSON first and uses the text parser only if that fails, with a new result so
        /// nothing written during the failed JSON attempt carries over.
        /// </summary>
        internal Aspose.OMR.Generation.GenerationResult GenerateFromStringArray(string[] markupContent, Aspose.OMR.Generation.GlobalPageSettings settings, ImageCollection collection)
        {
            if (markupContent == null)
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098449763));
            }

            var jsonResult = new Aspose.OMR.Generation.GenerationResult();
            Aspose.OMR.Generation.Config.TemplateConfig config = null;
            if (TryParseJsonTemplateLines(markupContent, ref jsonResult, out config))
            {
                return GenerateInternal(config, settings, jsonResult, collection, null);
            }

            var txtResult = new Aspose.OMR.Generation.GenerationResult();
            var parser = CreateTxtReaderSet(txtResult);
            config = parser.ParseTemplate(markupContent);
            return GenerateInternal(config, settings, txtResult, collection, null);
        }

        /// <summary>
        /// Reads the whole stream as text in 10-character chunks, using UTF-8 when no encoding is
        /// given; disposing the StreamReader also disposes markupStream, so the caller's stream is
        /// closed afterwards.
        /// </summary>
        internal Aspose.OMR.Generation.GenerationResult GenerateFromStream(Stream markupStream, Aspose.OMR.Generation.GlobalPageSettings settings, ImageCollection collection, Encoding encoding)
        {
            if (markupStream == null)
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098449690));
            }

            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }

            var builder = new StringBuilder();
            var reader = new StreamReader(markupStream, encoding);
            try
            {
                var writer = new StringWriter(builder);
                try
                {
                    var buffer = new char[10];
                    int read;
                    while ((read = reader.Read(buffer, 0, 10)) > 0)
                    {
                        writer.Write(buffer, 0, read);
                    }

                    var markupText = builder.ToString();
                    return GenerateFromString(markupText, settings, collection);
                }
                finally
                {
                    ((global::System.IDisposable)writer).Dispose();
                }
            }
            finally
            {
                ((global::System.IDisposable)reader).Dispose();
            }
        }

        /// <summary>
        /// Null or empty text throws ArgumentNullException; otherwise JSON is tried before the
        /// line-based text format.
        /// </summary>
        internal Aspose.OMR.Generation.GenerationResult GenerateFromString(string markupText, Aspose.OMR.Generation.GlobalPageSettings settings, ImageCollection collection)
        {
            if (string.IsNullOrEmpty(markupText))
            {
                throw new ArgumentNullException(StringResolver.Lookup(-1098449685));
            }

            var jsonResult = new Aspose.OMR.Generation.GenerationResult();
            Aspose.OMR.Generation.Config.TemplateConfig config = null;
            if (TryParseJsonTemplate(markupText, ref jsonResult, out config))
            {
                return GenerateInternal(config, settings, jsonResult, collection, null);
            }

            var txtResult = new Aspose.OMR.Generation.GenerationResult();
            var parser = CreateTxtReaderSet(txtResult);
            // Splits only on Environment.NewLine, so on Windows, text that uses bare "\n" breaks
            // reaches the parser as one line.
            var lines = markupText.Split(new string[]{Environment.NewLine}, StringSplitOptions.None);
            config = parser.ParseTemplate(lines);
            return GenerateInternal(config, settings, txtResult, collection, null);
        }

        /// <summary>
        /// Any exception inside generation becomes ErrorCode 5, with its message appended to a
        /// looked-up prefix, so this method does not rethrow it; the finally step clears output on
        /// any error and reports usage only for a complete success.
        /// </summary>
        internal Aspose.OMR.Generation.GenerationResult GenerateInternal(Aspose.OMR.Generation.Config.TemplateConfig config, Aspose.OMR.Generation.GlobalPageSettings settings, Aspose.OMR.Generation.GenerationResult result, ImageCollection collection, string @as)
        {
            try
            {
                result = result ?? new Aspose.OMR.Generation.GenerationResult();
                settings = settings ?? new Aspose.OMR.Generation.GlobalPageSettings();
                // Defaults are applied to the config before the drawer is built, and the leading
                // empty line is ensured before pages are drawn.
                var defaults = new Aspose.OMR.Generation.DefaultSetter(settings);
                defaults.ApplyConfigDefaults(config);
                var drawer = new Aspose.OMR.Generation.Drawers.ImageDrawer(result, settings, defaults, defaults.GetMovementVector(), collection, PluginContent);
                var validator = new TemplateValidator(settings, collection);
                validator.EnsureLeadingEmptyLine(config);
                drawer.DrawPages(config, validator, @as);
                // The result that Generate returns replaces the local reference, and that is what
                // the finally checks and the caller receive.
                result = drawer.Generate();
            }
            catch (Exception exception)
            {
                result.ErrorCode = 5;
                result.ErrorMessage = StringResolver.Lookup(-1098449668) + exception.Message;
            }
            finally
            {
                // A non-zero error code, whether set here or earlier, leaves no images and an
                // empty template, so callers never get partial output.
                if (result.ErrorCode != 0)
                {
                    result.MultipageTemplateImages = null;
                    result.Template = string.Empty;
                }

                // One usage count is reported for each generation that ends with code 0, a
                // template and images.
                if (result.ErrorCode == 0 && !string.IsNullOrEmpty(result.Template) && result.MultipageTemplateImages != null)
                {
                    UsageTracker.GetInstance().ReportCount(1);
                }
            }

            return result;
        }

        /// <summary>
        /// Collects JSON readers from every plugin in list order; with no plugins the loader gets
        /// null.
        /// </summary>
        internal TemplateConfigLoader CreateJsonReaderSet()
        {
            if (PluginContent == null || PluginContent.Count == 0)
            {
                return new TemplateConfigLoader(null);
            }

            var readers = new List<Aspose.OMR.Generation.Readers.JSON.BaseJsonReader>(PluginContent.Count);
            foreach (var content in PluginContent)
            {
                readers.AddRange(content.GetJsonReaders());
            }

            return new TemplateConfigLoader(readers);
        }

        /// <summary>
        /// Works like CreateJsonReaderSet for the text format, and also hands the parser the result
        /// object.
        /// </summary>
        internal TemplateParser CreateTxtReaderSet(Aspose.OMR.Generation.GenerationResult result)
        {
            if (PluginContent == null || PluginContent.Count == 0)
            {
                return new TemplateParser(null, result);
            }

            var readers = new List<Aspose.OMR.Generation.Readers.TXT.BaseTxtReader>(PluginContent.Count);
            foreach (var content in PluginContent)
            {
                readers.AddRange(content.GetTxtReaders());
            }

            return new TemplateParser(readers, result);
        }

        /// <summary>
        /// Treats text as JSON only when its first character other than CR, LF, space or tab is
        /// '{', so "  \n{...}" qualifies and "#Title" does not; text made only of those characters
        /// leaves firstChar as '\0' and returns false.
        /// </summary>
        internal bool TryParseJsonTemplate(string markupText, ref Aspose.OMR.Generation.GenerationResult result, out Aspose.OMR.Generation.Config.TemplateConfig config)
        {
            var firstChar = new char();

            for (var index = 0; index < markupText.Length; index++)
            {
                if (!((markupText[index] == '\r') || (markupText[index] == '\n') || (markupText[index] == ' ') || (markupText[index] == '\t')))
                {
                    firstChar = markupText[index];
                    break;
                }
            }

            if (firstChar != '{')
            {
                config = null;
                return false;
            }

            // Any deserialization exception returns false, so the caller falls back to the text
            // parser; the result passed by ref may already hold changes from the attempt.
            try
            {
                TemplateConfigLoader loader = CreateJsonReaderSet();
                config = loader.Deserialize(markupText, result);
            }
            catch (Exception)
            {
                config = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies the same test across lines: lines holding only CR, LF, space or tab are skipped
        /// until one has another character, and only if that character is '{' are the lines joined
        /// with Environment.NewLine and deserialized.
        /// </summary>
        internal bool TryParseJsonTemplateLines(string[] markupLines, ref Aspose.OMR.Generation.GenerationResult result, out Aspose.OMR.Generation.Config.TemplateConfig config)
        {
            var firstChar = new char();

            for (var line = 0; line < markupLines.Length; line++)
            {
                for (var index = 0; index < markupLines[line].Length; index++)
                {
                    if (!((markupLines[line][index] == '\r') || (markupLines[line][index] == '\n') || (markupLines[line][index] == ' ') || (markupLines[line][index] == '\t')))
                    {
                        firstChar = markupLines[line][index];
                        break;
                    }
                }

                if (firstChar != default(char))
                {
                    break;
                }
            }

            if (firstChar != '{')
            {
                config = null;
                return false;
            }
            try
            {
                TemplateConfigLoader loader = CreateJsonReaderSet();
                string markupText = String.Join(Environment.NewLine, markupLines);
                config = loader.Deserialize(markupText, result);
            }
            catch (Exception)
            {
                config = null;
                return false;
            }

            return true;
        }
    }
}
namespace Aspose.OMR.Api.Plugins
{
    /// <summary>
    /// Contract for what a plugin adds to an OmrEngine: text and JSON readers for parsing, a
    /// builder for drawing an element, recognizers for a page, and an OMR element for a type name.
    /// </summary>
    internal abstract class PluginContent
    {
        internal abstract IEnumerable<Aspose.OMR.Generation.Readers.TXT.BaseTxtReader> GetTxtReaders();
        internal abstract IEnumerable<Aspose.OMR.Generation.Readers.JSON.BaseJsonReader> GetJsonReaders();
        /// <summary>
        /// Follows the Try pattern, returning true with builder set when this plugin handles the
        /// given element.
        /// </summary>
        internal abstract bool TryGetBuilder(Aspose.OMR.Generation.OverflowActions.OverflowAction sample, Aspose.OMR.Generation.Config.BaseConfig element, Aspose.OMR.Generation.MovementVectors.BaseMovementVector movementVector, Aspose.OMR.Generation.DefaultSetter defaults, System.Drawing.Graphics graphics, Aspose.OMR.Generation.TemplateCreator template, Aspose.OMR.Generation.Drawers.ImageDrawer imageInfo, Aspose.OMR.Generation.GenerationResult generationResult, Aspose.OMR.Generation.Designers.DesignDirector designDirector, Aspose.OMR.Generation.GlobalPageSettings settings, Aspose.OMR.Generation.Designers.ParentElementDesigner parent, out Aspose.OMR.Generation.Designers.Builders.BaseBuilder builder);
        internal abstract IEnumerable<Aspose.OMR.Recognition.Recognizers.Elements.BaseRecognizer> GetRecognizers(Aspose.OMR.Images.IImage original, Aspose.OMR.OMRFile.OmrPage page, TemplateMatcher matcher, Aspose.OMR.Images.IImage storedBinaryImage, double[] transformVector);
        internal abstract bool TryGetOmr(string type, out Aspose.OMR.OMRFile.OmrElement element);
    }
}

/*
 * Resolves assembly names against a store of packed assembly entries and loads the matching one on
 * demand. RegisterAssemblyResolver hooks the app domain's AssemblyResolve event; both
 * OnAssemblyResolve and ResolveAssembly then call FindOrLoadAssembly. That method parses the
 * requested name into an AssemblyNameInfo and picks an AssemblyStore entry, first by comparing
 * parsed name parts and then by a Base64 key of the rebuilt name. It caches the loaded assembly in
 * LoadedAssemblies under the entry key. Decompress and Decrypt turn stored bytes back into raw
 * data, and InvokeModuleInit can run a static method found by a hashed type name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

internal static partial class AssemblyResolver
{
    /// <summary>
    /// Decrypt indexes this mask only with values 0 to 3, so only its first four bytes are ever
    /// read.
    /// </summary>
    private static readonly byte[] KeyMask = new byte[8];

    /// <summary>
    /// Binds to the Win32 MoveFileEx export, so it can only be resolved on Windows; flags is passed
    /// through as the native bit mask.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
    private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);

    /// <summary>
    /// Returns exactly what IsCallerFromSameAssembly returns; NoInlining keeps this method as its
    /// own stack frame, which the fixed frame index in that check counts on.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        if (!IsCallerFromSameAssembly())
        {
            return false;
        }
        return true;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCallerFromSameAssembly()
    {
        var trace = new StackTrace();
        // Frame 0 is this method, frame 1 IsTrustedCaller and frame 2 its caller, so frame 3 is
        // the caller one level further out; GetFrame returns null when the stack is shallower.
        var frame = trace.GetFrame(3);
        var method = frame == null ? null : frame.GetMethod();
        var type = method == null ? null : method.DeclaringType;
        // A frame declared by RuntimeMethodHandle is rejected before the assembly comparison runs.
        if (type == typeof(RuntimeMethodHandle))
        {
            return false;
        }
        if (type == null)
        {
            return false;
        }
        // Only a caller whose declaring type lives in the same assembly as AssemblyResolver
        // passes.
        if (type.Assembly != typeof(AssemblyResolver).Assembly)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Until this runs, FindOrLoadAssembly is reached only through ResolveAssembly.
    /// </summary>
    internal static void RegisterAssemblyResolver()
    {
        AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    internal static Assembly ResolveAssembly(string a)
    {
        var s = FindOrLoadAssembly(a);
        return s;
    }

    /// <summary>
    /// Returning null tells the runtime this handler could not supply the assembly.
    /// </summary>
    private static Assembly OnAssemblyResolve(object a, ResolveEventArgs s)
    {
        var x = FindOrLoadAssembly(s.Name);
        return x;
    }

    /// <summary>
    /// Returns null when no entry matches or when the entry's bytes come back null; otherwise
    /// returns the cached or newly loaded assembly.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Assembly FindOrLoadAssembly(string a)
    {
        AssemblyStore.AssemblyEntry entry = null;
        // The request is upper-cased before parsing, so all name, culture and token comparisons
        // below are ordinal against that upper-case form.
        var nameInfo = new AssemblyNameInfo(a.ToUpperInvariant());
        var versionMismatch = false;
        // The parts scan is skipped when the request has a token part whose value parsed to null;
        // such requests go straight to the Base64 lookup.
        if (!nameInfo.hasPublicKeyToken || nameInfo.publicKeyToken != null)
        {
            foreach (var candidate in AssemblyStore.GetEntries(null))
            {
                // Only entries whose name starts with the prefix string are considered; the first
                // five characters are then dropped before the rest is parsed as a name.
                if (!candidate.GetName().StartsWith(ResourceStrings.GetString(844058970), StringComparison.Ordinal))
                {
                    continue;
                }
                var candidateInfo = new AssemblyNameInfo(candidate.GetName().Substring(5));
                if (candidateInfo.name != nameInfo.name || candidateInfo.culture != nameInfo.culture)
                {
                    continue;
                }
                // The token is compared only when the request names one, so a request without a
                // token matches any candidate token.
                if (nameInfo.hasPublicKeyToken && candidateInfo.publicKeyToken != nameInfo.publicKeyToken)
                {
                    continue;
                }
                // A name and culture match with a different version sets versionMismatch, which
                // blocks the Base64 fallback; unless a later candidate matches exactly, a request
                // for an unavailable version returns null.
                if (nameInfo.hasVersion && candidateInfo.version != nameInfo.version)
                {
                    versionMismatch = true;
                    continue;
                }
                entry = candidate;
                break;
            }
        }
        if (entry == null && !versionMismatch)
        {
            var fullName = nameInfo.ToFullName(false);
            // The fallback key is the Base64 of the UTF-8 bytes of the rebuilt name; for example
            // the text "AB" becomes "QUI=".
            var encodedName = Convert.ToBase64String(Encoding.UTF8.GetBytes(fullName));
            foreach (var candidate in AssemblyStore.GetEntries(encodedName))
            {
                entry = candidate;
                break;
            }
        }
        if (entry == null)
        {
            return null;
        }
        var loaded = LoadedAssemblies.Entries;
        // The lock is held through reading, loading and initializing, so two threads asking for
        // the same entry load it once; unrelated loads are serialized too.
        lock (loaded)
        {
            Assembly assembly;
            if (!loaded.TryGetValue(entry.key, out assembly))
            {
                var data = AssemblyStore.ReadAssemblyBytes(entry);
                if (data == null)
                {
                    return null;
                }
                // Loading from the byte array comes first; FileLoadException or
                // BadImageFormatException switches to extracting the bytes to a file and using
                // LoadFrom, and entries with preferFileLoad go to the file route directly.
                var loadFromFile = entry.preferFileLoad;
                if (!loadFromFile)
                {
                    try
                    {
                        // Exceptions other than the two caught below propagate out of the
                        // resolver.
                        assembly = Assembly.Load(data);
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
                        // Any failure in extraction or LoadFrom is swallowed by the empty catch,
                        // leaving assembly null.
                        var filePath = AssemblyStore.ExtractToFile(entry, true, data);
                        assembly = Assembly.LoadFrom(filePath);
                    }
                    catch
                    {
                    }
                }
                // The init method runs once per entry, inside the lock, and its exceptions are
                // swallowed so a failing initializer does not fail the resolve.
                if (entry.initializeOnLoad)
                {
                    try
                    {
                        InvokeModuleInit(assembly);
                    }
                    catch
                    {
                    }
                }
                // Keyed by entry.key rather than the requested name, so different request strings
                // that select the same entry share one Assembly.
                loaded.Add(entry.key, assembly);
            }
            return assembly;
        }
    }

    /// <summary>
    /// Does nothing when the assembly is null, when a marker type looked up by name cannot be
    /// loaded, or when the hashed type or its static non-public method is missing.
    /// </summary>
    private static void InvokeModuleInit(Assembly a)
    {
        if (a == null)
        {
            return;
        }
        if (Type.GetType(ResourceStrings.GetString(844092176)) == null)
        {
            return;
        }
        var name = a.FullName;
        var comma = name.IndexOf(',');
        if (comma != -1)
        {
            name = name.Substring(0, comma).Trim();
        }
        var type = a.GetType(GetHashedTypeName(name));
        if (type != null)
        {
            var method = type.GetMethod(ResourceStrings.GetString(844076614), BindingFlags.Static | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(type, null);
            }
        }
    }

    /// <summary>
    /// Jenkins one-at-a-time hash over the UTF-16 little-endian bytes, two per character, with all
    /// arithmetic wrapping in uint before the final cast to int.
    /// </summary>
    private static int ComputeHash(string a)
    {
        uint hash = 0u;
        foreach (var b in Encoding.Unicode.GetBytes(a))
        {
            hash += b;
            hash += hash << 10;
            hash ^= hash >> 6;
        }
        hash += hash << 3;
        hash ^= hash >> 11;
        hash += hash << 15;
        return (int)hash;
    }

    /// <summary>
    /// Appends the decimal hash to a fixed prefix and turns a minus sign into an underscore, so a
    /// hash of -42 yields the prefix followed by "_42"; invariant culture keeps the digits the same
    /// in every locale.
    /// </summary>
    private static string GetHashedTypeName(string a)
    {
        var hash = ComputeHash(a);
        return ResourceStrings.GetString(844058958) + hash.ToString(CultureInfo.InvariantCulture).Replace('-', '_');
    }

    /// <summary>
    /// Byte order 0, 2, 3, 1 from low to high; the bytes 01 02 03 04 give 0x02040301.
    /// </summary>
    private static int ReadIntPermuted(byte[] a, int s)
    {
        return a[s] | a[s + 1] << 24 | a[s + 2] << 8 | a[s + 3] << 16;
    }

    /// <summary>
    /// Byte order 1, 3, 0, 2 from low to high; the bytes 01 02 03 04 give 0x03010402.
    /// </summary>
    private static int ReadIntSwapped(byte[] a, int s)
    {
        return a[s] << 16 | a[s + 1] | a[s + 2] << 24 | a[s + 3] << 8;
    }

    /// <summary>
    /// Expects an 8-byte header: a signature read in permuted order that must equal a fixed value,
    /// then the uncompressed length read in swapped order; raw Deflate data follows.
    /// </summary>
    private static byte[] Decompress(byte[] a)
    {
        var signature = ReadIntPermuted(a, 0);
        if (signature != -1686991929)
        {
            throw new Exception();
        }
        var length = ReadIntSwapped(a, 4);
        Stream stream = new MemoryStream(a, false);
        // Skips the header before the Deflate wrapper is put around the stream, so decompression
        // starts at the data.
        stream.Position = 8L;
        stream = new DeflateStream(stream, CompressionMode.Decompress);
        var reader = new BinaryReader(stream);
        // ReadBytes returns fewer bytes when the data ends early, and the length check turns that
        // into an exception; closing the reader also closes the Deflate and memory streams.
        a = reader.ReadBytes(length);
        reader.Close();
        if (a.Length != length)
        {
            throw new Exception();
        }
        return a;
    }

    /// <summary>
    /// XORs the array in place and returns the same array. The key from a Base64 resource string is
    /// transformed by LicenseGuard.ApplyKeyStream before it seeds the KeyScheduler.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static byte[] Decrypt(byte[] a)
    {
        var key = Convert.FromBase64String(ResourceStrings.GetString(844059000));
        LicenseGuard.ApplyKeyStream(key);
        var scheduler = new KeyScheduler(key);
        var length = a.Length;
        byte counter = 0;
        // Because counter starts at 0, the 121 is replaced before its first use.
        byte keyByte = 121;
        var mask = KeyMask;
        for (var i = 0; i != length; i++)
        {
            // A new key byte is drawn at i = 0, 32, 64 and so on, so each run of 32 bytes shares
            // one scheduler byte.
            if (counter == 0)
            {
                keyByte = scheduler.NextByte();
            }
            counter++;
            if (counter == 32)
            {
                counter = 0;
            }
            // The mask index comes from (i / 4) mod 4 and from counter mod 4, with counter read
            // after its increment and wrap.
            a[i] ^= (byte)(keyByte ^ mask[i >> 2 & 3] ^ mask[counter & 3]);
        }
        return a;
    }

    private partial struct AssemblyNameInfo
    {
        /// <summary>
        /// Splits on commas and trims each part; parts starting with a recognized key, compared
        /// ignoring case, fill version, culture or token, and any other part becomes the name, so
        /// the last unrecognized part wins.
        /// </summary>
        public AssemblyNameInfo(string a)
        {
            this = default(AssemblyNameInfo);
            version = new Version();
            name = string.Empty;
            foreach (var text in a.Split(','))
            {
                var text2 = text.Trim();
                if (text2.StartsWith(ResourceStrings.GetString(844080529), StringComparison.OrdinalIgnoreCase))
                {
                    // new Version throws on a malformed version part; when no version part is
                    // present, version keeps its 0.0 default.
                    version = new Version(text2.Substring(ResourceStrings.GetString(844080529).Length));
                    hasVersion = true;
                }
                else if (text2.StartsWith(ResourceStrings.GetString(844080518), StringComparison.OrdinalIgnoreCase))
                {
                    culture = text2.Substring(ResourceStrings.GetString(844080518).Length);
                    // A culture equal to the marker string becomes null while hasCulture stays
                    // true, so it compares equal to a name that has no culture part.
                    if (culture.Equals(ResourceStrings.GetString(844080567), StringComparison.OrdinalIgnoreCase))
                    {
                        culture = null;
                    }
                    hasCulture = true;
                }
                else if (text2.StartsWith(ResourceStrings.GetString(844080549), StringComparison.OrdinalIgnoreCase))
                {
                    publicKeyToken = text2.Substring(ResourceStrings.GetString(844080549).Length);
                    // A token equal to the marker string becomes null with hasPublicKeyToken true,
                    // the case that FindOrLoadAssembly sends straight to the Base64 lookup.
                    if (publicKeyToken.Equals(ResourceStrings.GetString(844080211), StringComparison.OrdinalIgnoreCase))
                    {
                        publicKeyToken = null;
                    }
                    hasPublicKeyToken = true;
                }
                else
                {
                    name = text2;
                }
            }
        }

        public Version version;

        public bool hasVersion;

        public string name;

        public string culture;

        public bool hasCulture;

        public string publicKeyToken;

        public bool hasPublicKeyToken;
    }

    private sealed partial class KeyScheduler
    {
        private int index;

        private int keyIndex;

        private byte[] state = new byte[256];

        /// <summary>
        /// Fills state with 0 to 255, then walks the 256 positions once, adding the cycled key byte
        /// and the state value to keyIndex modulo 256 and swapping. This is the RC4 key-scheduling
        /// layout. An empty key makes index % num divide by zero.
        /// </summary>
        public KeyScheduler(byte[] a)
        {
            var num = a.Length;
            index = 0;
            while (index < 256)
            {
                state[index] = (byte)index;
                index++;
            }
            index = keyIndex = 0;
            while (index < 256)
            {
                keyIndex = keyIndex + a[index % num] + state[index] & 255;
                Swap(index, keyIndex);
                index++;
            }
        }
    }

    private static partial class AssemblyStore
    {
        internal struct FileReference
        {
            public FileReference(string a)
            {
                this = default(FileReference);
                path = a;
            }

            private readonly string path;

            private FileStream stream;
        }

        internal sealed partial class AssemblyEntry
        {
            public string fileName;

            private string rawName;

            public string location;

            /// <summary>
            /// Identity used as the LoadedAssemblies key.
            /// </summary>
            public string key;

            public bool isNeutral;

            public bool isSigned;

            /// <summary>
            /// When true, FindOrLoadAssembly skips Assembly.Load on the bytes and loads from an
            /// extracted file.
            /// </summary>
            public bool preferFileLoad;

            /// <summary>
            /// When true, InvokeModuleInit runs right after the entry's first load.
            /// </summary>
            public bool initializeOnLoad;

            public bool isDisabled;

            public bool isEnabled;

            public string hash;

            private string cachedHash;
        }
    }

    private static class LoadedAssemblies
    {
        /// <summary>
        /// The ordinal comparer makes keys that differ only in case separate entries;
        /// FindOrLoadAssembly reads and writes this dictionary only under a lock on it.
        /// </summary>
        internal static readonly Dictionary<string, Assembly> Entries = new Dictionary<string, Assembly>(StringComparer.Ordinal);
    }
}

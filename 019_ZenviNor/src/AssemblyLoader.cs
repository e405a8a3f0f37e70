/// <summary>
/// Resolves helper libraries packed as manifest resources of this assembly and caches each loaded
/// library by resource name, so a library is loaded at most once per process.
/// </summary>
internal static class AssemblyLoader
{
    /// <summary>
    /// With flag 4 and a null target, MoveFileEx schedules the path for deletion at the next reboot
    /// instead of moving it.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "MoveFileEx")]
    private static extern bool MoveFileEx(string existingFileName, string newFileName, int flags);

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool VerifyCaller()
    {
        if (!IsCallerInAssembly())
            return false;
        return true;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool IsCallerInAssembly()
    {
        var stackTrace = new System.Diagnostics.StackTrace();
        var stackFrame = stackTrace.GetFrame(3);
        var method = stackFrame == null ? null : stackFrame.GetMethod();
        var type = method == null ? null : method.DeclaringType;
        // A frame whose declaring type is RuntimeMethodHandle is rejected, as is a frame with no
        // declaring type.
        if (type == typeof(System.RuntimeMethodHandle))
            return false;
        if (type == null)
            return false;
        if (type.Assembly != typeof(AssemblyLoader).Assembly)
            return false;
        return true;
    }

    internal static void RegisterResolver()
    {
        // Subscribing twice makes the handler run twice per failed bind, so call this once.
        System.AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
    }

    internal static System.Reflection.Assembly LoadAssemblyByName(string nameOrResource)
    {
        var result = ResolveAssembly(nameOrResource);
        return result;
    }

    private static System.Reflection.Assembly OnAssemblyResolve(object sender, System.ResolveEventArgs args)
    {
        var assembly = ResolveAssembly(args.Name);
        return assembly;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static System.Reflection.Assembly ResolveAssembly(string nameOrResource)
    {
        AssemblyLoader.ResourceExtractor.ResourceInfo resInfo = null;
        // The request is upper-cased, so matching against resource names is case-insensitive only
        // if the resource names are upper case as well.
        var refName = new AssemblyLoader.AssemblyRequest(nameOrResource.ToUpperInvariant());
        var haveStrongName = false;
        // A token present in the request but parsed as null skips the name scan and goes straight
        // to the lookup by encoded full name.
        if (!refName.HasPublicKeyToken || refName.PublicKeyToken != null)
        {
            foreach (var i in AssemblyLoader.ResourceExtractor.EnumerateResources(null))
            {
                if (!i.GetDecodedName().StartsWith(ResourceStrings2.GetString(-922951533), System.StringComparison.Ordinal))
                    continue;
                // Substring(5) assumes the prefix checked just above is exactly five characters
                // long.
                var asmRef = new AssemblyLoader.AssemblyRequest(i.GetDecodedName().Substring(5));
                if (asmRef.Name == refName.Name)
                {
                    if (asmRef.Culture == refName.Culture)
                    {
                        if (!refName.HasPublicKeyToken || asmRef.PublicKeyToken == refName.PublicKeyToken)
                        {
                            // A version mismatch is remembered so the fallback lookup below is
                            // skipped; a wrong version is never loaded in place of the requested
                            // one.
                            if (refName.HasVersion && asmRef.Version != refName.Version)
                            {
                                haveStrongName = true;
                                continue;
                            }
                            resInfo = i;
                            break;
                        }
                    }
                }
            }
        }
        {
            if (resInfo == null && !haveStrongName)
            {
                // The fallback key is the full name without version, Base64-encoded from UTF-8,
                // compared ordinally against the encoded entry names.
                var cookie = refName.ToFullName(false);
                var cookieb = System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(cookie));
                foreach (var j in AssemblyLoader.ResourceExtractor.EnumerateResources(cookieb))
                {
                    resInfo = j;
                    break;
                }
            }
        }
        if (resInfo == null)
            return null;
        {
            var asmDict = AssemblyLoader.AssemblyCache.Assemblies;
            {
                var @lock = asmDict;
                // The whole load runs under the cache lock, so concurrent requests for one
                // resource never read, decrypt or load it twice.
                System.Threading.Monitor.Enter(@lock);
                try
                {
                    System.Reflection.Assembly asm;
                    if (!asmDict.TryGetValue(resInfo.ResourceName, out asm))
                    {
                        var data = AssemblyLoader.ResourceExtractor.ReadResourceBytes(resInfo);
                        {
                            if (data == null)
                                return null;
                        }
                        var load = resInfo.LoadFromFile;
                        {
                            if (!load)
                            {
                                try
                                {
                                    // Images that cannot be loaded from a byte array, such as
                                    // mixed-mode ones, fall through to loading from a temporary
                                    // file.
                                    asm = System.Reflection.Assembly.Load(data);
                                }
                                catch (System.IO.FileLoadException)
                                {
                                    load = true;
                                }
                                catch (System.BadImageFormatException)
                                {
                                    load = true;
                                }
                            }
                        }
                        {
                            if (load)
                            {
                                try
                                {
                                    var path = AssemblyLoader.ResourceExtractor.WriteToTempFile(resInfo, true, data);
                                    asm = System.Reflection.Assembly.LoadFrom(path);
                                }
                                catch
                                {
                                }
                            }
                        }
                        // A null is cached when loading from file failed, so the failure is not
                        // retried.
                        asmDict.Add(resInfo.ResourceName, asm);
                    }
                    return asm;
                }
                finally
                {
                    System.Threading.Monitor.Exit(@lock);
                }
            }
        }
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static byte[] DecryptResource(byte[] data)
    {
        byte[] rs;
        byte[] kd;
        byte freshCycle;
        byte state;
        int i;
        var s = ResourceStrings2.GetString(-922951577);
        kd = System.Convert.FromBase64String(s);
        AssemblyIntegrity.ApplyMask(kd);
        var rc4 = new AssemblyLoader.Rc4Cipher(kd);
        var num = data.Length;
        freshCycle = 0;
        state = 121;
        rs = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        // A new keystream byte is drawn every 32 bytes. Since rs is all zero, each data byte is
        // XORed with the current keystream byte only; for example, bytes 0-31 share one keystream
        // byte and bytes 32-63 share the next.
        for (i = 0; i != num; i++)
        {
            if (freshCycle == 0)
                state = rc4.NextByte();
            freshCycle++;
            if (freshCycle == 32)
                freshCycle = 0;
            data[i] ^= (byte)(state ^ rs[(i >> 2) & 3] ^ rs[freshCycle & 3]);
        }
        return data;
    }

    private sealed class Rc4Cipher
    {
        private int index1;
        private int index2;
        private readonly byte[] sbox = new byte[256];

        public Rc4Cipher(byte[] key)
        {
            var keyLen = key.Length;
            index1 = 0;
            while (index1 < 256)
            {
                sbox[index1] = (byte)index1;
                index1++;
            }
            index2 = 0;
            index1 = 0;
            while (index1 < 256)
            {
                // This is the standard RC4 key schedule. The key must be non-empty, otherwise the
                // modulo by keyLen divides by zero.
                index2 = ((index2 + key[index1 % keyLen]) + sbox[index1]) & 0xFF;
                Swap(index1, index2);
                index1++;
            }
        }

        private void Swap(int a, int b)
        {
            var kb = sbox[a];
            sbox[a] = sbox[b];
            sbox[b] = kb;
        }

        public byte NextByte()
        {
            index1 = (index1 + 1) & 0xFF;
            index2 = (index2 + sbox[index1]) & 0xFF;
            Swap(index1, index2);
            // The byte cast wraps the sum to 0..255, matching the & 0xFF used elsewhere.
            return sbox[(byte)(sbox[index1] + sbox[index2])];
        }
    }

    private static class ResourceExtractor
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Collections.Generic.IEnumerable<AssemblyLoader.ResourceExtractor.ResourceInfo> EnumerateResources(string filter)
        {
            // State -2 marks a fresh enumerable. The first GetEnumerator on the creating thread
            // reuses this object; any other call gets a new copy.
            var d__ = new AssemblyLoader.ResourceExtractor.ResourceEnumerator(-2)
            {
                ManifestList = filter
            };
            return d__;
        }

        internal static byte[] ReadResourceBytes(AssemblyLoader.ResourceExtractor.ResourceInfo info)
        {
            byte[] data;
            {
                var s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(info.ResourceName);
                if (s == null)
                    return null;
                var len = (int)s.Length;
                {
                    data = new byte[len];
                    // A single Read is assumed to fill the whole buffer.
                    s.Read(data, 0, len);
                    s.Dispose();
                }
                if (info.IsEncrypted)
                    data = AssemblyLoader.DecryptResource(data);
            }
            return data;
        }

        internal static string WriteToTempFile(AssemblyLoader.ResourceExtractor.ResourceInfo info, bool acquireFileLock, byte[] data)
        {
            string path;
            {
                var tempPath = System.IO.Path.GetTempPath();
                {
                    var subPath = info.UseResourceFolder ? info.ResourceName : info.Folder;
                    path = System.IO.Path.Combine(tempPath, subPath);
                    try
                    {
                        // If the temp folder cannot be created, a fixed subfolder under local
                        // application data is used instead. An exception raised there propagates
                        // to the caller.
                        System.IO.Directory.CreateDirectory(path);
                    }
                    catch
                    {
                        var lad = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                        {
                            path = System.IO.Path.Combine(lad, ResourceStrings2.GetString(-922951492));
                            path = System.IO.Path.Combine(path, subPath);
                            System.IO.Directory.CreateDirectory(path);
                            if (path == null)
                                throw;
                        }
                    }
                }
            }
            string fileName;
            {
                fileName = System.IO.Path.Combine(path, info.GetFileName());
                // The lock file is opened with FileShare.None and DeleteOnClose, so it serialises
                // writers across processes and vanishes when released.
                var acquire = new AssemblyLoader.ResourceExtractor.TempFileLock(fileName + ResourceStrings2.GetString(-922951537));
                acquire.Acquire();
                try
                {
                    // An existing file is reused as is; its content is not compared with the
                    // resource.
                    if (!System.IO.File.Exists(fileName))
                    {
                        {
                            if (data == null)
                                data = ReadResourceBytes(info);
                        }
                        System.IO.File.WriteAllBytes(fileName, data);
                        if (acquireFileLock)
                        {
                            try
                            {
                                // The file and its folder are scheduled for deletion at the next
                                // reboot. Failures are ignored because the file is already usable.
                                MoveFileEx(fileName, null, 4);
                                MoveFileEx(path, null, 4);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                finally
                {
                    acquire.Release();
                }
            }
            return fileName;
        }

        /// <summary>
        /// Best effort: deletion errors are swallowed, and anything not removed now can be
        /// scheduled for deletion at reboot.
        /// </summary>
        internal static void DeleteFileAndFolder(string nameOrResource, bool scheduleFilesForDelete)
        {
            var removedHere = false;
            try
            {
                System.IO.File.Delete(nameOrResource);
                removedHere = true;
            }
            catch
            {
            }
            {
                var dirPath = System.IO.Path.GetDirectoryName(nameOrResource);

                var dirRemovedHere = false;
                try
                {
                    // This only succeeds if the folder is already empty.
                    System.IO.Directory.Delete(dirPath);
                    dirRemovedHere = true;
                }
                catch
                {
                }
                if (scheduleFilesForDelete)
                {
                    if (!removedHere)
                    {
                        try
                        {
                            MoveFileEx(nameOrResource, null, 4);
                        }
                        catch
                        {
                        }
                    }
                    if (!dirRemovedHere)
                    {
                        try
                        {
                            MoveFileEx(dirPath, null, 4);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        internal struct TempFileLock
        {
            readonly private string lockPath;
            private System.IO.FileStream lockStream;
            public TempFileLock(string path)
            {
                this = default(AssemblyLoader.ResourceExtractor.TempFileLock);
                lockPath = path;
            }

            /// <summary>
            /// Returns false if this instance already holds the lock or the file is held by another
            /// process.
            /// </summary>
            public bool TryAcquire()
            {
                {
                    try
                    {
                        if (lockStream != null)
                            return false;
                        lockStream = new System.IO.FileStream(lockPath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, System.IO.FileShare.None, 128, System.IO.FileOptions.DeleteOnClose);
                    }
                    catch
                    {
                        return false;
                    }
                }
                return true;
            }

            public void Acquire()
            {
                System.Diagnostics.Stopwatch stopwatch = null;
                // The back-off doubles from 25 ms up to a cap of 250 ms (25, 50, 100, 200, 250 and
                // so on), and gives up with a TimeoutException after 300 seconds.
                var waitMS = 25;
                var maxWaitMS = 250;
                while (true)
                {
                    var acquired = TryAcquire();
                    {
                        if (acquired)
                            break;
                    }
                    {
                        if (stopwatch == null)
                            stopwatch = System.Diagnostics.Stopwatch.StartNew();
                        else
                        {
                            if (stopwatch.Elapsed.TotalSeconds > 300d)
                                throw new System.TimeoutException(string.Format(ResourceStrings2.GetString(-922955224), lockPath));
                            if (waitMS < maxWaitMS)
                                waitMS = System.Math.Min(waitMS * 2, maxWaitMS);
                        }
                    }
                    System.Threading.Thread.Sleep(waitMS);
                }
            }

            public void Release()
            {
                {
                    if (lockStream != null)
                    {
                        lockStream.Dispose();
                        lockStream = null;
                    }
                }
            }
        }

        internal sealed class ResourceEnumerator : System.Collections.Generic.IEnumerable<AssemblyLoader.ResourceExtractor.ResourceInfo>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<AssemblyLoader.ResourceExtractor.ResourceInfo>, System.IDisposable, System.Collections.IEnumerator
        {
            private int state;
            private AssemblyLoader.ResourceExtractor.ResourceInfo current;
            private int initialThreadId;
            private string filter;
            public string ManifestList;
            private string[] entries;
            private string folder;
            private int position;
            [System.Diagnostics.DebuggerHidden]
            public ResourceEnumerator(int a)
            {
                state = a;
                initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            }

            [System.Diagnostics.DebuggerHidden]
            void System.IDisposable.Dispose()
            {
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                switch (state)
                {
                    case 0:
                        state = -1;
                        var s = ResourceStrings2.GetString(-922955239);
                        // The manifest is comma-separated: entry 0 is the folder, followed by
                        // groups of four fields per resource (encoded name, flags|resource name,
                        // encoded file name, and one unused field).
                        entries = s.Split(',');
                        if (filter == null)
                        {
                            // An unfiltered scan yields nothing unless the caller check passes.
                            if (!AssemblyLoader.VerifyCaller())
                                return false;
                        }
                        folder = entries[0];
                        position = 1;
                        break;
                    case 1:
                        state = -1;
                        position += 4;
                        break;
                    default:
                        return false;
                }
                while (position < entries.Length)
                {
                    var fn = entries[position];
                    if (filter == null || fn.Equals(filter, System.StringComparison.Ordinal))
                    {
                        var resInfo = new AssemblyLoader.ResourceExtractor.ResourceInfo();
                        resInfo.Folder = folder;
                        resInfo.EncodedName = fn;
                        var kb = entries[position + 1];
                        var e = kb.IndexOf('|');
                        // Flag letters: 'a' marks the resource as encrypted, 'c' forces loading
                        // from a file, 'f' uses the resource name as the temp subfolder.
                        if (e >= 0)
                        {
                            var flags = kb.Substring(0, e);
                            kb = kb.Substring(e + 1);
                            resInfo.IsEncrypted = flags.IndexOf('a') != -1;
                            resInfo.LoadFromFile = flags.IndexOf('c') != -1;
                            resInfo.UseResourceFolder = flags.IndexOf('f') != -1;
                        }
                        resInfo.ResourceName = kb;
                        resInfo.EncodedFileName = entries[position + 2];
                        current = resInfo;
                        state = 1;
                        return true;
                    }
                    position += 4;
                }
                return false;
            }

            AssemblyLoader.ResourceExtractor.ResourceInfo System.Collections.Generic.IEnumerator<AssemblyLoader.ResourceExtractor.ResourceInfo>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                throw new System.NotSupportedException();
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            System.Collections.Generic.IEnumerator<AssemblyLoader.ResourceExtractor.ResourceInfo> System.Collections.Generic.IEnumerable<AssemblyLoader.ResourceExtractor.ResourceInfo>.GetEnumerator()
            {
                AssemblyLoader.ResourceExtractor.ResourceEnumerator kb;
                if (state == -2 && initialThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
                {
                    state = 0;
                    kb = this;
                }
                else
                    kb = new AssemblyLoader.ResourceExtractor.ResourceEnumerator(0);
                kb.filter = ManifestList;
                return kb;
            }

            [System.Diagnostics.DebuggerHidden]
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                var d__ = ((System.Collections.Generic.IEnumerable<AssemblyLoader.ResourceExtractor.ResourceInfo>)this).GetEnumerator();
                return d__;
            }
        }

        internal sealed class ResourceInfo
        {
            public string EncodedName;
            private string decodedName;
            public string Folder;
            public string ResourceName;
            public bool IsEncrypted;
            public bool Reserved1;
            public bool LoadFromFile;
            public bool Reserved2;
            public bool Reserved3;
            public bool UseResourceFolder;
            public string EncodedFileName;
            private string fileName;

            /// <summary>
            /// Decoded once, from Base64 UTF-8, and cached.
            /// </summary>
            public string GetDecodedName()
            {
                if (decodedName == null)
                {
                    var ipsb = System.Convert.FromBase64String(EncodedName);
                    decodedName = System.Text.Encoding.UTF8.GetString(ipsb, 0, ipsb.Length);
                }
                return decodedName;
            }

            public string GetFileName()
            {
                if (fileName == null)
                {
                    var ipsb = System.Convert.FromBase64String(EncodedFileName);
                    fileName = System.Text.Encoding.UTF8.GetString(ipsb, 0, ipsb.Length);
                }
                return fileName;
            }
        }
    }

    private struct AssemblyRequest
    {
        public System.Version Version;
        public bool HasVersion;
        public string Name;
        public string Culture;
        public bool HasCulture;
        public string PublicKeyToken;
        public bool HasPublicKeyToken;
        public AssemblyRequest(string name)
        {
            // Parses a display name. Unrecognised parts become the name, so when several parts are
            // unrecognised the last one wins.
            this = default(AssemblyLoader.AssemblyRequest);
            Version = new System.Version();
            Name = string.Empty;
            foreach (var s in name.Split(','))
            {
                var s1 = s.Trim();
                if (s1.StartsWith(ResourceStrings2.GetString(-922955102), System.StringComparison.OrdinalIgnoreCase))
                {
                    // Throws if the version text is malformed.
                    Version = new System.Version(s1.Substring(ResourceStrings2.GetString(-922955102).Length));
                    HasVersion = true;
                }
                else if (s1.StartsWith(ResourceStrings2.GetString(-922955085), System.StringComparison.OrdinalIgnoreCase))
                {
                    Culture = s1.Substring(ResourceStrings2.GetString(-922955085).Length);
                    if (Culture.Equals(ResourceStrings2.GetString(-922955132), System.StringComparison.OrdinalIgnoreCase))
                        Culture = null;
                    HasCulture = true;
                }
                else if (s1.StartsWith(ResourceStrings2.GetString(-922955114), System.StringComparison.OrdinalIgnoreCase))
                {
                    PublicKeyToken = s1.Substring(ResourceStrings2.GetString(-922955114).Length);
                    if (PublicKeyToken.Equals(ResourceStrings2.GetString(-923330112), System.StringComparison.OrdinalIgnoreCase))
                        PublicKeyToken = null;
                    HasPublicKeyToken = true;
                }
                else
                    Name = s1;
            }
        }

        public string ToFullName(bool includeVersion)
        {
            var s = new System.Text.StringBuilder();
            s.Append(Name);
            if (includeVersion)
                s.Append(ResourceStrings2.GetString(-922955168)).Append(Version);
            s.Append(ResourceStrings2.GetString(-922955137)).Append(Culture ?? ResourceStrings2.GetString(-922955186)).Append(ResourceStrings2.GetString(-922955184)).Append(PublicKeyToken ?? ResourceStrings2.GetString(-923427561));
            return s.ToString();
        }
    }

    private static class AssemblyCache
    {
        /// <summary>
        /// Ordinal keys on resource names. Every access must hold the lock taken in
        /// ResolveAssembly.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<string, System.Reflection.Assembly> Assemblies = new(System.StringComparer.Ordinal);
    }
}

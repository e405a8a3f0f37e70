/// <summary>
/// Loads font faces from byte arrays, files or whole directory trees into native buffers, and
/// caches the faces each load added, keyed by content hash or by full path. All shared state is
/// touched under one lock. Byte-array loads all go into a single buffer, while each file gets its
/// own buffer, kept under its full path, which FindEntry searches. New faces are found by comparing
/// a buffer's face list before and after a load. Reset disposes every buffer and empties every
/// cache.
/// </summary>
internal static class SchemaCache {
    /// <summary>
    /// Guards all the static state below; LoadFromDirectory reaches it only through LoadFromFile,
    /// one file at a time.
    /// </summary>
    private static object syncRoot = new object();
    /// <summary>
    /// Holds a file's buffer only when loading it succeeded; buffers that were never registered are
    /// disposed.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, NativeBuffer> fileBuffers = new System.Collections.Generic.Dictionary<string, NativeBuffer>();
    /// <summary>
    /// Every byte-array load writes into this one buffer, so its face list grows from call to call
    /// until Reset.
    /// </summary>
    private static NativeBuffer memoryBuffer = new NativeBuffer();
    /// <summary>
    /// Keys are the Base64 of the MD5 of the input bytes, so the same content hits the cache
    /// whichever array it comes in.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>> facesByHash = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>>();
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>> facesByPath = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>>();
    public static void Reset() {
        lock (syncRoot) {
            foreach (NativeBuffer buffer in fileBuffers.Values) {
                buffer.Dispose();
            }
            fileBuffers = new System.Collections.Generic.Dictionary<string, NativeBuffer>();
            // The memory buffer is replaced, not just disposed, so later byte loads start from an
            // empty face list.
            memoryBuffer.Dispose();
            memoryBuffer = new NativeBuffer();
            facesByHash = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>>();
            facesByPath = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>>();
        }
    }
    public static System.Collections.Generic.List<FontFace> LoadFromBytes(byte[] data) {
        string hash;
        // The hash is computed before taking the lock, so only the cache lookup and the load wait
        // on other callers.
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create()) {
            hash = System.Convert.ToBase64String(md5.ComputeHash(data));
        }
        lock (syncRoot) {
            if (facesByHash.ContainsKey(hash)) {
                return facesByHash[hash];
            }
            // The copy is what gets pinned, so the caller's array is never pinned.
            byte[] copy = new byte[data.Length];
            System.Buffer.BlockCopy(data, 0, copy, 0, data.Length);
            // A snapshot of the faces taken before the write lets GetAdded pick out only what this
            // load contributed.
            FontFace[] before = (FontFace[])memoryBuffer.GetBuffers().Clone();
            // Pinning keeps the address handed to WriteBytes valid during the call; the finally
            // frees the handle even when the write throws.
            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(copy, System.Runtime.InteropServices.GCHandleType.Pinned);
            try {
                memoryBuffer.WriteBytes(handle.AddrOfPinnedObject(), copy.Length);
            } finally {
                handle.Free();
            }
            System.Collections.Generic.List<FontFace> added = GetAdded(before, memoryBuffer.GetBuffers());
            // If the face count didn't change, null is returned and nothing is cached, so the same
            // bytes are loaded again on the next call.
            if (added != null) {
                facesByHash.Add(hash, added);
            }
            return added;
        }
    }
    public static System.Collections.Generic.List<FontFace> LoadFromFile(string path) {
        // Normalizing first makes relative and absolute spellings of one file share the same cache
        // entries.
        string fullPath = System.IO.Path.GetFullPath(path);
        lock (syncRoot) {
            if (facesByPath.ContainsKey(fullPath)) {
                return facesByPath[fullPath];
            }
            FontFace[] before = new FontFace[0];
            NativeBuffer buffer;
            // A registered buffer can lack a cached list when its earlier load added no faces. Its
            // current faces then become the baseline, and with no new write the result is null.
            if (fileBuffers.ContainsKey(fullPath)) {
                buffer = fileBuffers[fullPath];
                before = (FontFace[])buffer.GetBuffers().Clone();
            } else {
                buffer = new NativeBuffer();
                try {
                    // The buffer is registered only after WriteText returns; a
                    // FileNotFoundException from it moves to the fallback below.
                    buffer.WriteText(fullPath);
                    fileBuffers.Add(fullPath, buffer);
                } catch (System.IO.FileNotFoundException) {
                    // Fallback for a file that exists: reads its bytes and, if the first four
                    // bytes decoded as UTF-8 match a stored signature, converts them and writes
                    // the result into the buffer.
                    if (System.IO.File.Exists(fullPath)) {
                        byte[] data = null;
                        using (System.IO.FileStream stream = System.IO.File.OpenRead(fullPath)) {
                            data = new byte[stream.Length];
                            stream.Read(data, 0, data.Length);
                            stream.Close();
                        }
                        if (data != null && data.Length >= 4 && System.Text.Encoding.UTF8.GetString(data, 0, 4) == ResourceStrings2.GetString(-923528300)) {
                            byte[] converted = OutlineConverter.ConvertPath(data);
                            System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.Alloc(converted, System.Runtime.InteropServices.GCHandleType.Pinned);
                            try {
                                try {
                                    buffer.WriteBytes(handle.AddrOfPinnedObject(), converted.Length);
                                    fileBuffers.Add(fullPath, buffer);
                                } catch (System.IO.FileNotFoundException) {
                                }
                            } finally {
                                handle.Free();
                            }
                        }
                    }
                }
            }
            // For a new buffer the baseline is empty, so every face it holds counts as added: 3
            // faces loaded gives a list of 3.
            System.Collections.Generic.List<FontFace> added = GetAdded(before, buffer.GetBuffers());
            // A buffer that never got registered is disposed once its faces are compared.
            if (!fileBuffers.ContainsKey(fullPath)) {
                buffer.Dispose();
            }
            if (added != null) {
                facesByPath.Add(fullPath, added);
            }
            return added;
        }
    }
    public static FontFace FindEntry(GlyphFont font) {
        // The lookup takes the lock and matches the display name directly against full-path keys.
        lock (syncRoot) {
            if (!string.IsNullOrEmpty(font.GetDisplayName()) && fileBuffers.ContainsKey(font.GetDisplayName())) {
                // Returns the first face in that file's buffer that supports the font's outlines.
                // It returns null for an empty name, for a name that isn't a loaded path, and when
                // no face matches.
                foreach (FontFace face in fileBuffers[font.GetDisplayName()].GetBuffers()) {
                    if (face.SupportsStyle(font.GetOutlines())) {
                        return face;
                    }
                }
            }
            return null;
        }
    }
    public static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>> LoadFromDirectory(string directory, bool recursive) {
        System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>> result = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>>();
        LoadFromDirectory(directory, recursive, result);
        return result;
    }
    private static void LoadFromDirectory(string directory, bool recursive, System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<FontFace>> result) {
        // Each file goes through LoadFromFile, so files already cached return their stored list; a
        // file that yields null is left out of the result.
        foreach (string file in System.IO.Directory.GetFiles(directory)) {
            string fullPath;
            System.Collections.Generic.List<FontFace> faces;
            fullPath = System.IO.Path.GetFullPath(file);
            faces = LoadFromFile(fullPath);
            if (faces != null) {
                if (!result.ContainsKey(fullPath)) {
                    result.Add(fullPath, faces);
                }
            }
        }
        // Subdirectories fill the same dictionary, so files from the whole tree end up in one flat
        // map keyed by full path.
        if (recursive) {
            foreach (string subdirectory in System.IO.Directory.GetDirectories(directory)) {
                LoadFromDirectory(subdirectory, recursive, result);
            }
        }
    }
    private static System.Collections.Generic.List<FontFace> GetAdded(FontFace[] before, FontFace[] after) {
        // Only the counts are compared here, so equal lengths return null even if the contents
        // differ. Otherwise the result is every face in after that has no Equals match in before.
        if (before.Length == after.Length) {
            return null;
        }
        System.Collections.Generic.List<FontFace> added = new System.Collections.Generic.List<FontFace>();
        foreach (FontFace face in after) {
            if (!ContainsFace(before, face)) {
                added.Add(face);
            }
        }
        return added;
    }
    private static bool ContainsFace(FontFace[] faces, FontFace face) {
        foreach (FontFace existing in faces) {
            if (face.Equals(existing)) {
                return true;
            }
        }
        return false;
    }
}

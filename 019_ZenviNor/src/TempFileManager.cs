/*
 * Loads font sources into a module loader and finds faces by family name, optionally staging the
 * sources as temporary files. Each source is keyed by a hash of its path or its bytes, and a key
 * already seen is not loaded again. With temp files on, file sources are copied into the font
 * folder and byte sources are written into a per-instance directory. Dispose releases the loader
 * and deletes these files and folders, with a static lock guarding the folder cleanup and setup.
 */
using System;
using System.Collections.Generic;
using System.IO;

sealed class TempFileManager : IDisposable
{
    readonly string fontFolder;
    string tempDirectory;
    bool useTempFiles;
    bool disposed;
    ModuleLoader loader;
    readonly List<string> loadedKeys = new List<string>();
    readonly List<string> loadedFiles = new List<string>();
    /// <summary>
    /// Static, so every instance serializes its folder setup and cleanup on the same lock.
    /// </summary>
    static readonly object syncRoot = new object();
    /// <summary>
    /// The first EnsureFolders call in the process clears this flag, and only that call wipes the
    /// root folder.
    /// </summary>
    static bool firstRun = true;
    static readonly string tempRoot = Path.GetTempPath() + ResourceStrings2.GetString(-922807091);
    public void Dispose() { ReleaseResources(true); GC.SuppressFinalize(this); }
    /// <summary>
    /// Runs once; later calls return at once because disposed is set after cleanup.
    /// </summary>
    protected void ReleaseResources(bool disposing) { if (disposed) return; if (loader != null) { loader.Dispose(); loader = null; } DeleteTempFiles(); disposed = true; }
    /// <summary>
    /// The font's own source is loaded first so its faces are present for the name search. Returns
    /// null when no face matches.
    /// </summary>
    public FontFace ResolveFile(TextFont2 font) { LoadSource(font.GetFont().GetStreamSource()); return FindFont(font.GetFontName()); }
    string GetTempDirectory()
    {
        if (!Directory.Exists(tempRoot)) Directory.CreateDirectory(tempRoot);
        // The GUID-named directory is chosen once per instance and then reused. The existence
        // checks recreate either level if it was removed in the meantime.
        if (tempDirectory == null) tempDirectory = PathUtility.JoinSegments(new string[] { tempRoot, Guid.NewGuid().ToString() });
        if (!Directory.Exists(tempDirectory)) Directory.CreateDirectory(tempDirectory);
        return tempDirectory;
    }
    void LoadSource(StreamSource3 source)
    {
        string key = ComputeKey(source);
        if (loadedKeys.LastIndexOf(key) > -1) return;
        FileStreamSource2 fileSource = source as FileStreamSource2;
        if (fileSource != null)
        {
            if (useTempFiles)
            {
                string copy = PathUtility.JoinSegments(new string[] { fontFolder, key + Path.GetExtension(fileSource.GetPath()) });
                // The copy is named by the path key, so an existing copy is reused only for the
                // same source path.
                if (!File.Exists(copy)) File.Copy(fileSource.GetPath(), copy, true);
                loader.LoadFile(copy);
                loadedFiles.Add(copy);
            }
            else
            {
                loader.LoadFile(fileSource.GetPath());
                loadedFiles.Add(fileSource.GetPath());
            }
        }
        else
        {
            MemoryBlock block = source as MemoryBlock; if (block != null) LoadBytes(block.GetData(), key);
        }
        // The key is recorded even when nothing was loaded. For example, a source that is neither
        // a file nor a memory block gets a null key, so later sources of that kind are skipped
        // too.
        loadedKeys.Add(key);
    }
    void LoadBytes(byte[] data, string key)
    {
        if (useTempFiles)
        {
            // Path.GetFileName leaves the hex key unchanged, so the file is named by its content
            // hash and identical bytes share one file.
            string path = PathUtility.JoinSegments(new string[] { GetTempDirectory(), Path.GetFileName(key) });
            if (!File.Exists(path))
            {
                // CreateNew throws rather than overwrite if the file appears between the existence
                // check and the open.
                using (FileStream stream = new FileStream(path, FileMode.CreateNew)) { stream.Write(data, 0, data.Length); stream.Flush(); }
                FileInfo info = new FileInfo(path); info.Attributes = FileAttributes.Temporary;
            }
            loader.LoadFile(path);
            loadedFiles.Add(path);
        }
        else loader.LoadBytes(data);
    }
    FontFace FindFont(string name)
    {
        foreach (FontFace face in loader.GetItemArray()) { if (BinaryUtil.MatchesName(face.GetFamilyName(), name)) return face; }
        return null;
    }
    void DeleteTempFiles()
    {
        if (useTempFiles)
        {
            foreach (string file in loadedFiles) { TryDeleteFile(file); }
            loadedFiles.Clear();
            if (tempDirectory != null) { DirectoryInfo directory = new DirectoryInfo(tempDirectory); if (directory.Exists) { try { directory.Delete(true); } catch { } } }
            lock (syncRoot)
            {
                DirectoryInfo root = new DirectoryInfo(Path.GetTempPath() + ResourceStrings2.GetString(-922807043));
                DirectoryInfo folder = new DirectoryInfo(fontFolder);
                if (folder.Exists) { try { folder.Delete(true); } catch { } }
                // The root folder is removed only when it is empty, so content still used
                // elsewhere stays.
                if (root.Exists && root.GetFiles().Length == 0 && root.GetDirectories().Length == 0) { try { root.Delete(true); } catch { } }
            }
        }
        else loadedFiles.Clear();
    }
    bool TryDeleteFile(string path) { try { File.Delete(path); return true; } catch { return false; } }
    void EnsureFolders()
    {
        lock (syncRoot)
        {
            DirectoryInfo root = new DirectoryInfo(Path.GetTempPath() + ResourceStrings2.GetString(-922807043));
            if (firstRun) { firstRun = false; if (root.Exists) root.Delete(true); }
            DirectoryInfo folder = new DirectoryInfo(fontFolder);
            if (!folder.Exists) folder.Create();
        }
    }
    static string ComputeKey(StreamSource3 source)
    {
        // A file source is keyed by its path text, not its contents, so the same path gives the
        // same key even after the file changes. Memory blocks are keyed by their bytes.
        FileStreamSource2 fileSource = source as FileStreamSource2; if (fileSource != null) return ToHexString(ComputeHash(System.Text.Encoding.Default.GetBytes(fileSource.GetPath())));
        MemoryBlock block = source as MemoryBlock; if (block != null) return ToHexString(ComputeHash(block.GetData()));
        return null;
    }
    static byte[] ComputeHash(byte[] data) { ChecksumHasher hasher = new ChecksumHasher(); return hasher.ComputeHash(data); }
    /// <summary>
    /// Each byte is formatted with a format string from the resources and appended in order.
    /// </summary>
    public static string ToHexString(byte[] data) { System.Text.StringBuilder builder = new System.Text.StringBuilder(data.Length * 2); for (int index = 0; index < data.Length; index++) { builder.Append(data[index].ToString(ResourceStrings2.GetString(-923522838))); } return builder.ToString(); }
}

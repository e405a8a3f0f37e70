/*
 * Registers font data with a PrivateFontRegistry so that GetFontFamily can return a
 * System.Drawing.FontFamily for a FontSpec. Each source is loaded at most once, keyed by a hex
 * hash of its file name or of its bytes. File-based fonts are added by path and remembered, while
 * in-memory fonts are pinned with a GCHandle and added by address. Dispose releases the registry,
 * frees every pin and deletes remembered files that lie inside a shared temp folder created once
 * per process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class PrivateFontLoader : IDisposable
{
    /// <summary>
    /// The pins must stay alive while the registry may read their memory; they are freed only in
    /// Dispose4, after the registry itself is disposed.
    /// </summary>
    private readonly List<GCHandle> pinnedHandles = new List<GCHandle>();

    private readonly List<string> fontFiles = new List<string>();

    private bool disposed;

    private PrivateFontRegistry fontRegistry;

    private readonly Dictionary<string, StreamSource2> loadedFonts;

    public PrivateFontLoader()
    {
        fontRegistry = new PrivateFontRegistry();
        loadedFonts = new Dictionary<string, StreamSource2>();
        EnsureTempFolder();
    }

    /// <summary>
    /// Fixed folder under the user temp path; on dispose, only files whose path contains this
    /// folder's full name are deleted.
    /// </summary>
    private static readonly string TempFolderPath = Path.Combine(
        Path.Combine(Path.GetTempPath(), "Aspose"),
        "3A132999-9CD8-4682-95F1-32BBE47702F3");

    public void Dispose()
    {
        Dispose4(true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose4(bool disposing)
    {
        if (disposed)
        {
            return;
        }

        // The registry is disposed first, so the pinned buffers are released only after the object
        // that was given their addresses is gone.
        if (fontRegistry != null)
        {
            fontRegistry.Dispose();
            fontRegistry = null;
        }

        pinnedHandles.ForEach(
            delegate(GCHandle handle)
            {
                FreeHandle(handle);
            });
        DeleteTempFiles();

        disposed = true;
    }

    public System.Drawing.FontFamily GetFontFamily(FontSpec font)
    {
        // LoadFont does nothing for a source already seen, so repeated calls only resolve the
        // family.
        LoadFont(font.TrueTypeFont.Data, font.Style);

        return fontRegistry.ResolveFamily(font.FamilyName, font.Style);
    }

    private void LoadFont(StreamSource2 source, System.Drawing.FontStyle style)
    {
        FontFile4 trueTypeOpenTypeFont;
        var fontKey = GetFontKey(source);
        // Two FontFile4 sources with the same file name, or two byte sources with identical bytes,
        // share a key and are registered only once. A source of neither type yields a null key,
        // and ContainsKey then throws ArgumentNullException.
        if (loadedFonts.ContainsKey(fontKey))
        {
            return;
        }

        if ((trueTypeOpenTypeFont = source as FontFile4) != null)
        {
            var filePath = trueTypeOpenTypeFont.FileName;
            fontRegistry.AddFontFile(filePath, style);

            fontFiles.Add(filePath);
        }
        else if (source is ByteArrayStreamSource openTypeFontBase)
        {
            AddFontData(openTypeFontBase.Data, style);
        }

        // The key is recorded only after registration succeeds, so if AddFontFile or AddFontMemory
        // throws, a later call tries again.
        loadedFonts.Add(fontKey, source);
    }

    private void AddFontData(byte[] data, System.Drawing.FontStyle style)
    {
        // Pinning keeps the garbage collector from moving the array while the registry holds its
        // address.
        GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
        try
        {
            fontRegistry.AddFontMemory(handle.AddrOfPinnedObject(), data.Length, style);
            pinnedHandles.Add(handle);
        }
        catch
        {
            // If registration fails, the pin is released and the exception is rethrown.
            handle.Free();
            throw;
        }
    }

    private void DeleteTempFiles()
    {
        foreach (var item in fontFiles)
        {
            string filePath = item;
            var cnt = 10000;

            ReleaseFile(filePath, cnt);
            // Fonts loaded from outside the temp folder stay on disk; the check is a substring
            // test on the path.
            if (item.Contains(tempFolder))
            {
                TryDeleteFile(item);
            }
        }

        fontFiles.Clear();
    }

    public static void ReleaseFile(string fileName, int count)
    {
    }

    private static void FreeHandle(GCHandle handle)
    {
        RuntimePlatform.IsNotWindows();
        handle.Free();
    }

    /// <summary>
    /// Failures such as a locked file are swallowed and reported as false, and DeleteTempFiles
    /// ignores the result.
    /// </summary>
    private static bool TryDeleteFile(string fileName)
    {
        try
        {
            File.Delete(fileName);
            return true;
        }
        catch
        {
            return false;
        }
    }

    private static void EnsureTempFolder()
    {
        // The folder is checked again under the lock, so constructors that run at the same time
        // create it only once; DirectoryInfo.Create does nothing if the folder already exists.
        if (tempFolder == null)
        {
            lock (TempFolderPath)
            {
                if (tempFolder == null)
                {
                    var dirInfo = new DirectoryInfo(TempFolderPath);
                    dirInfo.Create();
                    tempFolder = dirInfo.FullName;
                }
            }
        }
    }

    private static string tempFolder;

    private static string GetFontKey(StreamSource2 source)
    {
        FontFile4 trueTypeOpenTypeFont;
        ByteArrayStreamSource openTypeFontBase;
        if ((trueTypeOpenTypeFont = source as FontFile4) != null)
        {
            // The key for a file font hashes its file name, not its contents, so a changed file at
            // the same path is not loaded again.
            var buffer = System.Text.Encoding.Default.GetBytes(trueTypeOpenTypeFont.FileName);
            return ToHexString(ComputeHash(buffer));
        }

        if ((openTypeFontBase = source as ByteArrayStreamSource) != null)
        {
            return ToHexString(ComputeHash(openTypeFontBase.Data));
        }

        return null;
    }

    private static byte[] ComputeHash(byte[] data)
    {
        var hasher = new FontHasher();
        var hash = hasher.ComputeHash(data);
        return hash;
    }

    public static string ToHexString(byte[] data)
    {
        // Each byte becomes two uppercase hex digits; for example, {0x0A, 0xFF} gives "0AFF".
        var sb = new System.Text.StringBuilder(data.Length * 2);
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("X2"));
        }

        return sb.ToString();
    }
}

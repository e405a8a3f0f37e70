/*
 * Keeps a font list cached in a file under local application data, checked against the font
 * folder's last-write time. GetFonts works out that time and reads the cache when it exists and
 * its stored time matches exactly. Otherwise it rescans the folder through LoadFonts and writes a
 * fresh cache. Failures creating the directory or writing the cache are swallowed, so a scan
 * result is still returned when the cache cannot be saved.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class FontCache
{
    private readonly string cacheFilePath;
    /// <summary>
    /// Set only in the constructor, so an instance that has just written the cache keeps
    /// rescanning; a new instance picks the file up.
    /// </summary>
    private bool cacheExists;

    public FontCache()
    {
        cacheFilePath = Path.Combine(GetCacheDirectory(), ResourceStrings2.GetString(-922952332));
        if (File.Exists(cacheFilePath))
        {
            cacheExists = true;
        }
        if (!cacheExists)
        {
            // A failure here is ignored; a later SaveCache into the missing directory then fails
            // and is swallowed as well.
            try
            {
                Directory.CreateDirectory(GetCacheDirectory());
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Static, so font scans are serialized across all FontCache instances.
    /// </summary>
    private static object syncRoot = new object();

    public static Dictionary<string, NameIndex> LoadFonts(string folder)
    {
        lock (syncRoot)
        {
            FontLibrary library = new FontLibrary(folder);
            return library.GetFonts();
        }
    }

    public Dictionary<string, NameIndex> GetFonts(string folder)
    {
        DateTime lastWrite = Directory.GetLastWriteTimeUtc(folder);
        // Outside Windows, the newest write time among the folder and its immediate subdirectories
        // is used; deeper folders are not checked.
        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
        {
            foreach (string directory in Directory.GetDirectories(folder))
            {
                DateTime directoryWrite = Directory.GetLastWriteTimeUtc(directory);
                if (directoryWrite > lastWrite)
                {
                    lastWrite = directoryWrite;
                }
            }
        }
        Dictionary<string, NameIndex> fonts = null;
        bool upToDate = false;
        if (cacheExists)
        {
            using (XmlEntryReader reader = new XmlEntryReader(cacheFilePath))
            {
                // Exact equality: a stored time that is either earlier or later forces a rescan.
                upToDate = lastWrite == reader.GetTimestamp();
                if (upToDate)
                {
                    fonts = reader.ReadEntries();
                }
            }
        }
        if (!upToDate)
        {
            fonts = LoadFonts(folder);
            try
            {
                SaveCache(fonts, lastWrite);
            }
            catch (Exception)
            {
            }
        }
        return fonts;
    }

    /// <summary>
    /// Writes the timestamp first, then for each family up to four records, in the order regular,
    /// italic, bold, bold-italic.
    /// </summary>
    private void SaveCache(Dictionary<string, NameIndex> fonts, DateTime timestamp)
    {
        using (XmlItemWriter writer = new XmlItemWriter(cacheFilePath))
        {
            writer.WriteDate(timestamp);
            foreach (KeyValuePair<string, NameIndex> entry in fonts)
            {
                List<FontCacheRecord> records = new List<FontCacheRecord>(4);
                AddRecord(records, entry.Value.Fetch(FontStyle2.Regular));
                AddRecord(records, entry.Value.Fetch(FontStyle2.Italic));
                AddRecord(records, entry.Value.Fetch(FontStyle2.Bold));
                AddRecord(records, entry.Value.Fetch(FontStyle2.Bold | FontStyle2.Italic));
                writer.WriteItems(entry.Key, records);
            }
        }
    }

    private string GetCacheDirectory()
    {
        return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ResourceStrings2.GetString(-923338975)), ResourceStrings2.GetString(-922952374));
    }

    private void AddRecord(IList<FontCacheRecord> records, ResourceEntry2 entry)
    {
        // Null entries are skipped, so a family may be written with fewer than four records.
        if (entry == null)
        {
            return;
        }
        // Entry names are joined with a separator taken from the resource strings; file type and
        // size are stored as text.
        string joinedEntries = string.Join(ResourceStrings2.GetString(-923309886), entry.GetEntries().ToArray());
        FontFileType fileType = entry.GetParent();
        long size = entry.GetItem().GetSize();
        records.Add(new FontCacheRecord(entry.GetCaption(), entry.GetDirectoryName(), joinedEntries, fileType.ToString(), entry.GetKind(), size.ToString()));
    }
}

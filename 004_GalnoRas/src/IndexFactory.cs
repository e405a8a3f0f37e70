/*
 * Sets up a search index according to a storage mode. ChooseIndexMode derives the mode from an
 * in-memory flag, a force-create flag and whether an index exists at the path. Every other method
 * switches on that mode to decide whether to check the stored version, clear the directory, open
 * or create the index, and load default or stored dictionaries. Unknown modes raise
 * NotSupportedException. AppendIndexedItems then wraps each index entry in a cache entry and adds
 * it to a list.
 */
using System;
using System.IO;
using GalnoRas.Search;
using GalnoRas.Search.Dictionaries;

internal static class IndexFactory
{
    public static StorageMode ChooseIndexMode(bool a, bool b, string c)
    {

        // With the in-memory flag set, the force-create flag is ignored, and an existing index is
        // always loaded rather than rebuilt.
        if (a)
        {
            if (FileSizes.IndexExists(c))
            {
                return StorageMode.LoadInMemoryFromDisk;
            }
            else
            {
                return StorageMode.CreateInMemory;
            }
        }
        else
        {
                // When not in memory, the force-create flag wins even if an index exists.
                // Otherwise an existing index is loaded and a missing one is created on disk.
                if (b)
                {
                    return StorageMode.CreateOnDisk;
                }

                if (FileSizes.IndexExists(c))
                {
                    return StorageMode.LoadFromDisk;
                }

                return StorageMode.CreateOnDisk;
        };
    }

    public static String DescribeMode(StorageMode a)
    {
        switch (a)
        {
            case StorageMode.CreateInMemory:
                return "Index created in memory.";
            case StorageMode.CreateOnDisk:
                return "Index created on disk.";
            case StorageMode.LoadFromDisk:
                return "Index loaded from disk.";
            case StorageMode.LoadInMemoryFromDisk:
                return "Index loaded into memory completely.";
        }

        throw new NotSupportedException(a.ToString());
    }

    public static void CheckIndexVersion(StorageMode a, string b)
    {
        // Only modes that read an existing index need a version check; freshly created indexes
        // pass through.
        switch (a)
        {
            case StorageMode.CreateInMemory:
            case StorageMode.CreateOnDisk:
                break;
            case StorageMode.LoadFromDisk:
            case StorageMode.LoadInMemoryFromDisk:
                CheckIndexVersion(b);
                break;
            default:
                throw new NotSupportedException(a.ToString());
        }
    }

    private static void CheckIndexVersion(string indexPath)
    {
        IBlockReader indexVersion = IndexUpdater.CreateVersionHandler(indexPath);
        // A handler that is not at its end means the stored version differs. HasMore separates an
        // index that can be upgraded from one that cannot, and each case gets its own exception
        // message.
        if (!indexVersion.IsEnd())
        {
            if (indexVersion.HasMore())
            {
                throw new InvalidOperationException("Incorrect index version. Please use IndexUpdater class to update index version.");
            }

            throw new InvalidOperationException("Incorrect index version. This version can not be updated.");
        }
    }

    public static SearchIndex4 OpenIndex(StorageMode a, IndexSettings b, string c)
    {
        switch (a)
        {
            case StorageMode.LoadFromDisk:
                return new SearchIndex4(c);
            case StorageMode.LoadInMemoryFromDisk:
                {
                    SearchIndex4 index = new SearchIndex4(c);
                    index.GetSettings().SetInMemoryIndex(true);
                    return index;
                }
            case StorageMode.CreateInMemory:
            case StorageMode.CreateOnDisk:
                // Both create modes use the settings constructor; whether it stays in memory is
                // left to the settings passed in.
                return new SearchIndex4(b, c);
        }

        throw new NotSupportedException(a.ToString());
    }

    public static void PrepareDirectory(StorageMode a, string b)
    {
        switch (a)
        {
            case StorageMode.CreateInMemory:
            case StorageMode.LoadFromDisk:
            case StorageMode.LoadInMemoryFromDisk:
                break;
            case StorageMode.CreateOnDisk:
                // Only on-disk creation empties the target directory; in-memory creation leaves
                // any existing files untouched.
                ClearIndexDirectory(b);
                break;
            default:
                throw new NotSupportedException(a.ToString());
        }
    }

    private static void ClearIndexDirectory(string path)
    {
        // The directory itself is kept: top-level subdirectories are deleted recursively and then
        // top-level files are removed. A missing directory is created, unless the path is null or
        // empty.
        if (Directory.Exists(path))
        {
            foreach (string indexSubdirectory in Directory.GetDirectories(path, "*", SearchOption.TopDirectoryOnly))
            {
                Directory.Delete(indexSubdirectory, true);
            }

            foreach (string indexSubFile in Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly))
            {
                File.Delete(indexSubFile);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(path))
            {
                Directory.CreateDirectory(path);
            }
        }
    }

    public static void UpdateDictionaries(StorageMode a, DictionaryRepository b)
    {
        switch (a)
        {
            case StorageMode.CreateInMemory:
            case StorageMode.CreateOnDisk:
                // New indexes get default dictionaries, while loaded indexes try to load their
                // stored ones.
                b.LoadDefaultAll();
                break;
            case StorageMode.LoadFromDisk:
            case StorageMode.LoadInMemoryFromDisk:
                b.TryLoadAll();
                break;
            default:
                throw new NotSupportedException(a.ToString());
        }
    }

    public static void AppendIndexedItems(SearchIndex4 a, TempFileAllocator b, DisposableItemList c)
    {
        // Offsets and lengths are parallel arrays read by entry number, so both must hold at least
        // GetEntryCount elements.
        int[] startOffsets = a.GetStartOffsets();
        int[] lengths = a.GetLengths();

        for (int i = 0; i < a.GetEntryCount(); ++i)
        {
            int start = startOffsets[i];
            int length = lengths[i];

            CacheEntryStore document = CacheEntryStore.CreateFromFile(
                a.GetSettings().InMemoryIndex,
                b,
                start,
                length,
                a.GetDirectory(),
                i
            );

            c.Add(document);
        }
    }
}

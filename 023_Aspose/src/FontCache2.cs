/*
 * Loads fonts from files, directories or byte arrays into FontLoader instances and returns, for
 * each source, the FontFamily objects that the load added. Each load copies the loader's family
 * list, adds the font, then compares the new list against the copy in GetNewFamilies. Results are
 * cached by full path, or by an MD5 hash of the bytes. All shared state is guarded by SyncRoot,
 * and buffers handed to loaders stay pinned until ClearCaches disposes the loaders and frees the
 * handles.
 */
using System.Collections.Generic;
using System.Drawing;

using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

internal static class FontCache2
{
  private static readonly object SyncRoot = new object();

  /// <summary>
  /// Keyed by full path; a loader stays here once its font was added, even if that load yielded no
  /// new families.
  /// </summary>
  private static Dictionary<string, FontLoader> fileLoaders = new Dictionary<string, FontLoader>();
  /// <summary>
  /// One loader is shared by every byte-array font, so its family list grows with each
  /// LoadFromBytes call.
  /// </summary>
  private static FontLoader memoryLoader = new FontLoader();

  private static Dictionary<string, List<FontFamily>> memoryCache = new Dictionary<string, List<FontFamily>>();
  private static Dictionary<string, List<FontFamily>> fileCache = new Dictionary<string, List<FontFamily>>();
  /// <summary>
  /// Handles for buffers handed to loaders; they are released only in ClearCaches.
  /// </summary>
  private static List<GCHandle> pinnedHandles = new List<GCHandle>();

  public static void ClearCaches()
  {
    lock (SyncRoot)
    {
      foreach (FontLoader loader in fileLoaders.Values)
      {
        loader.Dispose();
      }

      fileLoaders = new Dictionary<string, FontLoader>();

      // Loaders are disposed before the pinned handles are freed, so no loader is left holding
      // memory that the collector could move.
      memoryLoader.Dispose();
      memoryLoader = new FontLoader();
      foreach (GCHandle gCHandle in pinnedHandles)
      {
        gCHandle.Free();
      }
      pinnedHandles.Clear();

      memoryCache = new Dictionary<string, List<FontFamily>>();
      fileCache = new Dictionary<string, List<FontFamily>>();
    }
  }

  public static List<FontFamily> LoadFromBytes(byte[] data)
  {
    string text = null;
    using (MD5 mD = MD5.Create())
    {
      // The cache key is the Base64 MD5 digest, so equal byte contents map to one cached list
      // whichever array instance is passed.
      text = System.Convert.ToBase64String(mD.ComputeHash(data));
    }
    byte[] array;
    List<FontFamily> list;
    lock (SyncRoot)
    {
      if (memoryCache.ContainsKey(text))
      {
        return memoryCache[text];
      }
      // A private copy is pinned, so the memory given to the loader does not depend on the
      // caller's array.
      array = new byte[data.Length];
      System.Buffer.BlockCopy(data, 0, array, 0, data.Length);
      FontFamily[] array2 = (FontFamily[])memoryLoader.GetFamilies().Clone();
      // The buffer stays pinned while the loader may read it; the handle is freed in ClearCaches,
      // after the loader is disposed.
      GCHandle gCHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
      pinnedHandles.Add(gCHandle);
      memoryLoader.AddFontMemory(gCHandle.AddrOfPinnedObject(), array.Length);
      // If the shared loader held 3 families before and 4 after, the list holds the one family
      // missing from the snapshot; if the count is unchanged the result is null and nothing is
      // cached.
      list = GetNewFamilies(array2, memoryLoader.GetFamilies());
      if (list != null)
      {
        memoryCache.Add(text, list);
      }
    }
    return list;
  }

  public static List<FontFamily> LoadFromFile(string path)
  {
    string fullPath = Path.GetFullPath(path);
    List<FontFamily> list;
    lock (SyncRoot)
    {
      if (fileCache.ContainsKey(fullPath))
      {
        return fileCache[fullPath];
      }
      FontFamily[] array = new FontFamily[0];
      FontLoader loader;
      // A loader exists without a cache entry when an earlier load of this path produced no new
      // families; its own families then form the snapshot, so the comparison below comes out null
      // again.
      if (fileLoaders.ContainsKey(fullPath))
      {
        loader = fileLoaders[fullPath];
        array = (FontFamily[])loader.GetFamilies().Clone();
      }
      else
      {
        loader = new FontLoader();
        try
        {
          loader.AddFontFile(fullPath);
          fileLoaders.Add(fullPath, loader);
        }
        catch (FileNotFoundException)
        {
          // Fallback when adding the file throws FileNotFoundException: only a file whose first
          // four bytes, read as UTF-8, equal a resource string is passed through
          // ByteTransform.Process and added from pinned memory.
          if (File.Exists(fullPath))
          {
            byte[] array2 = null;
            using (FileStream fileStream = File.OpenRead(fullPath))
            {
              array2 = new byte[fileStream.Length];
              fileStream.Read(array2, 0, array2.Length);
              fileStream.Close();
            }
            if (array2 != null && array2.Length >= 4 && Encoding.UTF8.GetString(array2, 0, 4) == ResourceStrings.GetString(-1405740813))
            {
              byte[] array3 = ByteTransform.Process(array2);
              GCHandle gCHandle = GCHandle.Alloc(array3, GCHandleType.Pinned);
              pinnedHandles.Add(gCHandle);
              try
              {
                loader.AddFontMemory(gCHandle.AddrOfPinnedObject(), array3.Length);
                fileLoaders.Add(fullPath, loader);
              }
              catch (FileNotFoundException)
              {
              }
            }
          }
        }
      }
      List<FontFamily> list2 = GetNewFamilies(array, loader.GetFamilies());
      // The comparison is taken first because it reads the loader's families; a loader never
      // registered for this path is then disposed.
      if (!fileLoaders.ContainsKey(fullPath))
      {
        loader.Dispose();
      }
      if (list2 != null)
      {
        fileCache.Add(fullPath, list2);
      }
      list = list2;
    }
    return list;
  }

  public static FontFamily FindFamily(Font2 font)
  {
    lock (SyncRoot)
    {
      // The key from font.n() is matched against the full paths stored by LoadFromFile; the first
      // family of that loader reporting font.mhv() as available is returned, otherwise null.
      if (!string.IsNullOrEmpty(font.n()) && fileLoaders.ContainsKey(font.n()))
      {
        FontFamily[] array = fileLoaders[font.n()].GetFamilies();
        foreach (FontFamily fontFamily in array)
        {
          if (fontFamily.IsStyleAvailable(font.mhv()))
          {
            return fontFamily;
          }
        }
      }
      return null;
    }
  }

  public static Dictionary<string, List<FontFamily>> LoadDirectory(string directory, bool recursive)
  {
    Dictionary<string, List<FontFamily>> dictionary = new Dictionary<string, List<FontFamily>>();
    // Results are keyed by each file's full path, and files that add no new families are left out.
    LoadDirectory(directory, recursive, dictionary);
    return dictionary;
  }

  private static void LoadDirectory(string directory, bool recursive, Dictionary<string, List<FontFamily>> result)
  {
    string[] files = Directory.GetFiles(directory);
    string text;
    List<FontFamily> list;
    foreach (string path in files)
    {
      text = Path.GetFullPath(path);
      list = FontCache2.LoadFromFile(text);
      // A file loaded earlier returns its cached list here, so it is still included.
      if (list != null && !result.ContainsKey(text))
      {
        result.Add(text, list);
      }
    }
    if (!recursive)
    {
      return;
    }

    // Subdirectories are walked depth-first into the same dictionary.
    string[] directories = Directory.GetDirectories(directory);
    foreach (string path2 in directories)
    {
      FontCache2.LoadDirectory(path2, recursive, result);
    }
  }

  private static FontFamily FindSingleNewFamily(FontFamily[] before, FontFamily[] after)
  {
    if (before.Length == after.Length)
    {
      return null;
    }

    if (after.Length - before.Length != 1)
    {
      throw new System.ArgumentException(ResourceStrings.GetString(-1405742132), ResourceStrings.GetString(-1405742086));
    }

    FontFamily fontFamily = null;
    FontFamily[] array = after;
    foreach (FontFamily fontFamily2 in array)
    {
      if (!FontCache2.ContainsFamily(before, fontFamily2))
      {
        if (fontFamily == null)
        {
          fontFamily = fontFamily2;
        }
        else if (fontFamily.Name != fontFamily2.Name)
        {
          throw new System.InvalidOperationException(ResourceStrings.GetString(-1405742335));
        }
      }
    }

    return fontFamily;
  }

  private static List<FontFamily> GetNewFamilies(FontFamily[] before, FontFamily[] after)
  {
    // Only the counts are compared first: equal lengths mean nothing new and give null rather than
    // an empty list.
    if (before.Length == after.Length)
    {
      return null;
    }

    List<FontFamily> list = new List<FontFamily>();
    FontFamily[] array = after;
    foreach (FontFamily fontFamily in array)
    {
      // Membership uses FontFamily.Equals against every element of the snapshot.
      if (!FontCache2.ContainsFamily(before, fontFamily))
      {
        list.Add(fontFamily);
      }
    }

    return list;
  }

  private static bool ContainsFamily(FontFamily[] families, FontFamily family)
  {
    FontFamily[] array = families;
    foreach (FontFamily fontFamily in array)
    {
      if (family.Equals(fontFamily))
      {
        return true;
      }
    }

    return false;
  }
}

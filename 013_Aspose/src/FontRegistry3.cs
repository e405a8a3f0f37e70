using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

using Aspose.Drawing;

/// <summary>
/// All shared state below is read and replaced under fontCloneLock, including the reads in
/// FindFamily.
/// </summary>
internal static class FontRegistry3
{

    /// <summary>
    /// The font clone lock
    /// </summary>
    private static object fontCloneLock = new();

    /// <summary>
    /// The font collections by full file path
    /// </summary>
    private static Dictionary<string, FontFile2> fallBackFontCollections = new Dictionary<string, FontFile2>();

    /// <summary>
    /// The original font collection fix
    /// </summary>
    private static FontFile2 originalFontCollectionFix = new FontFile2();

    /// <summary>
    /// The default font file familles
    /// </summary>
    private static Dictionary<string, List<FontFamily>> defaultFontFileFamilles = new Dictionary<string, List<FontFamily>>();

    /// <summary>
    /// The file system font file familles
    /// </summary>
    private static Dictionary<string, List<FontFamily>> fileSystemFontFileFamilles = new Dictionary<string, List<FontFamily>>();

    /// <summary>
    /// The pinned font buffers, freed in Clear after their collections are disposed
    /// </summary>
    private static List<GCHandle> pinnedFontLoadBuffers = new List<GCHandle>();


    /// <summary>
    /// Disposes and resets all loaded fonts.
    /// </summary>
    public static void Clear()
    {
        // The dictionaries are replaced rather than cleared, so lists already returned to callers
        // keep their contents after a reset.
        lock (fontCloneLock)
        {
            foreach (FontFile2 fontCollection in fallBackFontCollections.Values)
            {
                fontCollection.Dispose();
            }
            fallBackFontCollections = new Dictionary<string, FontFile2>();
            // The bytes collection is disposed and recreated, so families loaded from memory are
            // gone and the same bytes will load again.
            originalFontCollectionFix.Dispose();
            originalFontCollectionFix = new FontFile2();
            foreach (GCHandle pinnedFontLoadBuffer in pinnedFontLoadBuffers)
            {
                pinnedFontLoadBuffer.Free();
            }
            pinnedFontLoadBuffers.Clear();
            defaultFontFileFamilles = new Dictionary<string, List<FontFamily>>();
            fileSystemFontFileFamilles = new Dictionary<string, List<FontFamily>>();
        }
    }

    /// <summary>
    /// Loads the font families of the font file data.
    /// </summary>
    /// <param name="fontFile">The font file.</param>
    /// <returns>The new font families, or null if none were added.</returns>
    public static List<FontFamily> LoadFromBytes(byte[] fontFile)
    {
        // The cache key is the Base64 MD5 of the content, so identical bytes passed as different
        // arrays are loaded only once.
        string fontFileHash = null;
        using (MD5 md5Hash = MD5.Create())
        {
            fontFileHash = Convert.ToBase64String(md5Hash.ComputeHash(fontFile));
        }
        lock (fontCloneLock)
        {
            if (defaultFontFileFamilles.ContainsKey(fontFileHash))
            {
                return defaultFontFileFamilles[fontFileHash];
            }
            // The caller's array is copied first, so later changes to it cannot reach the font
            // data handed to AddMemoryFont.
            byte[] fontFileClone = new byte[fontFile.Length];
            System.Buffer.BlockCopy(fontFile, 0, fontFileClone, 0, fontFile.Length);
            // The families are snapshotted before adding the new font, so the diff below can tell
            // which families this file added.
            FontFamily[] originalFamilies = (FontFamily[])originalFontCollectionFix.GetFamilies().Clone();
            // The buffer stays pinned while the collection may read it; the handle is freed in
            // Clear, after the collection is disposed.
            GCHandle pinnedFontLoadBuffer = GCHandle.Alloc(fontFileClone, GCHandleType.Pinned);
            pinnedFontLoadBuffers.Add(pinnedFontLoadBuffer);
            originalFontCollectionFix.AddMemoryFont(pinnedFontLoadBuffer.AddrOfPinnedObject(), fontFileClone.Length);
            List<FontFamily> result = NewFamilies(originalFamilies, originalFontCollectionFix.GetFamilies());
            // A null result, where the file added no family, is not cached, so the same bytes are
            // tried again on the next call.
            if (result != null)
            {
                defaultFontFileFamilles.Add(fontFileHash, result);
            }
            return result;
        }
    }



    /// <summary>
    /// Loads the font families of the font file.
    /// </summary>
    /// <param name="fontFilePath">The font file path.</param>
    /// <returns>The new font families, or null if none were added.</returns>
    public static List<FontFamily> LoadFromFile(string fontFilePath)
    {
        // The full path is the cache key, so relative and absolute spellings of one file share a
        // single entry.
        string fullFontFilePath = System.IO.Path.GetFullPath(fontFilePath);
        lock (fontCloneLock)
        {
            if (fileSystemFontFileFamilles.ContainsKey(fullFontFilePath))
            {
                return fileSystemFontFileFamilles[fullFontFilePath];
            }
            // The empty snapshot means a freshly created collection counts every family it loads
            // as new.
            FontFamily[] originalFamilies = new FontFamily[0];
            FontFile2 originalFontCollection;
            if (fallBackFontCollections.ContainsKey(fullFontFilePath))
            {
                originalFontCollection = fallBackFontCollections[fullFontFilePath];
                originalFamilies = (FontFamily[])originalFontCollection.GetFamilies().Clone();
            }
            else
            {
                originalFontCollection = new FontFile2();
                try
                {
                    originalFontCollection.AddFontFile(fullFontFilePath);
                    // The collection is kept only once loading succeeds; a failed load leaves no
                    // entry under this path.
                    fallBackFontCollections.Add(fullFontFilePath, originalFontCollection);
                }
                catch (System.IO.FileNotFoundException)
                {
                    // The file exists but AddFontFile still reported it missing, so its bytes are
                    // read and loaded from memory instead.
                    if (System.IO.File.Exists(fullFontFilePath))
                    {
                        byte[] data = null;
                        using (var fileStream = System.IO.File.OpenRead(fullFontFilePath))
                        {
                            data = new byte[fileStream.Length];
                            fileStream.Read(data, 0, data.Length);
                            fileStream.Close();
                        }
                        // The first four bytes are compared with a stored signature, and only
                        // matching files are normalized and loaded. A file shorter than four bytes
                        // is skipped.
                        if (data != null && data.Length >= 4 && Encoding.UTF8.GetString(data, 0, 4) == StringTable.Get(2013320160))
                        {
                            byte[] bytesToLoad = CurveSmoother.Normalize(data);
                            GCHandle pinnedFontLoadBuffer = GCHandle.Alloc(bytesToLoad, GCHandleType.Pinned);
                            pinnedFontLoadBuffers.Add(pinnedFontLoadBuffer);
                            try
                            {
                                originalFontCollection.AddMemoryFont(pinnedFontLoadBuffer.AddrOfPinnedObject(), bytesToLoad.Length);
                                // Registering only after AddMemoryFont succeeds keeps failed files
                                // out of fallBackFontCollections.
                                fallBackFontCollections.Add(fullFontFilePath, originalFontCollection);
                            }
                            catch (System.IO.FileNotFoundException)
                            {
                            }
                        }
                    }
                }
            }

            // If neither load path succeeded, the new collection is empty, so the counts match and
            // null is returned.
            List<FontFamily> newFamilies = NewFamilies(originalFamilies, originalFontCollection.GetFamilies());
            if (!fallBackFontCollections.ContainsKey(fullFontFilePath))
            {
                originalFontCollection.Dispose();
            }
            if (newFamilies != null)
            {
                fileSystemFontFileFamilles.Add(fullFontFilePath, newFamilies);
            }
            return newFamilies;
        }

    }

    /// <summary>
    /// Finds the loaded font family of the font's file that has the font's style.
    /// </summary>
    /// <param name="shrinkFont">The font.</param>
    /// <returns>The font family, or null if none was found.</returns>
    public static FontFamily FindFamily(FontDescriptor3 shrinkFont)
    {
        // The path is used as given and is not made full, so it only matches when it has the same
        // full-path form that LoadFromFile stored.
        lock (fontCloneLock)
        {
            if (!String.IsNullOrEmpty(shrinkFont.GetFontFilePath()) && fallBackFontCollections.ContainsKey(shrinkFont.GetFontFilePath()))
            {
                foreach (FontFamily family in fallBackFontCollections[shrinkFont.GetFontFilePath()].GetFamilies())
                {
                    // The first family that has the requested style is returned, in the order
                    // GetFamilies gives them.
                    if (family.IsStyleAvailable(shrinkFont.GetStyle()))
                    {
                        return family;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Loads the fonts of a folder.
    /// </summary>
    /// <param name="fontFilePath">The folder path.</param>
    /// <param name="withSubfolders">if set to <c>true</c> [with subfolders].</param>
    /// <returns>The font families by full file path.</returns>
    public static Dictionary<string, List<FontFamily>> LoadDirectory(string fontFilePath, bool withSubfolders)
    {
        Dictionary<string, List<FontFamily>> result = new Dictionary<string, List<FontFamily>>();
        GetFontsInfoFromFolder(fontFilePath, withSubfolders, result);
        return result;
    }

    /// <summary>
    /// Gets the fonts info from folder.
    /// </summary>
    /// <param name="fontFilePath">The folder path.</param>
    /// <param name="withSubfolders">if set to <c>true</c> [with subfolders].</param>
    /// <param name="resultDict">The result dictionary.</param>
    private static void GetFontsInfoFromFolder(string fontFilePath, bool withSubfolders, Dictionary<string, List<FontFamily>> resultDict)
    {
        string[] filesInFolder = System.IO.Directory.GetFiles(fontFilePath);
        foreach (var fileName in filesInFolder)
        {
            // GetFiles already returns paths that include the folder, so fileName is used as is.
            string fontPath = System.IO.Path.GetFullPath(fileName);
            var familesList = LoadFromFile(fontPath);
            // Files that add no new family give null and are left out, and the first entry for a
            // path is kept.
            if (familesList != null && !resultDict.ContainsKey(fontPath))
            {
                resultDict.Add(fontPath, familesList);
            }
        }
        if (withSubfolders)
        {
            string[] subdirectoryEntries = System.IO.Directory.GetDirectories(fontFilePath);
            foreach (var subDirectory in subdirectoryEntries)
            {
                // With subfolders the walk recurses depth-first, and every level shares the same
                // result dictionary.
                GetFontsInfoFromFolder(subDirectory, withSubfolders, resultDict);
            }
        }
    }

    /// <summary>
    /// Gets the families that were added.
    /// </summary>
    /// <param name="beforeFamilies">The before families.</param>
    /// <param name="afterFamilies">The after families.</param>
    /// <returns>The new families, or null if the counts are equal.</returns>
    private static List<FontFamily> NewFamilies(FontFamily[] beforeFamilies, FontFamily[] afterFamilies)
    {
        // Equal counts are read as nothing added, without comparing the families one by one.
        if (beforeFamilies.Length == afterFamilies.Length)
        {
            return null;
        }
        List<FontFamily> families = new List<FontFamily>();
        foreach (FontFamily newFamily in afterFamilies)
        {
            if (!FontExists(beforeFamilies, newFamily))
            {
                families.Add(newFamily);
            }
        }
        return families;
    }

    /// <summary>
    /// Fonts the exists.
    /// </summary>
    /// <param name="fonts">The fonts.</param>
    /// <param name="checkedFont">The checked font.</param>
    /// <returns><c>true</c> if the font is among the fonts, <c>false</c> otherwise.</returns>
    private static bool FontExists(FontFamily[] fonts, FontFamily checkedFont)
    {
        foreach (FontFamily fam in fonts)
        {
            // Matching relies on FontFamily.Equals rather than reference identity.
            if (checkedFont.Equals(fam))
            {
                return true;
            }
        }
        return false;
    }

}

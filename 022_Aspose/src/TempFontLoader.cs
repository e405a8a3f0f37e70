/*
 * Loads fonts from file-backed or byte-backed sources into one PrivateFontCollection and finds
 * their families by name. Sources are keyed by an MD5 hex string, so each source is loaded once
 * per loader; file fonts are copied into a shared temp folder, and byte fonts stay pinned in
 * memory. Dispose releases the collection, frees the pinned handles and deletes the copied files.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;

internal sealed class TempFontLoader:IDisposable
{
    private static readonly string cachedFontsFolder;
    private bool disposed;
    private PrivateFontCollection privateFonts;
    private readonly List<string> loadedFontSources;
    /// <summary>
    /// Paths copied into the temp folder by this instance, deleted at dispose.
    /// </summary>
    private readonly List<string> copiedFilesList = new List<string>();
    /// <summary>
    /// Pinned buffers that AddMemoryFont reads from; they must stay pinned while the collection can
    /// still use them.
    /// </summary>
    private readonly List<System.Runtime.InteropServices.GCHandle> pinnedFontHandles = new List<System.Runtime.InteropServices.GCHandle>();
    
    public TempFontLoader()
    {
        privateFonts = new PrivateFontCollection();
        loadedFontSources = new List<string>();
        // Every new loader clears the shared folder, so files copied there by another live loader
        // are removed too.
        this.InitCachedFontFolder();
    }
    
    static TempFontLoader()
    {
        cachedFontsFolder = ekf.adol(new string[] { System.IO.Path.GetTempPath(), "aspose_psd_fonts" });
    }
    
    public void Dispose()
    {
        this.ReleaseResources(true);
        System.GC.SuppressFinalize(this);
    }
    
    protected void ReleaseResources(bool disposing)
    {
        // The disposed flag makes later calls do nothing; the disposing argument does not change
        // what is released.
        if (this.disposed == false)
        {
            if (privateFonts != null)
            {
                // The collection is disposed before the handles are freed, so it never refers to
                // memory that can move.
                privateFonts.Dispose();
                privateFonts = null;
            }
            foreach (var handle in pinnedFontHandles)
            {
                handle.Free();
            }
            pinnedFontHandles.Clear();
            this.CleanUpTempFolder();
            this.disposed = true;
        }
    }
    
    /// <summary>
    /// Returns null when no loaded family name matches the given name.
    /// </summary>
    public System.Drawing.FontFamily GetFontFamily(TextFontMetrics fontInfo)
    {
        this.LoadFont(fontInfo.GetFont().assu(), fontInfo.GetFamilyName());
        return this.GetFontFamily(fontInfo.GetFamilyName());
    }
    
    private void LoadFont(ChangeHandler hashBase, string fontName)
    {
        string urlHas = GetSourceHas(hashBase);
        
        // Checking that this font already loaded
        if (loadedFontSources.LastIndexOf(urlHas) > -1) return;
        
        var fileSource = hashBase as FileSource;
        if (fileSource != null)
        {
            // The copy is named by the source key plus the original extension, so the same path
            // always maps to the same cached file.
            var newPath = ekf.adol(new string[] { cachedFontsFolder, urlHas + System.IO.Path.GetExtension(fileSource.Path()) });
            if (System.IO.File.Exists(newPath) == false)
            {
                System.IO.File.Copy(fileSource.Path(), newPath, true);
            }
            privateFonts.AddFontFile(newPath);
            copiedFilesList.Add(newPath);
        }
        else if (hashBase is StreamBackedSource)
            this.LoadFont(((StreamBackedSource)hashBase).GetData(), fontName);
        
                
        loadedFontSources.Add(urlHas);
    }

    private void LoadFont(byte[] fontData, string fontName)
    {
        // Only the first 31 characters of the name are used when checking that the font was added.
        fontName = fontName.Length > 31 ? fontName.Substring(0, 31) : fontName;
        bool isLoaded = false;
        
        // Up to five attempts are made; each pins a new handle and adds the font again, and stops
        // once a family name matches.
        for (int i = 0; i < 5; ++i)
        {
            var gch = System.Runtime.InteropServices.GCHandle.Alloc(fontData, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                privateFonts.AddMemoryFont(gch.AddrOfPinnedObject(), fontData.Length);
                
                // Checking that font have been added
                foreach (var fontFamily in privateFonts.Families)
                {
                    if (StringUtil.aukx(fontFamily.Name, fontName))
                    {
                        isLoaded = true;
                        break;
                    }
                }
                
                if (isLoaded)
                    break;
            }
            finally
            {
                // The handle is kept even when adding fails, so it is freed only at dispose.
                pinnedFontHandles.Add(gch);
            }
        }
    }
    
    private System.Drawing.FontFamily GetFontFamily(string fontName)
    {
        foreach (var fontFamily in privateFonts.Families)
        {
            if (StringUtil.aukx(fontFamily.Name, fontName))
            {
                return fontFamily;
            }
        }
        return null;
    }
    
    private void CleanUpTempFolder()
    {
        foreach (var filepath in copiedFilesList)
        {
            this.DeleteFile(filepath);
        }
        copiedFilesList.Clear();
    }
    
    private bool DeleteFile(string filepath)
    {
        try
        {
            System.IO.File.Delete(filepath);
            return true;
        }
        catch { }
        return false;
    }
    
    private void InitCachedFontFolder()
    {
        System.IO.DirectoryInfo folderInfo = new System.IO.DirectoryInfo(cachedFontsFolder);
        if (folderInfo.Exists)
        {
            try
            {
                folderInfo.Delete(true);
            }
            catch { }
        }
        folderInfo.Create();
    }
    
    private static string GetSourceHas(ChangeHandler hashBase)
    {
        var fileSource = hashBase as FileSource;
        if (fileSource != null)
        {
            // A file source is keyed by its path bytes in Encoding.Default, not by file contents,
            // so changed contents at the same path keep the same key.
            return ToHexString(Md5(System.Text.Encoding.Default.GetBytes(fileSource.Path())));
        }
        else if (hashBase is StreamBackedSource)
            return ToHexString(Md5(((StreamBackedSource)hashBase).GetData()));
        return null;
    }
    
    private static byte[] Md5(byte[] source)
    {
        Md5Hasher md5 = new Md5Hasher();
        return md5.ComputeHash(source);
    }
    
    public static string ToHexString(byte[] data)
    {
        // Each byte becomes two upper-case hex digits, so {0x0A, 0xFF} gives "0AFF" and a 16-byte
        // MD5 gives 32 characters.
        System.Text.StringBuilder str = new System.Text.StringBuilder(data.Length * 2);
        for (int i = 0; i < data.Length; i++)
        {
            str.Append(data[i].ToString("X2"));
        }
        return str.ToString();
    }
}

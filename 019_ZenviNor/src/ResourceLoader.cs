/*
 * Base for font loaders that lazily build one shared font resolver from stream sources. The
 * constructor copies the given name and byte arrays into lists. The first GetCache call builds the
 * resolver under a lock, from the sources fbpz adds followed by one source per byte blob. Release
 * clears the resolver's cache but keeps the resolver, while OnReset drops it so that the next
 * GetCache rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

internal abstract partial class ResourceLoader : IFontLoader
{
    private FontResolver cache;

    private readonly object syncRoot = new object();
    private List<byte[]> byteList;
    private List<string> nameList;
    private bool enabled;

    public abstract TextFont LoadFontWithSize(string name, float size, FontStyle3 style);

    public abstract GlyphFont LoadFont(string name, FontStyle3 style);

    public abstract NamedBlob[] GetBlobs();

    public abstract GlyphFont CreateFromStream(string name, FontStyle3 style);

    public abstract GlyphFont CreateFromName(string name, FontStyle3 style);

    public abstract GlyphFont LoadDefaultFont(FontStyle3 style);

    /// <summary>
    /// Null arrays leave empty lists, so GetNameList and GetByteList start non-null.
    /// </summary>
    protected ResourceLoader(string[] blockFilter, byte[][] entityFilter)
    {
        this.enabled = true;
        this.cache = null;
        SetNameList(new List<string>());
        if (blockFilter != null)
        {
            GetNameList().AddRange(blockFilter);
        }
        SetByteList(new List<byte[]>());
        if (entityFilter != null)
        {
            GetByteList().AddRange(entityFilter);
        }
    }
    public string[] GetNames()
    {
        // Returns a copy, so callers can't change the stored names; the null branch is reached
        // only if a subclass set a null list.
        if (this.nameList != null)
        {
            return this.nameList.ToArray();
        }
        return new string[] {};
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }
    public void SetEnabled(bool useCache)
    {
        this.enabled = useCache;
    }

    public void Release()
    {
        if (this.cache != null)
        {
            this.cache.ClearCache();
        }
    }

    internal FontResolver GetCache()
    {
        EnsureInitialized();
        return this.cache;
    }

    protected virtual void OnReset()
    {
        this.cache = null;
    }

    protected virtual void OnBytesLoaded(byte[] blockData)
    {
    }
    protected virtual void OnNameLoaded(string blockName)
    {
    }
    protected System.Collections.Generic.List<string> GetNameList()
    {
        return this.nameList;
    }
    protected void SetNameList(System.Collections.Generic.List<string> value)
    {
        this.nameList = value;
    }
    protected System.Collections.Generic.List<byte[]> GetByteList()
    {
        return this.byteList;
    }
    protected void SetByteList(System.Collections.Generic.List<byte[]> value)
    {
        this.byteList = value;
    }
    /// <summary>
    /// The check is done twice: the outer test skips the lock once the resolver is built, and the
    /// inner test stops two racing threads from both building it. The source array keeps fbpz's
    /// entries first, then the byte blobs in list order.
    /// </summary>
    protected void EnsureInitialized()
    {
        if (this.cache == null)
        {
            lock (syncRoot)
            {
                if (this.cache == null)
                {
                    List<StreamSourceBase2> sources = new List<StreamSourceBase2>();
                    fbpz(sources);
                    AddByteSources(sources);
                    this.cache = new FontResolver(sources.ToArray());
                }
            }
        }
    }
    /// <summary>
    /// Adds every file path in the directory as both key and value, so a path already present is
    /// overwritten rather than duplicated, and calls OnNameLoaded for each one. With
    /// doSearchInSubdirectories set, it recurses into every subfolder.
    /// </summary>
    private void CollectFiles(string directory, bool doSearchInSubdirectories, IDictionary<string, string> all)
    {
        // Any exception, such as one from an unreadable folder, silently ends the walk of that
        // folder, and paths gathered before it stay in the dictionary.
        try
        {
            string[] files = (Directory.GetFiles(directory));
            for (int i = 0; i < files.Length; i++)
            {
                string s1 = files[i];
                all[s1] = s1;
                OnNameLoaded(s1);
            }

            if (doSearchInSubdirectories)
            {
                files = Directory.GetDirectories(directory);
                for (int i = 0; i < files.Length; i++)
                {
                    string s1 = files[i];
                    CollectFiles(s1, doSearchInSubdirectories, all);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private void AddByteSources(ICollection<StreamSourceBase2> results)
    {
        if (GetByteList() != null)
        {
            // Each blob, converted or not, is passed to OnBytesLoaded before it becomes a source.
            foreach (byte[] data in GetByteList())
            {
                // The first four bytes are compared as text to pick which blobs go through path
                // conversion; an entry shorter than four bytes is taken as is.
                if (data.Length < 4 || System.Text.Encoding.UTF8.GetString(data, 0, 4) != ResourceStrings2.GetString(-923528300))
                {
                    this.OnBytesLoaded(data);
                    results.Add(new ByteArrayStreamSource2(data));
                }
                else
                {
                    // A matching blob is replaced by the output of ConvertPath, and the original
                    // array is not used as a source.
                    byte[] tmp = OutlineConverter.ConvertPath(data);
                    this.OnBytesLoaded(tmp);
                    results.Add(new ByteArrayStreamSource2(tmp));
                }
            }
        }
    }
}

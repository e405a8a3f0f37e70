/*
 * Registers each image and font resource that the base exporter names, passing each one to a
 * dispatcher before choosing its final name. Later it writes cached font and image data to the
 * chosen streams or files. RegisterResource fills two maps, path to name and name to resource.
 * OnLoaded looks resources up by those names, so every cached item must have been registered
 * before OnLoaded runs.
 */
using System;
using System.Collections.Generic;
using System.IO;

[MetadataAttribute("ResourceSavingArgs needs in java java.io.OutputStream instead of .Net Stream.")]
sealed class ResourceSaver : ImageExporterBase2
{
    private readonly DocumentOptions options;

    /// <summary>
    /// Taken from the options' GetFillStyle; it receives each new resource before that resource's
    /// name is chosen.
    /// </summary>
    private readonly IEventDispatcher resourceDispatcher;

    /// <summary>
    /// Maps final resource names to their resource; filled by RegisterResource and read in
    /// OnLoaded.
    /// </summary>
    private readonly StringKeyDictionary<owb> resourcesByName = new StringKeyDictionary<owb>();

    /// <summary>
    /// Remembers the name given to each base path, so each path is registered and dispatched only
    /// once.
    /// </summary>
    private readonly StringKeyDictionary<String> namesByPath = new StringKeyDictionary<String>();

    internal ResourceSaver(DocumentOptions documentOptions) :
        base(documentOptions.Second(), documentOptions.GetQuality(), documentOptions.__n2bf12d9851bfb231cea5be56(), false)
    {
        options = documentOptions;
        resourceDispatcher = documentOptions.GetFillStyle();
    }

    [MarkerAttribute2(true)]
    override internal void OnLoaded()
    {
        // Nothing is written when there are neither index-table fonts nor render-cache items.
        if (GetIndexTables().Count <= 0 && GetRenderCache().bfmv() <= 0)
        {
            return;
        }
        foreach (KeyValuePair<String, FontCacheBase> entry in GetIndexTables())
        {
            FontCacheBase font = entry.Value;
            owb resource = resourcesByName[entry.Key];
            var stream = OpenResourceStream(resource);
            // When care() is true the stream is written but left open; otherwise the using block
            // disposes it after the write.
            if (resource.care())
            {
                font.__nacc46f53af39e67ba1f8574a(stream);
                continue;
            }
            using (stream) font.__nacc46f53af39e67ba1f8574a(stream);
        }
        for (var index = 0; index < GetRenderCache().bfmv(); index++)
        {
            var cachedResource = GetRenderCache().bfmo(index);
            // Cached items are matched to resources by name, so each name must have come from
            // RegisterResource.
            owb resource = resourcesByName[cachedResource.GetName()];
            var stream = OpenResourceStream(resource);
            if (resource.care())
            {
                stream.Write(cachedResource.GetData(), 0, cachedResource.GetData().Length);
            }
            else
            {
                using (stream) stream.Write(cachedResource.GetData(), 0, cachedResource.GetData().Length);
            }
        }
    }

    private System.IO.Stream OpenResourceStream(owb resource)
    {
        System.IO.Stream stream;
        // When card() is true, the resource's own stream from carc() is used and no folder is
        // needed. Otherwise a file named by caqz() is created, or truncated if it already exists,
        // inside the folder from options.First(). That folder is created if it does not exist.
        if (resource.card())
        {
            stream = resource.carc();
        }
        else
        {
            EnsureResourceFolder();
            if (!Directory.Exists(options.First()))
            {
                Directory.CreateDirectory(options.First());
            }
            stream = new FileStream(Path.Combine(options.First(), resource.caqz()), FileMode.Create);
        }
        return stream;
    }

    private void EnsureResourceFolder()
    {
        // An empty or missing folder path throws InvalidOperationException before any file is
        // touched.
        if (!TextUtilities.HasText(options.First()))
        {
            throw new System.InvalidOperationException("Resource file(s) cannot be written to disk. When saving the document to a stream either ResourceFolder should be specified or ExportEmbeddedImages, ExportEmbeddedFonts, ExportEmbeddedCss, and ExportEmbeddedSvg should be set or custom streams should be provided via ResourceSavingCallback.");
        }
    }

    override protected String GetUriForNode(FontDescriptor2 node)
    {
        var path = (base.GetUriForNode(node));
        return RegisterResource(path);
    }

    override protected String CreateImageName(byte[] data)
    {
        var path = (base.CreateImageName(data));
        return RegisterResource(path);
    }

    private String RegisterResource(String path)
    {
        // A null from the indexer is treated as a path that has not been registered yet.
        if (namesByPath[path] != null)
        {
            return namesByPath[path];
        }
        owb resource = new owb(Path.GetFileName(path), path);
        resourceDispatcher.Dispatch(resource);
        // The name is cara() when carb() is true; otherwise it is caqz() passed through
        // ResolvePath. Both maps are then updated so lookups by path and by name agree.
        String name = resource.carb() ? resource.cara() : ResolvePath(resource.caqz());
        resourcesByName[name] = resource;
        namesByPath[path] = name;
        return name;
    }

    [System.Runtime.CompilerServices.SpecialName]
    override internal bool CanExport()
    {
        return false;
    }

    internal DocumentOptions GetOptions()
    {
        return options;
    }
}

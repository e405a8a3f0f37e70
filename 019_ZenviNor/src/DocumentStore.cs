/*
 * Tracks the files and byte blocks behind a layered image's smart layers, held in two stores kept
 * inside the image's additional info blocks: a linked list of PsdDocumentInfo entries that point
 * at files, and an embedded collection of RawDataChunk entries that carry bytes. A dictionary
 * keyed by Guid indexes both stores, and every add or remove here updates the dictionary and the
 * matching store together. Reads, writes and status checks choose their path by entry type. Chunks
 * answer directly, while linked entries are resolved to a file through GetResourcePath. MergePages
 * flattens chosen layers into a new embedded chunk and a new smart layer put in their place.
 */
#region References

using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Sources;
using System;
using System.Collections.Generic;
using System.IO;
using Point = ZenviNor.Point;
using Rectangle = ZenviNor.Rectangle;
#endregion

/// <summary>
/// Keeps the embedded and linked resources of the smart layers of a <see cref="PsdImage2"/>.
/// </summary>
[StringValue]
internal sealed partial class DocumentStore
{
    /// <summary>
    /// Index over both stores by unique id; lookups through the indexer throw KeyNotFoundException
    /// for unknown ids.
    /// </summary>
    private readonly Dictionary<Guid, ResourceBlock2> items;
    /// <summary>
    /// Null until Create finds such a block or EnsureStores creates one.
    /// </summary>
    private LinkedResourceList linkedResources;
    private ItemCollection11 embeddedResources;
    /// <summary>
    /// Cached directory of the image's source file; filled lazily by GetDocumentDirectory.
    /// </summary>
    private string sourceDirectory;

    /// <summary>
    /// Used by Create when at least one store block was found; either store argument may be null.
    /// </summary>
    internal DocumentStore(LinkedResourceList linkedResources, ItemCollection11 embeddedResources, PsdImage2 image)
    {
        this.linkedResources = linkedResources;
        this.embeddedResources = embeddedResources;
        this.image = image;

        // remember resources by id
        this.items = new Dictionary<Guid, ResourceBlock2>();
        if (linkedResources != null)
        {
            foreach (ResourceBlock2 resource in linkedResources.GetItems())
            {
                // Dictionary.Add throws ArgumentException if the same id appears twice, including
                // once in each store.
                this.items.Add(resource.GetUniqueId(), resource);
            }
        }

        if (embeddedResources != null)
        {
            foreach (ResourceBlock2 resource in embeddedResources.GetItems())
            {
                this.items.Add(resource.GetUniqueId(), resource);
            }
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentStore"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    private DocumentStore(PsdImage2 image)
    {
        // Both stores stay null here; EnsureStores creates them when something must be stored.
        this.image = image;
        this.items = new Dictionary<Guid, ResourceBlock2>();
    }

    /// <summary>
    /// Gets the list of linked resources.
    /// </summary>
    /// <returns>
    /// The linked resources
    /// or null.
    /// </returns>
    internal LinkedResourceList GetPrimaryStore()
    {
        return this.linkedResources;
    }

    /// <summary>
    /// Gets the list of embedded resources.
    /// </summary>
    /// <returns>
    /// The embedded resources
    /// or null.
    /// </returns>
    internal ItemCollection11 GetSecondaryStore()
    {
        return this.embeddedResources;
    }

    /// <summary>
    /// Falls back to the image's source path only while no directory is cached; a null result is
    /// not cached, so it is worked out again on the next call.
    /// </summary>
    internal string GetSourceDirectory()
    {
        if (this.sourceDirectory == null)
        {
            return this.GetDocumentDirectory();
        }

        return this.sourceDirectory;
    }

    internal bool HasBothStores()
    {
        if (this.linkedResources == null)
        {
            return false;
        }

        return this.embeddedResources != null;
    }

    /// <summary>
    /// Only direct children are visited; every smart layer whose data is not embedded is told to
    /// EnsureCompressed.
    /// </summary>
    public void UnlockPages()
    {
        foreach (ImageSource child in this.image.GetChildren())
        {
            PsdImage smartLayer = child as PsdImage;
            if (smartLayer == null)
            {
                continue;
            }

            if (smartLayer.GetCompressionType() != CompressionType2.Embedded)
            {
                smartLayer.EnsureCompressed();
            }
        }
    }

    /// <summary>
    /// Calls SaveQuietly on each direct child that is a smart layer, skipping plain layers.
    /// </summary>
    public void RefreshPages()
    {
        foreach (ImageSource child in this.image.GetChildren())
        {
            PsdImage smartLayer = child as PsdImage;
            if (smartLayer == null)
            {
                continue;
            }

            smartLayer.SaveQuietly();
        }
    }

    /// <summary>
    /// Accepts only embedded smart layers and relies on the embedded store existing. The copy gets
    /// its own cloned resource under a fresh Guid, so editing one layer's data does not change the
    /// other.
    /// </summary>
    public PsdImage ClonePage(PsdImage smartLayer)
    {
        if (smartLayer.GetCompressionType() != CompressionType2.Embedded)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923767243));
        }

        // The resource is registered in both the store and the dictionary before returning,
        // keeping the two in step.
        PsdImage copy = smartLayer.CreateCopy();
        ResourceBlock2 resource = CloneResource(smartLayer.GetLayerInfo());
        copy.SetLayerId(resource.GetUniqueId());
        this.embeddedResources.Append(resource);
        this.items.Add(resource.GetUniqueId(), resource);
        return copy;
    }

    /// <summary>
    /// Maps child indexes to layers in the given order. An empty array or any index outside
    /// 0..children-1 throws before anything is changed.
    /// </summary>
    public PsdImage MergePages(int[] layerIndexes)
    {
        if (layerIndexes == null || layerIndexes.Length == 0)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923766826));
        }

        ImageSource[] children = this.image.GetChildren();
        List<ImageSource> selected = new List<ImageSource>(layerIndexes.Length);
        foreach (int index in layerIndexes)
        {
            if (index < 0 || index >= children.Length)
            {
                throw new PsdImageException(ResourceStrings2.GetString(-923766870));
            }

            selected.Add(children[index]);
        }

        return this.MergePages(selected.ToArray());
    }

    /// <summary>
    /// Order matters: bounds, the top index and the name are read while the chosen layers are still
    /// children. Only then are they removed and rendered into a new embedded smart layer.
    /// </summary>
    public PsdImage MergePages(ImageSource[] layers)
    {
        if (layers == null || layers.Length == 0)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923766826));
        }

        PsdImage2 owner = this.image;
        int topIndex;
        // Union of the chosen layers' bounds, clipped to the image; e.g. layers spanning x 0–10
        // and 5–20 in a 15-wide image give x 0–15.
        Rectangle bounds = Rectangle.Intersect(this.GetUnionBounds(layers, out topIndex), owner.GetBounds());
        // Name comes from the chosen layer with the highest child index.
        string name = owner.GetChildren()[topIndex].GetDisplayName();
        bool wasEmpty = owner.GetChildren().Length == 0;

        // After this the chosen layers are no longer children; RenderMerged then re-parents them
        // onto a temporary image.
        RemoveLayers(owner, layers);
        byte[] data = RenderMerged(layers, bounds, new PsdImageOptions(owner));
        string layerName = string.Concat(name, ResourceStrings2.GetString(-923779116));
        PsdImage merged = this.CreateSmartLayer(layerName, bounds);
        // The chunk starts without data; the rendered bytes reach the layer through SetImageData
        // below.
        RawDataChunk chunk = CreateChunk(string.Concat(name, ResourceStrings2.GetString(-923766890)));
        this.embeddedResources.Append(chunk);
        this.items.Add(chunk.GetUniqueId(), chunk);
        merged.SetLayerId(chunk.GetUniqueId());

        // If the merge removed every child of a non-empty image, the children array is rebuilt
        // with only the new layer and its owner is set directly.
        if (owner.GetChildren().Length == 0 && !wasEmpty)
        {
            owner.SetChildren(new ImageSource[] { merged });
            merged.SetOwner(owner);
        }
        else
        {
            // Insert position is shifted down by the number of removed layers; e.g. chosen indexes
            // 2, 4 and 5 give topIndex 5 and insert at 5 − 2 = 3.
            owner.InsertLayerToCollection(topIndex - (layers.Length - 1), merged);
        }

        merged.SetImageData(data);
        merged.SaveQuietly();
        return merged;
    }

    /// <summary>
    /// Scans the image's additional info blocks for resource lists. A LinkedResourceList becomes
    /// the linked store and any other ResourceList is cast to ItemCollection11, which throws if it
    /// is some other type. A later block of the same kind replaces an earlier one.
    /// </summary>
    internal static DocumentStore Create(PsdImage2 image)
    {
        LinkedResourceList linked = null;
        ItemCollection11 embedded = null;
        ChunkDescriptor[] infos = image.GetAdditionalInfo();
        if (infos != null)
        {
            foreach (ChunkDescriptor info in infos)
            {
                ResourceList list = info as ResourceList;
                if (list != null)
                {
                    if (list is LinkedResourceList)
                    {
                        linked = (LinkedResourceList)list;
                    }
                    else
                    {
                        embedded = (ItemCollection11)list;
                    }
                }
            }
        }

        if (linked == null && embedded == null)
        {
            return new DocumentStore(image);
        }

        return new DocumentStore(linked, embedded, image);
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing, unlike the other lookups here.
    /// </summary>
    internal ResourceBlock2 FindItem(Guid id)
    {
        ResourceBlock2 resource;
        this.items.TryGetValue(id, out resource);
        return resource;
    }

    /// <summary>
    /// Always replaces the dictionary entry, but touches the stores only for an id not seen before,
    /// creating them first if needed.
    /// </summary>
    internal void StoreItem(ResourceBlock2 resource)
    {
        Guid id = resource.GetUniqueId();
        bool isNew = !this.items.ContainsKey(id);
        this.items[id] = resource;
        if (isNew)
        {
            bool isLinked = resource is PsdDocumentInfo;
            this.EnsureStores();
            // Membership in each store is read before adding, so the removal below clears only a
            // copy that already sat in the other store.
            bool inLinked = this.linkedResources[id] != null;
            bool inEmbedded = this.embeddedResources[id] != null;
            if (isLinked)
            {
                this.linkedResources.AddOrReplace(resource);
            }
            else
            {
                this.embeddedResources.AddOrReplace(resource);
            }

            // Keeps an id in one store only: a linked entry drops any embedded entry with the same
            // id, and an embedded one drops any linked entry.
            if (isLinked && inEmbedded)
            {
                this.embeddedResources.RemoveById(id);
                return;
            }

            if (!isLinked && inLinked)
            {
                this.linkedResources.RemoveById(id);
            }
        }
    }

    /// <summary>
    /// Embedded chunks return their bytes; linked entries are read from disk. A locked entry
    /// throws, and a file not found at any location gives null.
    /// </summary>
    internal byte[] ReadData(Guid id)
    {
        ResourceBlock2 resource = this.items[id];
        RawDataChunk chunk = resource as RawDataChunk;
        if (chunk != null)
        {
            return chunk.GetData();
        }

        // Any entry that is not a chunk is taken to be a PsdDocumentInfo; another type throws
        // InvalidCastException.
        PsdDocumentInfo linked = (PsdDocumentInfo)resource;
        if (linked.IsLocked())
        {
            throw new NotSupportedException(string.Format(ResourceStrings2.GetString(-923766885), linked.GetKeywords()));
        }

        string filePath = this.GetResourcePath(linked);
        if (filePath == null)
        {
            return null;
        }

        return BinaryUtil.ReadFileBytes(filePath);
    }

    /// <summary>
    /// Chunks take the bytes in memory; linked entries overwrite their resolved file. Locked or
    /// unknown entry types throw NotSupportedException.
    /// </summary>
    internal void WriteData(Guid id, byte[] data)
    {
        ResourceBlock2 resource = this.items[id];
        RawDataChunk chunk = resource as RawDataChunk;
        if (chunk != null)
        {
            chunk.SetData(data);
            return;
        }

        PsdDocumentInfo linked = resource as PsdDocumentInfo;
        if (linked == null || linked.IsLocked())
        {
            throw new NotSupportedException(ResourceStrings2.GetString(-923770680));
        }

        WriteFile(this.GetResourcePath(linked), data);
    }

    /// <summary>
    /// Null data, meaning a linked file that was not found, returns null before any renderer is
    /// attached. Otherwise a new renderer is attached to the owning image on every call.
    /// </summary>
    internal CadRasterImage2 OpenImage(Guid id, EntityAppearance appearance)
    {
        byte[] data = this.ReadData(id);
        if (data != null)
        {
            if (this.image != null)
            {
                PixelBlender.DocumentRenderer renderer = new PixelBlender.DocumentRenderer(this.image);
                this.image.AttachDataSource(renderer);
            }

            return LoadImage(new MemoryStream(data), appearance);
        }

        return null;
    }

    /// <summary>
    /// Checks run in this order: embedded, then locked, then missing when no file is found, and
    /// linked otherwise.
    /// </summary>
    internal CompressionType2 GetItemStatus(Guid id)
    {
        ResourceBlock2 resource = this.items[id];
        if (resource is RawDataChunk)
        {
            return CompressionType2.Embedded;
        }

        PsdDocumentInfo linked = (PsdDocumentInfo)resource;
        if (linked.IsLocked())
        {
            return CompressionType2.Locked;
        }

        if (this.GetResourcePath(linked) == null)
        {
            return CompressionType2.Missing;
        }

        return CompressionType2.Linked;
    }

    /// <summary>
    /// Creates a linked entry for an existing file under a new id. The entry the options pointed at
    /// is removed unless another smart layer shares it. The caller must rebind the options to the
    /// returned id.
    /// </summary>
    internal Guid AddFile(ImageOptionsBase3 options, string filePath)
    {
        if (!File.Exists(filePath))
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923770798) + filePath);
        }

        Guid oldId = options.GetIdentifier();
        PsdDocumentInfo linked = this.CreateLinkedInfo(filePath);
        Guid id = linked.GetUniqueId();
        // Only an embedded entry can count as shared; see IsShared.
        if (!this.IsShared(options))
        {
            this.RemoveItem(oldId);
        }

        this.items.Add(id, linked);
        this.GetPrimaryStore().Append(linked);
        return id;
    }

    /// <summary>
    /// The id always changes. A linked entry becomes a new embedded chunk, while an embedded chunk
    /// keeps its object but gets a new Guid and the new bytes. Null or empty data throws
    /// FormatException before any change.
    /// </summary>
    internal Guid ReplaceData(Guid id, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            throw new FormatException(ResourceStrings2.GetString(-923770823));
        }

        ResourceBlock2 resource = this.items[id];
        this.items.Remove(id);
        RawDataChunk chunk;
        Guid newId;
        // Name, title and comment carry over to the new chunk; the old entry leaves the linked
        // store and the chunk joins the embedded one.
        if (!(resource is RawDataChunk))
        {
            chunk = this.CreateChunk(resource, data);
            newId = chunk.GetUniqueId();
            this.GetPrimaryStore().RemoveById(id);
            this.GetSecondaryStore().Append(chunk);
        }
        else
        {
            newId = Guid.NewGuid();
            chunk = (RawDataChunk)resource;
            chunk.SetUniqueId(newId);
            chunk.SetData(data);
        }

        this.items.Add(newId, chunk);
        return newId;
    }

    /// <summary>
    /// Builds the info blocks a new smart layer starts with. They are a name text block, a default
    /// source kind, default items, and two objects from a raster document wrapper sized to the
    /// bounds, followed by a default layer block.
    /// </summary>
    private static ChunkDescriptor[] CreateLayerResources(string name, Rectangle bounds)
    {
        List<ChunkDescriptor> resources = new List<ChunkDescriptor>();
        DocumentWrapper2 wrapper = new DocumentWrapper2(false, true);
        wrapper.GetDocument().SetBounds4(bounds);
        wrapper.GetDocument().SetLayout(ColorKind.Raster);
        FormatCodeProvider codeProvider = wrapper.CreateDrr();
        CadBlockNode blockNode = wrapper.CreateTyx();
        resources.Add(ValueFactory3.CreateFromText(name));
        resources.Add(ValueFactory3.WrapSource(ResourceKind.Default));
        resources.AddRange(ValueFactory3.CreateDefaultItems(0));
        resources.Add(blockNode);
        resources.Add(codeProvider);
        resources.Add(PsdLayer.CreateDefaultLayer());
        return resources.ToArray();
    }

    /// <summary>
    /// Renders the layers into an in-memory image the size of bounds and returns its saved bytes.
    /// Layer and XMP options are cleared first. The passed layers are changed in place: their
    /// bounds are rebased and their owner becomes the temporary image.
    /// </summary>
    private static byte[] RenderMerged(ImageSource[] layers, Rectangle bounds, PsdImageOptions options)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            options.SetSource(new StreamSource(stream));
            options.SetLayers(null);
            options.SetXmpPacket(null);
            using (PsdImage2 merged = (PsdImage2)CadRasterImage2.CreateFromSource(options, bounds.Width, bounds.Height))
            {
                foreach (ImageSource layer in layers)
                {
                    // Groups and smart layers cannot be merged and throw NotImplementedException.
                    if (layer is GroupLayer || layer is PsdImage)
                    {
                        throw new NotImplementedException(ResourceStrings2.GetString(-923770379));
                    }

                    PathSource pathSource = (PathSource)layer.GetComponent(typeof(PathSource));
                    if (pathSource != null)
                    {
                        ImageTransformer transformer = new ImageTransformer(pathSource, layer.GetOwner().GetDpiX(), layer.GetOwner().GetDpiY());
                        transformer.Crop(bounds);
                    }

                    // Palette layers take the whole merged canvas; others are moved into its
                    // coordinates with OffsetBounds.
                    layer.SetLayerBounds(layer is PaletteImage ? merged.GetBounds() : OffsetBounds(layer.GetLayerBounds(), bounds.Location));
                    layer.SetOwner(merged);
                }

                merged.SetChildren(layers);
                merged.GetRenderCache().RefreshPages();
                merged.Save(stream);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// Walks backward so removals do not shift the positions still to be checked. The owner's
    /// children are reset only when something was removed.
    /// </summary>
    private static void RemoveLayers(PsdImage2 owner, ImageSource[] layers)
    {
        List<ImageSource> remaining = new List<ImageSource>(owner.GetChildren());
        for (int i = remaining.Count - 1; i >= 0; i--)
        {
            ImageSource layer = remaining[i];
            if (Array.IndexOf(layers, layer) >= 0)
            {
                remaining.Remove(layer);
            }
        }

        if (owner.GetChildren().Length != remaining.Count)
        {
            owner.SetChildren(remaining.ToArray());
        }
    }

    /// <summary>
    /// Moves a rectangle into a frame whose origin is at origin; e.g. left 110, top 60, right 150,
    /// bottom 90 with origin (100,50) gives 10, 10, 50, 40.
    /// </summary>
    private static Rectangle OffsetBounds(Rectangle rect, Point origin)
    {
        return Rectangle.FromLeftTopRightBottom(
            rect.Left - origin.X,
            rect.Top - origin.Y,
            rect.Right - origin.X,
            rect.Bottom - origin.Y);
    }

    /// <summary>
    /// Deep copy by writing the record to a memory stream and reading it back, then giving the copy
    /// a fresh Guid. Null input returns null.
    /// </summary>
    private static ResourceBlock2 CloneResource(ResourceBlock2 resource)
    {
        if (resource == null)
        {
            return null;
        }

        using (ZenviNor.StreamContainer container = new ZenviNor.StreamContainer(new MemoryStream(), true))
        {
            resource.WriteRecord(container);
            long length = container.Position;
            container.Seek(0L, ZenviNor.SeekOrigin.Begin);
            RecordFactory2 factory = new RecordFactory2();
            ResourceBlock2 copy = factory.ReadRecord(container, ref length);
            copy.SetUniqueId(Guid.NewGuid());
            return copy;
        }
    }

    /// <summary>
    /// Strips the leading dot, so "photo.png" gives "png". A path without an extension gives an
    /// empty string.
    /// </summary>
    private static string GetExtension(string filePath)
    {
        string extension = Path.GetExtension(filePath);
        if (extension != null && extension.Length >= 1)
        {
            extension = extension.Remove(0, 1);
        }

        return extension;
    }

    /// <summary>
    /// Both paths must be non-empty or ArgumentNullException is thrown. Paths with different URI
    /// schemes return toPath unchanged.
    /// </summary>
    private static string GetRelativePath(string fromPath, string toPath)
    {
        if (string.IsNullOrEmpty(fromPath))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923770491));
        }

        if (string.IsNullOrEmpty(toPath))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923770486));
        }

        // The trailing separator makes MakeRelativeUri treat each path as a directory; e.g.
        // C:\docs to C:\docs\links gives "links/".
        Uri fromUri = new Uri(AppendDirectorySeparator(fromPath));
        Uri toUri = new Uri(AppendDirectorySeparator(toPath));
        if (fromUri.Scheme != toUri.Scheme)
        {
            return toPath;
        }

        string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
        // URI results use '/', so file paths are converted to the platform separator, as in
        // "links/" becoming "links\" on Windows.
        if (string.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
        {
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        }

        return relativePath;
    }

    /// <summary>
    /// A path with an extension is taken as a file and left as is; others get one trailing
    /// separator.
    /// </summary>
    private static string AppendDirectorySeparator(string path)
    {
        if (!Path.HasExtension(path) && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            return string.Concat(path, Path.DirectorySeparatorChar.ToString());
        }

        return path;
    }

    /// <summary>
    /// Registers only loaders whose type is not already in CodecRegistry3. It returns just those it
    /// added, so the caller removes only what it registered.
    /// </summary>
    private static IStreamLoader2[] RegisterLoaders(IStreamLoader2[] loaders)
    {
        Stack<IStreamLoader2> registered = new Stack<IStreamLoader2>();
        foreach (IStreamLoader2 loader in loaders)
        {
            bool found = false;
            foreach (IStreamLoader2 existing in CodecRegistry3.GetLoaders())
            {
                if (existing.GetType() == loader.GetType())
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                CodecRegistry3.RegisterLoader(loader);
                registered.Push(loader);
            }
        }

        // Stack.ToArray yields the most recently pushed loader first.
        return registered.ToArray();
    }

    /// <summary>
    /// For each given loader, removes the first registered loader of the same type; null input does
    /// nothing.
    /// </summary>
    private static void UnregisterLoaders(IStreamLoader2[] loaders)
    {
        if (loaders != null)
        {
            foreach (IStreamLoader2 loader in loaders)
            {
                foreach (IStreamLoader2 existing in CodecRegistry3.GetLoaders())
                {
                    if (existing.GetType() == loader.GetType())
                    {
                        CodecRegistry3.UnregisterLoader(existing);
                        break;
                    }
                }
            }
        }
    }

    private static CadRasterImage2 LoadImage(Stream stream, EntityAppearance appearance)
    {
        IStreamLoader2[] extraLoaders = new IStreamLoader2[0];
        IStreamLoader2[] registered = null;
        try
        {
            registered = RegisterLoaders(extraLoaders);
            return CadRasterImage2.Load(stream, appearance);
        }
        finally
        {
            // Runs even if loading throws, so loaders added for this call do not stay registered.
            UnregisterLoaders(registered);
        }
    }

    private static void WriteFile(string filePath, byte[] data)
    {
        using (ZenviNor.FileStreamContainer container = ZenviNor.FileStreamContainer.CreateFileStream(filePath, false))
        {
            container.Write(data);
        }
    }

    /// <summary>
    /// New chunk with a fresh Guid and no data set yet.
    /// </summary>
    private static RawDataChunk CreateChunk(string name)
    {
        return new RawDataChunk(7, Guid.NewGuid(), name, ResourceStrings2.GetString(-923770465), string.Empty);
    }

    /// <summary>
    /// Records three ways to find the file later: the file name, its absolute file URI, and its
    /// path relative to the document directory. GetResourcePath tries them in reverse order. File
    /// size and last write time in UTC are stored too.
    /// </summary>
    private PsdDocumentInfo CreateLinkedInfo(string filePath)
    {
        string fileName = Path.GetFileName(filePath);
        string extension = GetExtension(filePath);
        filePath = Path.GetFullPath(filePath);
        PsdDocumentInfo linked = new PsdDocumentInfo(7, Guid.NewGuid(), fileName, extension, string.Empty);
        linked.SetTitle5(fileName);
        linked.SetAuthor(new Uri(filePath).AbsoluteUri);
        // GetRelativePath throws when no document directory is known, so this needs an image with
        // a source path.
        linked.SetCopyright(Path.Combine(GetRelativePath(this.GetSourceDirectory(), Path.GetDirectoryName(filePath)), fileName));
        linked.SetOffset(new FileInfo(filePath).Length);
        linked.SetTimestamp(File.GetLastWriteTimeUtc(filePath));
        return linked;
    }

    /// <summary>
    /// True only when the options point at an embedded chunk that some other smart layer's options
    /// also use. Linked entries always give false.
    /// </summary>
    private bool IsShared(ImageOptionsBase3 options)
    {
        if (this.items[options.GetIdentifier()] is RawDataChunk)
        {
            foreach (ImageSource layer in this.image.GetLayerList())
            {
                PsdImage smartLayer = layer as PsdImage;
                if (smartLayer == null)
                {
                    continue;
                }

                ImageOptionsBase3 source = smartLayer.GetSource();
                // The layer whose options are the given object is skipped, as are layers using a
                // different id.
                if (ReferenceEquals(source, options) || !(source.GetIdentifier() == options.GetIdentifier()))
                {
                    continue;
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes the id from the dictionary and from the store that matches its type; an unknown id
    /// throws.
    /// </summary>
    private void RemoveItem(Guid id)
    {
        ResourceBlock2 resource = this.items[id];
        this.items.Remove(id);
        if (resource is RawDataChunk)
        {
            this.GetSecondaryStore().RemoveById(id);
            return;
        }

        this.GetPrimaryStore().RemoveById(id);
    }

    /// <summary>
    /// Every layer must be a direct child of the image, otherwise PsdImageException is thrown.
    /// topIndex ends as the highest child index among them.
    /// </summary>
    private Rectangle GetUnionBounds(ImageSource[] layers, out int topIndex)
    {
        ImageSource[] children = this.image.GetChildren();
        Rectangle bounds = Rectangle.Empty;
        topIndex = -1;
        for (int i = 0; i < layers.Length; i++)
        {
            ImageSource layer = layers[i];
            int index = Array.IndexOf(children, layer);
            if (index < 0)
            {
                throw new PsdImageException(string.Concat(ResourceStrings2.GetString(-923770523), layer.GetDisplayName(), ResourceStrings2.GetString(-923770505)));
            }

            if (topIndex < index)
            {
                topIndex = index;
            }

            // Palette layers add no bounds; if nothing is left, the whole image bounds are used
            // instead.
            if (!(layer is PaletteImage))
            {
                bounds = bounds.IsEmpty ? layer.GetLayerBounds() : Rectangle.Union(bounds, layer.GetLayerBounds());
            }
        }

        if (bounds.IsEmpty)
        {
            return this.image.GetBounds();
        }

        return bounds;
    }

    /// <summary>
    /// The new layer gets a cloned header and palette and shares the owner's id registry, so its
    /// ids stay unique within the image. Its cache is turned off.
    /// </summary>
    private PsdImage CreateSmartLayer(string name, Rectangle bounds)
    {
        this.EnsureStores();
        PsdImage2 owner = this.image;
        IdRegistry registry = owner.GetLayerCollection().GetIdRegistry();
        PsdHeader header = owner.GetHeader().Clone();
        IndexedPalette palette = IndexedPalette.CreateFrom(owner.GetPalette());
        ChunkDescriptor[] resources = CreateLayerResources(name, bounds);
        PsdImage smartLayer = new PsdImage(header, palette, registry, resources);
        CanvcyreTra.InitializePlanes(smartLayer, name, bounds);
        smartLayer.SetCacheEnabled(false);
        return smartLayer;
    }

    /// <summary>
    /// Creates whichever store is missing and writes the extended block list back to the image, so
    /// the stores are saved with it.
    /// </summary>
    private void EnsureStores()
    {
        if (!this.HasBothStores())
        {
            ChunkDescriptor[] infos = this.image.GetAdditionalInfo();
            List<ChunkDescriptor> list = infos != null ? new List<ChunkDescriptor>(infos) : new List<ChunkDescriptor>();
            if (this.linkedResources == null)
            {
                this.linkedResources = new LinkedResourceList();
                list.Add(this.linkedResources);
            }

            if (this.embeddedResources == null)
            {
                // Images with more than 8 bits per channel get a PrimaryTagProvider as the
                // embedded store.
                this.embeddedResources = this.image.GetHeader().GetBitsPerChannel() > 8 ? new PrimaryTagProvider() : new ItemCollection11();
                list.Add(this.embeddedResources);
            }

            this.image.SetAdditionalInfo(list.ToArray());
        }
    }

    /// <summary>
    /// Copies the name, title and comment of the replaced entry, with a fresh Guid and the given
    /// bytes.
    /// </summary>
    private RawDataChunk CreateChunk(ResourceBlock2 resource, byte[] data)
    {
        RawDataChunk chunk = new RawDataChunk(7, Guid.NewGuid(), resource.GetName(), resource.GetTitle(), resource.GetComment());
        chunk.SetData(data);
        return chunk;
    }

    /// <summary>
    /// Gets layered document path.
    /// </summary>
    /// <returns>Layered document path.</returns>
    private string GetDocumentDirectory()
    {
        if (this.image == null)
        {
            return null;
        }

        string fullName = this.image.SourceImagePath;
        // Caches the result, so later GetSourceDirectory calls skip this lookup.
        this.sourceDirectory = Path.GetDirectoryName(fullName);
        return this.sourceDirectory;
    }

    /// <summary>
    /// Gets the resource file path.
    /// </summary>
    /// <param name="resource">The resource.</param>
    /// <returns>
    /// The resource path
    /// or null.
    /// </returns>
    private string GetResourcePath(PsdDocumentInfo resource)
    {
        // Tries the stored relative path under the document directory, then the absolute file URI,
        // then the bare file name in the document directory. Returns the first that exists, or
        // null.
        string layeredDocPath = this.GetSourceDirectory();
        bool exists = false;
        string filePath = string.Empty;
        if (layeredDocPath != null)
        {
            filePath = Path.Combine(layeredDocPath, resource.GetCopyright());
            exists = File.Exists(filePath);
        }

        if (!exists)
        {
            filePath = new Uri(resource.GetAuthor()).LocalPath;
            exists = File.Exists(filePath);
            if (!exists && layeredDocPath != null)
            {
                filePath = Path.Combine(layeredDocPath, resource.GetTitle5());
                exists = File.Exists(filePath);
            }
        }

        return exists ? filePath : null;
    }
}

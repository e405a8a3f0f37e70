/*
 * Keeps a Guid-keyed index of the linked layer resources an image holds in two stores, one for
 * linked files and one for embedded data. CreateFromImage finds the stores among the image's
 * additional layer info, and EnsureStores creates them. Resources are read, replaced, moved
 * between stores or removed through that index, kept in step with the dictionary. External files
 * are found by probing paths around the image's source directory. MergeLayers takes chosen layers
 * out of the image and renders them into a temporary image whose saved bytes become the embedded
 * data of a new, hidden smart layer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;
using SelneNo.Sources;

[Configuration(FormatKind.Serializable)]
[Label]
internal sealed class SmartObjectManager
{
    [Serialized]
    private PsdImage2 _image;

    /// <summary>
    /// Index over both stores, keyed by each resource's unique id; Dictionary.Add throws on a
    /// repeated id, so ids must be unique across the two stores.
    /// </summary>
    [Serialized]
    private Dictionary<Guid, LinkedLayerData> _resources;

    [Serialized]
    private LinkedDataResource2 _linkedFiles;

    [Serialized]
    private LinkedDataResource _embeddedFiles;

    /// <summary>
    /// Cached by ResolveBaseDirectory on first use; stays null while the image or its source
    /// directory is unknown.
    /// </summary>
    [Serialized]
    private string _baseDirectory;

    [DefaultConstructor]
    private protected SmartObjectManager()
    {
    }

    /// <summary>
    /// Either store may be null; every link of the stores that are present is added to the index,
    /// linked files first.
    /// </summary>
    internal SmartObjectManager(LinkedDataResource2 linkedFiles, LinkedDataResource embeddedFiles, PsdImage2 image)
    {
        this._linkedFiles = linkedFiles;
        this._embeddedFiles = embeddedFiles;
        this._image = image;

        this._resources = new Dictionary<Guid, LinkedLayerData>();

        if (linkedFiles != null)
        {
            foreach (LinkedLayerData link in linkedFiles.GetLinks())
            {
                this._resources.Add(link.GetUniqueId(), link);
            }
        }

        if (embeddedFiles != null)
        {
            foreach (LinkedLayerData link in embeddedFiles.GetLinks())
            {
                this._resources.Add(link.GetUniqueId(), link);
            }
        }
    }

    /// <summary>
    /// Used when the image has neither store; both stay null until EnsureStores creates them.
    /// </summary>
    private SmartObjectManager(PsdImage2 image)
    {
        this._image = image;
        this._resources = new Dictionary<Guid, LinkedLayerData>();
    }

    internal LinkedDataResource2 LinkedFiles()
    {
        return this._linkedFiles;
    }

    internal LinkedDataResource EmbeddedFiles()
    {
        return this._embeddedFiles;
    }

    /// <summary>
    /// While the cache is null, each call resolves the directory again from the image's source
    /// path.
    /// </summary>
    internal string GetBaseDirectory()
    {
        if (this._baseDirectory != null)
        {
            return this._baseDirectory;
        }

        return this.ResolveBaseDirectory();
    }

    /// <summary>
    /// True only when both stores exist; EnsureStores creates whichever one is missing.
    /// </summary>
    internal bool HasStores()
    {
        return this._linkedFiles != null && this._embeddedFiles != null;
    }

    /// <summary>
    /// Commits every raster layer whose storage state is not 0 and leaves the others alone.
    /// </summary>
    public void ResetLayerStates()
    {
        foreach (PsdLayer layer in this._image.GetLayers())
        {
            PsdRasterImage smartLayer = layer as PsdRasterImage;
            if (smartLayer != null && (int)smartLayer.GetStorageState() != 0)
            {
                smartLayer.CommitChanges();
            }
        }
    }

    /// <summary>
    /// Refreshes every raster layer; RenderLayers calls this on its temporary image before saving
    /// it.
    /// </summary>
    public void FinalizeLayers()
    {
        foreach (PsdLayer layer in this._image.GetLayers())
        {
            PsdRasterImage smartLayer = layer as PsdRasterImage;
            if (smartLayer != null)
            {
                smartLayer.TryRefresh();
            }
        }
    }

    /// <summary>
    /// Only a layer in storage state 0 can be duplicated. The copy gets a serialized clone of the
    /// source's link data under a new Guid, registered in the embedded store and the index, so the
    /// two layers no longer share a resource. The embedded store must already exist here.
    /// </summary>
    public PsdRasterImage DuplicateLayer(PsdRasterImage source)
    {
        if ((int)source.GetStorageState() != 0)
        {
            throw new PsdImageException(StringTable.GetString(1522746058));
        }

        PsdRasterImage copy = source.CloneWithSettings();
        LinkedLayerData linkData = CloneLinkData(source.GetDocumentData());
        copy.SetGuid(linkData.GetUniqueId());
        this._embeddedFiles.AddLink(linkData);
        this._resources.Add(linkData.GetUniqueId(), linkData);

        return copy;
    }

    /// <summary>
    /// Indices are checked against the current layer array and resolved to layers before the
    /// overload below does the merge; a null or empty array and any out-of-range index throw.
    /// </summary>
    public PsdRasterImage MergeLayers(int[] layerIndices)
    {
        if (layerIndices == null || layerIndices.Length == 0)
        {
            throw new PsdImageException(StringTable.GetString(1522761067));
        }

        PsdLayer[] psdLayers = this._image.GetLayers();
        List<PsdLayer> selectedLayers = new List<PsdLayer>(layerIndices.Length);

        foreach (int index in layerIndices)
        {
            if (index < 0 || index >= psdLayers.Length)
            {
                throw new PsdImageException(StringTable.GetString(1522761039));
            }

            selectedLayers.Add(psdLayers[index]);
        }

        return this.MergeLayers(selectedLayers.ToArray());
    }

    public PsdRasterImage MergeLayers(PsdLayer[] layers)
    {
        if (layers == null || layers.Length == 0)
        {
            throw new PsdImageException(StringTable.GetString(1522761067));
        }

        PsdImage2 image = this._image;

        int lastLayerIndex;
        // Bounds and the highest selected index are taken before any layer is removed, so
        // lastLayerIndex refers to the unchanged layer array; the union is clipped to the image
        // bounds.
        Rectangle bounds = Rectangle.Intersect(this.GetMergeBounds(layers, out lastLayerIndex), image.Bounds);
        // The new layer's name and the embedded resource's name are both derived from the selected
        // layer with the highest index.
        string replacedLayerName = image.GetLayers()[lastLayerIndex].GetLayerName();

        // Captured before removal, so the branch below can tell a merge that emptied the image
        // from an image that had no layers.
        bool wasEmpty = image.GetLayers().Length == 0;

        // The merged layers are taken out of the image before they are rendered into the new one
        RemoveLayers(image, layers);
        // RenderLayers moves the layers into its own temporary image, which is why they must leave
        // this image first.
        byte[] imageData = RenderLayers(layers, bounds, new PsdOptions(image));

        string smartLayerName = replacedLayerName + StringTable.GetString(1522742075);
        // CreateSmartLayer calls EnsureStores, so the embedded store used just below exists.
        PsdRasterImage smartLayer = this.CreateSmartLayer(smartLayerName, bounds);

        LinkedLayerData linkData = CreateLinkData(replacedLayerName + StringTable.GetString(1522761003));
        this._embeddedFiles.AddLink(linkData);
        this._resources.Add(linkData.GetUniqueId(), linkData);
        smartLayer.SetGuid(linkData.GetUniqueId());

        if (image.GetLayers().Length == 0 && !wasEmpty)
        {
            image.SetLayers(new PsdLayer[] { smartLayer });
            smartLayer.SetContainer(image);
        }
        else
        {
            // For contiguous layers this is the slot the lowest one left: merging indices 2, 3 and
            // 4 gives 4 - (3 - 1) = 2.
            image.InsertLayerAt(lastLayerIndex - (layers.Length - 1), smartLayer);
        }

        // Data is set after insertion, so the layer already has its container when TryRefresh
        // runs.
        smartLayer.SetSerializedData(imageData);
        smartLayer.TryRefresh();

        return smartLayer;
    }

    /// <summary>
    /// A LinkedDataResource2 block becomes the linked store, and any other LinkedLayerResourceBase
    /// is cast to LinkedDataResource as the embedded store. With several blocks of one kind the
    /// last wins, and with none the manager starts with no stores.
    /// </summary>
    internal static SmartObjectManager CreateFromImage(PsdImage2 image)
    {
        LinkedLayerResourceBase value;
        LinkedDataResource2 linkedFiles = null;
        LinkedDataResource embeddedFiles = null;
        ImageHeaderBase[] resources = image.GetLayerAdditionalInfo();

        if (resources != null)
        {
            foreach (ImageHeaderBase resource in resources)
            {
                value = resource as LinkedLayerResourceBase;
                if (value != null)
                {
                    if (value is LinkedDataResource2)
                    {
                        linkedFiles = (LinkedDataResource2)value;
                    }
                    else
                    {
                        embeddedFiles = (LinkedDataResource)value;
                    }
                }
            }
        }

        if (linkedFiles == null && embeddedFiles == null)
        {
            return new SmartObjectManager(image);
        }

        return new SmartObjectManager(linkedFiles, embeddedFiles, image);
    }

    /// <summary>
    /// Returns null for an unknown id instead of throwing.
    /// </summary>
    internal LinkedLayerData FindResource(Guid id)
    {
        LinkedLayerData resource;
        this._resources.TryGetValue(id, out resource);
        return resource;
    }

    /// <summary>
    /// The index always takes the resource, replacing any entry with the same id. Only a new id
    /// touches the stores: they are created if needed, store membership is read before the add, the
    /// resource goes into the store matching its type, and a copy left in the other store is
    /// removed.
    /// </summary>
    internal void AddResource(LinkedLayerData resource)
    {
        Guid id = resource.GetUniqueId();

        bool isNew = !this._resources.ContainsKey(id);
        this._resources[id] = resource;

        if (isNew)
        {
            bool isLinkedFile = resource is PsdLinkedFileResource;
            this.EnsureStores();
            bool inLinkedFiles = this._linkedFiles[id] != null;
            bool inEmbeddedFiles = this._embeddedFiles[id] != null;

            if (isLinkedFile)
            {
                this._linkedFiles.AddOrReplaceLink(resource);
            }
            else
            {
                this._embeddedFiles.AddOrReplaceLink(resource);
            }

            // The resource is taken out of the store it no longer belongs to
            if (isLinkedFile && inEmbeddedFiles)
            {
                this._embeddedFiles.RemoveLink(id);
                return;
            }

            if (!isLinkedFile && inLinkedFiles)
            {
                this._linkedFiles.RemoveLink(id);
            }
        }
    }

    /// <summary>
    /// Embedded data is returned directly. A linked file that is itself embedded throws
    /// NotSupportedException, and an external one is read from the first path FindLinkedFilePath
    /// finds, or gives null when none exists. An unknown id throws KeyNotFoundException from the
    /// dictionary indexer.
    /// </summary>
    internal byte[] GetResourceData(Guid id)
    {
        LinkedLayerData resource = this._resources[id];
        PsdLinkDataResource embeddedResource = resource as PsdLinkDataResource;
        if (embeddedResource != null)
        {
            return embeddedResource.GetData();
        }

        PsdLinkedFileResource linkedFile = (PsdLinkedFileResource)resource;
        if (linkedFile.IsEmbedded())
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522760988), linkedFile.GetFileType()));
        }

        string path = this.FindLinkedFilePath(linkedFile);
        if (path == null)
        {
            return null;
        }

        return GeneralUtils.ReadFileBytes(path);
    }

    /// <summary>
    /// Writes the bytes into an embedded resource, or overwrites the external file of a linked one;
    /// a linked file flagged as embedded, or any other resource type, throws NotSupportedException.
    /// </summary>
    internal void SetResourceData(Guid id, byte[] updatedData)
    {
        LinkedLayerData resource = this._resources[id];

        PsdLinkDataResource embeddedResource = resource as PsdLinkDataResource;
        if (embeddedResource == null)
        {
            PsdLinkedFileResource linkedFile = resource as PsdLinkedFileResource;
            if (linkedFile != null && !linkedFile.IsEmbedded())
            {
                WriteFile(this.FindLinkedFilePath(linkedFile), updatedData);
                return;
            }

            throw new NotSupportedException(StringTable.GetString(1522761149));
        }

        embeddedResource.SetData(updatedData);
    }

    /// <summary>
    /// Returns null when GetResourceData finds no data; otherwise the host image gets a
    /// RasterImageLoader before the bytes are loaded through LoadImage.
    /// </summary>
    internal Image LoadResourceImage(Guid id, LoadOptions loadOptions)
    {
        byte[] data = this.GetResourceData(id);

        if (data != null)
        {
            if (this._image != null)
            {
                ImageLoaders.RasterImageLoader loader = new ImageLoaders.RasterImageLoader(this._image);
                this._image.SetLoader(loader, default(Size?));
            }

            return LoadImage(new MemoryStream(data), loadOptions);
        }

        return null;
    }

    /// <summary>
    /// Checked in order: embedded data, linked file marked embedded, linked file whose path can't
    /// be found, then linked file found on disk.
    /// </summary>
    internal ResourceStatus GetResourceStatus(Guid id)
    {
        LinkedLayerData resource = this._resources[id];

        if (resource is PsdLinkDataResource)
        {
            return ResourceStatus.Embedded;
        }

        PsdLinkedFileResource linkedFile = (PsdLinkedFileResource)resource;
        if (linkedFile.IsEmbedded())
        {
            return ResourceStatus.LinkedEmbedded;
        }

        if (this.FindLinkedFilePath(linkedFile) == null)
        {
            return ResourceStatus.LinkedFileNotFound;
        }

        return ResourceStatus.Linked;
    }

    /// <summary>
    /// The file must exist. The layer's previous resource is removed from the index and its store
    /// unless another smart layer still uses the same embedded data. The returned Guid is that of
    /// the new linked-file resource, and the linked store must already exist.
    /// </summary>
    internal Guid AddLinkedFile(PsdLayerBase layer, string path)
    {
        if (!File.Exists(path))
        {
            throw new PsdImageException(StringTable.GetString(1522760763) + path);
        }

        Guid replacedId = layer.GetId();

        PsdLinkedFileResource linkedFile = this.CreateLinkedFileResource(path);
        Guid linkedFileId = linkedFile.GetUniqueId();

        if (!this.IsSharedEmbedded(layer))
        {
            this.RemoveResource(replacedId);
        }

        this._resources.Add(linkedFileId, linkedFile);
        this.LinkedFiles().AddLink(linkedFile);

        return linkedFileId;
    }

    /// <summary>
    /// Rejects null or empty data. A linked resource is replaced by a new embedded one that keeps
    /// its name, creator and owner, and it moves from the linked to the embedded store. An embedded
    /// resource keeps its object but gets a new Guid and the data. Either way the old id leaves the
    /// index, so later lookups with it throw.
    /// </summary>
    internal Guid ReplaceResourceData(Guid id, byte[] data)
    {
        if (data == null || data.Length == 0)
        {
            throw new PsdFormatException2(StringTable.GetString(1522760706));
        }

        LinkedLayerData resource = this._resources[id];

        this._resources.Remove(id);

        PsdLinkDataResource embeddedResource;
        Guid updatedId;

        if (!(resource is PsdLinkDataResource))
        {
            embeddedResource = this.CreateEmbeddedResource(resource, data);
            updatedId = embeddedResource.GetUniqueId();

            // The cast throws InvalidCastException when the resource is neither embedded nor a
            // linked file.
            _ = (PsdLinkedFileResource)resource;
            this.LinkedFiles().RemoveLink(id);
            this.EmbeddedFiles().AddLink(embeddedResource);
        }
        else
        {
            updatedId = Guid.NewGuid();
            embeddedResource = (PsdLinkDataResource)resource;
            embeddedResource.SetUniqueId(updatedId);
            embeddedResource.SetData(data);
        }

        this._resources.Add(updatedId, embeddedResource);

        return updatedId;
    }

    /// <summary>
    /// Assembles the additional info blocks for a new smart layer: name and red channel blocks,
    /// then default blocks, then document and metadata records from a DocumentInfoWrapper given the
    /// bounds, and a default layer record last.
    /// </summary>
    private static ImageHeaderBase[] CreateLayerResources(string name, Rectangle bounds)
    {
        List<ImageHeaderBase> resources = new List<ImageHeaderBase>();
        DocumentInfoWrapper documentInfo = new DocumentInfoWrapper(false, true);
        documentInfo.GetWrappedInfo().ApplyBounds(bounds);
        documentInfo.GetWrappedInfo().SetDisposal(BlendModeType.Multiply);

        GuidTypeDescriptor metadata = documentInfo.CreateMetadata();
        ExtendedRecord3 document = documentInfo.CreateDocument();

        resources.Add(BlockFactory.CreateNameBlock(name));
        resources.Add(BlockFactory.CreateChannelBlock(ChannelId.Red));
        resources.AddRange(BlockFactory.CreateDefaultBlocks(0));
        resources.Add(document);
        resources.Add(metadata);
        resources.Add(PsdLayer2.CreateDefaultLayer());

        return resources.ToArray();
    }

    /// <summary>
    /// Builds a new image of the bounds' size whose options write into a memory stream, moves each
    /// layer into it and returns the saved bytes. The temporary image is disposed even when a layer
    /// throws, and groups and raster layers are rejected.
    /// </summary>
    private static byte[] RenderLayers(PsdLayer[] layers, Rectangle bounds, PsdOptions options)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            options.Source = new StreamSource(stream);
            // The internal settings and XMP data of the source options are not carried into the
            // temporary image.
            options.InternalSettings = null;
            options.XmpData = null;

            PsdImage2 image = (PsdImage2)Image.Create(options, bounds.Width, bounds.Height);
            try
            {
                foreach (PsdLayer layer in layers)
                {
                    if (layer is PsdLayerGroup || layer is PsdRasterImage)
                    {
                        throw new NotImplementedException(StringTable.GetString(1522760926));
                    }

                    // Vector paths are fitted to the new canvas
                    ByteBlockRecordBase pathRecord = (ByteBlockRecordBase)layer.GetResource(typeof(ByteBlockRecordBase));
                    if (pathRecord != null)
                    {
                        // The scaler reads the layer's old container size, so cropping must come
                        // before SetContainer replaces the container.
                        VectorPathScaler scaler = new VectorPathScaler(pathRecord, layer.Container.Width, layer.Container.Height);
                        scaler.Crop(bounds);
                    }

                    // Whole-image layers take the full new canvas; others are shifted so
                    // bounds.Location becomes the origin.
                    layer.SetBounds(layer is PsdImageBase ? image.Bounds : OffsetBounds(layer.GetBounds(), bounds.Location));
                    layer.SetContainer(image);
                }

                image.SetLayers(layers);
                image.GetContainerHolder().FinalizeLayers();
                image.Save(stream);

                return stream.ToArray();
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
        }
    }

    private static void RemoveLayers(PsdImage2 image, PsdLayer[] layersToRemove)
    {
        List<PsdLayer> remainingLayers = new List<PsdLayer>(image.GetLayers());
        // Removal uses Array.IndexOf, which compares with Equals; walking backwards keeps the
        // remaining indices valid, and SetLayers runs only when something was removed.
        for (int i = remainingLayers.Count - 1; i >= 0; i--)
        {
            PsdLayer layer = remainingLayers[i];
            if (Array.IndexOf(layersToRemove, layer) >= 0)
            {
                remainingLayers.Remove(layer);
            }
        }

        if (image.GetLayers().Length != remainingLayers.Count)
        {
            image.SetLayers(remainingLayers.ToArray());
        }
    }

    /// <summary>
    /// Shifts a rectangle by subtracting origin from each edge: left 120, top 60, right 220, bottom
    /// 90 with origin (100, 40) becomes 20, 20, 120, 50.
    /// </summary>
    private static Rectangle OffsetBounds(Rectangle bounds, Point origin)
    {
        int left = bounds.Left - origin.X;
        int top = bounds.Top - origin.Y;
        int right = bounds.Right - origin.X;
        int bottom = bounds.Bottom - origin.Y;

        return Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
    }

    /// <summary>
    /// Clones by writing the resource to a memory stream and reading it back with the number of
    /// bytes written, then assigns a new Guid so the copy can sit beside the source in the index; a
    /// null source gives null.
    /// </summary>
    private static LinkedLayerData CloneLinkData(LinkedLayerData source)
    {
        if (source == null)
        {
            return null;
        }

        using (StreamContainer container = new StreamContainer(new MemoryStream(), true))
        {
            source.Write(container);
            long size = container.Position;
            container.Seek(0L, SelneNo.SeekOrigin.Begin);

            LinkedLayerFactory factory = new LinkedLayerFactory();
            LinkedLayerData copy = factory.ReadResource(container, ref size);
            copy.SetUniqueId(Guid.NewGuid());

            return copy;
        }
    }

    /// <summary>
    /// For example, "photo.png" gives "png".
    /// </summary>
    private static string GetExtensionWithoutDot(string path)
    {
        string extension = Path.GetExtension(path);
        if (extension != null && extension.Length >= 1)
        {
            extension = extension.Remove(0, 1);
        }

        return extension;
    }

    /// <summary>
    /// Returns the path leading from path to basePath, with both made absolute URIs and a trailing
    /// separator added to extensionless paths. For example, C:\docs to C:\docs\img gives img\ after
    /// unescaping and separator replacement. Paths with different URI schemes return basePath
    /// unchanged. Null or empty arguments throw ArgumentNullException, and a relative string makes
    /// the Uri constructor throw.
    /// </summary>
    private static string GetRelativePath(string path, string basePath)
    {
        if (string.IsNullOrEmpty(path))
        {
            throw new ArgumentNullException(StringTable.GetString(1522760846));
        }

        if (string.IsNullOrEmpty(basePath))
        {
            throw new ArgumentNullException(StringTable.GetString(1522761587));
        }

        Uri fromUri = new Uri(EnsureDirectoryPath(path));
        Uri toUri = new Uri(EnsureDirectoryPath(basePath));

        if (fromUri.Scheme != toUri.Scheme)
        {
            // path can't be made relative.
            return basePath;
        }

        string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
        if (string.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
        {
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        }

        return relativePath;
    }

    /// <summary>
    /// The trailing separator makes Uri treat the last segment as a directory; a path with an
    /// extension is taken as a file and left as is.
    /// </summary>
    private static string EnsureDirectoryPath(string path)
    {
        if (!Path.HasExtension(path) && !path.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            return path + Path.DirectorySeparatorChar.ToString();
        }

        return path;
    }

    /// <summary>
    /// Passes the stream and load options as arguments to a function run by the shared script
    /// engine and casts the result to Image.
    /// </summary>
    private static Image LoadImage(Stream stream, LoadOptions loadOptions)
    {
        object[] arguments = new object[] { stream, loadOptions };
        return (Image)ScriptResourceLoader.GetSharedEngine().InvokeFunction(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    private static void WriteFile(string path, byte[] data)
    {
        using (FileStreamContainer stream = FileStreamContainer.CreateFileStream(path, false))
        {
            stream.Write(data);
        }
    }

    private static PsdLinkDataResource CreateLinkData(string name)
    {
        return new PsdLinkDataResource(7, Guid.NewGuid(), name, StringTable.GetString(1522761572), string.Empty);
    }

    /// <summary>
    /// Stores the file name, its extension, the absolute file URI as original name, the path
    /// relative to the base directory as description, the size and the UTC write time.
    /// FindLinkedFilePath later probes the description, the original name and the file name in that
    /// order. A null base directory makes GetRelativePath throw.
    /// </summary>
    private PsdLinkedFileResource CreateLinkedFileResource(string path)
    {
        string fileName = Path.GetFileName(path);
        string extension = GetExtensionWithoutDot(path);
        path = Path.GetFullPath(path);

        PsdLinkedFileResource result = new PsdLinkedFileResource(7, Guid.NewGuid(), fileName, extension, string.Empty);

        result.SetFileName(fileName);
        result.SetOriginalName(new Uri(path).AbsoluteUri);
        result.SetDescription(Path.Combine(GetRelativePath(this.GetBaseDirectory(), Path.GetDirectoryName(path)), fileName));
        result.SetFileSize(new FileInfo(path).Length);
        result.SetFileModified(File.GetLastWriteTimeUtc(path));

        return result;
    }

    /// <summary>
    /// True only when the layer's resource is embedded and some other raster layer object in the
    /// image has the same id, so AddLinkedFile keeps that resource.
    /// </summary>
    private bool IsSharedEmbedded(PsdLayerBase layer)
    {
        if (this._resources[layer.GetId()] is PsdLinkDataResource)
        {
            foreach (PsdLayer psdLayer in this._image.FetchLayers())
            {
                PsdRasterImage smartLayer = psdLayer as PsdRasterImage;
                if (smartLayer != null)
                {
                    PsdLayerBase source = smartLayer.GetDataSource();
                    if (!ReferenceEquals(source, layer) && source.GetId() == layer.GetId())
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Removes the id from the index and from the store that matches the resource's type; other
    /// types throw InvalidCastException.
    /// </summary>
    private void RemoveResource(Guid id)
    {
        LinkedLayerData resource = this._resources[id];
        this._resources.Remove(id);

        if (resource is PsdLinkDataResource)
        {
            this.EmbeddedFiles().RemoveLink(id);
            return;
        }

        _ = (PsdLinkedFileResource)resource;
        this.LinkedFiles().RemoveLink(id);
    }

    /// <summary>
    /// Throws for a layer not in the image. The union covers only non-PsdImageBase layers: left 10,
    /// top 10, right 50, bottom 50 and left 40, top 0, right 80, bottom 30 give 10, 0, 80, 50. When
    /// no layer contributes, the image bounds are used.
    /// </summary>
    private Rectangle GetMergeBounds(PsdLayer[] layers, out int lastLayerIndex)
    {
        PsdLayer[] allLayers = this._image.GetLayers();
        Rectangle bounds = Rectangle.Empty;
        lastLayerIndex = -1;

        for (int i = 0; i < layers.Length; i++)
        {
            PsdLayer layer = layers[i];
            int index = Array.IndexOf(allLayers, layer);
            if (index < 0)
            {
                throw new PsdImageException(StringTable.GetString(1522761582) + layer.GetLayerName() + StringTable.GetString(1522761564));
            }

            if (lastLayerIndex < index)
            {
                lastLayerIndex = index;
            }

            if (!(layer is PsdImageBase))
            {
                bounds = bounds.IsEmpty ? layer.GetBounds() : Rectangle.Union(bounds, layer.GetBounds());
            }
        }

        if (bounds.IsEmpty)
        {
            return this._image.Bounds;
        }

        return bounds;
    }

    /// <summary>
    /// Stores are ensured first. The layer gets a clone of the image header, a palette built from
    /// the image's palette, the shared group registry and fresh resources, and it starts hidden.
    /// </summary>
    private PsdRasterImage CreateSmartLayer(string name, Rectangle bounds)
    {
        this.EnsureStores();

        PsdImage2 image = this._image;
        GroupRegistry groupRegistry = image.GetLayerCollection().GetGroupRegistry();
        PsdHeader header = image.GetHeader().Clone();
        IndexedPalette palette = IndexedPalette.Create(image.Palette);
        ImageHeaderBase[] resources = CreateLayerResources(name, bounds);

        PsdRasterImage smartLayer = new PsdRasterImage(header, palette, groupRegistry, resources);
        RecordBuilder.ApplyBounds(smartLayer, name, bounds);
        smartLayer.SetVisible(false);

        return smartLayer;
    }

    private void EnsureStores()
    {
        if (!this.HasStores())
        {
            ImageHeaderBase[] existing = this._image.GetLayerAdditionalInfo();
            List<ImageHeaderBase> resources = existing != null ? new List<ImageHeaderBase>(existing) : new List<ImageHeaderBase>();

            if (this._linkedFiles == null)
            {
                this._linkedFiles = new LinkedDataResource2();
                resources.Add(this._linkedFiles);
            }

            if (this._embeddedFiles == null)
            {
                // Images with more than 8 bits per channel get a FormatHeader2 as embedded store,
                // others a LinkedDataResource.
                this._embeddedFiles = this._image.GetHeader().GetBitsPerChannel() > 8 ? new FormatHeader2() : new LinkedDataResource();
                resources.Add(this._embeddedFiles);
            }

            // New stores are appended to a copy of the existing blocks, which is written back to
            // the image.
            this._image.SetLayerAdditionalInfo(resources.ToArray());
        }
    }

    private PsdLinkDataResource CreateEmbeddedResource(LinkedLayerData source, byte[] data)
    {
        PsdLinkDataResource embeddedResource = new PsdLinkDataResource(7, Guid.NewGuid(), source.GetName(), source.GetCreator(), source.GetOwnerName());
        embeddedResource.SetData(data);

        return embeddedResource;
    }

    /// <summary>
    /// Returns null without caching when there is no image; the directory of a null source path is
    /// null, so the lookup then repeats on later calls.
    /// </summary>
    private string ResolveBaseDirectory()
    {
        if (this._image == null)
        {
            return null;
        }

        string sourcePath = this._image.GetSourcePath();
        this._baseDirectory = Path.GetDirectoryName(sourcePath);

        return this._baseDirectory;
    }

    /// <summary>
    /// Probes three candidates and returns the first that exists, or null: the description joined
    /// to the base directory, then the local path of the original name URI, then the file name
    /// joined to the base directory.
    /// </summary>
    private string FindLinkedFilePath(PsdLinkedFileResource linkedFile)
    {
        string baseDirectory = this.GetBaseDirectory();
        bool found = false;
        string result = string.Empty;

        if (baseDirectory != null)
        {
            result = Path.Combine(baseDirectory, linkedFile.GetDescription());
            found = File.Exists(result);
        }

        if (!found)
        {
            result = new Uri(linkedFile.GetOriginalName()).LocalPath;
            found = File.Exists(result);

            if (!found && baseDirectory != null)
            {
                result = Path.Combine(baseDirectory, linkedFile.GetFileName());
                found = File.Exists(result);
            }
        }

        return found ? result : null;
    }
}

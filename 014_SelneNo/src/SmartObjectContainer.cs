/*
 * Keeps every smart-object data source of one PsdImage in a single Guid-keyed dictionary. Create
 * builds it from the linked collection (DrawingObjectCollection) and the embedded collection
 * (ItemCollection3) found among the image's additional-info resources. Byte reads and writes go
 * through this dictionary: embedded RawDataBlock2 entries hold their payload in memory, while
 * PsdMetadata entries are resolved to a file on disk. Methods that add or remove sources update
 * both the dictionary and the matching collection together. CreateSmartObject takes chosen layers
 * out of the image, renders them into a separate in-memory PSD, and inserts a new SmartObjectLayer
 * whose embedded source receives those bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.ImageOptions;
using SelneNo.Sources;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class SmartObjectContainer
{
    /// <summary>
    /// The image whose layers and additional-info resources these methods read and replace. Most
    /// methods dereference it without a null check.
    /// </summary>
    [JsonProperty]
    private PsdImage container;

    /// <summary>
    /// Holds sources from both collections under their GetUniqueId values. Each Guid may appear
    /// only once across linked and embedded data.
    /// </summary>
    [JsonProperty]
    private Dictionary<Guid, LinkedFileBase> dataSourceDictionary;

    #region Private Fields

    [JsonProperty]
    private DrawingObjectCollection externalResource;

    [JsonProperty]
    private ItemCollection3 embeddedResource;

    /// <summary>
    /// Cached folder of the image file. GetSourceImageFolder fills it lazily on first use.
    /// </summary>
    [JsonProperty]
    private string sourceImageFolder;

    #endregion Private Fields

    #region Constructor

    /// <summary>
    /// Either collection may be null. Because Dictionary.Add is used, a Guid that occurs in both
    /// collections, or twice in one, throws ArgumentException.
    /// </summary>
    internal SmartObjectContainer(DrawingObjectCollection externalResource, ItemCollection3 embeddedResource, PsdImage container)
    {
        this.externalResource = externalResource;
        this.embeddedResource = embeddedResource;
        this.container = container;
        this.dataSourceDictionary = new Dictionary<Guid, LinkedFileBase>();
        if (externalResource != null)
        {
            foreach (LinkedFileBase resourceData in externalResource.GetDataSources())
            {
                this.dataSourceDictionary.Add(resourceData.GetUniqueId(), resourceData);
            }
        }

        if (embeddedResource != null)
        {
            foreach (LinkedFileBase resourceData in embeddedResource.GetDataSources())
            {
                this.dataSourceDictionary.Add(resourceData.GetUniqueId(), resourceData);
            }
        }
    }

    /// <summary>
    /// Used when the image has neither collection. Both collection fields stay null until
    /// CreateResourcesIfMissing adds them.
    /// </summary>
    private SmartObjectContainer(PsdImage container)
    {
        this.container = container;
        this.dataSourceDictionary = new Dictionary<Guid, LinkedFileBase>();
    }

    #endregion Constructor

    internal DrawingObjectCollection GetExternalResource()
    {
        return this.externalResource;
    }

    internal ItemCollection3 GetEmbeddedResource()
    {
        return this.embeddedResource;
    }

    internal string GetSourceImageFolder()
    {
        if (this.sourceImageFolder != null)
        {
            return this.sourceImageFolder;
        }

        return this.PopulateFolderFromContainerSourcePathIfAvailable();
    }

    /// <summary>
    /// Returns true only when both collections exist. CreateResourcesIfMissing relies on this to
    /// decide whether anything must be created.
    /// </summary>
    internal bool HasExternalResource()
    {
        if (this.externalResource == null)
        {
            return false;
        }

        return this.embeddedResource != null;
    }

    /// <summary>
    /// Calls EditContent on every smart-object layer whose GetResourceKind differs from the enum's
    /// default value. Other layers are skipped.
    /// </summary>
    public void ResetLayerState()
    {
        SmartObjectLayer firstData = null;
        foreach (var resource in this.container.GetLayers())
        {
            var resourceData = resource as SmartObjectLayer;
            if (resourceData == null)
            {
                continue;
            }

            firstData = resourceData;
            if (firstData.GetResourceKind() != default)
            {
                firstData.EditContent();
            }
        }
    }

    /// <summary>
    /// Re-renders every smart-object layer of the image. GetCombinedLayerData calls this on its
    /// temporary image before saving it.
    /// </summary>
    public void UpdateLayers()
    {
        SmartObjectLayer firstData = null;
        foreach (var resource in this.container.GetLayers())
        {
            var resourceData = resource as SmartObjectLayer;
            if (resourceData == null)
            {
                continue;
            }

            firstData = resourceData;
            firstData.RefreshRenderedImage();
        }
    }

    /// <summary>
    /// Only layers of the default resource kind are accepted. The copy gets a cloned source under a
    /// fresh Guid, registered in both the embedded collection and the dictionary, while the
    /// original layer keeps its own source.
    /// </summary>
    public SmartObjectLayer ConvertToEmbedded(SmartObjectLayer data)
    {
        if (data.GetResourceKind() != default)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312875186));
        }

        var updatedData = data.CreateDuplicate();
        var embeddedData = ConstructHashKeyedData(data.GetSmartObject());

        updatedData.SetPlacedGuid(embeddedData.GetUniqueId());

        this.embeddedResource.AddDataSource(embeddedData);
        this.dataSourceDictionary.Add(embeddedData.GetUniqueId(), embeddedData);

        return updatedData;
    }

    /// <summary>
    /// Indices refer to positions in GetLayers. Every index is checked before anything changes, so
    /// {2, 5} on a four-layer image throws and leaves the image untouched.
    /// </summary>
    public SmartObjectLayer CreateSmartObjectFromIndices(int[] imageIndices)
    {
        if (imageIndices == null || imageIndices.Length == 0)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312875029));
        }

        var psdLayers = this.container.GetLayers();
        var layers = new List<PsdLayer>(imageIndices.Length);
        foreach (var index in imageIndices)
        {
            if (index < 0 || index >= psdLayers.Length)
            {
                throw new PsdImageException(StringDecoder.DecodeString(312875065));
            }

            layers.Add(psdLayers[index]);
        }

        return CreateSmartObject(layers.ToArray());
    }

    public SmartObjectLayer CreateSmartObject(PsdLayer[] images)
    {
        if (images == null || images.Length == 0)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312875029));
        }

        SmartObjectLayer layerToBeReplaced;

        var image = this.container;
        // Despite its name, lowestIndex receives the largest position among the chosen layers.
        var unionOfLayerBounds = this.GetLayerCombinedBounds(images, out var lowestIndex);
        // Clips to the canvas. Example: a union of (-10,0)-(50,50) on a 100×100 image becomes
        // (0,0)-(50,50), 50 pixels wide.
        var combinedLayerBounds = Rectangle.Intersect(unionOfLayerBounds, image.Bounds);

        // The name must be read here, while the chosen layers are still in the image, because
        // FlattenImage removes them on the next lines.
        string imageMap = image.GetLayers()[lowestIndex].GetLayerName();

        // This is true when the image had any layers before flattening. Together with the later
        // empty check, it selects the branch that makes the new layer the only one.
        bool singleLayer = image.GetLayers().Length != 0;
        // Removes the chosen layers from the image without disposing them. GetCombinedLayerData
        // then moves them into the temporary image.
        FlattenImage(image, images);

        // get byte data
        byte[] embeddedData = GetCombinedLayerData(
            images, combinedLayerBounds, new PsdOptions(image));
        string newImageMapEmbedded = imageMap + StringDecoder.DecodeString(312895990);

        layerToBeReplaced = CreateLayerWithSourceMap(
            newImageMapEmbedded,
            combinedLayerBounds);

        // Create resource for combined data
        var embeddedDataSource = ConstructResourceFromLayerToBeEmbedded(
            imageMap + StringDecoder.DecodeString(312875989));
        this.embeddedResource.AddDataSource(embeddedDataSource);
        this.dataSourceDictionary.Add(embeddedDataSource.GetUniqueId(), embeddedDataSource);
        layerToBeReplaced.SetPlacedGuid(embeddedDataSource.GetUniqueId());

        // If flattening emptied the image, the new layer becomes its sole layer. Otherwise it is
        // inserted below the others. Example: chosen indices 3, 4 and 5 give lowestIndex 5, and
        // after their removal the layer goes in at 5 - 2 = 3, where the first of them stood.
        if (image.GetLayers().Length == 0 && singleLayer)
        {
            image.SetLayers(new PsdLayer[] { layerToBeReplaced });
            layerToBeReplaced.SetContainer(image);
        }
        else
        {
            image.InsertLayerAt(lowestIndex - (images.Length - 1), layerToBeReplaced);
        }

        // The rendered PSD bytes are attached only after the layer sits in the image. The layer is
        // then re-rendered from them.
        layerToBeReplaced.SetContentBytes(embeddedData);
        layerToBeReplaced.RefreshRenderedImage();

        return layerToBeReplaced;
    }

    /// <summary>
    /// Scans the additional-info resources for data-source containers. Any container that is not a
    /// DrawingObjectCollection is cast to ItemCollection3. When several of one kind exist, the last
    /// one wins.
    /// </summary>
    internal static SmartObjectContainer Create(PsdImage image)
    {
        DrawingObjectCollection imageResource = null;
        ItemCollection3 embeddedResource = null;
        ResourceBase[] resources = image.GetAdditionalInfo();
        if (resources != null)
        {
            foreach (var resource in resources)
            {
                var dataSourceContainer = resource as DataSourceContainer;
                if (dataSourceContainer == null)
                {
                    continue;
                }

                if (dataSourceContainer is DrawingObjectCollection)
                {
                    imageResource = (DrawingObjectCollection)dataSourceContainer;
                }
                else
                {
                    embeddedResource = (ItemCollection3)dataSourceContainer;
                }
            }
        }

        if (imageResource != null || embeddedResource != null)
        {
            return new SmartObjectContainer(
                imageResource,
                embeddedResource,
                image);
        }

        return new SmartObjectContainer(image);
    }

    /// <summary>
    /// Unlike the other lookups, an unknown Guid returns null here instead of throwing.
    /// </summary>
    internal LinkedFileBase GetDataSource(Guid dataSourceGuid)
    {
        this.dataSourceDictionary.TryGetValue(dataSourceGuid, out var dataSource);
        return dataSource; // can be linked or embedded resource data
    }

    /// <summary>
    /// The dictionary entry is always replaced. The collections change only for a Guid not yet
    /// known. PsdMetadata goes to the linked collection and anything else to the embedded one, and
    /// a copy with the same Guid in the other collection is removed, so the source moves between
    /// them.
    /// </summary>
    internal void AddDataSource(LinkedFileBase data)
    {
        Guid dataSourceGuid = data.GetUniqueId();
        bool isNew = !this.dataSourceDictionary.ContainsKey(dataSourceGuid);
        this.dataSourceDictionary[dataSourceGuid] = data;
        if (isNew)
        {
            bool isLinkedData = data is PsdMetadata;
            bool mapExistsInExternal = this.externalResource[dataSourceGuid] != null;
            bool mapExistsInEmbedded = this.embeddedResource[dataSourceGuid] != null;

            if (isLinkedData)
            {
                this.externalResource.AddOrReplace(data);
            }
            else
            {
                this.embeddedResource.AddOrReplace(data);
            }

            if (isLinkedData && mapExistsInEmbedded)
            {
                this.embeddedResource.RemoveDataSource(dataSourceGuid);
            }
            else if (!isLinkedData && mapExistsInExternal)
            {
                this.externalResource.RemoveDataSource(dataSourceGuid);
            }
        }
    }

    /// <summary>
    /// Embedded sources return their payload directly. Anything else is cast to PsdMetadata.
    /// Library links throw NotSupportedException, and a linked file that cannot be found yields
    /// null rather than an exception.
    /// </summary>
    internal byte[] GetDataSourceBytes(Guid dataSourceGuid)
    {
        if (this.dataSourceDictionary[dataSourceGuid] is RawDataBlock2 embeddedData)
        {
            return embeddedData.GetPayload();
        }

        PsdMetadata linkedData = (PsdMetadata)this.dataSourceDictionary[dataSourceGuid];
        if (linkedData.GetIsLibraryLink())
        {
            throw new NotSupportedException(
                string.Format(StringDecoder.DecodeString(312876008), linkedData.GetPaddedName()));
        }

        string dataSourceFile = this.ResolveDataSourceFile(linkedData);
        if (dataSourceFile == null)
        {
            return null;
        }

        return DataHelper.ReadAllBytes(dataSourceFile);
    }

    /// <summary>
    /// Embedded sources have their payload replaced in memory. Linked sources are written to the
    /// file found by ResolveDataSourceFile. Library links and unknown source kinds throw.
    /// </summary>
    internal void SetDataSourceBytes(Guid dataSourceGuid, byte[] byteData)
    {
        if (this.dataSourceDictionary[dataSourceGuid] is RawDataBlock2 embeddedData)
        {
            embeddedData.SetPayload(byteData);
            return;
        }

        PsdMetadata linkedData = this.dataSourceDictionary[dataSourceGuid] as PsdMetadata;
        if (linkedData == null || linkedData.GetIsLibraryLink())
        {
            throw new NotSupportedException(StringDecoder.DecodeString(312875851));
        }

        SaveDataSource(this.ResolveDataSourceFile(linkedData), byteData);
    }

    /// <summary>
    /// Returns null when GetDataSourceBytes finds no data. Otherwise the container's render cache
    /// is refreshed before the bytes are decoded by Load.
    /// </summary>
    internal Image LoadImage(Guid dataSourceGuid, LoadOptions loadOptions)
    {
        byte[] jpegData = this.GetDataSourceBytes(dataSourceGuid);
        if (jpegData != null)
        {
            if (this.container != null)
            {
                var loader = new LayerRenderer.PsdImageLoader(this.container);
                this.container.CheckRefreshCache(loader, default(Size?));
            }

            return Load(new MemoryStream(jpegData), loadOptions);
        }

        return null;
    }

    /// <summary>
    /// Maps each source to a status: embedded gives NotExternalData, and a library link gives
    /// ExternalUnknown. Other linked data gives found or not found depending on whether
    /// ResolveDataSourceFile locates a file.
    /// </summary>
    internal SmartObjectKind GetDataSourceStatus(Guid dataSourceGuid)
    {
        var dataSource = this.dataSourceDictionary[dataSourceGuid];
        if (dataSource is RawDataBlock2)
        {
            return SmartObjectKind.NotExternalData;
        }

        var linkedData = (PsdMetadata)dataSource;
        if (linkedData.GetIsLibraryLink())
        {
            return SmartObjectKind.ExternalUnknown;
        }

        string path = this.ResolveDataSourceFile(linkedData);
        return path == null
            ? SmartObjectKind.ExternalDataNotFound
            : SmartObjectKind.ExternalDataWhichIsFound;
    }

    /// <summary>
    /// The file must already exist. A new PsdMetadata with a fresh Guid is created and registered
    /// in the dictionary and the linked collection. The handler's previous source is removed first
    /// unless another layer still uses it. The caller receives the new Guid.
    /// </summary>
    internal Guid AddLinkedFile(WarpDescriptorBase handler, string externalDataSourceFile)
    {
        if (!File.Exists(externalDataSourceFile))
        {
            throw new PsdImageException(StringDecoder.DecodeString(312875717) + externalDataSourceFile);
        }

        Guid dataSourceId = handler.GetDocumentId();
        PsdMetadata linkedData = this.CreateLinkedData(externalDataSourceFile);
        Guid guid = linkedData.GetUniqueId();

        bool isContextSame = this.IsDataSourceForExistingLayer(handler);
        if (!isContextSame)
        {
            this.RemoveDataSource(dataSourceId);
        }

        this.dataSourceDictionary.Add(guid, linkedData);
        this.GetExternalResource().AddDataSource(linkedData);
        return guid;
    }

    /// <summary>
    /// Empty or null data is rejected before anything is removed from the dictionary.
    /// </summary>
    internal Guid ReplaceDataSource(Guid dataSourceGuidToUpdate, byte[] byteData)
    {
        if (byteData == null || byteData.Length == 0)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312875770));
        }

        var toUpdateDataSource = this.dataSourceDictionary[dataSourceGuidToUpdate];
        this.dataSourceDictionary.Remove(dataSourceGuidToUpdate);

        RawDataBlock2 data;
        Guid updatedId;
        // A linked source is turned into a new embedded one that keeps its name, type and creator.
        // It moves from the linked collection to the embedded collection under a new Guid.
        if (!(toUpdateDataSource is RawDataBlock2))
        {
            data = this.ConstructEmbeddedData(toUpdateDataSource, byteData);
            updatedId = data.GetUniqueId();

            // remove linked resource
            var linkedData = (PsdMetadata)toUpdateDataSource;
            this.GetExternalResource().RemoveDataSource(dataSourceGuidToUpdate);
            this.GetEmbeddedResource().AddDataSource(data);
        }
        else
        {
            updatedId = Guid.NewGuid();
            data = (RawDataBlock2)toUpdateDataSource;
        }

        // The entry is re-added under the returned Guid, which is the one callers must use from
        // now on.
        this.dataSourceDictionary.Add(updatedId, data);
        return updatedId;
    }

    /// <summary>
    /// Builds the resource list for a new smart-object layer in a fixed order: the name, an effect
    /// wrapper, a default list, a document snapshot, its metadata copy and default layer effects.
    /// </summary>
    private static ResourceBase[] CreateLayerResources(string imageMap, Rectangle bounds)
    {
        List<ResourceBase> resources = new List<ResourceBase>();
        DocumentWrapper wrapper = new DocumentWrapper(false, true);
        wrapper.GetDocument().SetBounds2(bounds);
        wrapper.GetDocument().SetLayout(ItemType.Layer);
        MetaRecordSecond metadataCopy = wrapper.CreateMetadataCopy();
        ModelSnapshot snapshot = wrapper.CreateSnapshot();

        resources.Add(ValueFactory.CreateFromText(imageMap));
        resources.Add(ValueFactory.CreateWrapper(default(EffectKind)));
        resources.AddRange(ValueFactory.CreateDefaultList(0));
        resources.Add(snapshot);
        resources.Add(metadataCopy);
        resources.Add(PsdLayerEffects.CreateDefaultLayer());
        return resources.ToArray();
    }

    /// <summary>
    /// Moves each chosen layer into a temporary PSD sized to the combined bounds, saves that PSD,
    /// and returns its bytes. Groups and smart-object layers throw NotImplementedException, in
    /// which case layers handled earlier in the loop have already been re-parented.
    /// </summary>
    private static byte[] GetCombinedLayerData(PsdLayer[] images, Rectangle combinedLayerBounds, PsdOptions psdOptions)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            // The image saves into the same stream used as its Source. Resources and XMP data are
            // cleared before Image.Create, so the temporary image is created without them.
            psdOptions.Source = new StreamSource(memoryStream);

            psdOptions.Resources = null;
            psdOptions.XmpData = null;
            using (var targetImage =
                   (PsdImage)Image.Create(psdOptions, combinedLayerBounds.Width, combinedLayerBounds.Height))
            {
                foreach (var copyLayer in images)
                {
                    if (copyLayer is PsdLayerGroup || copyLayer is SmartObjectLayer)
                    {
                        throw new NotImplementedException(StringDecoder.DecodeString(312875686));
                    }

                    var vectorData = (VectorPathDataBase)copyLayer.GetResourceByType(typeof(VectorPathDataBase));
                    if (vectorData != null)
                    {
                        // Vector path data is cropped to the combined bounds, measured against the
                        // size of the layer's original container.
                        VectorPathTransformer rasterization =
                            new VectorPathTransformer(vectorData, copyLayer.Container.Width, copyLayer.Container.Height);
                        rasterization.Crop(combinedLayerBounds);
                    }

                    // ImageSourceBase layers fill the whole temporary canvas. Other layers are
                    // shifted so the combined origin becomes (0,0).
                    copyLayer.SetRectangle(copyLayer is ImageSourceBase
                        ? targetImage.Bounds
                        : GetLocationForCombinedBounds(
                            copyLayer.GetRectangle(), combinedLayerBounds.Location));
                    copyLayer.SetContainer(targetImage);
                }

                targetImage.SetLayers(images);
                targetImage.GetSmartObjectProvider().UpdateLayers();
                // ToArray copies the whole stream regardless of its current position, so the
                // complete saved PSD is returned.
                targetImage.Save(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Removes the given layers by reference and ignores any that are not in the image. SetLayers
    /// runs only when at least one layer was actually removed.
    /// </summary>
    private static void FlattenImage(PsdImage image, PsdLayer[] layers)
    {
        // remove the layers from the image layers and
        // dont delete it. we just need to combine the graphics.
        var imageLayers = new List<PsdLayer>(image.GetLayers());
        for (int i = imageLayers.Count - 1; i >= 0; i--)
        {
            var layer = imageLayers[i];
            if (Array.IndexOf(layers, layer) < 0)
            {
                continue;
            }

            // Remove the layer from the list.
            imageLayers.Remove(layer);
        }

        if (image.GetLayers().Length != imageLayers.Count)
        {
            // Set the remaining layers to the image.
            image.SetLayers(imageLayers.ToArray());
        }
    }

    /// <summary>
    /// The width and height variables hold the right and bottom edges. Example: layer
    /// (30,40)-(80,90) with origin (20,10) becomes (10,30)-(60,80).
    /// </summary>
    private static Rectangle GetLocationForCombinedBounds(Rectangle actualLayerBounds, Point imageTopLeft)
    {
        int startX = actualLayerBounds.Left - imageTopLeft.X;
        int startY = actualLayerBounds.Top - imageTopLeft.Y;
        int width = actualLayerBounds.Right - imageTopLeft.X;
        int height = actualLayerBounds.Bottom - imageTopLeft.Y;
        var layerLocationInCombinedImage = Rectangle.FromLeftTopRightBottom(
            startX, startY, width, height);
        return layerLocationInCombinedImage;
    }

    /// <summary>
    /// Makes an independent copy by writing the source to a memory stream and reading it back, then
    /// gives the copy a new Guid. A null source returns null.
    /// </summary>
    private static LinkedFileBase ConstructHashKeyedData(LinkedFileBase data)
    {
        if (data == null)
        {
            return null;
        }

        // clone
        LinkedFileBase dataSource = null;
        using (var clone = new StreamContainer(new MemoryStream(), true))
        {
            data.WriteTo(clone);

            // dataStart records where the written data ends and is handed to ReadBox by reference.
            long dataStart = clone.Position;
            clone.Seek(0, SelneNo.SeekOrigin.Begin);
            EmfResourceFactory resourceFactory =
                new EmfResourceFactory();
            LinkedFileBase updatedData = resourceFactory.ReadBox(
                clone,
                ref dataStart);

            updatedData.SetUniqueId(Guid.NewGuid());
            dataSource = updatedData;
        }

        return dataSource;
    }

    /// <summary>
    /// Returns the extension without its dot: "photo.png" gives "png" and "photo" gives an empty
    /// string.
    /// </summary>
    private static string GetFileName(string file)
    {
        string str = Path.GetExtension(file);
        if (str != null && str.Length >= 1)
        {
            str = str.Remove(0, 1);
        }

        return str;
    }

    /// <summary>
    /// Both paths must be non-empty, otherwise this throws. They become URIs via FilePathToDir. If
    /// the schemes differ, toPath is returned unchanged. For file URIs, forward slashes in the
    /// result are turned into the platform separator.
    /// </summary>
    private static string MakeRelative(string fromPath, string toPath)
    {
        if (string.IsNullOrEmpty(fromPath))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312875638));
        }

        if (string.IsNullOrEmpty(toPath))
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312875533));
        }

        Uri fromUri = new Uri(FilePathToDir(fromPath));
        Uri toUri = new Uri(FilePathToDir(toPath));

        if (fromUri.Scheme != toUri.Scheme)
        {
            return toPath;
        } // path can't be made relative.

        string relativePath = Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString());
        if (string.Equals(toUri.Scheme, Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
        {
            // converts unix '/' to windows '\'
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        }

        return relativePath;
    }

    /// <summary>
    /// Appends a separator only to paths with no trailing separator and no extension. "C:\img"
    /// becomes "C:\img\", while "C:\img\a.psd" stays unchanged.
    /// </summary>
    private static string FilePathToDir(string filePath)
    {
        return filePath.EndsWith(
            Path.DirectorySeparatorChar.ToString()) == false &&
            Path.HasExtension(filePath) == false
                ? filePath + Path.DirectorySeparatorChar
                : filePath;
    }

    /// <summary>
    /// Decoding is delegated to a method obtained through Resources.GetInvoker, with the stream and
    /// options passed as its two arguments.
    /// </summary>
    private static Image Load(Stream stream, LoadOptions loadOptions)
    {
        object[] arguments = new object[] { stream, loadOptions };
        Image image =
            (Image)Resources.GetInvoker().Invoke(Resources.OpenResource(), "W&HOj1,CUh", arguments);
        return image;
    }

    private static void SaveDataSource(string path, byte[] data)
    {
        using (FileStreamContainer dstStream = FileStreamContainer.CreateFileStream(path, false))
        {
            dstStream.Write(data);
        }
    }

    /// <summary>
    /// Creates an empty embedded source under a new Guid. Its payload is set later, after the layer
    /// has been inserted.
    /// </summary>
    private static RawDataBlock2 ConstructResourceFromLayerToBeEmbedded(string imageMap)
    {
        Guid dataGuid = Guid.NewGuid();
        string dataName = imageMap;
        RawDataBlock2 layeredData = new RawDataBlock2(
            7,
            dataGuid,
            dataName,
            StringDecoder.DecodeString(312875520),
            string.Empty);
        return layeredData;
    }

    /// <summary>
    /// Fills in the three fields that ResolveDataSourceFile later reads back: LayerName (bare file
    /// name), UnicodeLayerName (absolute file URI) and ExtraName (relative path). It also records
    /// size and UTC write time. MakeRelative throws if GetSourceImageFolder yields no folder.
    /// </summary>
    private PsdMetadata CreateLinkedData(string file)
    {
        string filename = Path.GetFileName(file);
        string extension = GetFileName(file);
        file = Path.GetFullPath(file);
        var linkedData = new PsdMetadata(
            7,
            Guid.NewGuid(),
            filename,
            extension,
            string.Empty);
        linkedData.SetLayerName(filename);
        linkedData.SetUnicodeLayerName(new Uri(file).AbsoluteUri);
        linkedData.SetExtraName(Path.Combine(
            MakeRelative(file, this.GetSourceImageFolder()),
            filename));
        linkedData.SetDataLength(new FileInfo(file).Length);
        linkedData.SetTimestamp(File.GetLastWriteTimeUtc(file));

        return linkedData;
    }

    /// <summary>
    /// Only checks when the handler's current source is embedded. A linked source always yields
    /// false. It looks for a different layer whose placed resource has the same document ID.
    /// </summary>
    private bool IsDataSourceForExistingLayer(WarpDescriptorBase dataSourceRequestHandler)
    {
        if (this.dataSourceDictionary[
              dataSourceRequestHandler.GetDocumentId()] is RawDataBlock2)
        {
            foreach (var layer in this.container.GetLayerItems())
            {
                var smartObjectLayer = layer as SmartObjectLayer;
                if (smartObjectLayer == null)
                {
                    continue;
                }

                WarpDescriptorBase layerDataSource = smartObjectLayer.GetPlacedResource();
                if (ReferenceEquals(layerDataSource, dataSourceRequestHandler) ||
                    layerDataSource.GetDocumentId() != dataSourceRequestHandler.GetDocumentId())
                {
                    continue;
                }

                // Found a layer with the same resource id.
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The Guid must be in the dictionary. The entry is removed there and from whichever collection
    /// matches its kind.
    /// </summary>
    private void RemoveDataSource(Guid dataSourceGuid)
    {
        var dataSource = this.dataSourceDictionary[dataSourceGuid];
        this.dataSourceDictionary.Remove(dataSourceGuid);
        if (dataSource is RawDataBlock2)
        {
            this.GetEmbeddedResource().RemoveDataSource(dataSourceGuid);
        }
        else
        {
            var linkedData = (PsdMetadata)dataSource;
            this.GetExternalResource().RemoveDataSource(dataSourceGuid);
        }
    }

    /// <summary>
    /// Every layer must belong to the image, otherwise this throws. ImageSourceBase layers count
    /// towards the index but not the bounds. If no layer contributes bounds, the whole canvas is
    /// used. Example: layers at 2 and 5 give lowestIndex 5.
    /// </summary>
    private Rectangle GetLayerCombinedBounds(PsdLayer[] images, out int lowestIndex)
    {
        var imageLayers = this.container.GetLayers();
        Rectangle actualLayerBounds = Rectangle.Empty;
        lowestIndex = -1;
        foreach (PsdLayer imageLayer in images)
        {
            int index = Array.IndexOf(imageLayers, imageLayer);
            if (index < 0)
            {
                throw new PsdImageException(
                    StringDecoder.DecodeString(312875542) + imageLayer.GetLayerName() +
                    StringDecoder.DecodeString(312875560));
            }

            if (lowestIndex < index)
            {
                lowestIndex = index;
            }

            if (imageLayer is ImageSourceBase)
            {
                continue;
            }

            var bounds = imageLayer.GetRectangle();

            actualLayerBounds
                = actualLayerBounds.IsEmpty ? bounds : Rectangle.Union(actualLayerBounds, bounds);
        }

        if (actualLayerBounds.IsEmpty)
        {
            return this.container.Bounds;
        }

        return actualLayerBounds;
    }

    private SmartObjectLayer CreateLayerWithSourceMap(string imageMap, Rectangle location)
    {
        // Both collections must exist before a new smart-object layer is built, because
        // CreateSmartObject adds its source to the embedded collection.
        this.CreateResourcesIfMissing();
        var container = this.container;
        LayerGroupRegistry groupRegistry = container.GetLayerAndMaskInfo().GetGroupRegistry();
        PsdHeader header = container.GetPsdHeader().Clone();
        RawColorPalette palette = RawColorPalette.FromPalette(container.Palette);
        ResourceBase[] resources = CreateLayerResources(imageMap, location);
        SmartObjectLayer layer = new SmartObjectLayer(
            header,
            palette,
            groupRegistry,
            resources);

        ImageLayerBuilder.SetupImageLayers(layer, imageMap, location);
        layer.SetDisable(false);
        return layer;
    }

    /// <summary>
    /// Missing collections are appended to the image's additional info, keeping the existing
    /// resources. Images deeper than 8 bits get a TypeCodeProvider as their embedded collection.
    /// </summary>
    private void CreateResourcesIfMissing()
    {
        if (!this.HasExternalResource())
        {
            var existingResources = this.container.GetAdditionalInfo();
            var resources = existingResources != null
                ? new List<ResourceBase>(existingResources)
                : new List<ResourceBase>();

            if (this.externalResource == null)
            {
                this.externalResource = new DrawingObjectCollection();
                resources.Add(this.externalResource);
            }

            if (this.embeddedResource == null)
            {
                this.embeddedResource = this.container.GetPsdHeader().GetBitDepth() > 8
                    ? (ItemCollection3)new TypeCodeProvider()
                    : new ItemCollection3();
                resources.Add(this.embeddedResource);
            }

            this.container.SetAdditionalInfo(resources.ToArray());
        }
    }

    private RawDataBlock2 ConstructEmbeddedData(LinkedFileBase toUpdateDataSource, byte[] byteData)
    {
        RawDataBlock2 data = new RawDataBlock2(
            7,
            Guid.NewGuid(),
            toUpdateDataSource.GetOriginalFileName(),
            toUpdateDataSource.GetFileType(),
            toUpdateDataSource.GetFileCreator());
        data.SetPayload(byteData);
        return data;
    }

    /// <summary>
    /// When the image gives no directory, the cache stays null and the lookup is repeated on the
    /// next call.
    /// </summary>
    private string PopulateFolderFromContainerSourcePathIfAvailable()
    {
        if (this.container == null)
        {
            return null;
        }

        string file = this.container.GetSourcePath();
        this.sourceImageFolder = Path.GetDirectoryName(file);
        return this.sourceImageFolder;
    }

    /// <summary>
    /// Tries three candidates in order: the image folder plus ExtraName, the path of the stored
    /// file URI, and the image folder plus the bare LayerName. Returns the first that exists, or
    /// null if none does.
    /// </summary>
    private string ResolveDataSourceFile(PsdMetadata linkedData)
    {
        string psdImageFolder = this.GetSourceImageFolder();
        bool exists = false;
        string filePath = string.Empty;
        if (psdImageFolder != null)
        {
            filePath = Path.Combine(psdImageFolder, linkedData.GetExtraName());
            exists = File.Exists(filePath);
        }

        if (!exists)
        {
            // Try building from Data Source Url
            filePath = new Uri(linkedData.GetUnicodeLayerName()).AbsolutePath;
            exists = File.Exists(filePath);

            if (!exists && psdImageFolder != null)
            {
                filePath = Path.Combine(psdImageFolder, linkedData.GetLayerName());
                exists = File.Exists(filePath);
            }
        }

        return exists
            ? filePath
            : null;
    }
}

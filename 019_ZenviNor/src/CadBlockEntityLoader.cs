internal sealed partial class CadBlockEntityLoader : IImageCopier<ZenviNor.FileFormats.Cad.EldeTix> {
    /// <summary>
    /// Supplies the CanLoad check and the load options that configure the MText style table.
    /// </summary>
    private readonly ICadLoader loader;
    private readonly ZenviNor.FileFormats.Cad.EldeTix image;
    private readonly LayerXdataBuilder layerBuilder;
    private readonly ViewportFactory viewportFactory;
    private readonly MTextBuilder mtextBuilder;
    /// <summary>
    /// Set only by Duplicate, from loader.CanLoad(image); when true, Validate returns without
    /// adding anything.
    /// </summary>
    private bool isLoaded;
    public CadBlockEntityLoader(ZenviNor.FileFormats.Cad.EldeTix image, ICadLoader loader, LayerXdataBuilder layerBuilder, ViewportFactory viewportFactory, MTextBuilder mtextBuilder) {
        this.image = image;
        this.loader = loader;
        this.layerBuilder = layerBuilder;
        this.viewportFactory = viewportFactory;
        this.mtextBuilder = mtextBuilder;
        // The style table comes from the loader's options here and again in Duplicate, so both
        // paths leave the MText builder configured before Validate runs.
        this.mtextBuilder.AssignStyleTable(this.loader.GetLoadOptions());
    }
    /// <summary>
    /// Static, so every instance shares one lock and Validate calls on different loaders run one at
    /// a time.
    /// </summary>
    private static object syncRoot = new object();
    internal static CadBlockEntityLoader Create(ZenviNor.FileFormats.Cad.EldeTix image) {
        // One seed manager is shared by the layer, viewport and MText builders, so the handles
        // they issue come from the same source.
        HandleSeedManager seedManager = new HandleSeedManager(image);
        return new CadBlockEntityLoader(image, new CadTextAnnotator(TextTarget.dtqz()), new LayerXdataBuilder(seedManager, image), new ViewportFactory(seedManager), new MTextBuilder(seedManager));
    }
    internal static CadBlockEntityLoader Create(ZenviNor.FileFormats.Cad.EldeTix image, ICadLoader loader) {
        HandleSeedManager seedManager = new HandleSeedManager(image);
        return new CadBlockEntityLoader(image, loader, new LayerXdataBuilder(seedManager, image), new ViewportFactory(seedManager), new MTextBuilder(seedManager));
    }
    public bool ReadIsLoaded() {
        return this.isLoaded;
    }
    private void SetIsLoaded(bool value) {
        isLoaded = value;
    }
    /// <summary>
    /// Returns this same instance rather than a copy, after refreshing the loaded flag and the
    /// style table from the loader.
    /// </summary>
    public IImageCopier<ZenviNor.FileFormats.Cad.EldeTix> Duplicate() {
        this.SetIsLoaded(this.loader.CanLoad(this.image));
        this.mtextBuilder.AssignStyleTable(this.loader.GetLoadOptions());
        return this;
    }
    /// <summary>
    /// Adds generated viewport and MText entities to each layout's block entity, and adds the first
    /// layout's set to the image's fnkw list as well. It stops early when the image is flagged
    /// loaded or TryBuildLayer returns true.
    /// </summary>
    public void Validate() {
        object syncLock = syncRoot;
        bool lockTaken = false;
        try {
            System.Threading.Monitor.Enter(syncLock, ref lockTaken);
            if (this.ReadIsLoaded()) return;
            System.Collections.Generic.List<string> layoutHandles = this.GetLayoutHandles();
            if (this.layerBuilder.TryBuildLayer()) return;
            // With no handles the loop still runs once, with index 0 and a null handle; with three
            // handles it runs for indices 0, 1 and 2.
            for (int index = 0; layoutHandles.Count > 0 ? index < layoutHandles.Count : index <= layoutHandles.Count; index++) {
                string layoutHandle = null;
                if (layoutHandles.Count > 0) layoutHandle = layoutHandles[index];
                // Checked before this pass adds anything, so only viewports already in fnkw or in
                // the block count.
                bool restoreViewports = this.HasViewport(layoutHandle);
                System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> entities = this.viewportFactory.CreateViewports(layoutHandle, this.layerBuilder.GetLayerName(), restoreViewports);
                entities.AddRange(this.mtextBuilder.BuildEntities(layoutHandle, this.layerBuilder.GetLayerName()));
                // Only the first pass also appends to fnkw, so with several layouts the other
                // layouts' entities go only into their own blocks.
                if (index == 0) {
                    this.image.fnkw = new CadEntityList2(this.MergeEntities(this.image.fnkw, entities));
                }
                // Throws when no block is owned by this handle, which skips the remaining layouts;
                // the finally block still releases the lock.
                ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity blockEntity = this.FindBlockEntity(layoutHandle);
                blockEntity.Entities = this.MergeEntities(blockEntity.Entities, entities);
            }
        } finally {
            if (lockTaken) System.Threading.Monitor.Exit(syncLock);
        }
    }
    /// <summary>
    /// Linear search that returns the first block whose SoftOwner equals the handle by string
    /// value; a null handle matches only a block whose SoftOwner is null.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity FindBlockEntity(string viewportLayoutHandle) {
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadBlockEntity blockEntity in this.image.BlockEntities.Values) {
            if (blockEntity.SoftOwner == viewportLayoutHandle) {
                return blockEntity;
            }
        }
        throw new global::System.NullReferenceException();
    }
    /// <summary>
    /// Builds a new list with the existing entities first and the added ones after, leaving both
    /// inputs unchanged; the caller stores the result back.
    /// </summary>
    private System.Collections.Generic.ICollection<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> MergeEntities(System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> existing, System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> added) {
        System.Collections.Generic.IEnumerable<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> source = existing;
        System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase> result = new System.Collections.Generic.List<ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase>(source);
        result.AddRange(added);
        return result;
    }
    /// <summary>
    /// Looks first in fnkw, then in the layout's block, for a CadViewport whose SoftOwner is this
    /// handle. The block lookup can throw as FindBlockEntity does, but only when fnkw held no
    /// match.
    /// </summary>
    private bool HasViewport(string layoutHandle) {
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity in this.image.fnkw) {
            if (entity is ZenviNor.FileFormats.Cad.CadObjects.CadViewport) {
                if (entity.SoftOwner == layoutHandle) {
                    return true;
                }
            }
        }
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity in this.FindBlockEntity(layoutHandle).Entities) {
            if (entity is ZenviNor.FileFormats.Cad.CadObjects.CadViewport) {
                if (entity.SoftOwner == layoutHandle) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Holds two selector delegate fields and a shared instance whose methods return a block table
    /// object's BlockName or ObjectHandle.
    /// </summary>
    [global::System.Serializable]
    private sealed class BlockSelectors {
        public static Converter2<ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject, string> NameSelector;
        public static Converter2<ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject, string> HandleSelector;
        public static readonly CadBlockEntityLoader.BlockSelectors Instance = new CadBlockEntityLoader.BlockSelectors();
        internal string SelectBlockName(ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject blk) {
            return blk.BlockName;
        }
        internal string SelectObjectHandle(ZenviNor.FileFormats.Cad.CadTables.CadBlockTableObject blk) {
            return blk.ObjectHandle;
        }
    }
}

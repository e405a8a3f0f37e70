internal sealed partial class RasterizationContext {
    /// <summary>
    /// Entities and their names stay null until the private setters are called inside the class.
    /// </summary>
    private ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase[] entities;
    private string[] entityNames;
    /// <summary>
    /// Source bounds start null, while target bounds hold the bounds given to the constructor.
    /// </summary>
    private Bounds3 sourceBounds;
    private Bounds3 targetBounds;
    private string title;
    private ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName[] entityTypes;
    /// <summary>
    /// The field is nullable, so null stands for no space mode at all.
    /// </summary>
    private System.Nullable<ZenviNor.FileFormats.Cad.CadConsts.CadEntitySpaceMode> spaceMode;
    public RasterizationContext(ZenviNor.FileFormats.Cad.EldeTix image, ResourceTable4 resources, Bounds3 bounds, ZenviNor.ImageOptions.CadRasterizationOptions options) {
        // Source bounds, title and entity types are cleared and target bounds are stored before
        // Initialize runs, so Initialize sees these values.
        SetSourceBounds(null);
        SetTitle(null);
        SetEntityTypes(null);
        SetTargetBounds(bounds);
        Initialize(image, resources, bounds, options);
    }
    /// <summary>
    /// Returns the array itself, so callers can change its elements even though the setter is
    /// private.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase[] GetEntities() {
        return entities;
    }
    private void SetEntities(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase[] value) {
        entities = value;
    }
    public string[] GetEntityNames() {
        return entityNames;
    }
    private void SetEntityNames(string[] value) {
        entityNames = value;
    }
    public Bounds3 GetSourceBounds() {
        return sourceBounds;
    }
    /// <summary>
    /// All setters are private, so only code in this class can replace these values.
    /// </summary>
    private void SetSourceBounds(Bounds3 value) {
        sourceBounds = value;
    }
    public Bounds3 GetTargetBounds() {
        return targetBounds;
    }
    private void SetTargetBounds(Bounds3 value) {
        targetBounds = value;
    }
    public string GetTitle() {
        return title;
    }
    private void SetTitle(string value) {
        title = value;
    }
    /// <summary>
    /// Null until set, which is distinct from an empty array.
    /// </summary>
    public ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName[] GetEntityTypes() {
        return entityTypes;
    }
    private void SetEntityTypes(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName[] value) {
        entityTypes = value;
    }
    public System.Nullable<ZenviNor.FileFormats.Cad.CadConsts.CadEntitySpaceMode> GetSpaceMode() {
        return spaceMode;
    }
    private void SetSpaceMode(System.Nullable<ZenviNor.FileFormats.Cad.CadConsts.CadEntitySpaceMode> value) {
        spaceMode = value;
    }
}

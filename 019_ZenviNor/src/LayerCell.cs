/// <summary>
/// Holds the settings for one cell: a handler, layer and level indexes, scale and offset factors,
/// flags, and cell data stored in the inherited metadata field. Every accessor simply reads or
/// writes its field. IsLastCell is the only derived value and compares the inherited length against
/// the product of the scale and offset factors.
/// </summary>
internal sealed class LayerCell : EntityBase {
    private bool reserved;
    private Variant handler;
    private short layerIndex;
    private short levelIndex;
    private short scaleFactor;
    private short offsetFactor;
    private short flags;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsLastCell() {
        // The short factors are multiplied as int, so the product cannot overflow short. For
        // example, factors 4 and 3 make this true exactly when length is 11.
        return this.length == this.scaleFactor * this.offsetFactor - 1;
    }

    public CellData GetCellData() {
        CellData cellData = this.metadata;
        return cellData;
    }

    public void SetCellData(CellData value) {
        metadata = value;
    }

    public Variant GetHandler() {
        Variant currentHandler = this.handler;
        return currentHandler;
    }

    public void SetHandler(Variant value) {
        handler = value;
    }

    public short GetLayerIndex() {
        short currentLayerIndex = this.layerIndex;
        return currentLayerIndex;
    }

    public void SetLayerIndex(short value) {
        layerIndex = value;
    }

    public short GetLevelIndex() {
        short currentLevelIndex = this.levelIndex;
        return currentLevelIndex;
    }

    public void SetLevelIndex(short value) {
        levelIndex = value;
    }

    public short GetScaleFactor() {
        short currentScaleFactor = this.scaleFactor;
        return currentScaleFactor;
    }

    public void SetScaleFactor(short value) {
        scaleFactor = value;
    }

    public short GetOffsetFactor() {
        short currentOffsetFactor = this.offsetFactor;
        return currentOffsetFactor;
    }

    public void SetOffsetFactor(short value) {
        offsetFactor = value;
    }

    public short GetFlags() {
        short currentFlags = this.flags;
        return currentFlags;
    }

    public void SetFlags(short value) {
        flags = value;
    }
}

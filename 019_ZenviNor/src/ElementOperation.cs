/// <summary>
/// Sealed ExecuteRecord passes each record and device context straight to ApplyTo, the one step
/// subclasses implement.
/// </summary>
internal abstract class ElementOperation : RecordPlayer {
    protected abstract void ApplyTo(FileCacheKey fileCacheKey, DeviceContext deviceContext);

    protected sealed override void ExecuteRecord(FileCacheKey fileCacheKey, DeviceContext deviceContext) {
        ApplyTo(fileCacheKey, deviceContext);
    }
}

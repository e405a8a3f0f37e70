/// <summary>
/// Sets the device context's text colour from the HandleRecord2's offset value.
/// </summary>
internal sealed class RecordValueWriter : ForwardingHandler {
    protected override void Process(FileCacheKey record, DeviceContext context) {
        HandleRecord2 handleRecord = (HandleRecord2)record;
        context.SetTextColor(handleRecord.GetOffset());
    }
}

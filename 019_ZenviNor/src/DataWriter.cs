/// <summary>
/// Copies the target of an incoming reference record into the device context's path.
/// </summary>
internal sealed class DataWriter : ForwardingHandler
{
    protected override void Process(FileCacheKey inputObject, DeviceContext outputParameter)
    {
        ReferenceRecord referenceRecord = (ReferenceRecord)inputObject;
        outputParameter.SetPath(referenceRecord.GetTarget());
    }
}

/// <summary>
/// Wraps a PsdAdjustmentLayer and builds related objects from it. The parameterless constructor and
/// the flag constructor create a GuidTypeDescriptor with fresh Guids. The layer constructor adopts
/// a PsdAdjustmentLayer directly, or copies the properties of any other layer into a new
/// descriptor. CreateDocument copies the wrapped properties into an ExtendedRecord3. CreateMetadata
/// and CreateSummary carry over only the frames. CopyProperties transfers seven properties through
/// getter/setter pairs (child items, delay, width, height, matrix, disposal and id), so looping and
/// frames are not copied by it. A PsdAdjustmentLayer passed in is shared with the caller, so later
/// changes through either reference affect both.
/// </summary>
[LabelAttribute]
internal sealed class DocumentInfoWrapper
{
    private PsdAdjustmentLayer wrappedInfo;

    public DocumentInfoWrapper() : this(true, true)
    {
    }

    public DocumentInfoWrapper(bool firstFlag, bool secondFlag)
    {
        wrappedInfo = new GuidTypeDescriptor(System.Guid.NewGuid(), firstFlag, secondFlag);
        wrappedInfo.ApplyState();
        wrappedInfo.SetLinkedId(System.Guid.NewGuid());
    }

    public DocumentInfoWrapper(PsdLayerBase source)
    {
        PsdAdjustmentLayer layer = source as PsdAdjustmentLayer;
        if (layer == null)
        {
            GuidTypeDescriptor descriptor = new GuidTypeDescriptor();
            descriptor.ApplyState();
            CopyProperties(descriptor, source);
            wrappedInfo = descriptor;
            return;
        }

        wrappedInfo = layer;
    }

    internal PsdAdjustmentLayer GetWrappedInfo()
    {
        return wrappedInfo;
    }

    internal void SetWrappedInfo(PsdAdjustmentLayer value)
    {
        wrappedInfo = value;
    }

    public ExtendedRecord3 CreateDocument()
    {
        ExtendedRecord3 record = new ExtendedRecord3(wrappedInfo.GetId(), wrappedInfo.GetLooping());
        CopyProperties(record, wrappedInfo);
        return record;
    }

    public GuidTypeDescriptor CreateMetadata()
    {
        GuidTypeDescriptor descriptor = new GuidTypeDescriptor();
        descriptor.SetFrames(wrappedInfo.GetFrames());
        return descriptor;
    }

    public ProxyObjectClass CreateSummary()
    {
        ProxyObjectClass summary = new ProxyObjectClass();
        summary.SetFrames(wrappedInfo.GetFrames());
        return summary;
    }

    private static void CopyProperties(PsdLayerBase target, PsdLayerBase source)
    {
        target.SetChildItems(source.GetChildItems());
        target.SetDelay(source.GetDelay());
        target.SetWidth(source.GetWidth());
        target.SetHeight(source.GetHeight());
        target.SetMatrix(source.GetMatrix());
        target.SetDisposal(source.GetDisposal());
        target.SetId(source.GetId());
    }
}

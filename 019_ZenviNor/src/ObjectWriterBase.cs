/// <summary>
/// Visitor base whose ProcessNode casts each object to UsfHolder, calls Prepare on its Usf, and
/// only then hands it to the subclass's WriteEntity. TryProcess returns true for every object.
/// </summary>
internal abstract class ObjectWriterBase : ForwardingVisitorBase
{
    protected abstract void WriteEntity(UsfHolder drawingObject, DeviceContext renderingOptions);

    public override void ProcessNode(FileCacheKey drawingObject, DeviceContext renderingOptions)
    {
        UsfHolder holder = (UsfHolder)drawingObject;
        holder.GetUsf().Prepare();
        this.WriteEntity(holder,renderingOptions);
    }

    internal override bool TryProcess(FileCacheKey drawingObject, DeviceContext renderingOptions)
    {
        return true;
    }
}

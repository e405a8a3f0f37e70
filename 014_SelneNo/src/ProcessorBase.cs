/// <summary>
/// Base for processors tied to one RasterExportOptions subtype. The constructor stores the given
/// options as owner, GetOwner returns it, and the explicit ISegmentSource.GetSegment returns the
/// same object; subclasses supply Transform.
/// </summary>
internal abstract class ProcessorBase<T0> : ISegmentSource where T0 : RasterExportOptions
{
    #region fields

    private T0 owner;

    #endregion

    #region abstract methods

    public abstract ClipRegionData Transform(ClipRegionData element);

    #endregion

    #region constructors

    internal ProcessorBase(T0 page)
    {

        this.SetOwner(page);

    }

    #endregion

    #region properties

    public T0 GetOwner()
    {return owner;}

    private void SetOwner(T0 value){owner=value;}

    #endregion

    #region ISegmentSource

    RasterExportOptions ISegmentSource.GetSegment()
    {
        return this.GetOwner();
    }

    #endregion

}

internal sealed partial class VolumeResult : StyleValueBase
{
    internal static VolumeResult Create(ValueCodeBase value)
    {
        return new VolumeResult(value);
    }

    /// <summary>
    /// True when no specified measure is held; both fields are readonly, so only a constructor can
    /// set them and the result never changes afterwards.
    /// </summary>
    public bool IsEmpty()
    {
        return specifiedValue == null;
    }

    public Aspose.Css.Model.Type.Volume GetVolume()
    {
        return volume;
    }

    public CssMeasure GetSpecifiedValue()
    {
        return specifiedValue;
    }

    private readonly CssMeasure specifiedValue;

    private readonly Aspose.Css.Model.Type.Volume volume;
}

/// <summary>
/// Record tagged EmfPlusSetInterpolationMode that keeps its mode in the base record's low byte.
/// ReadMode and WriteMode cast between that byte and InterpolationMode2, ToString appends the mode,
/// and GetRecordKind reports 0.
/// </summary>
internal sealed class InterpolationModeRecord : RecordBase5
{
    internal InterpolationModeRecord()
    {
        SetTag(EmfPlusRecordType.EmfPlusSetInterpolationMode);
    }

    internal InterpolationMode2 ReadMode()
    {
        return (InterpolationMode2)GetLowByte();
    }

    internal void WriteMode(InterpolationMode2 interpolationModeId)
    {
        SetLowByte((byte)interpolationModeId);
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922809051),
            base.ToString(), ReadMode());
    }
    internal override int GetRecordKind()
    {
        return 0;
    }
}

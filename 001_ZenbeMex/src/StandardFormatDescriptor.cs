/// <summary>
/// NamedFormat preset with a fixed name, true flag, Value2.ZeroNumber and two ArrayBuilder flag
/// checkers.
/// </summary>
internal sealed class StandardFormatDescriptor : NamedFormat
{
    internal StandardFormatDescriptor()
        : base(StringTable.cgza(1247612111), true, Value2.ZeroNumber,
        ArrayBuilder.alaj(new IFlagChecker[] { ArrayBuilder.akzx, ArrayBuilder.akzw }))
    { }
}

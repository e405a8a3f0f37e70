/// <summary>
/// Reads StrokeOptions as a 32-bit float width followed by a 32-bit integer that gives the dashed
/// flag.
/// </summary>
internal sealed class SingleFlagIo
{
    public static StrokeOptions ReadSingleFlag(System.IO.BinaryReader reader)
    {
        StrokeOptions options = new StrokeOptions();
        options.SetStrokeWidth(reader.ReadSingle());
        // Only a positive integer marks the stroke as dashed, and zero or a negative value leaves
        // it solid.
        options.SetIsDashed(reader.ReadInt32() > 0);
        return options;
    }
}

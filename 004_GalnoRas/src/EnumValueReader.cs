/// <summary>
/// Reads an Int32 and casts it to ArgbColor2 when it lies in 0–6; any other value, such as 9 or -1,
/// yields default(ArgbColor2).
/// </summary>
internal sealed class EnumValueReader : BinaryDataReader
{
    internal ArgbColor2 ReadEnumValue() => ToEnumValue(base.ReadInt32());

    internal static ArgbColor2 ToEnumValue(int value)
    {
        if (value >= 0 && value <= 6)
        {
            return (ArgbColor2) value;
        }
        return default(ArgbColor2);
    }
}

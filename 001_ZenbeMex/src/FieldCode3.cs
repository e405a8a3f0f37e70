/// <summary>
/// Typed view over an object array, with slots 1 to 4 read and written as instruction, arguments,
/// switches and result, and a reported field length of five.
/// </summary>
internal sealed class FieldCode3 : FieldRecordBase
{
    private FieldCode3(object[] d) : base(d)
    {
    }
    internal FieldCode3()
    {
    }

    /// <summary>
    /// Returns null instead of throwing when IsValid rejects the array, so callers must check the
    /// result.
    /// </summary>
    internal static FieldCode3 Parse(object[] d)
    {
        FieldCode3 fieldCode = new FieldCode3(d);
        if (!fieldCode.IsValid())
        {
            return null;
        }
        return fieldCode;
    }

    /// <summary>
    /// Each getter casts its slot, so a slot that holds another type throws InvalidCastException
    /// when read.
    /// </summary>
    internal string Instruction()
    {
        return (string)GetValues()[1];
    }

    internal void Instruction(string v)
    {
        GetValues()[1] = v;
    }

    internal object[] Arguments()
    {
        return (object[])GetValues()[2];
    }

    internal void Arguments(object[] v)
    {
        GetValues()[2] = v;
    }

    internal string[] Switches()
    {
        return (string[])GetValues()[3];
    }

    internal void Switches(string[] v)
    {
        GetValues()[3] = v;
    }

    internal string Result()
    {
        return (string)GetValues()[4];
    }

    internal void Result(string v)
    {
        GetValues()[4] = v;
    }

    protected override string Prefix()
    {
        return StringTable.Get(1247367941);
    }

    /// <summary>
    /// Five covers indexes 0 to 4, the highest of which is used by Result.
    /// </summary>
    protected override int FieldLength()
    {
        return 5;
    }
}

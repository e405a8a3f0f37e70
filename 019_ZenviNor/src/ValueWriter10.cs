/// <summary>
/// Casts the record to BinaryPayload6 and writes its GetData() result.
/// </summary>
internal sealed class ValueWriter10
{
    internal bool WriteValue(EmfCommentRecord a, System.IO.BinaryWriter b)
    {
        var c = (BinaryPayload6)a;
        b.Write(c.GetData());
        return true;
    }
}

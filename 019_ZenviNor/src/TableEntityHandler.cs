/// <summary>
/// Adds buffer steps around reading and writing: the buffer is cleared before ReadBody, started
/// before Process and committed after it. The tail read seeks to the owner handle first, field
/// writing resets the handle base first, and curve fit carries a vertex id.
/// </summary>
internal sealed class TableEntityHandler : PolylineVertexHandler
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string text)
    {
        WriteString(text);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    protected override void ReadCurveFit()
    {
        GetVertex().VertexId = ReadInt();
    }

    protected override void WriteCurveFit()
    {
        // A null VertexId is written as 0.
        reader.WriteInteger(GetVertex().VertexId.GetValueOrDefault());
    }
}

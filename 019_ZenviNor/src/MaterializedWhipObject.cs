using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// WHIP object whose single integer state is read in ASCII or binary form, depending on the token
/// kind.
/// </summary>
internal sealed class MaterializedWhipObject : DwfWhipObject
{
    private int state;

    public int GetState()
    {
        return state;
    }

    private void SetState(int value)
    {
        state = value;
    }

    internal override void Materialize(WhipReader reader, IWhipDataReader data)
    {
        base.Materialize(reader, data);
        // Binary tokens store the state in 2 bytes; extended ASCII tokens store it as an id
        // followed by more data.
        if (reader.GetTokenKind() != ObjectKind.ExtendedAscii)
        {
            byte[] bytes = data.ReadBytes(2);
            SetState(ByteConverter3.ReadVariableInt(bytes, false));
        }
        else
        {
            SetState(data.ReadId());
            reader.WriteTo(data);
        }
        // Set only after the state has been read by either branch.
        IsMaterialized = true;
    }
}

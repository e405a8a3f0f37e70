/// <summary>
/// State that is linked to a parent state and carries an endianness and a status code.
/// </summary>
internal sealed class ParentLinkedState : ParentState
{
    /// <summary>
    /// Stored as given and never checked, so any value set through SetPayload is returned unchanged
    /// by GetPayload.
    /// </summary>
    private Endianness payload;

    /// <summary>
    /// The status code defaults to zero until SetStatus is called.
    /// </summary>
    private short status;

    internal ParentLinkedState(ParentState parent)
        : base(parent)
    {
    }

    internal Endianness GetPayload()
    {
        return payload;
    }

    internal void SetPayload(Endianness value)
    {
        payload = value;
    }

    internal short GetStatus()
    {
        return this.status;
    }

    internal void SetStatus(short value)
    {
        this.status = value;
    }
}

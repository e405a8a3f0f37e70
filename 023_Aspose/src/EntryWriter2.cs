/// <summary>
/// Writes an entry by running the base d step on the context and writer, then casting the same
/// context to BoundNode and writing its bound state through a new BoundsWriter. A context that is
/// not a BoundNode makes the cast throw.
/// </summary>
internal sealed class EntryWriter2 : EntryWriterBase
{
    public EntryWriter2()
    {
    }
    internal override bool WriteEntry(ReadContext context, System.IO.BinaryWriter writer)
    {
        EntryWriterBase.d(context, writer);
        var val = (BoundNode)(object)context;

        new BoundsWriter().WriteValue(writer, val.GetBoundState());

       return true;
    }
}

/// <summary>
/// Picks a writer from whether frames exist on both sides of the current one. With both, the field
/// writer is sized with this object as owner. With only a next frame, it hides the bounds and uses
/// the table writer. With only a previous frame, it hides them and uses the image writer. With
/// neither, the size is left alone. The box is always set from the frames last.
/// </summary>
internal sealed class ValueForwarder : WriterBase2
{
    public ValueForwarder(IFrameBounds bounds, ContentWriterSet writers)
        : base(bounds, writers)
    {
    }

    public override void Apply(FrameSet frames)
    {
        SetFrames(frames);
        if (HasPrevious() && HasNext())
        {
            GetBounds().SetSize(GetWriters().GetFieldWriter(), this);
        }
        else if (!HasPrevious() && HasNext())
        {
            GetBounds().SetVisible(false);
            GetBounds().SetSize(GetWriters().GetTableWriter(), null);
        }
        else if (HasPrevious() && !HasNext())
        {
            GetBounds().SetVisible(false);
            GetBounds().SetSize(GetWriters().GetImageWriter(), null);
        }
        GetBounds().SetBox(frames);
    }
}

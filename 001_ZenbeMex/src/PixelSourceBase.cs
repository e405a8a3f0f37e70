/// <summary>
/// Abstract NoteLayoutBase that exposes a descriptor and a completion flag, and passes its id to
/// the base.
/// </summary>
internal abstract class PixelSourceBase : NoteLayoutBase
{
    internal abstract FormControlType Descriptor { get; }

    internal abstract bool IsComplete { get; }

    internal PixelSourceBase(int id) : base(id) { }
}

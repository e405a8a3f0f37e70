/// <summary>
/// Plain mutable record of a frame's edges, image, index, style, depth, title and flags, with no
/// logic.
/// </summary>
internal sealed class FrameDescriptor
{
    internal int Left;
    internal int Top;
    internal int Right;
    internal int Bottom;
    internal ue Image;
    internal int Index;
    internal ModuleKind Style;
    internal int Depth;
    internal string Title;
    internal int Flags;
}

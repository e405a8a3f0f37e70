/// <summary>
/// Locked-canvas object node holding an identifier and a note that starts empty.
/// </summary>
internal sealed class NamedOptions : ObjectNode {
    internal string Identifier = "drawingml/3.0/lockedCanvas";

    internal string Note = string.Empty;

    internal NamedOptions() : base(ComponentKind.LockedCanvas) {
    }

    internal NamedOptions(ComponentParent reader) : base(ComponentKind.LockedCanvas, reader) {

    }
}

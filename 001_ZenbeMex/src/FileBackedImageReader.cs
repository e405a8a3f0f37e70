/// <summary>
/// Reads a node range. The two shorter constructors default enabled to true and fold it into
/// ImageFlag.Default, and the adapter gets FieldTypes.IsFieldEndRange's result for the range.
/// </summary>
internal class FileBackedImageReader : ControlBase2, INodeMerger {
    private readonly ReaderAdapter2 reader;

    private ZenbeMex.Node currentNode;

    internal FileBackedImageReader(NodeRange range) : this(range, true) {
    }

    internal FileBackedImageReader(NodeRange range, bool enabled) : this(range, FlagsHelper.Combine(ImageFlag.Default, enabled)) {
    }

    internal FileBackedImageReader(NodeRange range, ImageFlag flags) : base(flags) {
        reader = new ReaderAdapter2(FieldTypes.IsFieldEndRange(range));
    }
}

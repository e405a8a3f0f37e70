/// <summary>
/// DjVu chunk of type Djbz whose body is skipped during parsing and decoded into a TreeNode3 table
/// only when first requested. ParseContent records where the body starts and moves the reader past
/// it by GetFlags() bytes. Table later opens a sub-reader over that same range and caches the
/// loaded tree.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class DjbzChunk : DjvuChunk {
    [SerializedAttribute]
    private long dataOffset;

    [SerializedAttribute]
    private TreeNode3 table;

    [DefaultConstructorAttribute]
    private protected DjbzChunk() {
    }

    public DjbzChunk(ChunkReader reader, DjvuChunk parent, SelneNo.FileFormats.Djvu.DjvuImage image) : base(reader, parent, image) {
    }

    public override SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes GetChunkType() {
        return SelneNo.FileFormats.Djvu.DataChunks.Enums.ChunkTypes.Djbz;
    }

    public TreeNode3 Table() {
        if (table == null) {
            table = LoadTable();
        }

        return table;
    }

    protected override void ParseContent(ChunkReader reader) {
        dataOffset = reader.GetPosition();
        reader.SetPosition(reader.GetPosition() + GetFlags());
    }

    private TreeNode3 LoadTable() {
        try {
            using (ChunkReader reader = GetReader().CreateSubReader(dataOffset, GetFlags())) {
                TreeNode3 node = new TreeNode3();
                node.Load((System.IO.BinaryReader)reader);
                return node;
            }
        } catch {
            // Any failure while loading yields null. The null is not cached, so the next Table
            // call tries the load again.
            return null;
        }
    }
}

internal sealed partial class TileWriter : IBufferEncoder {
}

/// <summary>
/// Forwards region position, size, ARGB pixel loader and block kind unchanged to its base loader.
/// </summary>
internal sealed class BilinearArgbLoader : PartialPixelLoader2 {
    public BilinearArgbLoader(int x, int y, int width, int height, Aspose.PSD.IPartialArgb32PixelLoader loader, BlockKind kind) : base(x, y, width, height, loader, kind) {
    }
}

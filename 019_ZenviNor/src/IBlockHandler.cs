/// <summary>
/// Reads a block at an offset from a container, using a PSD header and a palette.
/// </summary>
internal interface IBlockHandler : IResourceProvider2
{
    BlockResult ReadBlock(ZenviNor.StreamContainer container, long offset, PsdHeader header, ZenviNor.IColorPalette palette);
}

/// <summary>
/// Base for loaders that build blocks through an injected IBlockFactory. The constructor fixes a
/// ColorKey from the color mode, the factory's format version and the bit depth. CreateBlock asks
/// the factory for a block using the subclass's CreateColorTable, then loads it.
/// </summary>
internal abstract class PsdImageLoaderBase : IBlockHandler, IResourceProvider2
{
	private readonly ColorKey colorKey;

	private readonly IBlockFactory blockFactory;

	protected PsdImageLoaderBase(ZenviNor.FileFormats.Psd.ColorModes colorMode, int bitsPerChannel, IBlockFactory blockFactory)
	{
		colorKey = new ColorKey(colorMode, blockFactory.GetFormatVersion(), bitsPerChannel);
		this.blockFactory = blockFactory;
	}

	public ColorKey GetColorKey()
	{
		return colorKey;
	}

	public BlockResult CreateBlock(ZenviNor.StreamContainer container, long offset, PsdHeader header, ZenviNor.IColorPalette palette)
	{
		BlockResult block = blockFactory.CreateBlock(container, offset, header, CreateColorTable(palette));
		try
		{
			block.Load();
		}
		catch
		{
			// A failed Load disposes the block before rethrowing, so the caller gets no partly
			// loaded block.
			System.IDisposable disposable = block;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			throw;
		}
		return block;
	}

	protected abstract IPixelBlitter CreateColorTable(ZenviNor.IColorPalette palette);
}

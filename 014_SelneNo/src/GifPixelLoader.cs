/// <summary>
/// Maps incoming ARGB pixels to palette colors and saves them to the GIF frame. Each visible pixel
/// in args is replaced in place by the colorMap entry for its nearest palette index.
/// </summary>
internal sealed class GifPixelLoader : IStridedPixelLoader, SelneNo.IPartialArgb32PixelLoader {
	private readonly SelneNo.FileFormats.Gif.Blocks.GifFrameBlock frame;
	private readonly SelneNo.IColorPalette palette;
	private readonly int[] colorMap;

	public GifPixelLoader(SelneNo.FileFormats.Gif.Blocks.GifFrameBlock gifFrame, SelneNo.IColorPalette colorPalette, int[] pixels) {
		this.frame = gifFrame;
		this.palette = colorPalette;
		this.colorMap = pixels;
		}

	public int GetStride() {
		return 0x40000;
		}

	public void Process(SelneNo.Rectangle r, int[] args, SelneNo.Point dest, SelneNo.Point tr) {
		int[] map = this.colorMap;
		for (int i = 0; i < args.Length; i++) {
			int color = args [i];
			// Zero pixels and pixels with an alpha byte of 0 are left unchanged.
			if ((color == 0) || ((byte)(color >> 24) == 0)) {
				continue;
				}

			int paletteIndex = palette.GetNearestColorIndex(color);
			// colorMap needs an entry for every index the palette can return.
			var mapped = map [paletteIndex];
			args [i] = mapped;
			}

		frame.SaveArgb32Pixels(r, args);
		}
	}

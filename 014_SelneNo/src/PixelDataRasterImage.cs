using System;
using SelneNo;

internal sealed class PixelDataRasterImage : RasterDataImage<long>, IRasterHost, IImageLoader2, IPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IRasterFiller, IRasterImageArgb64PixelLoader
{
	/// <summary>
	/// Arguments go to the bridge in the fixed order: instance, area, pixels.
	/// </summary>
	public override void SaveArgb32Pixels(Rectangle area, int[] pixels)
	{
		object[] args = new object[3];
		args[0] = this;
		args[1] = area;
		args[2] = pixels;
		BridgeInvoker invoker = Resources.GetBridgeInvoker();
		invoker.Invoke(Resources.OpenResource(), "mPZmZ1,CVJ", args);
	}

	public void Fill(Rectangle area, long[] pixels)
	{
		object[] args = new object[3];
		args[0] = this;
		args[1] = area;
		args[2] = pixels;
		BridgeInvoker invoker = Resources.GetBridgeInvoker();
		invoker.Invoke(Resources.OpenResource(), "?T'_u1,CVM", args);
	}

	public override IImageLoader2 Convert(RasterImage image)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = image;
		return (IImageLoader2)Resources.GetBridgeInvoker().InvokeWithResult(Resources.OpenResource(), "ZSjWt1,CVP", args);
	}

	public void LoadPartialArgb64Pixels(Rectangle rectangle, IPartialArgb64PixelLoader loader)
	{
		// 64-bit partial loads are served by the 32-bit path with the same loader.
		LoadPartialArgb32Pixels(rectangle, loader);
	}

	/// <summary>
	/// Creates cache instance.
	/// </summary>
	/// <param name="filePageTransitions">File page usage flag.</param>
	/// <param name="filePage">File page object.</param>
	/// <returns>The cache instance.</returns>
	protected override ChunkedRasterLoader<long> CreateCache(bool filePageTransitions, PixelBuffer3<long> filePage)
	{
		// The cast assumes the page came from CreateDataContainer, which always builds a
		// PixelBuffer64. Any other type throws InvalidCastException.
		return new Argb64RowLoader(filePageTransitions, (PixelBuffer64)filePage);
	}

	/// <summary>
	/// Creates file page object.
	/// </summary>
	/// <param name="width">Width of raster image.</param>
	/// <param name="height">Height of raster image.</param>
	/// <param name="func">Reader function.</param>
	/// <returns>The file page object.</returns>
	protected override PixelBuffer3<long> CreateDataContainer(int width, int height, BufferPool2 func)
	{
		PixelBuffer64 filePage = new PixelBuffer64(width, height, func);
		// Colors are allocated before the page is handed out, so the cache never receives an
		// unallocated page.
		filePage.AllocateColors();
		return filePage;
	}
}

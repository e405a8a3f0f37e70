/*
 * Registers a BitmapSource under the ICO format when constructed, reports ICO as its format,
 * accepts only BitmapSource data and opens a new Session on each request.
 */
using System;

internal sealed class ProviderSource : IFormatHandler, IImageFormat
{
	public ProviderSource()
	{
		CodecRegistry.RegisterExtensions(ResourceCache.Lookup(596825578), new BitmapSource(),
			ImageFormat2.Ico);
	}

	[System.Runtime.CompilerServices.SpecialName] public ImageFormat2 Icon() {
		return ImageFormat2.Ico;
	}
	public Boolean Accepts(ImageBase image, IImageData a_obj)
	{
		return (a_obj is BitmapSource);
	}

	public ICodecSession CreateSession()
	{
		return new Session();
	}

}

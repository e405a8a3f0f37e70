/*
 * Exposes bitmap decoding through the loader interface: the static constructor registers the type
 * with LoaderHelper once, CanLoad trial-decodes the stream, and Load validates through
 * LoaderHelper before decoding with the static Loader method.
 */
using System.IO;
using ZenviNor.FileFormats.Bitmap;

namespace ZenviNor.Loaders
{
	public class BitmapLoader : ImageLoaderBase
	{
		static BitmapLoader()
		{
			LoaderHelper.RegisterLoader(123, 17, 652442, -2);
		}

		public BitmapLoader()
		{
		}

		public bool CanLoad(StreamContainer streamContainer, LoadOptions loadOptions)
		{
			try
			{
				BitmapImage bitmapImage = new BitmapDecoder(streamContainer.Stream).Decode();
				return bitmapImage != null;
			}
			catch
			{
				// Any exception thrown while decoding is swallowed and reported as false.
				return false;
			}
		}

		public Image Load(StreamContainer streamContainer, LoadOptions loadOptions)
		{
			LoaderHelper.ValidateLoad<BitmapImage>(streamContainer, 123);
			Image image = Loader(streamContainer.Stream);
			return image;
		}

		public static BitmapImage Loader(Stream stream)
		{
			BitmapImage bitmapImage = new BitmapDecoder(stream).Decode();
			return bitmapImage;
		}

	}
}

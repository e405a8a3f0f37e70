/*
 * Returns an ImageBuilder of the given size when directory is PngEncoderSettings, and null for any
 * other directory.
 */
using System.Drawing.Imaging;

internal sealed class ShapeFactory : FactoryBase
{
	public ShapeFactory()
		: base()
	{
	}

	public BindingSource Create(ByteSource source, DirectoryBase directory, int width, int height)
	{
		BindingSource builder = null;
		PngEncoderSettings settings = directory as PngEncoderSettings;
		if (settings != null)
		{
			builder = new ImageBuilder(settings, width, height);
		}
		return builder;
	}
}

/*
 * Saves the handler's image to the output stream. With a base license it is saved directly;
 * otherwise it first goes through FontFactory2.WithFontFamily with the license name, and that
 * result is disposed after saving.
 */
using System.IO;

internal sealed class ContentWriter : ImageWriterBase
{
	private readonly GifHandler2 handler;

	private GifHandler2 GetHandler()
	{
		return handler;
	}

	protected internal override void WriteContent(int pageNumber, Stream output)
	{
		if (LicenseLoader2.HasBaseLicense())
		{
			GetHandler().bjxc().Save(output);
			return;
		}
		using (ImageWrapper3 image = FontFactory2.WithFontFamily(GetHandler().bjxc(), LicenseLoader2.GetLicenseName()))
		{
			image.Save(output);
		}
	}
}

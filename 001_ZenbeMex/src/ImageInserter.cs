/*
 * Loads images by path into the document as inline shapes and remembers each path's index, so a
 * repeated path returns the stored index without loading again.
 */
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ImageInserter
{
	internal ImageInserter(Document document, LinkOptions linkOptions, string baseUri)
	{
		this.document = document;
		this.linkOptions = linkOptions;
		this.baseUri = baseUri;
		this.imageIndices = new IndexHelper<string>();
	}

	internal int GetOrInsertImage(string path)
	{
		if (this.imageIndices.dugp(path))
		{
			return this.imageIndices[path];
		}
		// Null bytes mean there is no image: -1 is returned and nothing is cached, so the same
		// path is tried again on the next call.
		byte[] array = this.linkOptions.akiu(this.baseUri, path, false);
		if (array != null)
		{
			Shape shape = new Shape((DocumentBase)this.document, ShapeType.Image);
			shape.ImageData.ImageBytes = array;
			shape.WrapType = WrapType.Inline;
			// The title is the bare file name, so "img/logo.png" gives "logo".
			shape.Title = Path.GetFileNameWithoutExtension(path);
			int num = this.document.Lists.fgkh(shape);
			this.imageIndices.dugm(path, num);
			ImageSize imageSize = shape.ImageData.ImageSize;
			shape.fett(imageSize.WidthPoints, imageSize.HeightPoints);
			return num;
		}
		return -1;
	}

	private readonly Document document;

	private readonly LinkOptions linkOptions;

	private readonly string baseUri;

	private readonly IndexHelper<string> imageIndices;
}

/*
 * Makes shapes share one byte array per distinct image under three property keys, looking images
 * up by content hash.
 */
using ZenbeMex.Drawing;

internal sealed class ShapeImageDeduplicator
{
	private readonly UniqueSet<byte[]> estimator = new UniqueSet<byte[]>();
	private readonly EncodedImageCache<byte[]> imageFactory = new EncodedImageCache<byte[]>();

	internal void DedupeShapeImages(ShapeBase shape)
	{
		DedupeShapeImages(shape, 4102);
		DedupeShapeImages(shape, 4110);
		DedupeShapeImages(shape, 4111);
	}

	private void DedupeShapeImages(ShapeBase shape, int key)
	{
		byte[] img = (byte[]) shape.GetShapeProperties().GetProperty(key);
		if (img == null)
		{
			return;
		}

		// An array already recorded is skipped. Otherwise an earlier image with the same hash
		// replaces this shape's property; if there is none, this array becomes the cached one.
		if (!estimator.Contains(img))
		{
			ShapeContext2 imageHash = BlobHasher.ComputeHash(img);
			byte[] imgToSet = imageFactory[imageHash];
			if (imgToSet != null)
			{
				shape.GetShapeProperties().SetProperty(key, imgToSet);
			}
			else
			{
				estimator.Add(img);
				imageFactory[imageHash] = img;
			}
		}
	}
}

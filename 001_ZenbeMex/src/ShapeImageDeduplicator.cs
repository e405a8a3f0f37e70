/*
 * Makes shapes share one byte array per distinct image across three shape properties. A non-null
 * array not already in seenImages is keyed by its digest. If an earlier array has that key, the
 * property is pointed at it; otherwise this array is recorded for reuse, so changing its bytes
 * affects every shape that shares it.
 */
using System;
using System.Linq;

internal sealed class ShapeImageDeduplicator {
	private readonly UniqueSet<byte[]> seenImages = new UniqueSet<byte[]>();
	private readonly ByteArrayDictionary<byte[]> imagesByKey = new ByteArrayDictionary<byte[]>();
	public ShapeImageDeduplicator() {
	}
	internal void DeduplicateShapeImages(ZenbeMex.Drawing.ShapeBase shape) {
		DeduplicateProperty(shape, 4102);
		DeduplicateProperty(shape, 4110);
		DeduplicateProperty(shape, 4111);
	}
	private void DeduplicateProperty(ZenbeMex.Drawing.ShapeBase shape, int propertyId) {
		byte[] imageBytes = (byte[])shape.GetShapeProperties().GetValue(propertyId);
		if (imageBytes == null) {
			return;
		}
		if (!seenImages.Contains(imageBytes)) {
			CacheKey3 key = DigestHelper.ComputeKey(imageBytes);
			byte[] existing = imagesByKey[key];
			if (existing != null) {
				shape.GetShapeProperties().SetValue(propertyId, existing);
				return;
			}
			seenImages.Add(imageBytes);
			imagesByKey[key] = imageBytes;
		}
	}
}

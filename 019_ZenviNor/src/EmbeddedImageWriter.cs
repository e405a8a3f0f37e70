/// <summary>
/// Writes a GlbNode, throwing for any other document. Offsets are recalculated first, then the body
/// (if any) and the header are written. Every record except embedded EMF ones is then written by
/// the handler registered for its type and padded to its declared size.
/// </summary>
internal sealed class EmbeddedImageWriter : StreamHolder
{
	protected override void WriteItem(DocumentFile a)
	{
		GlbNode node = default;
		GlbNode obj = a as GlbNode;
		if (obj == null)
		{
			throw new InvalidBitmapException(ResourceStrings2.GetString(-922806245));
		}
		node = obj;
		node.RecalculateOffsets();
		if (node.GetBody() != null)
		{
			new BodyWriter().WriteRecord(node.GetBody(), GetStream());
		}
		new HeaderWriter15().WriteRecord(node.GetHeader(), GetStream());
		for (int i = 0; i < node.GetState().Count; i++)
		{
			if (((ShapeRecord5)(object)node.GetState()[i]).GetLink() == WmfRecordType.WmfEmbeddedEmf)
				continue;

			ShapeRecord5 recordData = (ShapeRecord5)(object)node.GetState()[i];
			var handler = HandlerRegistry8.GetHandler(recordData.GetLink());

			if (handler != null)
			{
				long curPos = GetStream().Position;
				EntityWriter4.WriteHeader(recordData, GetStream());
				handler.WriteContent(recordData, GetStream());
				// GetFlags counts two-byte units. A record starting at 100 with 10 units should
				// end at 120; a handler that stops at 114 leaves a 6-byte forward seek, and one
				// that passes 120 throws.
				long num = curPos + recordData.GetFlags() * 2u - GetStream().Position;
				if (num < 0)
				{
					throw new InvalidBitmapException(ResourceStrings2.GetString(-922806221));
				}
				if (num > 0)
				{
					GetStream().Seek(num, System.IO.SeekOrigin.Current);
				}
			}
			else
			{
				throw new InvalidBitmapException(ResourceStrings2.GetString(-922806159) + recordData.GetLink().ToString());
			}
		}
		return;
	}
}

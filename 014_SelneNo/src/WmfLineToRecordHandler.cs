/// <summary>
/// Reads and writes the point of a WMF LineTo record. Any object that isn't a WmfLineTo is rejected
/// with an ArgumentException naming both the handler type and the object type.
/// </summary>
internal sealed class WmfLineToRecordHandler : WmfRecordHandler2 {
	public override void ApplyRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfReader reader, SelneNo.FileFormats.Wmf.Objects.WmfRecord record) {
		SelneNo.FileFormats.Wmf.Objects.WmfLineTo lineTo = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfLineTo;
		if (lineTo == null) {
			throw new System.ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
		}

		// WMF stores y before x, hence the swapped read here and the y-first write below.
		lineTo.Point = reader.ReadSwappedPoint();
	}

	public override void WriteRecord(SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamWriter writer) {
		SelneNo.FileFormats.Wmf.Objects.WmfLineTo lineTo = wmfObject as SelneNo.FileFormats.Wmf.Objects.WmfLineTo;
		if (lineTo == null) {
			throw new System.ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
		}

		writer.WritePointYFirst(lineTo.Point);
	}
}

/// <summary>
/// Matches every context and stream, and reads tile parts by handing straight to BeginDecode.
/// </summary>
internal sealed class PermissiveMatcher : Jpeg2000TileDecoder {
	public override bool IsMatch(MetadataContext context, SegmentedStreamReader reader) {
		return true;
	}

	public override bool ReadTileParts(SegmentedStreamReader reader, MetadataContext context, ref JpegScanDecoder decoder) {
		return this.BeginDecode(reader, context, ref decoder);
	}
}

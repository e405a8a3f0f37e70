/*
 * A record with an empty format GUID; reading it moves the reader relative by its offset minus 24.
 */
using System;
internal sealed class FooterBlock : BinaryRecord2 {
	public static readonly Guid EmptyGuid=Guid.Empty;
	[System.Runtime.CompilerServices.SpecialName]
	public override Guid GetFormatGuid() {
		return EmptyGuid;
	}
	protected override void ReadContent(BinaryStreamReader reader) {
		long offset = (long)GetOffset()-24L;
		reader.SeekRelative(offset);
	}
}

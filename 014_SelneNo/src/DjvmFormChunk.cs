/*
 * Represents a DJVM form chunk and reports ChunkTypes.Form_Djvm; its own ParseContent consumes
 * nothing from the reader.
 */
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Djvu.DataChunks.Enums;

[Configuration(FormatKind.List)]
internal sealed class DjvmFormChunk : DjvuFormChunk {
	[DefaultConstructor]
	private protected DjvmFormChunk() {
	}

	public DjvmFormChunk(ChunkReader a, DjvuChunk b, DjvuImage c)
		: base(a, b, c) {
	}

	public override ChunkTypes GetChunkType() {
		return ChunkTypes.Form_Djvm;
	}

	protected override void ParseContent(ChunkReader a) {
	}
}

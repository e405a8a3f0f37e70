/// <summary>
/// Reads and writes an EMF+ character range as two 32-bit integers, First then Length; both methods
/// use the same order, so a written range reads back unchanged.
/// </summary>
internal static class EmfPlusCharacterRangeSerializer {
	public static SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCharacterRange ReadCharacterRange(System.IO.BinaryReader reader) {
		var range = new SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCharacterRange();
		range.First = reader.ReadInt32();
		range.Length = reader.ReadInt32();
		return range;
	}
	public static void WriteCharacterRange(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusCharacterRange range, System.IO.BinaryWriter writer) {
		writer.Write(range.First);
		writer.Write(range.Length);
	}
}

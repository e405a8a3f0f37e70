/*
 * Writes a CmxParagraphStyle as a presence flag, four singles in character, language, word and
 * line spacing order, and the alignment as an Int32. Deserialize must read in exactly this order.
 * A null value round-trips as a single false byte.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxParagraphStyleSerializer : ISerializer {
	public CmxParagraphStyleSerializer() {
	}

	public void Serialize(Object value, BinaryWriter b) {
		b.Write(value != null);
		if (value == null)
			return;

		CmxParagraphStyle obj = (CmxParagraphStyle)value;

		b.Write(obj.CharacterSpacing);
		b.Write(obj.LanguageSpacing);
		b.Write(obj.WordSpacing);
		b.Write(obj.LineSpacing);
		b.Write((Int32)obj.HorizontalAlignment);
	}

	public Object Deserialize(BinaryReader br) {
		if (!br.ReadBoolean())
			return null;

		Single characterSpacing = br.ReadSingle();
		Single languageSpacing = br.ReadSingle();
		Single wordSpacing = br.ReadSingle();
		Single lineSpacing = br.ReadSingle();
		// The integer is cast without a range check, so any stored value comes back as an enum
		// value.
		ParagraphHorizontalAlignment alignment =
			(ParagraphHorizontalAlignment)br.ReadInt32();

		return new CmxParagraphStyle() {
			CharacterSpacing = characterSpacing,
			LanguageSpacing = languageSpacing,
			WordSpacing = wordSpacing,
			LineSpacing = lineSpacing,
			HorizontalAlignment = alignment
		};
	}
}

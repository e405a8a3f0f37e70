/*
 * Writes a paragraph style as a presence flag, its four spacing values and its alignment as an
 * int; ReadObject reads four singles and an Int32 in the same order, so both methods must change
 * together.
 */
using System.IO;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class StyleSerializer : IBinarySerializer
{
    public void WriteObject(object obj, BinaryWriter writer)
    {
        // A null object is written as one false byte and nothing else, which ReadObject turns back
        // into null.
        writer.Write(obj != null);
        if (obj == null)
        {
            return;
        }

        var paragraphStyle = (CmxParagraphStyle)obj;
        writer.Write(paragraphStyle.CharacterSpacing);
        writer.Write(paragraphStyle.LanguageSpacing);
        writer.Write(paragraphStyle.WordSpacing);
        writer.Write(paragraphStyle.LineSpacing);
        writer.Write((int)paragraphStyle.HorizontalAlignment);
    }

    public object ReadObject(BinaryReader reader)
    {
        if (!reader.ReadBoolean())
        {
            return null;
        }

        var characterSpacing = reader.ReadSingle();
        var languageSpacing = reader.ReadSingle();
        var wordSpacing = reader.ReadSingle();
        var lineSpacing = reader.ReadSingle();
        // The cast has no range check, so an integer outside the enum's members still becomes a
        // ParagraphHorizontalAlignment.
        var alignment = (ParagraphHorizontalAlignment)reader.ReadInt32();

        return new CmxParagraphStyle
        {
            CharacterSpacing = characterSpacing,
            LanguageSpacing = languageSpacing,
            WordSpacing = wordSpacing,
            LineSpacing = lineSpacing,
            HorizontalAlignment = alignment
        };
    }
}

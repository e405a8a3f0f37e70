/*
 * Reads paragraph style properties from the state's reader into a CmxParagraphStyle, choosing the
 * fields by a one-byte tag. The untagged Encode throws NotSupportedException. EncodeWithTag
 * ignores its tag and only adds the style to the state's cache.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class ImageStore : IEncoder<CmxParagraphStyle>
{
    // Methods
    public ImageStore()
    {
    }

    public void Encode(StreamFilterState state, CmxParagraphStyle style)
    {
        throw new System.NotSupportedException();
    }

    public void EncodeWithQuality(StreamFilterState state, CmxParagraphStyle style, byte tag, int length)
    {
        // Tags other than 4 and 5 read nothing and leave the reader where it was.
        switch (tag)
        {
            case 4:
                {
                    int alignment = state.GetReader().ReadByte();
                    style.HorizontalAlignment = (ParagraphHorizontalAlignment)alignment;
                    break;
                }
            case 5:
                {
                    var characterSpacing = state.GetReader().ReadUInt32();
                    var languageSpacing = state.GetReader().ReadUInt32();
                    var wordSpacing = state.GetReader().ReadUInt32();
                    var lineSpacing = state.GetReader().ReadUInt32();
                    // Each spacing is stored as an unsigned integer in ten-thousandths, so a
                    // stored 15000 becomes 1.5f.
                    style.CharacterSpacing = (float)characterSpacing / 10000f;
                    style.LanguageSpacing = (float)languageSpacing / 10000f;
                    style.WordSpacing = (float)wordSpacing / 10000f;
                    style.LineSpacing = (float)lineSpacing / 10000f;
                    break;
                }
        }
    }

    public void EncodeWithTag(StreamFilterState state, CmxParagraphStyle style, ushort tag)
    {
        state.GetCache().Add(style);
    }
}

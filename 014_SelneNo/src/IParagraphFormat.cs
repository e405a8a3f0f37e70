/*
 * Paragraph formatting contract whose read-write properties cover justification, indents,
 * paragraph spacing, hyphenation limits, leading and line-breaking options. CopyFrom and IsSameAs
 * let a whole format be copied or compared in one call.
 */
using SelneNo.FileFormats.Psd.Layers.LayerResources;

[TagAttribute]
internal interface IParagraphFormat
{
    int Justification { get; set; }

    double FirstLineIndent { get; set; }

    double StartIndent { get; set; }

    double EndIndent { get; set; }

    double SpaceBefore { get; set; }

    double SpaceAfter { get; set; }

    bool AutoHyphenate { get; set; }

    int HyphenatedWordSize { get; set; }

    int PreHyphen { get; set; }

    int PostHyphen { get; set; }

    int ConsecutiveHyphens { get; set; }

    double Zone { get; set; }

    /// <summary>
    /// Word, letter and glyph spacing are double arrays rather than single values, and this
    /// contract does not fix their length.
    /// </summary>
    double[] WordSpacing { get; set; }

    double[] LetterSpacing { get; set; }

    double[] GlyphSpacing { get; set; }

    double AutoLeading { get; set; }

    LeadingMode LeadingType { get; set; }

    bool Hanging { get; set; }

    bool Burasagari { get; set; }

    int KinsokuOrder { get; set; }

    bool EveryLineComposer { get; set; }

    void CopyFrom(IParagraphFormat p0);

    bool IsSameAs(IParagraphFormat p0);
}

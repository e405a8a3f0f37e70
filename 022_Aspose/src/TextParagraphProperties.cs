/*
 * Keeps a text paragraph's settings as entries in the extra-values dictionary, each under a key
 * read from the string table; only the paragraph mode lives in a field. InitializeDefaults seeds
 * every key, the set-only properties overwrite single entries through SetValue, and Apply copies a
 * whole paragraph's settings through those setters. Enum values are stored as ints and
 * measurements as doubles, matching the types the defaults use.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed partial class TextParagraphProperties : OptionsContainer, ITextParagraphEditor, ITextParagraph
{
    private ParagraphMode _paragraphMode;

    public TextParagraphProperties(Dictionary<string, object> values)
        : base(values)
    {
        // The defaults are written after the base constructor has taken the dictionary, into
        // whatever GetExtraValues returns. They use the indexer, so keys that already exist are
        // overwritten.
        InitializeDefaults();
    }

    public TextParagraphProperties(bool skipDefaults)
    {
        // Passing true leaves out these default entries entirely.
        if (!skipDefaults)
        {
            InitializeDefaults();
        }
    }

    private void InitializeDefaults()
    {
        // Each key here is the same table id that a setter below writes, for example 2109651311
        // for Justification. Keep each value's type the same as the setter's, such as int for
        // enums and double for indents.
        Dictionary<string, object> values = GetExtraValues();
        values[StringTable.DecodeString(2109651311)] = 0;
        values[StringTable.DecodeString(2109651075)] = 0d;
        values[StringTable.DecodeString(2109651125)] = 0d;
        values[StringTable.DecodeString(2109651115)] = 0d;
        values[StringTable.DecodeString(2109651163)] = 0d;
        values[StringTable.DecodeString(2109651145)] = 0d;
        values[StringTable.DecodeString(2109651198)] = true;
        values[StringTable.DecodeString(2109650962)] = 6;
        values[StringTable.DecodeString(2109650955)] = 2;
        values[StringTable.DecodeString(2109651003)] = 2;
        values[StringTable.DecodeString(2109650984)] = 8;
        values[StringTable.DecodeString(2109651009)] = 36d;
        // These three-element lists of doubles are created fresh on each call, so separate
        // instances never share them.
        values[StringTable.DecodeString(2109651020)] = new List<object> { 0.8, 1d, 1.33 };
        values[StringTable.DecodeString(2109651042)] = new List<object> { 0d, 0d, 0d };
        values[StringTable.DecodeString(2109652886)] = new List<object> { 1d, 1d, 1d };
        values[StringTable.DecodeString(2109645859)] = 1.2;
        values[StringTable.DecodeString(2109652869)] = 0;
        values[StringTable.DecodeString(2109652923)] = false;
        values[StringTable.DecodeString(2109652901)] = false;
        values[StringTable.DecodeString(2109652954)] = 0;
        values[StringTable.DecodeString(2109652937)] = false;
    }

    public JustificationMode Justification
    {
        // The enum is cast to int so it is stored the same way as its default of 0.
        set { SetValue(StringTable.DecodeString(2109651311), (int)value); }
    }

    public ParagraphMode ParagraphProperties
    {
        get { return _paragraphMode; }
        set { _paragraphMode = value; }
    }

    public double FirstLineIndent
    {
        set { SetValue(StringTable.DecodeString(2109651075), value); }
    }

    public double StartIndent
    {
        set { SetValue(StringTable.DecodeString(2109651125), value); }
    }

    public double EndIndent
    {
        set { SetValue(StringTable.DecodeString(2109651115), value); }
    }

    public double SpaceBefore
    {
        set { SetValue(StringTable.DecodeString(2109651163), value); }
    }

    public double SpaceAfter
    {
        set { SetValue(StringTable.DecodeString(2109651145), value); }
    }

    public bool AutoHyphenate
    {
        set { SetValue(StringTable.DecodeString(2109651198), value); }
    }

    public int HyphenatedWordSize
    {
        set { SetValue(StringTable.DecodeString(2109650962), value); }
    }

    public int PreHyphen
    {
        set { SetValue(StringTable.DecodeString(2109650955), value); }
    }

    public int PostHyphen
    {
        set { SetValue(StringTable.DecodeString(2109651003), value); }
    }

    public int ConsecutiveHyphens
    {
        set { SetValue(StringTable.DecodeString(2109650984), value); }
    }

    public double Zone
    {
        set { SetValue(StringTable.DecodeString(2109651009), value); }
    }

    public double AutoLeading
    {
        set { SetValue(StringTable.DecodeString(2109645859), value); }
    }

    public LeadingType LeadingType
    {
        set { SetValue(StringTable.DecodeString(2109652869), (int)value); }
    }

    public bool Hanging
    {
        set { SetValue(StringTable.DecodeString(2109652923), value); }
    }

    public bool Burasagari
    {
        set { SetValue(StringTable.DecodeString(2109652901), value); }
    }

    public int KinsokuOrder
    {
        set { SetValue(StringTable.DecodeString(2109652954), value); }
    }

    public bool EveryLineComposer
    {
        set { SetValue(StringTable.DecodeString(2109652937), value); }
    }

    public void Apply(ITextParagraph paragraph)
    {
        // Copies each setting by reading it from the given paragraph and assigning it through the
        // setters here, including glyph, word and letter spacing.
        LeadingType = paragraph.LeadingType;
        AutoHyphenate = paragraph.AutoHyphenate;
        AutoLeading = paragraph.AutoLeading;
        Burasagari = paragraph.Burasagari;
        ConsecutiveHyphens = paragraph.ConsecutiveHyphens;
        EveryLineComposer = paragraph.EveryLineComposer;
        FirstLineIndent = paragraph.FirstLineIndent;
        GlyphSpacing = paragraph.GlyphSpacing;
        Hanging = paragraph.Hanging;
        HyphenatedWordSize = paragraph.HyphenatedWordSize;
        SpaceBefore = paragraph.SpaceBefore;
        SpaceAfter = paragraph.SpaceAfter;
        StartIndent = paragraph.StartIndent;
        EndIndent = paragraph.EndIndent;
        KinsokuOrder = paragraph.KinsokuOrder;
        Justification = paragraph.Justification;
        // The cast throws InvalidCastException when the given paragraph does not also implement
        // ITextParagraphEditor.
        ParagraphProperties = ((ITextParagraphEditor)paragraph).ParagraphProperties;
        PreHyphen = paragraph.PreHyphen;
        PostHyphen = paragraph.PostHyphen;
        WordSpacing = paragraph.WordSpacing;
        Zone = paragraph.Zone;
        LetterSpacing = paragraph.LetterSpacing;
    }

    public bool IsEqual(ITextParagraph paragraph)
    {
        // Equality is decided by TextStyleHelper.ParagraphsEqual, not by reference.
        return TextStyleHelper.ParagraphsEqual(this, paragraph);
    }
}

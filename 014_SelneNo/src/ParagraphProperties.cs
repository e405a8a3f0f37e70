/*
 * Holds paragraph composition settings (justification, indents, space before and after,
 * hyphenation limits, word, letter and glyph spacing triples, leading, and the hanging, Burasagari
 * and kinsoku options) as plain fields behind properties. The constructor gives every setting a
 * default except Burasagari and KinsokuOrder. Only the three spacing setters check their input,
 * through ValidateSpacing, which requires a non-null array of exactly three values. SetNamedValue
 * assigns one setting by a string key through the same property setters, so spacing values set by
 * key are checked too. Copying and equality are handed to TextStyleUtilities.
 */
using SelneNo.CoreExceptions.ImageFormats;

[Tag]
internal sealed class ParagraphProperties : IParagraphFormat
{
    /// <summary>
    /// The spacing arrays are kept by reference as passed to their setters, so later changes to the
    /// caller's array show up here without another length check.
    /// </summary>
    private double[] wordSpacing;
    private double[] letterSpacing;
    private double[] glyphSpacing;
    private int justification;
    private double firstLineIndent;
    private double startIndent;
    private double endIndent;
    private double spaceBefore;
    private double spaceAfter;
    private bool autoHyphenate;
    private int hyphenatedWordSize;
    private int preHyphen;
    private int postHyphen;
    private int consecutiveHyphens;
    private double zone;
    private double autoLeading;
    private LeadingMode leadingType;
    private bool hanging;
    /// <summary>
    /// Burasagari and KinsokuOrder are not set by the constructor, so they start at false and 0,
    /// and SetNamedValue has no key for either of them.
    /// </summary>
    private bool burasagari;
    private int kinsokuOrder;
    private bool everyLineComposer;
    /// <summary>
    /// Defaults are assigned through the properties rather than the fields, so the default spacing
    /// arrays also pass through ValidateSpacing.
    /// </summary>
    public ParagraphProperties()
    {
        Justification = 0;
        FirstLineIndent = 0.0;
        StartIndent = 0.0;
        EndIndent = 0.0;
        SpaceBefore = 0.0;
        SpaceAfter = 0.0;
        AutoHyphenate = false;
        // The minimum hyphenated word size defaults to 6, while the pre-hyphen, post-hyphen and
        // consecutive-hyphen limits start at 0.
        HyphenatedWordSize = 6;
        PreHyphen = 0;
        PostHyphen = 0;
        ConsecutiveHyphens = 0;
        Zone = 36d;
        // Each triple gets its own new array, so the three spacing settings do not share an
        // instance after construction.
        WordSpacing = new double[] { 1.0, 1.0, 1.33 };
        LetterSpacing = new double[] { 1.0, 1.0, 1.33 };
        GlyphSpacing = new double[] { 1.0, 1.0, 1.33 };
        Hanging = false;
        EveryLineComposer = false;
        LeadingType = LeadingMode.Default;
        // This is the single-precision 1.2 widened to double, so AutoLeading does not compare
        // equal to the double literal 1.2.
        AutoLeading = 1.2000000476837158;
    }

    /// <summary>
    /// The setters from here through Zone store the value as given, with no range check, so
    /// negative indents, spaces or counts are kept unchanged.
    /// </summary>
    public int Justification
    {   /// <summary>Gets or sets the text justification.</summary>
        get
        {
            return justification;
        }

        set
        {
            justification = value;
        }
    }

    public double FirstLineIndent
    {   /// <summary>Gets or sets the first line indent.</summary>
        get
        {
            return firstLineIndent;
        }

        set
        {
            firstLineIndent = value;
        }
    }

    public double StartIndent
    {   /// <summary>Gets or sets the indent at the start of the line.</summary>
        get
        {
            return startIndent;
        }

        set
        {
            startIndent = value;
        }
    }

    public double EndIndent
    {   /// <summary>Gets or sets the indent at the end of the line.</summary>
        get
        {
            return endIndent;
        }

        set
        {
            endIndent = value;
        }
    }

    public double SpaceBefore
    {   /// <summary>Gets or sets the space that precedes each line of the composed text.</summary>
        get
        {
            return spaceBefore;
        }

        set
        {
            spaceBefore = value;
        }
    }

    public double SpaceAfter
    {   /// <summary>Gets or sets the space after each line of the composed text.</summary>
        get
        {
            return spaceAfter;
        }

        set
        {
            spaceAfter = value;
        }
    }

    public bool AutoHyphenate
    {   /// <summary>Gets or sets a value indicating whether auto hyphenate.</summary>
        get
        {
            return autoHyphenate;
        }

        set
        {
            autoHyphenate = value;
        }
    }

    public int HyphenatedWordSize
    {   /// <summary>Gets or sets the minimum length of a hyphenated word.</summary>
        get
        {
            return hyphenatedWordSize;
        }

        set
        {
            hyphenatedWordSize = value;
        }
    }

    public int PreHyphen
    {   /// <summary>Gets or sets the minimum number of pre-hyphenated characters.</summary>
        get
        {
            return preHyphen;
        }

        set
        {
            preHyphen = value;
        }
    }

    public int PostHyphen
    {   /// <summary>Gets or sets the minimum number of post-hyphenated characters.</summary>
        get
        {
            return postHyphen;
        }

        set
        {
            postHyphen = value;
        }
    }

    public int ConsecutiveHyphens
    {   /// <summary>Gets or sets the maximum number of consecutive hyphenated lines.</summary>
        get
        {
            return consecutiveHyphens;
        }

        set
        {
            consecutiveHyphens = value;
        }
    }

    public double Zone
    {   /// <summary>Gets or sets the maximum amount by which words can be spread apart from their normal width.</summary>
        get
        {
            return zone;
        }

        set
        {
            zone = value;
        }
    }

    public double[] WordSpacing
    {   /// <summary>Gets or sets the spacing between words.</summary>
        get
        {
            return wordSpacing;
        }

        set
        {
            // Validation runs before the assignment, so a rejected array leaves the previous word
            // spacing in place; the name used in the error text is the same decoded key that
            // SetNamedValue compares for this setting.
            ValidateSpacing(value, StringDecoder.DecodeString(312897112));
            wordSpacing = value;
        }
    }

    public double[] LetterSpacing
    {   /// <summary>Gets or sets the spacing between letters.</summary>
        get
        {
            return letterSpacing;
        }

        set
        {
            // Uses the same decoded key as the LetterSpacing branch of SetNamedValue as the name
            // in the error text.
            ValidateSpacing(value, StringDecoder.DecodeString(312897126));
            letterSpacing = value;
        }
    }

    public double[] GlyphSpacing
    {   /// <summary>Gets or sets the spacing between glyphs.</summary>
        get
        {
            return glyphSpacing;
        }

        set
        {
            // Uses the same decoded key as the GlyphSpacing branch of SetNamedValue as the name in
            // the error text.
            ValidateSpacing(value, StringDecoder.DecodeString(312897138));
            glyphSpacing = value;
        }
    }

    public double AutoLeading
    {   /// <summary>Gets or sets the automatic leading.</summary>
        get
        {
            return autoLeading;
        }

        set
        {
            autoLeading = value;
        }
    }

    public LeadingMode LeadingType
    {   /// <summary>Gets or sets the type of the leading.</summary>
        /// <value>The type of the leading.</value>
        get
        {
            return leadingType;
        }

        // LeadingType and AutoLeading are stored separately, and neither setter changes the other.
        set
        {
            leadingType = value;
        }
    }

    public bool Hanging
    {   /// <summary>Gets or sets a value indicating whether hanging property is applied during OT punctuation adjustments.</summary>
        /// <value>True if hanging property is applied during OT punctuation adjustments.</value>
        get
        {
            return hanging;
        }

        set
        {
            hanging = value;
        }
    }

    public bool Burasagari
    {   /// <summary>Gets or sets a value indicating whether Burasagari mode is enabled.</summary>
        /// <value>True if Burasagari mode is enabled.</value>
        get
        {
            return burasagari;
        }

        set
        {
            burasagari = value;
        }
    }

    public int KinsokuOrder
    {   /// <summary>Gets or sets order of the kinsoku.</summary>
        /// <value>The kinsoku order.</value>
        get
        {
            return kinsokuOrder;
        }

        set
        {
            kinsokuOrder = value;
        }
    }

    public bool EveryLineComposer
    {   /// <summary>Gets or sets a value indicating whether every line composer.</summary>
        get
        {
            return everyLineComposer;
        }

        set
        {
            everyLineComposer = value;
        }
    }

    public void CopyFrom(IParagraphFormat source)
    {
        TextStyleUtilities.CopyParagraphStyle(this, source);
    }

    public bool IsEqual(IParagraphFormat other)
    {
        return TextStyleUtilities.AreParagraphStylesEqual(this, other);
    }

    /// <summary>
    /// Assigns one setting by key. The key's length, and for lengths shared by several keys a
    /// single character, picks one candidate, and only an exact ordinal match with that candidate
    /// assigns. A key of the right length with different text therefore still falls through to the
    /// exception. The value is cast to the property's type, so a value of the wrong type throws
    /// InvalidCastException, and a null for a double, int or bool setting throws
    /// NullReferenceException.
    /// </summary>
    internal void SetNamedValue(string name, object value)
    {
        // A null name skips the switch and reaches the PsdImageException at the end.
        if (name != null)
        switch (name.Length)
        {
            // Lengths with a single candidate compare the whole name at once, while lengths with
            // several candidates first switch on a character.
            case 4:
                if (name == StringDecoder.DecodeString(312897093))
                {
                    Zone = (double)value;
                    return;
                }

                break;
            case 7:
                if (name == StringDecoder.DecodeString(312897085))
                {
                    Hanging = (bool)value;
                    return;
                }

                break;
            case 9:
                // Length-9 keys are told apart by their first character; any other first character
                // breaks out to the exception.
                switch (name[0])
                {
                    case 'E':
                        if (name == StringDecoder.DecodeString(312897343))
                        {
                            EndIndent = (double)value;
                            return;
                        }

                        break;

                    case 'P':
                        if (name == StringDecoder.DecodeString(312897183))
                        {
                            PreHyphen = (int)value;
                            return;
                        }

                        break;
                }

                break;
            case 10:
                switch (name[0])
                {
                    case 'P':
                        if (name == StringDecoder.DecodeString(312897199))
                        {
                            PostHyphen = (int)value;
                            return;
                        }

                        break;

                    case 'S':
                        if (name == StringDecoder.DecodeString(312897245))
                        {
                            SpaceAfter = (double)value;
                            return;
                        }

                        break;
                }

                break;
            case 11:
                // For length 11 the second character, not the first, selects the candidate.
                switch (name[1])
                {
                    case 'o':
                        if (name == StringDecoder.DecodeString(312897112))
                        {
                            // The cast passes a null array through, and the WordSpacing setter's
                            // ValidateSpacing call then rejects it, as it does an array that does
                            // not have exactly three values.
                            WordSpacing = (double[])value;
                            return;
                        }

                        break;

                    case 'p':
                        if (name == StringDecoder.DecodeString(312897231))
                        {
                            SpaceBefore = (double)value;
                            return;
                        }

                        break;

                    case 't':
                        if (name == StringDecoder.DecodeString(312897297))
                        {
                            StartIndent = (double)value;
                            return;
                        }

                        break;
                }

                break;
            case 12:
                if (name == StringDecoder.DecodeString(312897138))
                {
                    GlyphSpacing = (double[])value;
                    return;
                }

                break;
            case 13:
                // Length 13 holds three candidates, which are told apart by their first character.
                switch (name[0])
                {
                    case 'A':
                        if (name == StringDecoder.DecodeString(312897258))
                        {
                            AutoHyphenate = (bool)value;
                            return;
                        }

                        break;

                    case 'J':
                        if (name == StringDecoder.DecodeString(312897403))
                        {
                            Justification = (int)value;
                            return;
                        }

                        break;

                    case 'L':
                        if (name == StringDecoder.DecodeString(312897126))
                        {
                            LetterSpacing = (double[])value;
                            return;
                        }

                        break;
                }

                break;
            case 15:
                if (name == StringDecoder.DecodeString(312897287))
                {
                    FirstLineIndent = (double)value;
                    return;
                }

                break;
            case 17:
                if (name == StringDecoder.DecodeString(312898027))
                {
                    EveryLineComposer = (bool)value;
                    return;
                }

                break;
            case 18:
                switch (name[0])
                {
                    case 'C':
                        if (name == StringDecoder.DecodeString(312897212))
                        {
                            // These integer settings are unboxed with an exact int cast, so a
                            // boxed long or short throws InvalidCastException instead of
                            // converting.
                            ConsecutiveHyphens = (int)value;
                            return;
                        }

                        break;

                    case 'H':
                        if (name == StringDecoder.DecodeString(312897270))
                        {
                            HyphenatedWordSize = (int)value;
                            return;
                        }

                        break;
                }

                break;
            // This key is accepted but ignored: it returns without changing any setting and
            // without throwing.
            case 25:
                if (name == StringDecoder.DecodeString(312897628))
                {
                    return;
                }

                break;
        }

        // Reached for a null, unknown or near-miss name, after which no setting has changed.
        throw new PsdImageException(StringDecoder.DecodeString(312897660));
    }

    /// <summary>
    /// Both checks throw ResourceException2 with the setting name in the message. An empty array
    /// fails the length check, and a four-element array fails in the same way as a two-element one.
    /// </summary>
    private static void ValidateSpacing(double[] values, string name)
    {
        if (values == null)
        {
            throw new ResourceException2(name + StringDecoder.DecodeString(312897536));
        }

        if (values.Length != 3)
        {
            throw new ResourceException2(StringDecoder.DecodeString(312897568) + name + StringDecoder.DecodeString(312897585));
        }
    }
}

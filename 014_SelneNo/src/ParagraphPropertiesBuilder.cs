using System;
using System.Collections.Generic;

[TagAttribute]
internal sealed partial class ParagraphPropertiesBuilder : ParameterBag, IParagraphFormat
{
    /// <summary>
    /// InitParams runs after the base constructor, so its defaults are written after whatever the
    /// base stored from p.
    /// </summary>
    public ParagraphPropertiesBuilder(Dictionary<string, object> p)
        : base(p)
    {
        this.InitParams();
    }

    /// <summary>
    /// Initializes a new instance, optionally with the default paragraph format parameters.
    /// </summary>
    /// <param name="isEmpty">Pass false to initialize the default paragraph format parameters.</param>
    public ParagraphPropertiesBuilder(bool isEmpty)
        : base()
    {
        // With isEmpty true, no defaults are written and the bag starts without any of these keys.
        if (!isEmpty)
        {
            this.InitParams();
        }
    }

    /// <summary>
    /// Initialize paragraph format parameters
    /// </summary>
    private void InitParams()
    {
        // Each key gets a value of the type noted at the end of its line. The setter below for the
        // same key must store the same type, because values are boxed as object.
        GetExtraValues()[StringDecoder.DecodeString(312897403)] = 0; //int
        GetExtraValues()[StringDecoder.DecodeString(312897287)] = 0d; //double
        GetExtraValues()[StringDecoder.DecodeString(312897297)] = 0d; //double
        GetExtraValues()[StringDecoder.DecodeString(312897343)] = 0d; //double
        GetExtraValues()[StringDecoder.DecodeString(312897231)] = 0d; //double
        GetExtraValues()[StringDecoder.DecodeString(312897245)] = 0d; //double
        // AutoHyphenate defaults to true.
        GetExtraValues()[StringDecoder.DecodeString(312897258)] = true; //bool
        // HyphenatedWordSize defaults to 6, PreHyphen and PostHyphen to 2, and ConsecutiveHyphens
        // to 8.
        GetExtraValues()[StringDecoder.DecodeString(312897270)] = 6; //int
        GetExtraValues()[StringDecoder.DecodeString(312897183)] = 2; //int
        GetExtraValues()[StringDecoder.DecodeString(312897199)] = 2; //int
        GetExtraValues()[StringDecoder.DecodeString(312897212)] = 8; //int
        // The d suffix makes this box as a double. A plain 36 would box as an int, and readers
        // expecting a double would fail to unbox it.
        GetExtraValues()[StringDecoder.DecodeString(312897093)] = 36d; //double
        // These three-element lists hold boxed doubles typed as object. Readers must unbox each
        // element as double, not as float or int.
        GetExtraValues()[StringDecoder.DecodeString(312897112)] = new List<object> { 0.8d, 1d, 1.33d }; //double[]
        GetExtraValues()[StringDecoder.DecodeString(312897126)] = new List<object> { 0d, 0d, 0d }; //double[]
        GetExtraValues()[StringDecoder.DecodeString(312897138)] = new List<object> { 1d, 1d, 1.0d }; //double[]
        // AutoLeading defaults to 1.2.
        GetExtraValues()[StringDecoder.DecodeString(312897025)] = 1.2; // double
        // LeadingType defaults to 0, stored as an int and not as the enum.
        GetExtraValues()[StringDecoder.DecodeString(312897071)] = 0; // int
        // Hanging and Burasagari default to false, KinsokuOrder to 0, and EveryLineComposer to
        // false.
        GetExtraValues()[StringDecoder.DecodeString(312897085)] = false; // bool
        GetExtraValues()[StringDecoder.DecodeString(312897999)] = false; // bool
        GetExtraValues()[StringDecoder.DecodeString(312898012)] = 0; // int
        GetExtraValues()[StringDecoder.DecodeString(312898027)] = false; // bool
    }


    #region IParagraphFormat implementation
    /// <summary>
    /// Gets or sets a value specifying the type of justification to be applied to text.
    /// </summary>
    public Int32 Justification
    {
        set 
        { 
            // Each setter writes under the same decoded key that InitParams uses for its default.
            // A changed key leaves the default in place and adds a second entry.
            this.SetValue(StringDecoder.DecodeString(312897403), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the value by which to adjust the indent of the text's first line.
    /// </summary>
    public double FirstLineIndent
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897287), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the amount to indent the lines of the text block from the start margin.
    /// </summary>
    public double StartIndent
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897297), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the amount to indent the lines of the text block from the end margin.
    /// </summary>
    public double EndIndent
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897343), value);
        }
    }

    /// <summary>
    /// Gets or sets a value that specifies the amount of spacing to apply before the start of any one paragraph.
    /// </summary>
    public double SpaceBefore
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897231), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the amount of spacing to apply after the end of any one paragraph.
    /// </summary>
    public double SpaceAfter
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897245), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying whether or not hyphenating is automatic.
    /// </summary>
    public bool AutoHyphenate
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897258), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the size of the smallest word to be hyphenated.
    /// </summary>
    public int HyphenatedWordSize
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897270), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the number of characters that must be left on the current line when hyphenating a word.
    /// </summary>
    public int PreHyphen
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897183), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the number of characters that must be placed at the start of the next line when wrapping a hyphenated word.
    /// </summary>
    public int PostHyphen
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897199), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying a limit on the number of consecutive lines that can end with a hyphenated word.
    /// </summary>
    public int ConsecutiveHyphens
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897212), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the amount of unhyphenated space to accommodate before wrapping a hyphenated word.
    /// </summary>
    public double Zone
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897093), value);
        }
    }

    /// <summary>
    /// Gets or sets the leading for this paragraph if the leading type is auto.
    /// </summary>
    public double AutoLeading
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897025), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying the type of leading to be applied to text.
    /// </summary>
    public LeadingMode LeadingType
    {
        set
        { 
            // Cast to int so that the stored type matches the int default written by InitParams.
            this.SetValue(StringDecoder.DecodeString(312897071), (int)value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying whether or not the paragraph has a hanging indent.
    /// </summary>
    public bool Hanging
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897085), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying whether or not to use burasagari (Japanese) rules.
    /// </summary>
    public bool Burasagari
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312897999), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying whether or not to use the document-level kinsoku order.
    /// </summary>
    public int KinsokuOrder
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312898012), value);
        }
    }

    /// <summary>
    /// Gets or sets a value specifying whether or not to use the every-line paragraph composer.
    /// </summary>
    public bool EveryLineComposer
    {
        set 
        { 
            this.SetValue(StringDecoder.DecodeString(312898027), value);
        }
    }

    /// <summary>
    /// Sets properties of entity object with values of corresponding entity.
    /// </summary>
    /// <param name="paragraphFormat">Paragraf format entity</param>
    public void CopyFrom(IParagraphFormat paragraphFormat)
    {
        // Each format property is copied from the source through this object's setters, so every
        // value lands under the setter's key with the setter's type.
        LeadingType = paragraphFormat.LeadingType;
        AutoHyphenate = paragraphFormat.AutoHyphenate;
        AutoLeading = paragraphFormat.AutoLeading;
        Burasagari = paragraphFormat.Burasagari;
        ConsecutiveHyphens = paragraphFormat.ConsecutiveHyphens;
        EveryLineComposer = paragraphFormat.EveryLineComposer;
        FirstLineIndent = paragraphFormat.FirstLineIndent;
        GlyphSpacing = paragraphFormat.GlyphSpacing;
        Hanging = paragraphFormat.Hanging;
        HyphenatedWordSize = paragraphFormat.HyphenatedWordSize;
        SpaceBefore = paragraphFormat.SpaceBefore;
        SpaceAfter = paragraphFormat.SpaceAfter;
        StartIndent = paragraphFormat.StartIndent;
        EndIndent = paragraphFormat.EndIndent;
        KinsokuOrder = paragraphFormat.KinsokuOrder;
        Justification = paragraphFormat.Justification;
        PreHyphen = paragraphFormat.PreHyphen;
        PostHyphen = paragraphFormat.PostHyphen;
        WordSpacing = paragraphFormat.WordSpacing;
        Zone = paragraphFormat.Zone;
        LetterSpacing = paragraphFormat.LetterSpacing;
    }

    /// <summary>
    /// Compares this paragraph format with another one.
    /// </summary>
    /// <param name="paragraphFormat">The paragraph format.</param>
    /// <returns>
    /// True if both paragraph formats are equal.</returns>
    public bool Equals(IParagraphFormat paragraphFormat)
    {
        // This overload takes the interface, so it does not override object.Equals or affect
        // hashing.
        return TextStyleUtilities.AreParagraphStylesEqual(this, paragraphFormat);
    }
    #endregion IParagraphFormat Members
}

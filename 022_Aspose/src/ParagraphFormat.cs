/*
 * Holds one text paragraph's formatting settings behind the ITextParagraphEditor and
 * ITextParagraph interfaces. The constructor assigns defaults through the public setters, so the
 * three spacing arrays pass ValidateSpacing from the start. SetProperty assigns a value by key
 * name, casting the boxed object to the property's type. Apply copies from another paragraph and
 * IsEqual compares with one, both through TextStyleHelper.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal sealed class ParagraphFormat : ITextParagraphEditor, ITextParagraph
{
	/// <summary>
	/// Each spacing array must hold exactly three values, and ValidateSpacing checks this on every
	/// assignment through the properties.
	/// </summary>
	private double[] wordSpacing;
	private double[] letterSpacing;
	private double[] glyphSpacing;
	private JustificationMode justification;
	private ParagraphMode paragraphMode;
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
	private LeadingType leadingType;
	private bool hanging;
	private bool burasagari;
	private int kinsokuOrder;
	private bool everyLineComposer;

	/// <summary>
	/// LeadingType, Burasagari and KinsokuOrder are not assigned here, so they start at their type
	/// defaults: zero for the enum and int, false for the bool.
	/// </summary>
	public ParagraphFormat()
	{
		Justification = JustificationMode.Left;
		ParagraphProperties(ParagraphMode.Normal);
		FirstLineIndent = 0;
		StartIndent = 0;
		EndIndent = 0;
		SpaceBefore = 0;
		SpaceAfter = 0;
		AutoHyphenate = false;
		HyphenatedWordSize = 6;
		PreHyphen = 0;
		PostHyphen = 0;
		ConsecutiveHyphens = 0;
		Zone = 36;
		// Each spacing property receives its own three-element array, so writing into one element
		// of one array leaves the other two properties unchanged.
		WordSpacing = (double[])new double[] { 1.0, 1.0, 1.33 }.Clone();
		LetterSpacing = (double[])new double[] { 1.0, 1.0, 1.33 }.Clone();
		GlyphSpacing = (double[])new double[] { 1.0, 1.0, 1.33 }.Clone();
		Hanging = false;
		EveryLineComposer = false;
		// The float literal 1.2f is widened to double, so the stored value is the nearest float to
		// 1.2 rather than the double 1.2.
		AutoLeading = 1.2f;
	}

	public JustificationMode Justification
	{
		get
		{
			return this.justification;
		}
		set
		{
			this.justification = value;
		}
	}

	/// <summary>
	/// Getter half of a method pair for the paragraph mode, used here in place of a property; the
	/// constructor and SetProperty use the setter half.
	/// </summary>
	[System.Runtime.CompilerServices.SpecialName]
	public ParagraphMode ParagraphProperties()
	{
		return this.paragraphMode;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public void ParagraphProperties(ParagraphMode value)
	{
		this.paragraphMode = value;
	}

	public double FirstLineIndent
	{
		get
		{
			return this.firstLineIndent;
		}
		set
		{
			this.firstLineIndent = value;
		}
	}

	public double StartIndent
	{
		get
		{
			return this.startIndent;
		}
		set
		{
			this.startIndent = value;
		}
	}

	public double EndIndent
	{
		get
		{
			return this.endIndent;
		}
		set
		{
			this.endIndent = value;
		}
	}

	public double SpaceBefore
	{
		get
		{
			return this.spaceBefore;
		}
		set
		{
			this.spaceBefore = value;
		}
	}

	public double SpaceAfter
	{
		get
		{
			return this.spaceAfter;
		}
		set
		{
			this.spaceAfter = value;
		}
	}

	public bool AutoHyphenate
	{
		get
		{
			return this.autoHyphenate;
		}
		set
		{
			this.autoHyphenate = value;
		}
	}

	public int HyphenatedWordSize
	{
		get
		{
			return this.hyphenatedWordSize;
		}
		set
		{
			this.hyphenatedWordSize = value;
		}
	}

	public int PreHyphen
	{
		get
		{
			return this.preHyphen;
		}
		set
		{
			this.preHyphen = value;
		}
	}

	public int PostHyphen
	{
		get
		{
			return this.postHyphen;
		}
		set
		{
			this.postHyphen = value;
		}
	}

	public int ConsecutiveHyphens
	{
		get
		{
			return this.consecutiveHyphens;
		}
		set
		{
			this.consecutiveHyphens = value;
		}
	}

	public double Zone
	{
		get
		{
			return this.zone;
		}
		set
		{
			this.zone = value;
		}
	}

	/// <summary>
	/// The getter returns the stored array itself, so a caller that writes into its elements
	/// changes this paragraph's spacing without passing ValidateSpacing.
	/// </summary>
	public double[] WordSpacing
	{
		get
		{
			return this.wordSpacing;
		}
		set
		{
			// The name passed for the error message is the same key SetProperty matches for this
			// property.
			ValidateSpacing(value, StringTable.DecodeString(2109651020));
			this.wordSpacing = value;
		}
	}

	public double[] LetterSpacing
	{
		get
		{
			return this.letterSpacing;
		}
		set
		{
			ValidateSpacing(value, StringTable.DecodeString(2109651042));
			this.letterSpacing = value;
		}
	}

	public double[] GlyphSpacing
	{
		get
		{
			return this.glyphSpacing;
		}
		set
		{
			ValidateSpacing(value, StringTable.DecodeString(2109652886));
			this.glyphSpacing = value;
		}
	}

	public double AutoLeading
	{
		get
		{
			return this.autoLeading;
		}
		set
		{
			this.autoLeading = value;
		}
	}

	public LeadingType LeadingType
	{
		get
		{
			return this.leadingType;
		}
		set
		{
			this.leadingType = value;
		}
	}

	public bool Hanging
	{
		get
		{
			return this.hanging;
		}
		set
		{
			this.hanging = value;
		}
	}

	public bool Burasagari
	{
		get
		{
			return this.burasagari;
		}
		set
		{
			this.burasagari = value;
		}
	}

	public int KinsokuOrder
	{
		get
		{
			return this.kinsokuOrder;
		}
		set
		{
			this.kinsokuOrder = value;
		}
	}

	public bool EveryLineComposer
	{
		get
		{
			return this.everyLineComposer;
		}
		set
		{
			this.everyLineComposer = value;
		}
	}

	public void Apply(ITextParagraph source)
	{
		// This instance goes first and source second in the call.
		TextStyleHelper.CopyParagraph(this, source);
	}

	public bool IsEqual(ITextParagraph paragraph)
	{
		return TextStyleHelper.ParagraphsEqual(this, paragraph);
	}

	/// <summary>
	/// The value must already be boxed as the property's exact type (JustificationMode,
	/// ParagraphMode, double, int, bool or double[]), because unboxing to any other type throws
	/// InvalidCastException; for example, a boxed int passed for a double property fails.
	/// </summary>
	internal void SetProperty(string name, object value)
	{
		if (name == StringTable.DecodeString(2109651311))
		{
			this.Justification = (JustificationMode)value;
		}
		else if (name == StringTable.DecodeString(2109645905))
		{
			ParagraphProperties((ParagraphMode)value);
		}
		else if (name == StringTable.DecodeString(2109651075))
		{
			this.FirstLineIndent = (double)value;
		}
		else if (name == StringTable.DecodeString(2109651125))
		{
			this.StartIndent = (double)value;
		}
		else if (name == StringTable.DecodeString(2109651115))
		{
			this.EndIndent = (double)value;
		}
		else if (name == StringTable.DecodeString(2109651163))
		{
			this.SpaceBefore = (double)value;
		}
		else if (name == StringTable.DecodeString(2109651145))
		{
			this.SpaceAfter = (double)value;
		}
		else if (name == StringTable.DecodeString(2109651198))
		{
			this.AutoHyphenate = (bool)value;
		}
		else if (name == StringTable.DecodeString(2109650962))
		{
			this.HyphenatedWordSize = (int)value;
		}
		else if (name == StringTable.DecodeString(2109650955))
		{
			this.PreHyphen = (int)value;
		}
		else if (name == StringTable.DecodeString(2109651003))
		{
			this.PostHyphen = (int)value;
		}
		else if (name == StringTable.DecodeString(2109650984))
		{
			this.ConsecutiveHyphens = (int)value;
		}
		else if (name == StringTable.DecodeString(2109651009))
		{
			this.Zone = (double)value;
		}
		else if (name == StringTable.DecodeString(2109652482))
		{
			// This key is accepted and its value ignored, so it changes no state and does not
			// reach the exception at the end.
			return;
		}
		else if (name == StringTable.DecodeString(2109651020))
		{
			// Array values go through the property setter, so a null or wrong-length array throws
			// PsdImageArgumentException here.
			this.WordSpacing = (double[])value;
		}
		else if (name == StringTable.DecodeString(2109651042))
		{
			this.LetterSpacing = (double[])value;
		}
		else if (name == StringTable.DecodeString(2109652886))
		{
			this.GlyphSpacing = (double[])value;
		}
		else if (name == StringTable.DecodeString(2109652923))
		{
			this.Hanging = (bool)value;
		}
		else if (name == StringTable.DecodeString(2109652937))
		{
			this.EveryLineComposer = (bool)value;
		}
		else
		{
			// No branch handles AutoLeading, LeadingType, Burasagari or KinsokuOrder, so those can
			// only be set through their properties.
			throw new PsdImageException(StringTable.DecodeString(2109652514));
		}
	}

	/// <summary>
	/// Null is rejected first, then any length other than three; name is used only to build the
	/// exception message.
	/// </summary>
	private static void ValidateSpacing(double[] value, string name)
	{
		if (value == null)
		{
			throw new PsdImageArgumentException(name + StringTable.DecodeString(2109652574));
		}

		if (value.Length != 3)
		{
			throw new PsdImageArgumentException(StringTable.DecodeString(2109652606) + name + StringTable.DecodeString(2109652591));
		}
	}
}

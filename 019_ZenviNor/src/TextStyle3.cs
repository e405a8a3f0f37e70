/*
 * Keeps a set of text-rendering options as twenty plain fields behind getter and setter pairs,
 * with no validation on any value. A fresh instance turns on enabled, shadow and wrap and leaves
 * the rest at their defaults, while the copy constructor clones every field of another instance.
 * GetStyle folds the bold, italic, underline and strikeout flags into one FontStyles value, and
 * the == operator compares two instances field by field.
 */
using ZenviNor;

[StringValue]
internal sealed class TextStyle3
{
	/// <summary>
	/// Plain backing fields, each read and written only through its matching Get/Set pair below.
	/// </summary>
	private int weight;
	private double size;
	private bool enabled;
	private double scale;
	private double offset;
	private int angle;
	private bool shadow;
	private int spacing;
	private int tracking;
	private bool bold;
	private bool italic;
	private bool underline;
	private bool strikeout;
	private int gap;
	private Color color;
	private bool wrap;
	private bool kern;
	private bool clip;
	private bool rotate;
	private bool hinting;

	/// <summary>
	/// Only enabled, shadow and wrap start true, and every other field keeps its language default,
	/// such as 0, 0.0 or false.
	/// </summary>
	internal TextStyle3()
    {  
        SetEnabled(true);
        SetShadow(true);
        SetWrap(true); 
    }

    /// <summary>
    /// Copies all twenty fields from options through the setters, so the copy compares equal to its
    /// source under ==. Passing null throws NullReferenceException at the first getter call, since
    /// no check comes before it.
    /// </summary>
    internal TextStyle3(TextStyle3 options)
    {
        SetEnabled(options.GetEnabled());
		SetRotate(options.GetRotate());
		SetShadow( options.GetShadow());
		SetBold( options.GetBold());
		SetItalic( options.GetItalic());
		SetHinting(options.GetHinting());
		SetWrap(options.GetWrap());
		SetStrikeout(options.GetStrikeout());
		SetKern(options.GetKern());
		SetUnderline(options.GetUnderline());
		SetOffset( options.GetOffset());
		SetColor(options.GetColor());
		SetGap( options.GetGap());
		SetWeight(options.GetWeight());
		SetTracking( options.GetTracking());
		SetSize( options.GetSize());
		SetSpacing(options.GetSpacing() );
		SetScale(options.GetScale());
		SetAngle(options.GetAngle());
		SetClip(options.GetClip());
    }

    public int GetWeight()
    {
		return weight;
	}

	public void SetWeight(int value)
    {
        weight = value;
    }

    public double GetSize()
    {
        return size;
    }

    public void SetSize(double value)
    {
        size = value;
    }

    public bool GetEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public double GetScale()
    {
        return scale;
    }

    public void SetScale(double value)
    {
        scale = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }

    public int GetAngle()
    {
        return angle;
    }

    public void SetAngle(int value)
    {
        angle = value;
    }

    public bool GetShadow()
    {
        return shadow;
    }

    public void SetShadow(bool value)
    {
        shadow = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(int value)
    {
        spacing = value;
    }

    public int GetTracking()
    {
        return tracking;
    }

    public void SetTracking(int value)
    {
       tracking = value;
    }

    public bool GetBold()
    {
        return bold;
    }

    public void SetBold(bool value)
    {
        bold = value;
    }

    public bool GetItalic()
    {
        return italic;
    }

    public void SetItalic(bool value)
    {
        italic = value;
    }

    public bool GetUnderline()
    {
        return underline;
    }

    public void SetUnderline(bool value)
    {
        underline = value;
    }

    public bool GetStrikeout()
    {
        return strikeout;
    }

    public void SetStrikeout( bool value)
    {
        strikeout = value;
    }

    public int GetGap()
    {
        return gap;
    }

    public void SetGap(int value)
    {
        gap = value;
    }

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color value)
    {
        color = value;
    }

    public bool GetWrap()
    {
        return wrap;
    }

    public void SetWrap(bool value)
    {
        wrap = value;
    }

    public bool GetKern()
    {
        return kern;
    }

    public void SetKern(bool value)
    {
        kern =value ;
    }

    public bool GetClip()
    {
        return clip;
    }

    public void SetClip(bool value)
    {
        clip = value;
    }

    public bool GetRotate()
    {
        return rotate;
    }

    public void SetRotate(bool value)
    {
        rotate = value;
    }

    /// <summary>
    /// Starts from Regular and ORs in one flag for each set boolean. For example, bold and
    /// underline set with italic and strikeout clear give Regular | Bold | Underline. Other fields,
    /// such as weight, do not affect the result.
    /// </summary>
    public FontStyles GetStyle()
    {
        FontStyles style = FontStyles.Regular;

        if (GetBold())
            style |= FontStyles.Bold;
        if (GetItalic())
            style |= FontStyles.Italic;
        if (GetUnderline())
            style |= FontStyles.Underline;
        if (GetStrikeout())
            style |= FontStyles.Strikeout;

        return style;
    }

    public bool GetHinting()
	{
		return hinting;
	}

	public void SetHinting(bool value)
	{
		hinting = value;
	}

	/// <summary>
	/// ReferenceEquals is used for the null checks because writing a == null here would call this
	/// operator again and recurse. Two nulls compare equal and one null compares unequal. Otherwise
	/// seventeen fields are compared, and hinting, tracking and gap are not among them, so styles
	/// that differ only there count as equal. Size, scale and offset are compared exactly, so a NaN
	/// in any of them makes two separate instances unequal.
	/// </summary>
	public static bool operator ==(TextStyle3 a, TextStyle3 b)
    {
        if (ReferenceEquals(a, b))
            return true;
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return false;
        }
        return a.GetShadow() == b.GetShadow()
        && a.GetEnabled() == b.GetEnabled()
        && a.GetBold() == b.GetBold()
        && a.GetItalic() == b.GetItalic()
        && a.GetWrap() == b.GetWrap()
        && a.GetStrikeout() == b.GetStrikeout()
        && a.GetUnderline() == b.GetUnderline()
        && a.GetOffset() == b.GetOffset()
        && a.GetColor() == b.GetColor()
        && a.GetWeight() == b.GetWeight()
        && a.GetSize() == b.GetSize()
        && a.GetSpacing() == b.GetSpacing()
        && a.GetAngle() == b.GetAngle()
        && a.GetScale() == b.GetScale()
        && a.GetKern() == b.GetKern()
        && a.GetClip() == b.GetClip()
        && a.GetRotate() == b.GetRotate();

    }

    /// <summary>
    /// Defined as the exact negation of ==, so it shares that operator's null handling and set of
    /// compared fields.
    /// </summary>
    public static bool operator !=(TextStyle3 a, TextStyle3 b)
    {
        return !(a == b);
    }
}

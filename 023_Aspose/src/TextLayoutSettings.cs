/*
 * Holds text layout options: alignments, trimming mode, kind, line count, format flags, a tab
 * width with tab-stop multiples, and an Offset context, each behind a getter and setter pair.
 * Instances come from defaults for a format-flag value, from CreateDefault's preset flags with no
 * trimming, or by copying another instance. Equals and GetHashCode both take in every field, so
 * changing a field after hashing changes the hash.
 */
using System.Collections.Generic;

internal sealed class TextLayoutSettings : StreamBase
{
    /// <summary>
    /// Horizontal text alignment.
    /// </summary>
    private TextAlignment alignment;

    /// <summary>
    /// Zero by default; it is only stored here and taken into equality and hashing.
    /// </summary>
    private int lineCount;

    private TextKind kind;

    /// <summary>
    /// Textual formatting options.
    /// </summary>
    private FormatOptions options;

    /// <summary>
    /// Trimming mode, defines whether to split words.
    /// </summary>
    private TrimmingMode mode;

    /// <summary>
    /// Vertical text alignment.
    /// </summary>
    private LineAlignment flow;

    /// <summary>
    /// Another horizontal text alignment.
    /// </summary>
    private TextAlignment trimming;

    /// <summary>
    /// A size of a tab-stop of text.
    /// </summary>
    private float width;

    /// <summary>
    /// A collection of tabstop multiples, relative to the value of the width.
    /// </summary>
    private readonly List<float> tabStops = new List<float>();

    /// <summary>
    /// No constructor assigns this field, the copy constructor included, so a copy starts with the
    /// field's default rather than the source's context.
    /// </summary>
    private Offset context;


    /// <summary>
    /// Delegates with no format flags, so every other field gets the defaults set by the next
    /// constructor.
    /// </summary>
    public TextLayoutSettings()
        : this(FormatOptions.None)
    {

    }

    /// <summary>
    /// Width is left at 0 and the tab-stop list starts empty.
    /// </summary>
    public TextLayoutSettings(FormatOptions value)
    {
        options = value;
        lineCount = 0;
        kind = TextKind.GenericDefault;
        mode = TrimmingMode.Character;
        alignment = TextAlignment.Near;
        flow = LineAlignment.Top;
        trimming = TextAlignment.Near;
    }

    public TextLayoutSettings(TextLayoutSettings other)
    {
        // Each field but context is taken over, and the stops are copied into this instance's own
        // list, so later changes to either list leave the other alone.
        if (other == null)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405839008));
        }
        alignment = other.alignment;
        lineCount = other.lineCount;
        kind = other.kind;
        width = other.width;
        options = other.options;
        flow = other.flow;
        trimming = other.trimming;
        tabStops.AddRange(other.tabStops);
        mode = other.mode;
    }

    public static TextLayoutSettings Create()
    {
        return new TextLayoutSettings();
    }

    public static TextLayoutSettings CreateDefault()
    {
        // The constructor sets trimming mode to Character, and the initializer then replaces it
        // with None.
        return new TextLayoutSettings(FormatOptions.FitBlackBox | FormatOptions.LineLimit | FormatOptions.NoClip | FormatOptions.ExactAlignment)
        {
            mode = TrimmingMode.None
        };
    }

    public FormatOptions Options()
    {
        return options;
    }

    public void Options(FormatOptions value)
    {
        options = value;
    }

    public TextAlignment Alignment()
    {
        return alignment;
    }

    public void Alignment(TextAlignment value)
    {
        alignment = value;
    }

    public TextAlignment Trimming()
    {
        return trimming;
    }

    public void Trimming(TextAlignment value)
    {
        trimming = value;
    }

    public LineAlignment Flow()
    {
        return flow;
    }

    public void Flow(LineAlignment value)
    {
        flow = value;
    }

    public TrimmingMode Mode()
    {
        return mode;
    }

    public void Mode(TrimmingMode value)
    {
        mode = value;
    }

    public TextKind Kind()
    {
        return kind;
    }

    public void Kind(TextKind value)
    {
        kind = value;
    }

    public int LineCount()
    {
        return lineCount;
    }

    public void LineCount(int value)
    {
        lineCount = value;
    }

    public float Width()
    {
        return width;
    }

    /// <summary>
    /// A new array is built on each call, so editing it does not alter the stored stops.
    /// </summary>
    public float[] GetTabStops()
    {
        return tabStops.ToArray();
    }

    public Offset Context()
    {
        return context;
    }

    public void Context(Offset value)
    {
        context = value;
    }

    /// <summary>
    /// Returns a new object built by the copy constructor, not this same instance.
    /// </summary>
    public TextLayoutSettings Copy()
    {
        return new TextLayoutSettings(this);
    }

    public void SetWidthAndTabStops(float tabWidth, float[] stops)
    {
        // A negative width is checked before the stops, and zero is allowed; nothing is changed
        // until both checks pass, so a failing call keeps the previous width and stops.
        if (tabWidth < 0)
        {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405850407), ResourceStrings.GetString(-1405838985));
        }
        else if (null == stops)
        {
            throw new System.ArgumentNullException(ResourceStrings.GetString(-1405838982));
        }

        width = tabWidth;

        // Replaces rather than appends, copying the array's values so later edits to that array
        // have no effect here.
        tabStops.Clear();
        tabStops.AddRange(stops);
    }


    public override string ToString()
    {
        // Only the format flags appear in the text, so settings differing in other fields can
        // print the same.
        return ResourceStrings.GetString(-1405838719) + Options() + ResourceStrings.GetString(-1405648643);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Null, or an object of any other type, fails this test and gives false.
        if (!(obj is TextLayoutSettings other))
        {
            return false;
        }

        return EqualsCore(other);
    }

    public override int GetHashCode()
    {
        // Folds in the fields EqualsCore compares, in the same order, each step multiplying the
        // running value by 397 and XORing the next field; e.g. alignment 1 and lineCount 2 give (1
        // * 397) ^ 2 = 399.
        int hash = (int)alignment;

        hash = (hash * 397) ^ lineCount;
        hash = (hash * 397) ^ (int)kind;
        hash = (hash * 397) ^ (int)options;
        hash = (hash * 397) ^ (int)mode;
        hash = (hash * 397) ^ (int)flow;
        hash = (hash * 397) ^ (int)trimming;
        hash = (hash * 397) ^ width.GetHashCode();
        foreach (float stop in tabStops)
        {
            hash = (hash * 397) ^ stop.GetHashCode();
        }
        hash = (hash * 397) ^ Context().GetHashCode();

        return hash;
    }

    /// <summary>
    /// Compares field by field and stops at the first difference, with context compared last.
    /// </summary>
    private bool EqualsCore(TextLayoutSettings other)
    {
        if (alignment != other.alignment)
        {
            return false;
        }

        if (lineCount != other.lineCount)
        {
            return false;
        }

        if (kind != other.kind)
        {
            return false;
        }

        if (options != other.options)
        {
            return false;
        }

        if (mode != other.mode)
        {
            return false;
        }

        if (flow != other.flow)
        {
            return false;
        }

        if (trimming != other.trimming)
        {
            return false;
        }

        // float.Equals treats NaN as equal to NaN, unlike the != operator used for the other
        // fields.
        if (!width.Equals(other.width))
        {
            return false;
        }

        if (!ArrayHelpers.ListsEqual(tabStops, other.tabStops))
        {
            return false;
        }

        return Context().Equals(other.Context());
    }
}

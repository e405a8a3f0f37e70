/*
 * Holds the settings for laying out text: format flags, horizontal and vertical alignment,
 * trimming, hotkey prefix mode, digit substitution, language and tab layout. Instances come from a
 * flags constructor, a copy constructor or two factory methods. Each setting is then read and
 * changed through paired Get and Set methods. Among the setters, only SetTabs validates its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;

internal sealed partial class TextFormat3 : DisposableObject
{
	private AlignmentKind4 horizontalAlignment;
	private int language;
	private Interpolation2 trimming;
	private AlignmentFlags flags;
	private AlphaMode hotkeyPrefix;
	private Compression2 digitSubstitution;
	private AlignmentKind4 verticalAlignment;
	private float firstTabOffset;
	
	private readonly List<float> tabStops = new List<float>();

    /// <summary>
    /// firstTabOffset stays at zero and the tab stop list stays empty, because neither is assigned
    /// here.
    /// </summary>
    public TextFormat3(AlignmentFlags flags)
    {
        this.flags = flags;
        this.language = 0;
        this.trimming = Interpolation2.None;
        this.hotkeyPrefix = AlphaMode.Miter;
        this.horizontalAlignment = AlignmentKind4.Near;
        this.digitSubstitution = Compression2.None;
        this.verticalAlignment = AlignmentKind4.Near;
    }

    /// <summary>
    /// Throws on null before any field changes. Tab stops are added to this instance's own list, so
    /// a later SetTabs on either object leaves the other unchanged.
    /// </summary>
    public TextFormat3(TextFormat3 source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739032));
        }

        this.horizontalAlignment = source.horizontalAlignment;
        this.language = source.language;
        this.trimming = source.trimming;
        this.firstTabOffset = source.firstTabOffset;
        this.flags = source.flags;
        this.digitSubstitution = source.digitSubstitution;
        this.verticalAlignment = source.verticalAlignment;
        this.tabStops.AddRange(source.tabStops);
        this.hotkeyPrefix = source.hotkeyPrefix;
    }

    public static TextFormat3 CreateDefault()
    {
        return new TextFormat3();
    }

    public static TextFormat3 CreateBoxFitted()
    {
        // Starts from four combined flags, then replaces the Miter hotkey prefix set by that
        // constructor with NoJoin.
        var format = new TextFormat3(AlignmentFlags.FitBlackBox | AlignmentFlags.LineLimit | AlignmentFlags.NoClip | AlignmentFlags.ExactAlignment);
        format.hotkeyPrefix = AlphaMode.NoJoin;

        return format;
    }

    public AlignmentFlags GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(AlignmentFlags value)
    {
        this.flags = value;
    }

    public AlignmentKind4 GetHorizontalAlignment()
    {
        return this.horizontalAlignment;
    }

    public void SetHorizontalAlignment(AlignmentKind4 value)
    {
        this.horizontalAlignment = value;
    }

    public AlignmentKind4 GetVerticalAlignment()
    {
        return this.verticalAlignment;
    }

    public void SetVerticalAlignment(AlignmentKind4 value)
    {
        this.verticalAlignment = value;
    }

    public Compression2 GetDigitSubstitution()
    {
        return this.digitSubstitution;
    }

    public void SetDigitSubstitution(Compression2 value)
    {
        this.digitSubstitution = value;
    }

    public AlphaMode GetHotkeyPrefix()
    {
        return this.hotkeyPrefix;
    }

    public void SetHotkeyPrefix(AlphaMode value)
    {
        this.hotkeyPrefix = value;
    }

    public Interpolation2 GetTrimming()
    {
        return this.trimming;
    }

    public void SetTrimming(Interpolation2 value)
    {
        this.trimming = value;
    }

    public int GetLanguage()
    {
        return this.language;
    }

    public void SetLanguage(int value)
    {
        this.language = value;
    }

    public float GetFirstTabOffset()
    {
        return this.firstTabOffset;
    }

    /// <summary>
    /// Returns a new array on each call, so changing it does not alter the stored stops.
    /// </summary>
    public float[] GetTabStops()
    {
        return this.tabStops.ToArray();
    }

    /// <summary>
    /// Both checks run before any state changes, so a rejected call keeps the old offset and stops.
    /// An offset of zero is accepted, and an empty array clears all stops, as in SetTabs(0, new
    /// float[0]).
    /// </summary>
    public void SetTabs(float firstTabOffset, float[] tabStops)
    {
        if (firstTabOffset < 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923768973), ResourceStrings2.GetString(-923739011));
        }

        if (tabStops == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923739070));
        }

        this.firstTabOffset = firstTabOffset;
        // Clearing first makes this a replacement of the stops rather than an append.
        this.tabStops.Clear();
        this.tabStops.AddRange(tabStops);
    }

    /// <summary>
    /// Places the text of the flags value between two resource strings.
    /// </summary>
    public override string ToString()
    {
        return ResourceStrings2.GetString(-923739049) + this.GetFlags().ToString() + ResourceStrings2.GetString(-923330056);
    }
}

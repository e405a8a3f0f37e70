/*
 * Holds a paragraph's formatting values as plain fields. Eight private ones sit behind same-named
 * getter and setter method pairs, and thirteen internal ones are read and written directly.
 * Setters accept any value without checks. CopyFrom brings one instance level with another, and
 * CreateArray supplies arrays of fresh instances.
 */
using System;

internal sealed class ParagraphFormat4
{
    private int mFirstLineIndent;

    private int mLeftIndent;

    private int mRightIndent;

    private int mSpaceBefore;

    private int mSpaceAfter;

    private int mLineSpacing;

    private int mAlignment;

    private int mOutlineLevel;

    internal int styleId;

    internal int listId;

    internal int listLevel;

    internal int tabStopCount;

    internal int lineBreakMode;

    internal bool keepTogether;

    internal int shadingIndex;

    internal int borderIndex;

    internal int frameIndex;

    internal int numberingIndex;

    internal int rowIndex;

    internal int tableDepth;

    internal ScratchBuffer tabStops;

    /// <summary>
    /// Fields start at their type defaults; nothing is initialized here.
    /// </summary>
    internal ParagraphFormat4()
    {
    }

    /// <summary>
    /// Assigns every one of the 21 fields from source. A field added to this class must also be
    /// added here, or copies will keep its old value.
    /// </summary>
    internal void CopyFrom(ParagraphFormat4 source)
    {
        mFirstLineIndent = source.mFirstLineIndent;
        mLeftIndent = source.mLeftIndent;
        mRightIndent = source.mRightIndent;
        mSpaceBefore = source.mSpaceBefore;
        mSpaceAfter = source.mSpaceAfter;
        mLineSpacing = source.mLineSpacing;
        mAlignment = source.mAlignment;
        mOutlineLevel = source.mOutlineLevel;

        styleId = source.styleId;
        listId = source.listId;
        listLevel = source.listLevel;
        tabStopCount = source.tabStopCount;
        lineBreakMode = source.lineBreakMode;
        keepTogether = source.keepTogether;
        shadingIndex = source.shadingIndex;
        borderIndex = source.borderIndex;
        frameIndex = source.frameIndex;
        numberingIndex = source.numberingIndex;
        rowIndex = source.rowIndex;
        tableDepth = source.tableDepth;

        tabStops = source.tabStops;
    }

    /// <summary>
    /// Each property is an overload pair: the call with no argument reads the field, and the call
    /// with an int argument overwrites it.
    /// </summary>
    public int FirstLineIndent()
    {
        return mFirstLineIndent;
    }

    public void FirstLineIndent(int value)
    {
        mFirstLineIndent = value;
    }

    public int LeftIndent()
    {
        return mLeftIndent;
    }

    public void LeftIndent(int value)
    {
        mLeftIndent = value;
    }

    public int RightIndent()
    {
        return mRightIndent;
    }

    public void RightIndent(int value)
    {
        mRightIndent = value;
    }

    public int SpaceBefore()
    {
        return mSpaceBefore;
    }

    public void SpaceBefore(int value)
    {
        mSpaceBefore = value;
    }

    public int SpaceAfter()
    {
        return mSpaceAfter;
    }

    public void SpaceAfter(int value)
    {
        mSpaceAfter = value;
    }

    public int LineSpacing()
    {
        return mLineSpacing;
    }

    public void LineSpacing(int value)
    {
        mLineSpacing = value;
    }

    public int Alignment()
    {
        return mAlignment;
    }

    public void Alignment(int value)
    {
        mAlignment = value;
    }

    public int OutlineLevel()
    {
        return mOutlineLevel;
    }

    public void OutlineLevel(int value)
    {
        mOutlineLevel = value;
    }

    /// <summary>
    /// Reads the internal tabStopCount field, which has no setter here and is assigned directly.
    /// </summary>
    public int TabStopCount()
    {
        return tabStopCount;
    }

    /// <summary>
    /// A negative count throws, and zero returns an empty array. Otherwise every slot gets its own
    /// new instance with default values; for example, count 3 gives three separate objects, none
    /// null, so a change to one never reaches another.
    /// </summary>
    internal static ParagraphFormat4[] CreateArray(int count)
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076446181));

        ParagraphFormat4[] result = new ParagraphFormat4[count];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = new ParagraphFormat4();
        }

        return result;
    }
}

/*
 * Fills one ListLevel while an RTF reader processes list-level data. The builder either edits a
 * level passed in or, given a level collection, appends a new level when EnsureLevel runs in
 * ListLevel mode. ApplyAttribute maps each attribute name to a level setting and passes unknown
 * names on to the text handler, then the property handler, then bjof. ApplyText handles the
 * level-text and level-numbers modes, for which GetChildTarget returns this same builder.
 * FinishLevel tidies the level's formatting before the base class finishes.
 */
using ZenbeMex;
using ZenbeMex.Lists;
using System;

internal sealed class ListLevelBuilder2 : ChildHandler, IListLevelTarget
{
    private readonly ListLevelCollection mLevels;
    private readonly PropertyCommandHandler mPropertyHandler;
    private readonly ListLevelTextHandler mTextHandler;
    private ListLevel mLevel;
    /// <summary>
    /// Shared by the two chained constructors, which set either mLevel or mLevels.
    /// </summary>
    private ListLevelBuilder2(RtfReaderState reader)
        : base(reader)
    {
        mPropertyHandler = new PropertyCommandHandler(reader, this);
        mTextHandler = new ListLevelTextHandler(reader, this);
    }
    internal ListLevelBuilder2(RtfReaderState reader, ListLevel level) : this(reader)
    {
        mLevel = level;
    }
    internal ListLevelBuilder2(RtfReaderState reader, ListLevelCollection levels) : this(reader)
    {
        mLevels = levels;
    }
    internal override void EnsureLevel(ValueBuffer value)
    {
        // Creates a level only for a builder that has none yet. The new index is the collection's
        // count before adding, so the first level gets 0 and the second gets 1.
        if (bjog().ebmc() == CompatMode.ListLevel && mLevel == null)
        {
            mLevel = new ListLevel((DocumentBase)bjoh(), mLevels.Count);
            mLevels.fgof(mLevel);
        }
    }
    internal override void FinishLevel()
    {
        if (bjog().ebmc() == CompatMode.ListLevel)
        {
            // In ListLevel mode, entry 1000 of the paragraph format is moved into the level
            // through fgnl and then removed. Entries 370 and 360 are removed from the property
            // bag.
            if (mLevel.fgnv().bedm(1000))
            {
                mLevel.fgnl(mLevel.fgnv().cghe());
                mLevel.fgnv().bedi(1000);
            }
            mLevel.fgnw().bedi(370);
            mLevel.fgnw().bedi(360);
        }
        base.FinishLevel();
    }
    internal override void ApplyAttribute(ValueBuffer value)
    {
        string name = value.GetAsString();
        // Names are compared exactly, and two names map to the same setting in this branch and the
        // next.
        if (name == StringTable.cgza(1247297126) || name == StringTable.cgza(1247297078))
        {
            mLevel.NumberStyle = (NumberStyle)value.ParseInt();
        }
        else if (name == StringTable.cgza(1247297110) || name == StringTable.cgza(1247297044))
        {
            mLevel.Alignment = (ListLevelAlignment)value.ParseInt();
        }
        else if (name == StringTable.cgza(1247297029))
        {
            mLevel.fgnj(value.ParseInt());
        }
        else if (name == StringTable.cgza(1247297094))
        {
            // Here fgnj takes a flag from HasNonZeroTail; its other overloads take the parsed
            // integer above and the level text in ApplyLevelText.
            mLevel.fgnj(value.HasNonZeroTail());
        }
        else if (name == StringTable.cgza(1247297061))
        {
            mLevel.fgnk(value.HasNonZeroTail());
        }
        else if (name == StringTable.cgza(1247296989))
        {
            mLevel.fgnl(value.HasNonZeroTail());
        }
        else if (name == StringTable.cgza(1247296937))
        {
            mLevel.fgny(value.ParseInt());
        }
        else if (name == StringTable.cgza(1247296899))
        {
            mLevel.fgnn(value.ParseInt());
        }
        else if (name == StringTable.cgza(1247296926))
        {
            mLevel.TrailingCharacter = (ListTrailingCharacter)value.ParseInt();
        }
        else if (name == StringTable.cgza(1247296881))
        {
            mLevel.IsLegal = value.HasNonZeroTail();
        }
        else if (name == StringTable.cgza(1247296967))
        {
            // Only a set flag changes RestartAfterLevel, to -1; a cleared flag leaves the earlier
            // value.
            if (value.HasNonZeroTail())
            {
                mLevel.RestartAfterLevel = -1;
            }
        }
        else if (name == StringTable.cgza(1247297001))
        {
            mLevel.fgnm(value.ParseInt());
        }
        else if (!TryHandleByChildren(value))
        {
            bjof(value);
        }
    }
    private bool TryHandleByChildren(ValueBuffer value)
    {
        if (mTextHandler.agwz(value))
        {
            return true;
        }
        if (mPropertyHandler.agwz(value))
        {
            return true;
        }
        return false;
    }
    internal override void ApplyText(ValueBuffer value)
    {
        // Text in any other mode is ignored.
        switch (bjog().ebmc())
        {
            case CompatMode.LevelText:
                ApplyLevelText(value);
                return;
            case CompatMode.LevelNumbers:
                if (!AreLevelNumbersValid(value))
                {
                    // An invalid numbers list clears the whole number format rather than keeping a
                    // partly valid one.
                    mLevel.NumberFormat = string.Empty;
                }
                return;
        }
    }
    internal override ChildHandler GetChildTarget(ChildContext context)
    {
        CompatMode mode = context.ebmc();
        if (mode == CompatMode.LevelText || mode == CompatMode.LevelNumbers)
        {
            return this;
        }
        return null;
    }
    private void ApplyLevelText(ValueBuffer value)
    {
        string text = value.GetTextWithoutTerminator();
        if (StringHelper.dwlf(text))
        {
            // The first character holds the text length, clamped to the characters present: prefix
            // 3 followed by "%1." takes 3 characters, and prefix 10 with only 3 following still
            // takes 3.
            int length = Math.Min((int)text[0], text.Length - 1);
            mLevel.fgnj(text.Substring(1, length));
        }
    }
    private bool AreLevelNumbersValid(ValueBuffer value)
    {
        string numbers = value.GetTextWithoutTerminator();
        string format = mLevel.NumberFormat;
        for (int i = 0; i < numbers.Length; i++)
        {
            // Each character is a 1-based position in NumberFormat. With a 4-character format, the
            // value 0 gives index -1 and 5 gives index 4, and both fail at once. An empty list is
            // valid.
            int index = numbers[i] - 1;
            if (index < 0 || index > format.Length - 1)
            {
                return false;
            }
            if (!ListLevel.fgnj(format[index]))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// These give the level's property bag and paragraph format to code holding this builder as an
    /// IListLevelTarget, as the two handlers built in the constructor do.
    /// </summary>
    PropertyBag4 IListLevelTarget.ayiw()
    {
        return mLevel.fgnw();
    }
    ParagraphFormat3 IListLevelTarget.ayix()
    {
        return mLevel.fgnv();
    }
}

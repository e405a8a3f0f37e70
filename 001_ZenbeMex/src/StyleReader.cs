/*
 * Reads one style description from a JsonReader as a run of named fields: a kind name, an index, a
 * section and paragraph properties. Read stops at the first unknown name, or at a name whose field
 * is already filled, and rewinds so the caller reads that name again. A repeated field therefore
 * begins the next description. The kind stays a string until GetKind parses it.
 */
using System;

internal sealed class StyleReader
{
    private SectionInfo mSection;
    private PathEntryReader mParagraphProps;
    private string mKindName;
    /// <summary>
    /// Int32.MinValue marks the index as not read; IsAlreadyRead and IsEmpty test for it.
    /// </summary>
    private int mIndex = Int32.MinValue;

    internal static StyleReader Read(JsonReader reader)
    {
        StyleReader result = new StyleReader();
        string name = reader.ReadString();
        // A null name ends the input, and what was gathered so far is returned.
        while (name != null)
        {
            if (name == StringTable2.Lookup(-2076744276))
            {
                result.mKindName = reader.ReadStringField();
            }
            else if (name == StringTable2.Lookup(-2076872711))
            {
                result.mIndex = reader.ReadIntField();
            }
            else if (name == StringTable2.Lookup(-2076752257))
            {
                result.SetSection(SectionInfo.Read(reader));
            }
            else if (name == StringTable2.Lookup(-2076743131))
            {
                result.SetParagraphProps(PathEntryReader.ReadFrom(reader));
            }
            else
            {
                reader.Rewind();
                return result;
            }

            name = reader.ReadString();
            // Checking the next name before looping lets a second occurrence of a field end this
            // description instead of overwriting it.
            if (result.IsAlreadyRead(name))
            {
                reader.Rewind();
                return result;
            }
        }
        return result;
    }

    private static StyleKind ParseKind(string val)
    {
        if (val == StringTable2.Lookup(-2076717869))
            return StyleKind.Paragraph;
        if (val == StringTable2.Lookup(-2076744240))
            return StyleKind.Character;
        if (val == StringTable2.Lookup(-2076744253))
            return StyleKind.Table;
        if (val == StringTable2.Lookup(-2076744202))
            return StyleKind.List;
        if (val == StringTable2.Lookup(-2076744219))
            return StyleKind.Linked;
        // A null or unrecognised kind name throws, so GetKind fails on a description read without
        // a kind.
        throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076744695), string.Format(StringTable2.Lookup(-2076744698), val));
    }

    private bool IsAlreadyRead(string name)
    {
        if (name == StringTable2.Lookup(-2076872711))
            return mIndex != Int32.MinValue;
        if (name == StringTable2.Lookup(-2076752257))
            return GetSection() != null;
        if (name == StringTable2.Lookup(-2076743131))
            return GetParagraphProps() != null;
        if (name == StringTable2.Lookup(-2076744276))
            return mKindName != null;
        return false;
    }

    internal bool IsEmpty()
    {
        // True when no field was read, as when the first name was unknown.
        return mKindName == null &&
               mIndex == Int32.MinValue &&
               GetSection() == null &&
               GetParagraphProps() == null;
    }

    internal StyleKind GetKind()
    {
        return ParseKind(mKindName);
    }

    internal int GetIndex()
    {
        return mIndex;
    }

    internal SectionInfo GetSection()
    {
        return mSection;
    }

    private void SetSection(SectionInfo section)
    {
        mSection = section;
    }

    internal PathEntryReader GetParagraphProps()
    {
        return mParagraphProps;
    }

    private void SetParagraphProps(PathEntryReader paragraphProps)
    {
        mParagraphProps = paragraphProps;
    }
}

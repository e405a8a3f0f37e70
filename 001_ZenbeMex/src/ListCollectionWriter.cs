/*
 * Writes a document's list definitions and list instances as keyword groups through the Emitter
 * from RtfDocumentWriter4.GetRtfWriter. Export stores the document writer, returns at once when
 * there are no lists, and otherwise emits the definition table (picture bullets, then each
 * ListDefinition3 with its levels) followed by the override table for each List. Every group
 * opened with WriteLine is closed by a matching EndGroup, so the calls must stay paired. _format
 * carries the current definition's template kind from WriteCustomList to WriteNums.
 */
using System;
using System.Text;
using ZenbeMex.Lists;

internal sealed class ListCollectionWriter
{
    private RtfDocumentWriter4 _document;
    private ListTemplateKind _format;

    public ListCollectionWriter()
    {
    }

    internal void Export(RtfDocumentWriter4 doc)
    {
        _document = doc;
        if (_document.GetDocument().Lists.Count == 0)
            return;
        WriteReferenceList();
        WriteLists();
    }

    private void WriteReferenceList()
    {
        Writer().WriteLine(StringTable2.Lookup(-2076640593));
        WriteMsodd();
        WriteOverrideList();
        Writer().EndGroup();
        Writer().WriteLine();
    }

    /// <summary>
    /// The picture-bullet group is emitted only when GetPictureBulletCount is non-zero, each shape
    /// written by the field writer.
    /// </summary>
    private void WriteMsodd()
    {
        var lists = _document.GetDocument().Lists;
        var nums = lists.GetPictureBulletCount();
        if (nums == 0)
            return;
        Writer().WriteLine(StringTable2.Lookup(-2076640548));
        for (int i = 0; i < nums; i++)
        {
            var shape = lists.GetPictureBullet(i);
            _document.GetFieldWriter().WriteShape(shape);
        }
        Writer().EndGroup();
        Writer().WriteLine();
    }

    private void WriteOverrideList()
    {
        var lists = _document.GetDocument().Lists;
        for (int i = 0; i < lists.GetDefinitionCount(); i++)
        {
            var list = lists.GetDefinition(i);
            WriteCustomList(list);
        }
    }

    private void WriteCustomList(ListDefinition3 currentList)
    {
        Writer().WriteLine(StringTable2.Lookup(-2076621109));
        Writer().WriteKeyword(StringTable2.Lookup(-2076612946), currentList.GetListId());
        // Must be set before WriteNums, which reads it instead of taking the kind as an argument.
        _format = currentList.GetTemplateKind();
        var levelList = currentList.GetLevels();
        WriteNums(levelList.Count);
        for (int i = 0; i < levelList.Count; i++)
        {
            var listLevel = levelList[i];
            WriteLevelDefinition(listLevel, i, currentList.GetTemplateKind() == ListTemplateKind.HybridMultiLevel);
        }
        Writer().WriteText(StringTable2.Lookup(-2076621113), currentList.GetName());
        Writer().WriteKeyword(StringTable2.Lookup(-2076612932), currentList.GetTemplateId());
        // A definition that references a style writes the style's name; one that defines a style
        // writes the list id of that style's list; otherwise neither is written.
        if (currentList.IsStyleReference())
        {
            Writer().WriteText(StringTable2.Lookup(-2076640569), currentList.GetStyle().Name);
        }
        else if (currentList.IsStyleDefinition())
        {
            Writer().WriteKeyword(StringTable2.Lookup(-2076632802), currentList.GetStyle().List.GetListId());
        }
        Writer().WriteKeyword(StringTable2.Lookup(-2076612876), currentList.IsSimple());
        Writer().EndGroup();
        Writer().WriteLine();
    }

    /// <summary>
    /// Simple and SimpleNumbering kinds get a keyword only with exactly one level; HybridMultiLevel
    /// always gets its own keyword; any other kind writes nothing.
    /// </summary>
    private void WriteNums(int numOflevels)
    {
        ListTemplateKind code = _format;
        switch (code)
        {
            case ListTemplateKind.Simple:
            case ListTemplateKind.SimpleNumbering:
                {
                    if (numOflevels != 1) { break; }
                    Writer().WriteKeyword(StringTable2.Lookup(-2076612912));
                    return;
                }
            case ListTemplateKind.HybridMultiLevel:
                {
                    Writer().WriteKeyword(StringTable2.Lookup(-2076612922));
                    break;
                }
        }
    }

    private void WriteLists()
    {
        Writer().WriteLine(StringTable2.Lookup(-2076640536));
        int j;
        List list;
        var lists = _document.GetDocument().Lists;
        for (j = 0; j < lists.Count; j++)
        {
            Writer().WriteLine(StringTable2.Lookup(-2076608181));
            list = lists[j];
            Writer().WriteKeyword(StringTable2.Lookup(-2076612932), list.GetListId());
            Writer().WriteKeyword(StringTable2.Lookup(-2076639979), list.GetOverrides().GetOverrideCount());
            // Lists are numbered from 1 by position, so the third list gets 3.
            Writer().WriteKeyword(StringTable2.Lookup(-2076613924), j + 1);
            foreach (LevelOverride level in list.GetOverrides())
            {
                Writer().WriteLine(StringTable2.Lookup(-2076608148));
                // The start value is written here only when the override has no formatting,
                // because the level definition written below includes its own StartAt.
                if (level.HasStartAt)
                {
                    Writer().WriteKeyword(StringTable2.Lookup(-2076613015));
                    if (!level.HasFormatting)
                    {
                        Writer().WriteKeyword(StringTable2.Lookup(-2076612657), level.StartAt);
                    }
                }
                if (level.HasFormatting)
                {
                    Writer().WriteKeyword(StringTable2.Lookup(-2076612970), 9);
                    WriteLevelDefinition(level.GetLevel(), level.GetLevel().GetLevelNumber(), list.GetDefinition().GetTemplateKind() == ListTemplateKind.HybridMultiLevel);
                }
                Writer().EndGroup();
            }
            Writer().EndGroup();
        }
        Writer().EndGroup();
        Writer().WriteLine();
    }

    /// <summary>
    /// Number style and alignment are each written under two keywords with the same value. The
    /// level-text and placeholder groups follow, and for hybrid lists the level index goes inside
    /// the level-text group.
    /// </summary>
    private void WriteLevelDefinition(ListLevel currentLevel, int currentLvl, bool isHybrid)
    {
        Writer().WriteLine(StringTable2.Lookup(-2076608230));
        int numberStyle = Convert.ToInt32(currentLevel.NumberStyle);
        Writer().WriteKeyword(StringTable2.Lookup(-2076612760), numberStyle);
        Writer().WriteKeyword(StringTable2.Lookup(-2076612680), numberStyle);
        int alignment = Convert.ToInt32(currentLevel.Alignment);
        Writer().WriteKeyword(StringTable2.Lookup(-2076612642), alignment);
        Writer().WriteKeyword(StringTable2.Lookup(-2076612712), alignment);
        Writer().WriteKeyword(StringTable2.Lookup(-2076612657), currentLevel.StartAt);
        if (currentLevel.Horizontal())
        {
            Writer().WriteValue(StringTable2.Lookup(-2076612728), true);
            Writer().WriteValue(StringTable2.Lookup(-2076612689), currentLevel.Legacy());
            Writer().WriteValue(StringTable2.Lookup(-2076612633), currentLevel.LegacyReset());
            Writer().WriteKeyword(StringTable2.Lookup(-2076613069), currentLevel.LegacySpace());
            Writer().WriteKeyword(StringTable2.Lookup(-2076613035), currentLevel.LegacyIndent());
        }
        Writer().WriteLine(StringTable2.Lookup(-2076608247));
        if (isHybrid)
        {
            Writer().WriteKeyword(StringTable2.Lookup(-2076639940), currentLvl);
        }
        var listText = WriteChar(currentLevel.NumberFormat);
        Writer().WriteTerminator();
        Writer().EndGroup();
        Writer().WriteLine(StringTable2.Lookup(-2076608200));
        // Each placeholder position returned by WriteChar is written as its own value, in the
        // order found.
        for (int i = 0; i < listText.Length; i++)
        {
            Writer().WriteValue(listText[i]);
        }
        Writer().WriteTerminator();
        Writer().EndGroup();
        Writer().WriteKeyword(StringTable2.Lookup(-2076613088), Convert.ToInt32(currentLevel.TrailingCharacter));
        Writer().WriteKeyword(StringTable2.Lookup(-2076612997), currentLevel.IsLegal);
        Writer().WriteKeyword(StringTable2.Lookup(-2076613111), currentLevel.RestartAfterHigher());
        _document.GetParagraphWriter().WriteStyleReference(currentLevel.GetLinkStyle(), false);
        if (currentLevel.Indent() != 12287)
        {
            Writer().WriteKeyword(StringTable2.Lookup(-2076938063), currentLevel.Indent());
        }
        _document.GetRunWriter().WriteShading(currentLevel.GetShading(), false, true);
        if (currentLevel.IsDeleted())
        {
            Writer().WriteKeyword(StringTable2.Lookup(-2076612621), currentLevel.DeletedLevel());
        }
        Writer().EndGroup();
        Writer().WriteLine();
    }

    /// <summary>
    /// Builds the level text as a length character followed by the format characters, written raw,
    /// and returns the 1-based positions of characters ListLevel.T_canUseAsPlaceHolder accepts. A
    /// four-character format with placeholders at indexes 0 and 2 gives text starting with (char)4
    /// and a result holding (char)1 and (char)3.
    /// </summary>
    private StringBuilder WriteChar(string numberFormat)
    {
        var numbers = new StringBuilder();
        var levelText = new StringBuilder();
        int numLength = numberFormat.Length;
        levelText.Append(Convert.ToChar(numLength));
        for (int i = 0; i < numLength; i++)
        {
            char c = numberFormat[i];
            levelText.Append(c);
            if (ListLevel.T_canUseAsPlaceHolder(c))
            {
                numbers.Append((char)(i + 1));
            }
        }
        Writer().WriteKeyword(levelText.ToString(), TextFlags.Raw);
        return numbers;
    }

    /// <summary>
    /// Resolves the emitter on every call from the document stored by Export, so it works only
    /// after Export has run.
    /// </summary>
    private Emitter Writer() { return _document.GetRtfWriter(); }
}

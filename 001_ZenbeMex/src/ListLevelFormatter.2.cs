/*
 * Handles control words inside a list-level group and writes their values onto a ListLevel. One
 * constructor binds an existing level; the other binds a collection, and BeginLevel then creates a
 * level numbered by the collection's current count and appends it. ApplyLevelProperty matches a
 * node's tag against string-table entries. Unmatched words go to the paragraph handler, then the
 * number-format handler, then agac. SelectHandler routes level-text and level-number groups back
 * to this formatter, and ApplyTextProperty handles them.
 */
using System;
using ZenbeMex;
using ZenbeMex.Lists;

internal sealed class ListLevelFormatter : ControlWordHandler, IListFormatHost
{
    private readonly ListLevelCollection levels;
    private readonly NumberFormatHandler numberFormatHandler;
    private readonly RtfParagraphTokenHandler paragraphHandler;

    /// <summary>
    /// Null until BeginLevel runs when the formatter was built with a collection.
    /// </summary>
    private ListLevel level;

    private ListLevelFormatter(ParserContext writer) : base(writer)
    {
        this.numberFormatHandler = new NumberFormatHandler(writer, this);
        this.paragraphHandler = new RtfParagraphTokenHandler(writer, this);
    }

    internal ListLevelFormatter(ParserContext writer, ListLevel listLevel) : this(writer)
    {
        this.level = listLevel;
    }

    internal ListLevelFormatter(ParserContext writer, ListLevelCollection listLevels) : this(writer)
    {
        this.levels = listLevels;
    }

    internal override void BeginLevel(ByteBuffer3 node)
    {
        // A new level is made only when no level is bound yet, so a level given to the constructor
        // is never replaced.
        if (cbxk().coze() == NodeKind4.ListLevel && level == null)
        {
            // The count before the append is used, so the first level gets index 0.
            int index = this.levels.Count;
            this.level = new ListLevel(this.cbxl(), index);
            this.levels.fghj(this.level);
        }
    }

    internal override void EndLevel()
    {
        if (cbxk().coze() == NodeKind4.ListLevel)
        {
            // If the paragraph data holds entry 1000, its depth is copied to the level through
            // fggp and the entry is removed. Entries 370 and 360 are always removed from the font
            // properties.
            if (level.fggz().bfwa(1000))
            {
                level.fggp(level.fggz().GetDepth());
                level.fggz().bfvw(1000);
            }
            level.fgha().bfvw(370);
            level.fgha().bfvw(360);
        }

        // Runs for every node kind, after the list-level cleanup.
        base.EndLevel();
    }

    internal override void ApplyLevelProperty(ByteBuffer3 node)
    {
        string tag = node.dzop();

        // Two different tags set the same property.
        if (tag == StringTable2.Lookup(-2076612760) || tag == StringTable2.Lookup(-2076612680))
        {
            this.level.NumberStyle = (NumberStyle)node.dzoz();
            return;
        }
        if (tag == StringTable2.Lookup(-2076612642) || tag == StringTable2.Lookup(-2076612712))
        {
            this.level.Alignment = (ListLevelAlignment)node.dzoz();
            return;
        }
        if (tag == StringTable2.Lookup(-2076612657))
        {
            this.level.fggn(node.dzoz());
            return;
        }
        if (tag == StringTable2.Lookup(-2076612728))
        {
            this.level.fggn(node.dzor());
            return;
        }
        if (tag == StringTable2.Lookup(-2076612689))
        {
            this.level.fggo(node.dzor());
            return;
        }
        if (tag == StringTable2.Lookup(-2076612633))
        {
            this.level.fggp(node.dzor());
            return;
        }
        if (tag == StringTable2.Lookup(-2076613069))
        {
            this.level.fghc(node.dzoz());
            return;
        }
        if (tag == StringTable2.Lookup(-2076613035))
        {
            this.level.fggr(node.dzoz());
            return;
        }
        if (tag == StringTable2.Lookup(-2076613088))
        {
            this.level.TrailingCharacter = (ListTrailingCharacter)node.dzoz();
            return;
        }
        if (tag == StringTable2.Lookup(-2076612997))
        {
            this.level.IsLegal = node.dzor();
            return;
        }
        if (tag == StringTable2.Lookup(-2076613111))
        {
            // A true value sets RestartAfterLevel to -1; a false value leaves it unchanged.
            if (node.dzor())
            {
                this.level.RestartAfterLevel = -1;
            }
            return;
        }
        if (tag == StringTable2.Lookup(-2076612621))
        {
            this.level.fggq(node.dzoz());
            return;
        }

        // The paragraph handler gets the first chance and agac gets the last.
        if (!TryDelegate(node))
        {
            agac(node);
        }
    }

    private bool TryDelegate(ByteBuffer3 node)
    {
        if (this.paragraphHandler.efmy(node))
        {
            return true;
        }

        if (this.numberFormatHandler.efmy(node))
        {
            return true;
        }

        return false;
    }

    internal override void ApplyTextProperty(ByteBuffer3 node)
    {
        switch (cbxk().coze())
        {
        case NodeKind4.LevelText:
            ApplyLevelText(node);
            break;
        case NodeKind4.LevelNumbers:
            // If any level-number position is invalid, the whole number format is cleared to an
            // empty string.
            if (!ValidateLevelNumbers(node))
            {
                this.level.NumberFormat = string.Empty;
            }
            break;
        default:
            break;
        }
    }

    internal override ControlWordHandler SelectHandler(ControlWord v)
    {
        switch (v.coze())
        {
        case NodeKind4.LevelText:
        case NodeKind4.LevelNumbers:
            // Returning this keeps nested text groups on the same formatter and level; other kinds
            // get null.
            return this;

        default:
            return null;
        }
    }

    private void ApplyLevelText(ByteBuffer3 node)
    {
        string s = node.dzot();
        if (StringHelper.IsValid(s))
        {
            int lvlval = Math.Min((s[0]), s.Length - 1);
            this.level.fggn(s.Substring(1, lvlval));
        }
    }

    private bool ValidateLevelNumbers(ByteBuffer3 node)
    {
        string text = node.dzot();
        string lvlText = this.level.NumberFormat;

        // Each char is a 1-based position into NumberFormat. For example, with a format 3 long, a
        // char of value 4 gives i = 3 and fails. Empty text passes.
        foreach (char step in text)
        {
            int i = step - 1;
            if (i < 0 || i > lvlText.Length - 1)
            {
                return false;
            }

            if (!ListLevel.fggn(lvlText[i]))
            {
                return false;
            }
        }

        return true;
    }

    FontProperties IListFormatHost.bmum()
    {
        return this.level.fgha();
    }

    ParagraphFormatData2 IListFormatHost.bmun()
    {
        return this.level.fggz();
    }
}

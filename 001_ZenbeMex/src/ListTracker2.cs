/*
 * Prepares a document's list collection for saving. The constructor decides once, from the list id
 * map, whether list ids need remapping, and FixStyles and FixParagraph then rewrite ids through
 * that map. Normalize removes definitions with repeated ids, adjusts levels the target format
 * cannot hold, sorts definitions by id, clears processed flags and resets repeated unique ids.
 * Losses of formatting are reported through the optional warning callback.
 */
using System;
using ZenbeMex;
using ZenbeMex.Lists;
using ZenbeMex.Saving;

internal sealed class ListTracker2
{
    private readonly SaveContext _context;
    private readonly IWarningCallback _warningCallback;
    private readonly ListCollection _list;
    private readonly bool _isProcessNeeded;

    internal ListTracker2(ListCollection lists, SaveContext context, IWarningCallback warningCallback)
    {
        _list = lists;
        // Reads only _list, so it can run before the other fields are set; its answer stays fixed
        // for this tracker's lifetime.
        _isProcessNeeded = NeedsProcessing();
        _context = context;
        _warningCallback = warningCallback;
    }

    internal void FixStyles()
    {
        if (_isProcessNeeded == true)
        {
            foreach (Style style in _list.Document.Styles)
                FixListId(style.GetParagraphFormatData());
        }
    }

    internal void Normalize()
    {
        if (_isProcessNeeded == true)
            _list.UpdateListIds();

        var listIdToLst = new IndexedList<ListDefinition3>();

        // The index advances only when a definition is kept, because RemoveAt shifts the next
        // definition into slot i. The first definition for an id wins, and later ones are removed
        // with a warning.
        for (int i = 0; i < _list.GetListDefinitions().Count;)
        {
            ListDefinition3 current = _list.GetListDefinitions()[i];
            if (listIdToLst[current.GetListId()] != null)
            {
                Warn(WarningType.MinorFormattingLoss, StringTable2.Lookup(-2076693601));
                _list.GetListDefinitions().RemoveAt(i);
            }
            else
            {
                listIdToLst.Set(current.GetListId(), current);
                i += 1;
            }
        }

        // Runs after duplicates are gone and before sorting; resetting the flags and the unique-id
        // pass come last.
        ValidateListDefinitions();

        if (IsSortedById() == false)
            _list.GetListDefinitions().Sort();

        ResetFlags();
        RemoveDuplicateIds();
    }

    private void RemoveDuplicateIds()
    {
        // Skipped entirely when explicit OOXML compliance is set and the compat mode is Default.
        if (HasOoxmlCompliance() == true && GetCompatMode() == CompatMode.Default)
            return;

        var dictionary = new UniqueSet<int>();

        foreach (List list in _list)
        {
            int num = list.GetUniqueId();
            // Zero means no unique id, so it is neither recorded nor cleared.
            if (num == 0)
                continue;

            ParseState3.EnsureCompatibility(_context.SourceDocument, CompatVersion.Word2016);
            // The first list keeps a given unique id, and each later list with the same id has it
            // reset to 0.
            if (!dictionary.Contains(num))
                dictionary.Add(num);
            else
                list.SetUniqueId(0);
        }
    }

    internal void FixParagraph(Paragraph paragraph)
    {
        if (_isProcessNeeded == true)
        {
            FixListId(paragraph.GetParagraphFormatData());

            // A tracked format change keeps the earlier formatting, and its list id must be
            // remapped too.
            if (paragraph.GetParagraphFormatData().HasFormatRevision())
                FixListId(paragraph.GetParagraphFormatData().GetFormatRevision().GetOriginalData());
        }
    }

    private void FixListId(ParagraphFormatData2 formatData)
    {
        // List id 0 marks a format with no list and is left unchanged.
        if (formatData.GetListId() == 0)
            return;

        formatData.SetListId(_list.GetMappedListId(formatData.GetListId()));
    }

    /// <summary>
    /// Validate the list templates collection.
    /// </summary>
    private void ValidateListDefinitions()
    {
        foreach (ListDefinition3 currentList in _list.GetListDefinitions().ToArray())
        {
            foreach (ListLevel currentListLevel in currentList.GetLevels())
            {
                // A bullet format that starts with a character below '\n' is cleared to an empty
                // string.
                if (currentListLevel.NumberStyle == NumberStyle.Bullet && IsControlCharacterFormat(currentListLevel.NumberFormat) == true )
                    currentListLevel.NumberFormat = string.Empty;

                // Custom numbering that the target cannot store falls back to Arabic, after a
                // warning that names the style and the save format.
                if (currentListLevel.NumberStyle == NumberStyle.Custom && SupportsCustomNumberStyle() == false)
                {
                    Warn(WarningType.MinorFormattingLoss, string.Format(
                        StringTable2.Lookup(-2076693579),
                        currentListLevel.NumberStyle, _context.GetSaveFormat()));
                    currentListLevel.NumberStyle = NumberStyle.Arabic;
                }
            }

            Style linkedStyle = currentList.GetStyle();
            if (linkedStyle != null && linkedStyle.List != null && linkedStyle.List.GetListDefinition() != null && linkedStyle.List.GetListDefinition().GetStyle() == null)
                currentList.SetFlags(12);
        }
    }

    private void ResetFlags()
    {
        for (int i = 0; i < _list.GetEntryCount(); i++)
            _list.GetEntryAt(i).SetProcessed(false);
    }

    private bool SupportsCustomNumberStyle()
    {
        SaveFormat format = _context.GetSaveFormat();

        // Custom styles are allowed only when the output is not OOXML or uses a non-default compat
        // mode, and the save format is none of Doc, Dot, WordML or Rtf.
        if ((_context.IsOoxmlFormat() == false || GetCompatMode() != CompatMode.Default) &&
            format != SaveFormat.Doc && format != SaveFormat.Dot && format != SaveFormat.WordML && format != SaveFormat.Rtf)
        {
            return true;
        }

        return false;
    }

    private static bool IsControlCharacterFormat(string format)
    {
        return format.Length > 0 && format[0] < '\x000a';
    }

    private void Warn(WarningType type, string description)
    {
        if (_warningCallback != null)
            _warningCallback.Warning(new WarningInfo(type, WarningSource.Validator, description));
    }

    private bool IsSortedById()
    {
        if (_list.GetListCount() == 0)
            return true;

        // Requires ids that rise strictly from int.MinValue, so two equal ids count as unsorted
        // and cause a sort.
        int num = -2147483648;
        for (int i = 0; i < _list.GetListDefinitions().Count; i++)
        {
            ListDefinition3 item = _list.GetListDefinitions()[i];
            if (item.GetListId() <= num)
                return false;
            num = item.GetListId();
        }
        return true;
    }

    private bool NeedsProcessing()
    {
        if (_list.Count == 0)
            return false;

        ChangeList.ValueEnumerator enumerator = _list.GetListIdMap().GetValueEnumerator();
        while (enumerator.MoveNext())
        {
            // Any entry whose key differs from its value means ids must be rewritten.
            if (enumerator.GetKey() != enumerator.GetValue())
                return true;
        }

        // When the map is an identity so far, the entry for id 1 decides; a missing entry throws.
        int id = _list.GetListIdMap()[1];
        if (ChangeList.IsNullValue(id))
            throw new InvalidOperationException();

        return id != 1;
    }

    private CompatMode GetCompatMode()
    {
        return ParseState3.GetCompatMode(_context.SourceDocument.GetCompatibilityInfo(), _context.saveOptions as OoxmlSaveOptions);
    }

    private bool HasOoxmlCompliance()
    {
        OoxmlSaveOptions options = _context.saveOptions as OoxmlSaveOptions;
        return options != null && options.HasExplicitCompliance();
    }
}

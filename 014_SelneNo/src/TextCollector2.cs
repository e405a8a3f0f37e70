/*
 * Gathers the distinct text strings found in CAD entities into a list supplied by the caller. Each
 * visit method handles one entity kind: multiline text and leader layer names are split into
 * lines, labels are taken whole, text frame tags are split and converted to plain text, and
 * hyperlink items are taken when their handler value is 1. All of them skip null entities and
 * empty strings, and add a string only if the list lacks it, so the list keeps first-seen order
 * across calls.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Collects distinct text lines from drawing entities.
/// </summary>
[LabelAttribute]
internal sealed class TextCollector2 : CadEntityVisitor
{
    #region Fields

    /// <summary>
    /// Shared with the caller and filled in place, so strings already present before the visit are
    /// not added again.
    /// </summary>
    private List<string> _symbols;

    #endregion

    #region Constructors and Destructors

    internal TextCollector2(List<string> symbols)
    {
        _symbols = symbols;
    }

    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Collect text lines
    /// </summary>
    /// <param name="text">Text entity</param>
    public override void CollectText(MTextEntity text)
    {
        if (text == null)
        {
            return;
        }

        // Splitting uses the platform newline with empty entries removed, so on Windows "A", two
        // newlines and "B" give just "A" and "B", while a lone line feed does not split.
        foreach (var symbol in text.EncodedFullText().Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
        {
            if (!_symbols.Contains(symbol))
            {
                _symbols.Add(symbol);
            }
        }
    }

    /// <summary>
    /// Collect text of a label
    /// </summary>
    /// <param name="label">Text entity</param>
    public override void CollectLabel(CadTextEntity label)
    {
        if (label == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(label.GetText()))
        {
            return;
        }

        // Label text is added whole, without splitting into lines.
        if (!_symbols.Contains(label.GetText()))
        {
            _symbols.Add(label.GetText());
        }
    }

    /// <summary>
    /// Collect text lines of leaders and text frame
    /// </summary>
    /// <param name="document">Multi leader entity</param>
    public override void CollectDocument(MultiLeaderEntity document)
    {
        if (document == null)
        {
            return;
        }

        foreach (CadAttributeStore record in document.Leaders())
        {
            if (!string.IsNullOrEmpty(record.GetLayerName()))
            {
                foreach (var symbol in record.GetLayerName().Split(new[] { System.Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!_symbols.Contains(symbol))
                    {
                        _symbols.Add(symbol);
                    }
                }
            }
        }

        if (document.GetTextFrame() != null)
        {
            // The frame goes through CollectTextFrame, so its lines follow the same conversion and
            // duplicate rules.
            CollectTextFrame(document.GetTextFrame());
        }
    }

    /// <summary>
    /// Collect plain text lines of a text frame
    /// </summary>
    /// <param name="frame">Multi leader</param>
    public override void CollectTextFrame(CadMultiLeader frame)
    {
        if (frame == null)
        {
            return;
        }

        if (!frame.CustomDataTag().HasValue())
        {
            return;
        }

        if (string.IsNullOrEmpty(frame.CustomDataTag().GetValue()))
        {
            return;
        }

        var separators = new[] { System.Environment.NewLine };
        foreach (var line in frame.CustomDataTag().GetValue().Split(separators, StringSplitOptions.RemoveEmptyEntries))
        {
            // Converting a line to plain text can yield new line breaks, so the result is split a
            // second time.
            foreach (var symbol in MarkupTextConverter.ConvertToPlainText(line).Split(separators, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!_symbols.Contains(symbol))
                {
                    _symbols.Add(symbol);
                }
            }
        }
    }

    /// <summary>
    /// Collect texts of hyperlink entries
    /// </summary>
    /// <param name="entity">Hyperlink entity</param>
    public override void CollectHyperlink(CadHyperlinkEntity entity)
    {
        if (entity == null)
        {
            return;
        }

        foreach (CadEntityHandlers handlers in entity.Items())
        {
            // The conditions short-circuit, so the handler value is read only when present, and
            // the string is checked against the list only when non-empty.
            if (handlers.GetEntityHandler171().HasValue()
                && handlers.GetEntityHandler171().GetValue() == 1
                && !string.IsNullOrEmpty(handlers.GetEntityFilter001().GetValue())
                && !_symbols.Contains(handlers.GetEntityFilter001().GetValue()))
            {
                _symbols.Add(handlers.GetEntityFilter001().GetValue());
            }
        }
    }

    #endregion
}

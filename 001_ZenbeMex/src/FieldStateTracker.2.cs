/*
 * Tracks field start, separator and end characters in document order on a stack, pairing each end
 * with its start to form a field range and cleaning up what cannot be kept. A bibliography field
 * bound for Doc or WordML is handed to FieldWriter3 at its start and never tracked. A counter of
 * open form-input fields decides whether a form field survives. A range without a start, or one
 * that starts in a header/footer or shape and ends in another container, is removed with a
 * data-loss warning sent to the optional callback.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed partial class FieldStateTracker
{
    private readonly SaveFormat saveFormat;
    private readonly IWarningCallback warningCallback;
    private int formFieldDepth;
    /// <summary>
    /// HandleFieldEnd pushes its end before PopFieldRange reads the stack, so the end is part of
    /// the popped range.
    /// </summary>
    private readonly Stack<FieldChar> fieldChars = new Stack<FieldChar>();

    internal FieldStateTracker(IWarningCallback warningCallback, SaveFormat saveFormat)
    {
        this.saveFormat = saveFormat;
        this.warningCallback = warningCallback;
    }

    internal void HandleFieldStart(FieldStart fieldStart)
    {
        if (IsUnsupportedField(fieldStart))
        {
            FieldWriter3.Process(new Field(FieldRange.Create(fieldStart)));
            return;
        }
        fieldChars.Push(fieldStart);
        if (FieldTypes.IsFormInput(fieldStart.FieldType))
        {
            formFieldDepth++;
        }
    }

    internal void HandleFieldSeparator(FieldSeparator fieldSeparator)
    {
        fieldChars.Push(fieldSeparator);
    }

    internal void HandleFormField(FormField formField)
    {
        // A form field is kept only while at least one form-input field is open; outside any, it
        // is warned about and removed.
        if (formFieldDepth != 0)
        {
            return;
        }
        Warn(WarningType.DataLoss, WarningSource.Validator, StringTable2.Lookup(-2076694397));
        formField.Remove();
    }

    internal void HandleFieldEnd(FieldEnd fieldEnd)
    {
        fieldChars.Push(fieldEnd);
        FieldRange range = PopFieldRange();
        if (range.StartChar == null)
        {
            Warn(WarningType.DataLoss, WarningSource.Validator, StringTable2.Lookup(-2076694363));
            range.RemoveAll();
        }
        // Runs only when the range has a start, so the depth stays balanced with the
        // increment made at the start.
        if (range.StartChar != null && FieldTypes.IsFormInput(fieldEnd.FieldType))
        {
            formFieldDepth--;
        }
        // Only complete ranges get their flags refreshed, type normalized and story checked;
        // NormalizeFieldType runs before CheckSameStory, so the type is updated even if the range
        // is then removed.
        if (range.StartChar != null && range.GetEnd() != null)
        {
            range.RefreshFlags();
            NormalizeFieldType(range);
            CheckSameStory(range);
        }
    }

    private void CheckSameStory(FieldRange range)
    {
        Node startContainer = range.StartChar.GetContainer(NodeType.Any);
        if (startContainer.NodeType != NodeType.HeaderFooter && startContainer.NodeType != NodeType.Shape)
        {
            return;
        }
        Node endContainer = range.GetEnd().GetContainer(NodeType.Any);
        if (ReferenceEquals(startContainer, endContainer))
        {
            return;
        }
        Warn(WarningType.DataLoss, WarningSource.Validator, StringTable2.Lookup(-2076693734));
        range.RemoveAll();
    }

    private void NormalizeFieldType(FieldRange range)
    {
        range.UpdateFieldType();
        if (saveFormat != SaveFormat.Doc)
        {
            return;
        }
        if (range.GetFieldTypeValue() != FieldType.FieldNone)
        {
            return;
        }
        // The cast expects a range of type FieldNone to yield a FieldUnknown field.
        if (!((FieldUnknown)range.GetField()).IsBookmarkReference())
        {
            return;
        }
        range.SetFieldType(FieldType.FieldRefNoKeyword);
    }

    /// <summary>
    /// With no callback the warning is dropped, but callers still remove the content.
    /// </summary>
    private void Warn(WarningType warningType, WarningSource warningSource, string description)
    {
        if (warningCallback != null)
        {
            warningCallback.Warning(new WarningInfo(warningType, warningSource, description));
        }
    }

    private bool IsUnsupportedField(FieldChar fieldChar)
    {
        if (fieldChar.FieldType != FieldType.FieldBibliography)
        {
            return false;
        }
        SaveFormat format = saveFormat;
        if (format == SaveFormat.Doc || format == SaveFormat.WordML)
        {
            return true;
        }
        return false;
    }
}

/*
 * Checks that paired block-start and block-end merge fields nest properly and match by name, and
 * records one block for each outermost pair. Process classifies each field, pushing a name on a
 * stack for a start field and popping it for an end field. Finish must run after the last field to
 * reject unclosed blocks and inconsistent pairs of recorded blocks. Collect runs both over every
 * field found under a node and returns the recorded blocks.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class NestedFieldScanner
{
    /// <summary>
    /// Set only when the stack is empty, so it holds the start field of the current outermost
    /// block.
    /// </summary>
    private Field _startFieldForParsingMergeField;
    private readonly Stack<string> _mergeBlockNames = new Stack<string>();
    private readonly MergeFieldsBlocks _mergeFieldBlocks = new MergeFieldsBlocks();

    public NestedFieldScanner()
    {
    }

    internal bool Process(Field field, Field nextField)
    {
        // Any classification other than non-merge, block start or block end raises an exception.
        switch (MergeFieldClassifier.GetResultTypeOfField(field))
        {
            case ResultTypeOfField.NotMergeField:
                return false;
            case ResultTypeOfField.BlockFirstMergeField:
                HandleFieldBlockStart(((FieldMergeField)field).FieldNameNoPrefix, field);
                return true;
            case ResultTypeOfField.BlockLastMergeField:
                HandleFieldBlockEnd(((FieldMergeField)field).FieldNameNoPrefix, field, nextField);
                return true;
            default:
                throw new InvalidOperationException();
        }
    }

    private void HandleFieldBlockStart(String mergeBlockName, Field field)
    {
        if (_mergeBlockNames.Count == 0)
        {
            _startFieldForParsingMergeField = field;
        }
        _mergeBlockNames.Push(mergeBlockName);
    }

    private void HandleFieldBlockEnd(string mergeBlockName, Field beginField, Field endField)
    {
        // An end field with no open block is an error.
        if (_mergeBlockNames.Count == 0)
            throw new InvalidOperationException(string.Format(StringTable.Get(1246937125), mergeBlockName));

        string startBlockName = _mergeBlockNames.Pop();

        if (!StringHelper.AreEqual(mergeBlockName, startBlockName))
            throw new InvalidOperationException(string.Format(
                StringTable.Get(1246939098),
                 mergeBlockName, startBlockName));

        // Inner blocks are only checked, not recorded; for example start A, start B, end B, end A
        // records the single block A, beginning at A's start field.
        if (_mergeBlockNames.Count != 0)
            return;

        // The end merge field is passed as the block's begin field and the following field, null
        // when called from Collect, as its end field.
        var mergeFieldsBlock = new MergeFieldsBlock(mergeBlockName, _startFieldForParsingMergeField, beginField, endField);
        _mergeFieldBlocks.Add(mergeFieldsBlock);
    }

    internal static MergeFieldsBlocks Collect(Node node)
    {
        NestedFieldScanner validator = new NestedFieldScanner();
        foreach (Field field in FieldCollector.GetFields(node))
            validator.Process(field, null);

        validator.Finish();
        return validator._mergeFieldBlocks;
    }

    internal bool HasOpenScope()
    {
        return _mergeBlockNames.Count > 0;
    }

    internal IEnumerable<MergeFieldsBlock> Pairs
    {
        get { return _mergeFieldBlocks; }
    }

    internal void Finish()
    {
        if (HasOpenScope())
        {
            // Only the innermost unclosed block name is reported.
            string openBlockName = _mergeBlockNames.Pop();
            throw new InvalidOperationException(string.Format(StringTable.Get(1246939001), openBlockName));
        }

        // Every pair of recorded blocks is compared once, so the check grows quadratically with
        // the block count.
        for (int i = 0; i < _mergeFieldBlocks.Count; i++)
        {
            MergeFieldsBlock currentMergeFieldsBlock = _mergeFieldBlocks[i];
            for (int j = i + 1; j < _mergeFieldBlocks.Count; j++)
            {
                MergeFieldsBlock nextBlock = _mergeFieldBlocks[j];
                if (MergeFieldsBlock.WasInconsistenceMergeField(currentMergeFieldsBlock, nextBlock))
                {
                    throw new InvalidOperationException(
                        string.Format(
                            StringTable.Get(1246938942),
                            currentMergeFieldsBlock.GetTagName(), nextBlock.GetTagName()));
                }
            }
        }
    }
}

/*
 * Holds one story per StoryType2 value from 0 to 6, plus a stack that selects the current story.
 * AppendText and every Add method write into the story on top of the stack, mostly at its current
 * offset, so PushRun must come first. RebuildIndexes finishes all stories with the combined text
 * length and shifts their tables. It then merges each story's position, editable range, smart tag
 * and sub-document entries into shared indexes, offset by the text length of the stories before
 * it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Markup;

internal sealed class StoryList : List<hgt>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<hgt> mRunStack = new Stack<hgt>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly RecordTable2 mPositions = new RecordTable2();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly EditableRangeCodec mRanges = new EditableRangeCodec();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly SmartTagStorage mSmartTags = new SmartTagStorage();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ReferenceStringTable mSubDocuments = new ReferenceStringTable();

    internal StoryList()
    {
        // Stories are added in type order so that the list index equals the StoryType2 value used
        // by the indexer below.
        for (int type = 0; type <= 6; type++)
        {
            Add(new hgt((StoryType2)type));
        }
    }

    internal void PushRun(StoryType2 type)
    {
        mRunStack.Push(this[type]);
    }

    internal void PopRun()
    {
        mRunStack.Pop();
    }

    /// <summary>
    /// FinishAllStories runs first, so the shift and all four index builds see the stories after
    /// their bpdz call.
    /// </summary>
    internal void RebuildIndexes(int offset)
    {
        FinishAllStories();
        ShiftOffsets(offset);
        BuildPositionIndex();
        BuildRangeIndex();
        BuildSmartTagIndex();
        BuildSubDocumentIndex();
    }

    private void FinishAllStories()
    {
        int totalLength = TotalLength();
        foreach (hgt story in this)
        {
            story.bpdz(totalLength);
        }
    }

    private void ShiftOffsets(int offset)
    {
        // Positions advance by twice each story's text length, whereas the index builders advance
        // by the length itself. With offset 100 and lengths 10, 0 and 5, the stories start at 100,
        // 120 and 120.
        int position = offset;
        foreach (hgt story in this)
        {
            story.bpec().crzz(position);
            story.bped().crzz(position);
            position += story.bpej().Length * 2;
        }
    }

    private void BuildPositionIndex()
    {
        // Index offsets start at zero and grow by each story's length, so lengths 10, 0 and 5 give
        // offsets 0, 10 and 10.
        int offset = 0;
        foreach (hgt story in this)
        {
            mPositions.CopyInto(story.bpef(), offset);
            offset += story.bpej().Length;
        }
    }

    private void BuildRangeIndex()
    {
        int offset = 0;
        int count = 0;
        foreach (hgt story in this)
        {
            // The running count returned by each AppendRanges call is passed into the next, so
            // each story continues from the count the previous one left.
            count = mRanges.AppendRanges(story.bpeg(), offset, count);
            offset += story.bpej().Length;
        }
    }

    private void BuildSmartTagIndex()
    {
        int offset = 0;
        foreach (hgt story in this)
        {
            mSmartTags.MergeFrom(story.bpeh(), offset);
            offset += story.bpej().Length;
        }
        // After merging, RemoveRangeAt is called with the combined length, which is the offset
        // just past the last character of the last story.
        mSmartTags.RemoveRangeAt(TotalLength());
    }

    private void BuildSubDocumentIndex()
    {
        int offset = 0;
        foreach (hgt story in this)
        {
            mSubDocuments.Merge(story.bpei(), offset);
            offset += story.bpej().Length;
        }
        mSubDocuments.RemoveAt(TotalLength());
    }

    internal void AppendText(string text)
    {
        Current().bpej().Append(text);
    }

    internal void AddFormat(int start, int end, SizedByteBlock format)
    {
        Current().bped().emtl(start, end, (object)format);
    }

    internal void AddField(FieldSwitches field)
    {
        Current().bpee().emtl(CurrentOffset(), (object)field);
    }

    internal void AddPosition(string name, int value)
    {
        Current().bpef().AddEntry(CurrentOffset(), name, value);
    }

    internal void AddAnchor(string name)
    {
        Current().bpef().AddLink(CurrentOffset(), name);
    }

    internal void AddEditableRangeStart(EditableRangeStart rangeStart)
    {
        Current().bpeg().AddRangeStart(CurrentOffset(), rangeStart);
    }

    internal void AddEditableRangeEnd(EditableRangeEnd rangeEnd)
    {
        Current().bpeg().AddRangeEnd(CurrentOffset(), rangeEnd);
    }

    internal void AddSmartTagStart(SmartTag smartTag)
    {
        Current().bpeh().AddSmartTag(CurrentOffset(), smartTag);
    }

    internal void AddSmartTagEnd(SmartTag smartTag)
    {
        Current().bpeh().RegisterSmartTagEnd(CurrentOffset(), smartTag);
    }

    internal void AddSubDocument(SubDocument subDocument)
    {
        Current().bpei().AddSubDocument(CurrentOffset(), subDocument);
    }

    internal void AddMarker(DocumentInfo info)
    {
        Current().bpec().emtl(CurrentOffset(), (object)info);
    }

    internal void FinishRun()
    {
        Current().bpdz();
    }

    internal void StartRun()
    {
        Current().bpea();
    }

    /// <summary>
    /// This is the offset inside the current story as its bpek reports it; the index builders add
    /// each story's starting offset later.
    /// </summary>
    internal int CurrentOffset()
    {
        return Current().bpek();
    }

    internal int TotalLength()
    {
        int length = 0;
        foreach (hgt story in this)
        {
            length += story.bpej().Length;
        }
        return length;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal hgt this[StoryType2 type]
    {
        get
        {
            // The type is cast straight to a list index, so a value outside the list's range
            // throws from the List indexer.
            return base[(int)type];
        }
    }

    internal StoryType2 CurrentKind()
    {
        return Current().bpeb();
    }

    internal int CurrentDepth()
    {
        return Current().bpel();
    }

    internal RecordTable2 PositionIndex()
    {
        return mPositions;
    }

    internal EditableRangeCodec RangeIndex()
    {
        return mRanges;
    }

    internal SmartTagStorage SmartTagIndex()
    {
        return mSmartTags;
    }

    internal ReferenceStringTable SubDocumentIndex()
    {
        return mSubDocuments;
    }

    private hgt Current()
    {
        // Peek throws InvalidOperationException when no run has been pushed.
        return mRunStack.Peek();
    }
}

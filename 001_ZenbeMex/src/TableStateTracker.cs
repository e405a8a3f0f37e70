/*
 * Tracks one table column's state while rows are processed, with a stack of frames held by row
 * index. Each frame holds TableProperties plus a cell count, cell width and content flag, and the
 * frame accessors act on the current frame. PushFrame opens a new frame at a row, and PopToFrame
 * returns to an earlier one. The dirty flag, row index, merge flag and current cell live on the
 * tracker itself.
 */
using ZenbeMex.Tables;

internal sealed partial class TableStateTracker
{
    private readonly int columnIndex;
    private Frame currentFrame;
    private int frameIndex;
    private bool dirty;
    private int rowIndex;
    private Cell currentCell;
    private bool merged;
    private readonly Deferred<Frame> frames = new Deferred<Frame>();
    internal TableStateTracker(int columnIndex)
    {
        this.columnIndex = columnIndex;
        this.dirty = false;
        this.frameIndex = 0;
        // The public constructor always opens frame 0, so currentFrame is set. Empty, built by the
        // private constructor, has no frame and must not use the frame accessors.
        this.PushFrame(this.frameIndex);
    }

    private TableStateTracker()
    {
        this.columnIndex = 0;
    }
    internal void PushFrame(int rowIndex)
    {
        // PushFrame leaves frameIndex unchanged, so callers set it with SetFrameIndex.
        this.currentFrame = new Frame();
        this.frames[rowIndex] = this.currentFrame;
    }

    internal void PopToFrame(int rowIndex)
    {
        // The shared Empty tracker and requests for the current or a later row are ignored, and so
        // is a row index that afbo does not find.
        if (this == Empty)
        {
            return;
        }

        if (this.frameIndex <= rowIndex)
        {
            return;
        }

        int i = this.frames.afbo(rowIndex);
        if (i < 0)
        {
            return;
        }

        this.frameIndex = rowIndex;
        this.currentFrame = this.frames[rowIndex];
        // afbq is called for every position after the one found for rowIndex. The bound afbu() is
        // read again on each pass.
        for (int index = (i + 1); index < this.frames.afbu(); index++)
        {
            this.frames.afbq(index);
        }
    }

    internal TableProperties GetCurrentContent()
    {
        return this.currentFrame.ctfa();
    }

    internal TableProperties GetContentAt(int rowIndex)
    {
        return ((Frame)this.frames.afbk(rowIndex, this.currentFrame)).ctfa();
    }

    internal int GetCellCount()
    {
        return this.currentFrame.ctfb();
    }

    internal void SetCellCount(int value)
    {
        this.currentFrame.ctfa(value);
    }

    internal int GetCellWidth()
    {
        return this.currentFrame.ctfc();
    }

    internal void SetCellWidth(int value)
    {
        this.currentFrame.ctfb(value);
    }

    internal bool HasContent()
    {
        return this.currentFrame.ctfd();
    }

    internal void SetDirty(bool value)
    {
        // This writes to the current frame through ctfa(bool), while IsDirty and SetDirtyFlag use
        // the tracker's own dirty field.
        this.currentFrame.ctfa(value);
    }

    internal bool IsDirty()
    {
        return this.dirty;
    }

    internal void SetDirtyFlag(bool value)
    {
        this.dirty = value;
    }

    internal int GetColumnIndex()
    {
        return this.columnIndex;
    }

    internal int GetFrameIndex()
    {
        return this.frameIndex;
    }

    internal void SetFrameIndex(int value)
    {
        this.frameIndex = value;
    }

    internal int GetRowIndex()
    {
        return this.rowIndex;
    }

    internal void SetRowIndex(int value)
    {
        this.rowIndex = value;
    }

    internal bool IsMerged()
    {
        return this.merged;
    }

    internal void SetMerged(bool value)
    {
        this.merged = value;
    }

    internal Cell GetCurrentCell()
    {
        return this.currentCell;
    }

    internal void SetCurrentCell(Cell value)
    {
        this.currentCell = value;
    }

    internal static readonly TableStateTracker Empty = new TableStateTracker();
    private sealed partial class Frame
    {
        private readonly TableProperties properties;
        private int cellCount;
        private int cellWidth;
        private bool hasContent;
        internal Frame()
        {
            this.properties = new TableProperties();
        }
    }
}

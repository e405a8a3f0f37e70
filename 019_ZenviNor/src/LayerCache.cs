using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>Represents a layered cache of masks.</summary>
internal sealed class LayerCache : RasterLayerManager
{
    /// <summary>Determined masks by default.</summary>
    private IDictionary<int, BitmapMask> defaultMasks;
    /// <summary>Determined local masks by color index.</summary>
    private IDictionary<int, BitmapMask> localMasks;
    /// <summary>Determined mask for internal usage.</summary>
    private BitmapMask defaultMask;
    /// <summary>Record buffer holding the layered masks.</summary>
    private IRecordBuffer recordBuffer;


    /// <summary>Initializes a new instance of the <see cref="LayerCache"/> class.</summary>
    /// <param name="buffer">The record buffer.</param>
    public LayerCache(IRecordBuffer buffer)
    {
        // Local masks always start empty, while the default masks come from the base class.
        this.localMasks = new Dictionary<int, BitmapMask>();
        this.recordBuffer = buffer;
        // Calls base.GetDefaultMasks explicitly because this class's own override always throws.
        this.defaultMasks = base.GetDefaultMasks();
        this.defaultMask = new ColorFill();
    }

    /// <summary>Sets the dash pattern.</summary>
    /// <param name="dashPattern">The dash pattern.</param>
    public override void SetDashPattern(byte[] dashPattern)
    {
        // This cache only stores and looks up masks; every drawing-state member throws
        // NotSupportedException.
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Sets the scale.</summary>
    /// <param name="scaleX">The horizontal scale.</param>
    /// <param name="scaleY">The vertical scale.</param>
    public override void SetScale(float scaleX, float scaleY)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Sets the depth.</summary>
    /// <param name="depth">The depth.</param>
    public override void SetDepth(int depth)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <exclude />
    /// <summary>
    /// Removes all cached masks.
    /// </summary>
    public override void PushState()
    {
        // Clearing defaultMasks empties the dictionary shared with the base class, because the
        // reference is not copied.
        this.defaultMasks.Clear();
        this.ClearLocal();

        // The loop starts at GetSize, not GetSize minus 1, so the buffer must accept that index; a
        // size of 0 still visits index 0.
        for (int index = this.recordBuffer.GetSize(); index > -1; index--)
        {
            this.recordBuffer.GetAt(index).GetMasks().Clear();
        }
    }

    /// <exclude />
    /// <summary>
    /// Clears the masks of the current record.
    /// </summary>
    public override void ClearCurrent()
    {
        this.recordBuffer.GetCurrent().GetMasks().Clear();
    }

    /// <summary>Clears the local masks.</summary>
    public void ClearLocal()
    {
        this.localMasks.Clear();
    }

    /// <exclude />
    /// <summary>
    /// Flushes the state.
    /// </summary>
    public override void Flush()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Sets the filled flag.</summary>
    /// <param name="filled">if set to <c>true</c> [filled].</param>
    public override void SetFilled(bool filled)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Gets the font size.</summary>
    /// <returns>The font size.</returns>
    public override int GetFontSize()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Sets the font size.</summary>
    /// <param name="fontSize">The font size.</param>
    public override void SetFontSize(int fontSize)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Gets the default masks.</summary>
    /// <returns>The masks.</returns>
    public override IDictionary<int, BitmapMask> GetDefaultMasks()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Selects the dictionary of masks for the specified kind.</summary>
    /// <param name="kind">The kind of dictionary.</param>
    /// <returns>The selected masks.</returns>
    public IDictionary<int, BitmapMask> SelectDictionary(PatternType kind)
    {
        // Any kind other than Current or Local selects the default masks.
        if (kind == PatternType.Current)
        {
            return this.recordBuffer.GetCurrent().GetMasks();
        }
        else if (kind == PatternType.Local)
        {
            return this.localMasks;
        }

        return this.defaultMasks;
    }

    /// <summary>Gets the mask by color index.</summary>
    /// <param name="colorIndex">Index of the color.</param>
    /// <returns>The mask.</returns>
    public override BitmapMask GetColor(int colorIndex)
    {
        RasterItem item = null;

        // Records are searched from the highest index down, so a later record hides the same color
        // index in earlier ones; local masks come next and default masks last.
        for (int index = this.recordBuffer.GetSize(); index > -1; index--)
        {
            // Each match reads the record's masks twice, once to test for the key and once to
            // fetch the value.
            if (this.recordBuffer.GetAt(index).GetMasks().ContainsKey(colorIndex))
            {
                return this.recordBuffer.GetAt(index).GetMasks()[colorIndex];
            }
        }

        if (this.localMasks.ContainsKey(colorIndex))
        {
            return this.localMasks[colorIndex];
        }

        if (this.defaultMasks.ContainsKey(colorIndex))
        {
            // A default mask must be a RasterItem or this cast throws InvalidCastException.
            item = (RasterItem)this.defaultMasks[colorIndex];
        }

        // Returns null when no layer holds the color index.
        return item;
    }

    /// <summary>Gets the pen alignment.</summary>
    public override AlignmentKind3 GetPen()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Sets the pen alignment.</summary>
    /// <param name="alignment">The alignment.</param>
    public override void SetPen(AlignmentKind3 alignment)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>Finds the brush for the alignment.</summary>
    /// <param name="alignment">The alignment.</param>
    public override BitmapMask FindBrush(AlignmentKind3 alignment)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <exclude />
    /// <summary>
    /// Transforms the color through the default mask.
    /// </summary>
    public override Color5 Transform(Color5 color)
    {
        // One shared fill object is reused, so each call overwrites its brush; the color is read
        // back straight away.
        this.defaultMask.SetBrush(color);
        return this.defaultMask.GetBrush();
    }
}

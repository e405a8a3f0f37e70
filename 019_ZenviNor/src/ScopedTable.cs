/*
 * Looks up bitmap masks in scopes: the editor's level tables first, from the highest level down to
 * level 0, then a local table, then a global table. PushState empties every scope, and SelectTable
 * exposes one scope for callers to fill. All the drawing-state members inherited from the base
 * class throw NotSupportedException.
 */
using System;
using System.Collections.Generic;

internal sealed class ScopedTable : ImageDataCache
{
    private IDictionary<int, BitmapMask> _globalTable;
    private IDictionary<int, BitmapMask> _localTable;
    private MapEditor _editor;

    public ScopedTable(MapEditor editor)
    {
        _localTable = new Dictionary<int, BitmapMask>();
        _editor = editor;
        // This must be base.GetMasks(), because this class overrides GetMasks to throw.
        _globalTable = base.GetMasks();
    }

    public override void SetDashPattern(byte[] pattern)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void SetScale(float scaleX, float scaleY)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void SetDepth(int depth)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void PushState()
    {
        _globalTable.Clear();
        ClearLocal();
        // The loop starts at GetSize() and runs down to 0 inclusive, so the editor must have
        // GetSize()+1 levels.
        for (int index = _editor.GetSize(); index > -1; index--)
        {
            _editor.GetAt(index).GetMaskTable().Clear();
        }
    }

    public override void ClearCurrent()
    {
        _editor.GetCurrent().GetMaskTable().Clear();
    }

    public void ClearLocal()
    {
        _localTable.Clear();
    }

    public override void Flush()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void SetFilled(bool filled)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override int GetFontSize()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void SetFontSize(int size)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override IDictionary<int, BitmapMask> GetMasks()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    /// <summary>
    /// Current selects the editor's current level and Local selects the local table. Any other kind
    /// falls through to the global table.
    /// </summary>
    public IDictionary<int, BitmapMask> SelectTable(PatternType kind)
    {
        if (kind == PatternType.Current)
        {
            return _editor.GetCurrent().GetMaskTable();
        }

        if (kind == PatternType.Local)
        {
            return _localTable;
        }

        return _globalTable;
    }

    /// <summary>
    /// The first non-null entry wins, searched from the highest editor level down, then the local
    /// table, then the global table. If no scope has the index, the result is null.
    /// </summary>
    public override BitmapMask GetColor(int index)
    {
        RasterItem result = null;
        for (int level = _editor.GetSize(); level > -1; level--)
        {
            result = (RasterItem)_editor.GetAt(level).GetMaskTable()[index];
            if (result != null)
            {
                return result;
            }
        }

        if (_localTable.ContainsKey(index))
        {
            return (RasterItem)_localTable[index];
        }

        if (_globalTable.ContainsKey(index))
        {
            result = (RasterItem)_globalTable[index];
        }

        return result;
    }

    public override AlignmentKind3 GetPen()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override void SetPen(AlignmentKind3 pen)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override BitmapMask FindBrush(AlignmentKind3 brush)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }

    public override Color5 Transform(Color5 color)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-922788675));
    }
}

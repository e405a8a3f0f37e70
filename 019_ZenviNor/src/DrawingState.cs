/// <summary>
/// Holds per-drawing settings: origin, extents, flags, pen and brush colors, a mode, a selected
/// index and a list of TypeDescriptor3 tiles. ResizeTiles rebuilds the list at a power-of-two size
/// from TypeDescriptor3.FindMatch for the current mode and carries over the components of existing
/// tiles. A mode change updates each tile's weight. While frozen, resizing, resetting and updating
/// tiles have no effect. The copy constructor copies the tile list into a new list, and penColor,
/// frozen and dirty keep their defaults.
/// </summary>
internal sealed class DrawingState
{
    private BoundedSettings options;
    private TripleHolder extents;
    private int penColor;
    private int brushColor;
    private System.Collections.Generic.List<TypeDescriptor3> tiles;
    private int mode;
    private int selected;
    private bool locked;
    private bool hidden;
    private Offset2D origin;
    private bool frozen;
    private bool dirty;

    internal DrawingState()
    {
        SetOrigin(new Offset2D(0f, 0f));
        SetExtents(new TripleHolder());
        SetHidden(false);
        SetLocked(false);
        SetBrushColor(-1);
        tiles = new System.Collections.Generic.List<TypeDescriptor3>();
        // The tile list must exist before ResizeTiles runs, because it iterates the old list; the
        // call yields 8 tiles.
        ResizeTiles(8);
        // This has to follow the resize, since SetSelected divides by the tile count and would
        // fail on an empty list.
        SetSelected(1);
        SetMode(0);
        SetOptions(new BoundedSettings());
    }

    internal DrawingState(DrawingState a)
    {
        SetOrigin(a.GetOrigin());
        extents = new TripleHolder(a.GetExtents());
        SetHidden(a.IsHidden());
        SetLocked(a.IsLocked());
        tiles = new System.Collections.Generic.List<TypeDescriptor3>(a.tiles);
        brushColor = a.GetBrushColor();
        selected = a.GetSelected();
        mode = a.GetMode();
        options = new BoundedSettings(a.GetOptions());
    }

    internal int GetMode()
    {
        return mode;
    }

    internal void SetMode(int value)
    {
        // Values other than 0 and 1 are ignored and leave the mode unchanged.
        if (value < 0 || value > 1)
        {
            return;
        }

        // Tile weights are updated only on an actual change of mode.
        if (mode != value)
        {
            System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.UpdateWeight(value);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        mode = value;
    }

    internal int GetSelected()
    {
        return selected;
    }

    internal void SetSelected(int value)
    {
        // Values below the count are kept as given, zero and negatives included. Larger values
        // wrap into 1..count: with 8 tiles, 8 stays 8, 9 becomes 1 and 17 becomes 1.
        if (value < GetTileCount())
        {
            selected = value;
            return;
        }

        selected = (value - 1) % GetTileCount() + 1;
    }

    internal System.Collections.Generic.IEnumerable<TypeDescriptor3> GetTiles()
    {
        // An array copy is returned, so callers cannot change the internal list.
        return tiles.ToArray();
    }

    internal int GetPenColor()
    {
        return penColor;
    }

    internal void SetPenColor(int value)
    {
        // Values outside 1..255, and the three listed values, are stored as -1.
        if (value < 1 || value > 255 || value == 5 || value == 27 || value == 59)
        {
            penColor = -1;
            return;
        }

        penColor = value;
    }

    internal int GetBrushColor()
    {
        return brushColor;
    }

    /// <summary>
    /// Uses the same rule as SetPenColor; the constructor's -1 is stored directly through the
    /// rejected branch.
    /// </summary>
    internal void SetBrushColor(int value)
    {
        if (value < 1 || value > 255 || value == 5 || value == 27 || value == 59)
        {
            brushColor = -1;
            return;
        }

        brushColor = value;
    }

    internal bool IsLocked()
    {
        return locked;
    }

    internal void SetLocked(bool value)
    {
        locked = value;
    }

    internal bool IsHidden()
    {
        return hidden;
    }

    internal void SetHidden(bool value)
    {
        hidden = value;
    }

    internal BoundedSettings GetOptions()
    {
        return options;
    }

    internal void SetOptions(BoundedSettings value)
    {
        // A null value is ignored and the previous options are kept.
        if (value == null)
        {
            return;
        }

        options = value;
    }

    internal int GetTileCount()
    {
        return tiles.Count;
    }

    internal void ResizeTiles(int count)
    {
        if (IsFrozen())
        {
            return;
        }

        // Counts below 2 are ignored, so the tile list keeps its size.
        if (count < 2)
        {
            return;
        }

        // The count is rounded up to a power of two of at least 2: a count of 5 gives sizes 2, 4
        // and then 8; 8 stays 8; 2 stays 2.
        var exponent = 1;
        var size = 2;
        while (size < count)
        {
            ++exponent;
            size = (int)System.Math.Pow(2.0, exponent);
        }

        var resized = new System.Collections.Generic.List<TypeDescriptor3>(size);
        for (var index = 0; index < size; ++index)
        {
            resized.Add(TypeDescriptor3.FindMatch(GetMode(), index));
        }

        // The components of each old tile go into the first new tile whose TrySetComponents
        // accepts the old tile's kind; an old tile that no new tile accepts is dropped.
        System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator2 = resized.GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        if (enumerator2.Current.TrySetComponents(enumerator.Current.GetKind(),
                                enumerator.Current.GetComponentOne(), enumerator.Current.GetComponentTwo(), enumerator.Current.GetComponentThree()))
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (enumerator2 != null)
                    {
                        enumerator2.Dispose();
                    }
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }

        tiles = resized;
    }

    internal TripleHolder GetExtents()
    {
        return extents;
    }

    internal void SetExtents(TripleHolder value)
    {
        if (value == null)
        {
            return;
        }

        extents = value;
    }

    internal Offset2D GetOrigin()
    {
        return origin;
    }

    internal void SetOrigin(Offset2D value)
    {
        origin = value;
    }

    internal bool IsFrozen()
    {
        return frozen;
    }

    internal void SetFrozen(bool value)
    {
        frozen = value;
    }

    internal bool IsDirty()
    {
        return dirty;
    }

    internal void SetDirty(bool value)
    {
        dirty = value;
    }

    internal TypeDescriptor3 GetTile(int index)
    {
        // The index wraps by the tile count, so index 10 with 8 tiles returns tile 2.
        var position = index % tiles.Count;
        return tiles[position];
    }

    internal void RefreshTiles()
    {
        System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                enumerator.Current.SetDefaultWeight(GetMode());
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    internal void ScaleTiles(double weight)
    {
        System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                // Each tile gets the weight under its own kind.
                enumerator.Current.TrySetWeight(enumerator.Current.GetKind(), weight);
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    internal void SetTileValue(int kind, double weight)
    {
        System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                // Only the first tile that accepts the kind is changed.
                if (enumerator.Current.TrySetWeight(kind, weight))
                {
                    break;
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }

    internal void ResetTiles()
    {
        if (IsFrozen())
        {
            return;
        }

        // The count is saved before the list is cleared. The rebuild then has no old tiles to copy
        // from, so every tile takes FindMatch defaults.
        var count = GetTileCount();
        tiles = new System.Collections.Generic.List<TypeDescriptor3>();
        ResizeTiles(count);
    }

    internal void ResetTile(int kind)
    {
        if (IsFrozen())
        {
            return;
        }

        var descriptor = TypeDescriptor3.FindMatch(GetMode(), kind);
        // The descriptor's components are cast to int before being applied to the first tile that
        // accepts the kind.
        UpdateTile(kind, (int)descriptor.GetComponentOne(), (int)descriptor.GetComponentTwo(), (int)descriptor.GetComponentThree());
    }

    internal void UpdateTile(int kind, int first, int second, int third)
    {
        if (IsFrozen())
        {
            return;
        }

        System.Collections.Generic.IEnumerator<TypeDescriptor3> enumerator = tiles.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.TrySetComponents(kind, first, second, third))
                {
                    break;
                }
            }
        }
        finally
        {
            if (enumerator != null)
            {
                enumerator.Dispose();
            }
        }
    }
}

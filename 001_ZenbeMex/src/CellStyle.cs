/*
 * Holds cell display attributes (foreground and background colours, column, row, spacing, width,
 * bold) plus an optional handle, which is the only value that can change after construction. Every
 * public constructor fills any omitted arguments from one lazily built shared default and then
 * passes through the internal eight-argument constructor, which rejects negative numbers before
 * assigning anything. Equality and hashing look only at the handle, so the attribute values play
 * no part in comparisons.
 */
using System;

internal sealed class CellStyle : IEquatable<CellStyle>
{
    private Color2 foreground;

    private Color2 background;

    private int column;

    private int row;

    private int width;

    private int spacing;

    private bool bold;

    /// <summary>
    /// Null for every instance built through the public constructors or the copy constructor; only
    /// SetHandle or the internal constructor gives it a value.
    /// </summary>
    private IntPtr? handle;

    /// <summary>
    /// Created on the first GetDefault call and then shared by reference; access is guarded by
    /// lockObject.
    /// </summary>
    private static CellStyle defaultStyle;

    private static readonly object lockObject = new object();

    /// <summary>
    /// Copies every attribute except the handle, because it routes through the seven-argument
    /// public constructor, which passes a null handle.
    /// </summary>
    internal CellStyle(CellStyle other)
        : this(other.GetForeground(), other.GetColumn(), other.GetRow(), other.GetSpacing(), other.GetBackground(), other.GetWidth(), other.IsBold())
    {
    }

    internal CellStyle(IntPtr? handle, Color2 foreground, int column, int row, int spacing, Color2 background, int width, bool bold)
    {
        // All four range checks run before any field is set, so a rejected argument leaves no
        // partly filled object; zero is accepted for each value.
        if (column < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247506126), StringTable.cgza(1247507587));
        }
        if (row < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247506107), StringTable.cgza(1247507587));
        }
        if (width < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247506096), StringTable.cgza(1247507587));
        }
        if (spacing < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1247506093), StringTable.cgza(1247507587));
        }
        SetHandle(handle);
        SetForeground(foreground);
        SetColumn(column);
        SetRow(row);
        SetSpacing(spacing);
        SetBackground(background);
        SetWidth(width);
        SetBold(bold);
    }

    /// <summary>
    /// Has the same attributes as the shared default, but is a separate instance with no handle.
    /// </summary>
    public CellStyle()
        : this(GetDefault())
    {
    }

    /// <summary>
    /// Each overload takes its trailing values from the default. For example, new CellStyle(fg, 3)
    /// gives column 3, row 0, spacing 0, background (Color2)0, width 2, bold false and no handle.
    /// </summary>
    public CellStyle(Color2 foreground)
        : this(foreground, GetDefault().GetColumn(), GetDefault().GetRow(), GetDefault().GetSpacing(), GetDefault().GetBackground(), GetDefault().GetWidth(), GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column)
        : this(foreground, column, GetDefault().GetRow(), GetDefault().GetSpacing(), GetDefault().GetBackground(), GetDefault().GetWidth(), GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column, int row)
        : this(foreground, column, row, GetDefault().GetSpacing(), GetDefault().GetBackground(), GetDefault().GetWidth(), GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column, int row, int spacing)
        : this(foreground, column, row, spacing, GetDefault().GetBackground(), GetDefault().GetWidth(), GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column, int row, int spacing, Color2 background)
        : this(foreground, column, row, spacing, background, GetDefault().GetWidth(), GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column, int row, int spacing, Color2 background, int width)
        : this(foreground, column, row, spacing, background, width, GetDefault().IsBold())
    {
    }

    public CellStyle(Color2 foreground, int column, int row, int spacing, Color2 background, int width, bool bold)
        : this(default(IntPtr?), foreground, column, row, spacing, background, width, bold)
    {
    }

    public IntPtr? GetHandle()
    {
        return handle;
    }

    /// <summary>
    /// This is the only public setter. Setting it on the shared default instance is seen by every
    /// caller of GetDefault, though copies made from the default drop the handle.
    /// </summary>
    public void SetHandle(IntPtr? value)
    {
        handle = value;
    }

    public Color2 GetForeground()
    {
        return foreground;
    }

    private void SetForeground(Color2 value)
    {
        foreground = value;
    }

    public Color2 GetBackground()
    {
        return background;
    }

    private void SetBackground(Color2 value)
    {
        background = value;
    }

    public int GetColumn()
    {
        return column;
    }

    private void SetColumn(int value)
    {
        column = value;
    }

    public int GetRow()
    {
        return row;
    }

    private void SetRow(int value)
    {
        row = value;
    }

    public int GetSpacing()
    {
        return spacing;
    }

    private void SetSpacing(int value)
    {
        spacing = Mathematics.cxln(value, 0, 64);
    }

    public bool IsBold()
    {
        return bold;
    }

    private void SetBold(bool value)
    {
        bold = value;
    }

    public int GetWidth()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        width = value;
    }

    public static CellStyle GetDefault()
    {
        // The lock means concurrent first calls build and log only one default; later calls still
        // take the lock but just return the stored instance.
        lock (lockObject)
        {
            if (defaultStyle == null)
            {
                // Calls the internal constructor directly, because the public ones call GetDefault
                // to get their missing values.
                defaultStyle = new CellStyle(default(IntPtr?), (Color2)32, 16, 0, 0, (Color2)0, 2, false);
                Logger.emqi(StringTable.cgza(1247506074), new object[] { defaultStyle.ToString() });
            }
            return defaultStyle;
        }
    }

    public override string ToString()
    {
        return string.Format(StringTable.cgza(1247506041), new object[] { GetHandle(), GetForeground(), GetColumn(), GetRow(), GetSpacing(), GetBackground(), GetWidth(), IsBold() });
    }

    public override int GetHashCode()
    {
        // Hashes the handle alone, matching Equals; every style without a handle gets the same
        // hash, 0.
        return GetHandle().GetHashCode();
    }

    public override bool Equals(object obj)
    {
        return obj is CellStyle && Equals((CellStyle)obj);
    }

    public bool Equals(CellStyle other)
    {
        if (other == null)
        {
            return false;
        }
        // Only handles are compared. When this style has a handle, the result is true exactly when
        // the other style holds the same handle value.
        IntPtr? own = GetHandle();
        if (own.HasValue)
        {
            IntPtr? others = other.GetHandle();
            if (own.HasValue != others.HasValue)
            {
                return false;
            }
            if (!own.HasValue)
            {
                return true;
            }
            return own.GetValueOrDefault() == others.GetValueOrDefault();
        }
        return false;
    }
}

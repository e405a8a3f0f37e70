/*
 * Holds a palette-flags value, a count and an array of CMYK colors, with value equality over all
 * three. The hash combines the same three parts, so equal groups hash alike. GetKind derives a
 * size from the count, and ToString lists every color under a formatted header.
 */
using System;
using System.Text;

internal sealed class ItemGroup2 : ChangeNotifier3
{
    private PaletteFlags paletteFlags;

    private uint count;

    private CmykColor3[] items;

    internal PaletteFlags GetHandle()
    {
        return this.paletteFlags;
    }

    internal void SetHandle(PaletteFlags value)
    {
        this.paletteFlags = value;
    }

    /// <summary>
    /// Despite its name, this returns the count field, and SetFlags sets it.
    /// </summary>
    internal uint GetFlags()
    {
        return this.count;
    }

    internal void SetFlags(uint value)
    {
        this.count = value;
    }

    internal CmykColor3[] GetItems()
    {
        return this.items;
    }

    internal void SetItems(CmykColor3[] value)
    {
        this.items = value;
    }

    private bool IsEqualTo(ItemGroup2 other)
    {
        if (this.paletteFlags != other.paletteFlags)
        {
            return false;
        }

        if (this.count != other.count)
        {
            return false;
        }

        // The arrays are compared element by element through ArraysEqual, not by reference.
        return TextLayout2.ArraysEqual<CmykColor3>(this.items, other.items);
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        // The reference check skips the field comparison when an object is compared with itself.
        if (this == obj)
        {
            return true;
        }

        return obj is ItemGroup2 && this.IsEqualTo((ItemGroup2)obj);
    }

    /// <inheritdoc />
    /// <remarks>
    /// This method is needed because <see cref="Equals(object)"/> is overridden.
    /// </remarks>
    public override int GetHashCode()
    {
        unchecked
        {
            var hash = (int)(uint)this.paletteFlags;
            // The multiply by 397 and XOR mix each part in, and unchecked lets overflow wrap
            // silently instead of throwing.
            hash = (hash * 397) ^ (int)this.count;
            // Hashes the array contents, matching Equals.
            hash = (hash * 397) ^ ArrayHelper.GetArrayHashCode(this.items);
            return hash;
        }
    }

    /// <inheritdoc />
    internal override int GetKind()
    {
        var size = 8;

        // The size is 8 plus 4 per counted entry, taken from the count field and not from the
        // array length: count 3 gives 8 + 12 = 20.
        size += ((int)this.GetFlags()) * 4;

        return size;
    }

    /// <inheritdoc />
    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.AppendLine();
        // The items array must be set before this call, because foreach over a null array throws
        // NullReferenceException.
        foreach (CmykColor3 item in this.GetItems())
        {
            builder.AppendLine(item + ResourceStrings2.GetString(-923333588));
        }

        // The header shows the palette flags and count, and the built list of colors follows them.
        return global::System.String.Format(ResourceStrings2.GetString(-923729941), this.paletteFlags, this.count, builder);
    }
}

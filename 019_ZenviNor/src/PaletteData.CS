using System;

#pragma warning disable
internal sealed class PaletteData : RecordBase7
#pragma warning restore
{
    private ushort paletteLength = 0;

    private ushort paletteOffset = 0;

    private PackedColor[] colors;

    private int[] indices;

    internal ushort GetPaletteLength()
    {
        return this.paletteLength;
    }

    internal void SetPaletteLength(ushort source)
    {
        if (source != 768)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923735258));
        }
        this.paletteLength = source;
    }

    internal ushort GetPaletteOffset()
    {
        return this.paletteOffset;
    }

    internal void SetPaletteOffset(ushort value)
    {
        this.paletteOffset = value;
    }

    internal int[] GetIndices()
    {
        return this.indices;
    }

    internal void SetIndices(int[] value)
    {
        if (this.indices != value)
        {
            this.colors = null;
        }
        this.indices = value;
    }

    internal PackedColor[] GetColors()
    {
        if (this.colors == null)
        {
            this.BuildColors();
        }
        return this.colors;
    }

    private void BuildColors()
    {
        this.colors = new PackedColor[this.indices.Length];
        for (int i = 0; i < this.colors.Length; i++)
        {
            this.colors[i] = new PackedColor(this.indices[i]);
        }
    }

    protected bool IsEqualTo(PaletteData other)
    {
        object result;
        if (this.paletteLength == other.paletteLength && this.paletteOffset == other.paletteOffset &&
            object.Equals(this.colors, other.colors))
        {
            result = object.Equals(this.indices, other.indices);
        }
        else
        {
            result = false;
        }
        return (bool)result;
    }

    public override bool Equals(object obj)
    {

        bool result;
        if (obj == null)
        {
            result = false;
        }
        else if (this == (object)obj)
        {
            result = true;
        }
        else if (obj.GetType() != base.GetType())
        {
            result = false;
        }
        else
        {
            result = this.IsEqualTo((PaletteData)obj);
        }
        return result;
    }

    public override int GetHashCode()
    {
        return (((((int)this.paletteLength * 397 ^ (int)this.paletteOffset) * 397 ^ ((this.colors != null) ? this.colors.GetHashCode() : 0)) * 397 ^
            ((this.indices != null) ? this.indices.GetHashCode() : 0)));
    }
}

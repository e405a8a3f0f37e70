/*
 * Palette style entry with kind code 12. It holds a color model, a name, a flat float array of
 * components and a count, all set through plain accessors. GetColor builds an opaque color from
 * three consecutive components starting at index, scaling each 0–1 value by 255 and truncating, so
 * 0.5 gives 127.
 */
using System;
using ZenviNor;

internal sealed class ColorPalette8 : StyledElement
{
    private int model;
    private string name;
    private float[] components;
    private int count;

    internal int GetModel()
    {
        return model;
    }

    internal void SetModel(int value)
    {
        model = value;
    }

    internal string GetName()
    {
        return name;
    }

    internal void SetName(string value)
    {
        name = value;
    }

    internal float[] GetComponents()
    {
        return components;
    }

    internal void SetComponents(float[] value)
    {
        components = value;
    }

    internal int GetCount()
    {
        return count;
    }

    internal void SetCount(int value)
    {
        count = value;
    }

    internal override byte GetKind()
    {
        return Convert.ToByte('\u000c');
    }

    internal Color GetColor(int index)
    {
        // Black is returned when index is not below count or the model is not 0; only model 0 is
        // converted.
        if (index >= GetCount())
        {
            return Color.Black;
        }

        if (GetModel() != 0)
        {
            return Color.Black;
        }

        return Color.FromArgb(byte.MaxValue, (int)(GetComponents()[index] * 255f), (int)(GetComponents()[index + 1] * 255f), (int)(GetComponents()[index + 2] * 255f));
    }
}

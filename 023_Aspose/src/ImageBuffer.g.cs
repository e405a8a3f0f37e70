using System;

[Serializable]
internal sealed class ImageBuffer
{
    private Color2[] items;
    private float[] weights;

    public ImageBuffer()
    {
        items = new Color2[1];
        this.weights = new float[1] { 0 };
    }

    public ImageBuffer(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405629494));
        }

        items = new Color2[count];
        this.weights = new float[count];
    }

    public Color2[] GetItems()
    {
        return items;
    }
    public void SetItems(Color2[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405629487));
        }

        items = value;
    }

    public float[] GetWeights()
    {
        return this.weights;
    }
    public void SetWeights(float[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405629468));
        }

        this.weights = value;
    }

    public override bool Equals(object obj)
    {
        if (obj is ImageBuffer other && other != null && (other == this || (other != null && this != null)))
        {
            return ArrayHelpers.ElementsEqual(other.items, items) && ArrayHelpers.FloatsEqual(other.weights, this.weights);
        }

        return false;
    }

    public override int GetHashCode()
    {
        return (items.Length * 31) ^ this.weights.Length;
    }
}

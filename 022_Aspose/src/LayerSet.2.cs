using System;

internal sealed class LayerSet : ICloneable
{
    private ShapeList layers;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerSet"/> class.
    /// </summary>
    internal LayerSet()
    {
        this.layers = new ShapeList();
    }

    public ShapeList Layers()
    {
        return this.layers;
    }

    public object Clone()
    {
        LayerSet clone = new LayerSet();
        foreach (IAffineMatrix layer in this.layers)
        {
            clone.layers.Add(layer.GetInverse());
        }

        return clone;
    }
}

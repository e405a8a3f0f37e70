/*
 * Holds a material's raw bytes, a FloatRect stored as the blend mode, a Matrix42 and an opacity,
 * all exposed through getters. When visited, it passes itself to the visitor's VisitFfj only while
 * it is enabled.
 */
using System;
using System.ComponentModel;

[Serializable]
[TypeConverter(typeof(ExpandableObjectConverter))]
internal sealed class MaterialSettings : NodeBase5
{
    private byte[] data;
    private float opacity;
    /// <summary>
    /// The constructor overwrites these initial values with its arguments.
    /// </summary>
    private Matrix42 matrix = Matrix42.Identity();
    private FloatRect blendMode = FloatRect.Empty;

    public MaterialSettings(byte[] data, FloatRect blendMode, Matrix42 matrix, float opacity)
    {
        this.data = data;
        this.blendMode = blendMode;
        this.matrix = matrix;
        this.opacity = opacity;
    }

    public byte[] GetData()
    {
        return data;
    }

    public Matrix42 GetMatrix()
    {
        return matrix;
    }

    public float GetOpacity()
    {
        return opacity;
    }

    public FloatRect GetBlendMode()
    {
        return blendMode;
    }

    internal override void Visit(VisualNode visitor)
    {
        // A disabled node is skipped entirely, so the visitor never sees it.
        if (IsEnabled())
        {
            visitor.VisitFfj(this);
        }
    }
}

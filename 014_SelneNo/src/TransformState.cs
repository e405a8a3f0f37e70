/*
 * Holds transform settings as plain fields, each with a getter and a setter overload of the same
 * name. Nothing validates or links the values, so callers must keep them consistent.
 */
using System;

internal sealed class TransformState : FilterPrimitive
{
    private int _index;
    private int _offset;
    /// <summary>
    /// The setter stores the caller's array reference, so later changes to that array show through
    /// here.
    /// </summary>
    private float[] _weights;
    private float _horizontalScale;
    private float _verticalScale;
    private int _depth;
    private int _mode;

    private EdgeMode _filter;
    private bool _enabled;
    /// <summary>
    /// Overloads pair by name: Index() reads and Index(value) writes; no properties are used.
    /// </summary>
    public int Index()
    {
        return _index;
    }
    public void Index(int value)
    {
        _index = value;
    }
    public int Offset()
    {
        return _offset;
    }
    public void Offset(int value)
    {
        _offset = value;
    }
    public float[] Weights()
    {
        return _weights;
    }
    public void Weights(float[] value)
    {
        _weights = value;
    }
    public float HorizontalScale()
    {
        return _horizontalScale;
    }
    public void HorizontalScale(float value)
    {
        _horizontalScale = value;
    }
    public float VerticalScale()
    {
        return _verticalScale;
    }
    public void VerticalScale(float value)
    {
        _verticalScale = value;
    }

    public int Depth()
    {
        return _depth;
    }

    public void Depth(int value)
    {
        _depth = value;
    }

    public int Mode()
    {
        return _mode;
    }

    public void Mode(int value)
    {
        _mode = value;
    }

    public bool Enabled()
    {
        return _enabled;
    }

    public void Enabled(bool value)
    {
        _enabled = value;
    }

    public EdgeMode Filter()
    {
        return _filter;
    }

    public void Filter(EdgeMode value)
    {
        _filter = value;
    }
}

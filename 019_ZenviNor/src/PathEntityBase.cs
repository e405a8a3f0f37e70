/*
 * Abstract StyledElement holding the weights, knots, degree, order and child elements of a path,
 * with a copy constructor for subclasses.
 */
using System.Collections.Generic;
internal abstract class PathEntityBase : StyledElement
{
    private float[] weights;

    private List<StyledElement> children;

    private byte degree;

    private byte order;

    private float[] knots;

    /// <summary>
    /// Copies references, not contents: the weights and knots arrays and the children list are
    /// shared with other, so changing an element through one object shows in the other.
    /// </summary>
    protected PathEntityBase(PathEntityBase other) : base(other)
    {
        SetWeights(other.GetWeights());
        SetChildren(other.GetChildren());
        SetDegree(other.GetDegree());
        SetOrder(other.GetOrder());
        SetKnots(other.GetKnots());
    }

    internal float[] GetWeights()
    {
        return weights;
    }

    internal void SetWeights(float[] value)
    {
        weights = value;
    }

    internal List<StyledElement> GetChildren()
    {
        return children;
    }

    internal void SetChildren(List<StyledElement> value)
    {
        children = value;
    }

    internal byte GetDegree()
    {
        return degree;
    }

    internal void SetDegree(byte value)
    {
        degree = value;
    }

    internal byte GetOrder()
    {
        return order;
    }

    internal void SetOrder(byte value)
    {
        order = value;
    }

    internal float[] GetKnots()
    {
        return knots;
    }

    internal void SetKnots(float[] value)
    {
        knots = value;
    }
}

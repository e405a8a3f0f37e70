/*
 * Stores a point whose X is used as a scale and whose Y is used as an offset, together with a
 * fixed precision and an enabled flag. It also gives both values rounded through a
 * points-to-pixels conversion. During a visit it adds itself to the node, lets the base class
 * visit, and then removes itself, including when a PathParseException escapes.
 */
using System;

[Serializable]
public class ToleranceValue : ContainerElement
{
    private readonly int precision;

    private bool isEnabled;

    private FloatPoint unit = FloatPoint.Empty;

    public ToleranceValue(FloatPoint unit, int precision)
    {
        this.unit = unit;
        this.precision = precision;
    }

    public FloatPoint GetUnit()
    {
        return unit;
    }

    public void SetUnit(FloatPoint value)
    {
        unit = value;
    }

    public float GetScale()
    {
        return unit.GetX();
    }

    public float GetOffset()
    {
        return unit.GetY();
    }

    public int GetRoundedScale()
    {
        return UnitConverter3.PointsToPixelsRounded(GetScale());
    }

    public int GetRoundedOffset()
    {
        return UnitConverter3.PointsToPixelsRounded(GetOffset());
    }

    public int GetPrecision()
    {
        return precision;
    }

    public bool GetIsEnabled()
    {
        return isEnabled;
    }

    public void SetIsEnabled(bool value)
    {
        isEnabled = value;
    }

    internal override void Visit(VisualNode node)
    {
        // Nothing happens unless IsEnabled() is true or the node is a leaf.
        if (IsEnabled() || node.IsLeaf())
        {
            node.Add5(this);
            try
            {
                base.Visit(node);
            }
            catch (PathParseException)
            {
                // Removing this element before the rethrow means the node does not keep it after a
                // failed parse. Other exception types escape without this removal.
                node.Remove5(this);
                throw;
            }
            node.Remove5(this);
        }
    }

    public override string ToString()
    {
        return string.Format(ResourceStrings2.GetString(-922790279), GetUnit());
    }
}

/*
 * Collects the parts of a CSS radial gradient one at a time and then builds a RadialGradientImage.
 * It uses the repeating flag and colorStops list from GradientBuilderBase. Position, ending shape
 * and size may each be set only once. The three size forms are mutually exclusive: circle radius,
 * ellipse radii or extent keyword. Each setter throws InvalidOperationException on a repeat or a
 * conflict. ToRadialGradient checks completeness and any shape and size conflict that the setter
 * order let through, then applies the optional parts.
 */
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

internal sealed class RadialGradientBuilder2 : GradientBuilderBase
{
    private BackgroundPosition? position;
    private RadialGradientImage.EndingShapeType endingShape;
    private Length? circleRadius;
    private BorderRadius? ellipseRadii;
    private RadialGradientImage.Extent? extent;

    internal RadialGradientImage.EndingShapeType GetEndingShape()
    {
        return endingShape;
    }

    internal void SetPosition(BackgroundPosition position)
    {
        // A second position is refused even if it equals the first; the message shows the new
        // value serialized and the old one through ToString.
        if (this.position.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a position '{0}', because this instance is already initialized with '{1}' position", position.SerializeDefault(), this.position.Value.ToString()));
        }

        this.position = position;
    }

    internal void SetEndingShape(RadialGradientImage.EndingShapeType endingShape)
    {
        // The enum's default value stands for "not set". Assigning that same value leaves the
        // field unset, so a later call is still accepted.
        if (this.endingShape == default)
        {
            this.endingShape = endingShape;
        }
        else
        {
            throw new InvalidOperationException(string.Format("Cannot add an ending shape '{0}', because this instance is already initialized with '{1}' shape", endingShape.ToString(), this.endingShape.ToString()));
        }
    }

    /// <summary>
    /// A circle radius is refused if any size form exists or the shape is already ellipse. If the
    /// shape is still unset, it is accepted, and a later ellipse shape is caught in
    /// ToRadialGradient.
    /// </summary>
    public void SetCircleRadius(Length circleRadius)
    {
        if (this.circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because it was already added ({0})", this.circleRadius.Value));
        }

        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because an ellipse radii was already added ({0})", this.ellipseRadii.Value));
        }

        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because an extent keyword was already added ({0})", this.extent.Value));
        }

        if (this.endingShape == RadialGradientImage.EndingShapeType.Ellipse)
        {
            throw new InvalidOperationException("Cannot add a circle radius, because ending shape is ellipse, which is incompatible with radius");
        }

        this.circleRadius = circleRadius;
    }

    /// <summary>
    /// This mirrors SetCircleRadius: ellipse radii are refused when any size form exists or the
    /// shape is already circle. The pair is stored as a BorderRadius.
    /// </summary>
    public void SetEllipseRadii(Length xRadiusLength, Length yRadiusLength)
    {
        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because it was already added ({0})", this.ellipseRadii.Value));
        }

        if (circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because a circle radius was already added ({0})", this.circleRadius.Value));
        }

        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because an extent keyword was already added ({0})", this.extent.Value));
        }

        if (this.endingShape == RadialGradientImage.EndingShapeType.Circle)
        {
            throw new InvalidOperationException("Cannot add an ellipse radii, because ending shape is circle, which is incompatible with ellipse radii");
        }

        this.ellipseRadii = BorderRadius.Create(xRadiusLength, yRadiusLength);
    }

    /// <summary>
    /// An extent is refused only when a size was already given; it works with either ending shape,
    /// so no shape check is made.
    /// </summary>
    public void SetExtent(RadialGradientImage.Extent extentKeyword)
    {
        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because it was already added ({0})", this.extent.Value));
        }

        if (circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because a circle radius was already added ({0})", this.circleRadius.Value));
        }

        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because an ellipse radii was already added ({0})", this.ellipseRadii.Value));
        }

        this.extent = extentKeyword;
    }

    internal RadialGradientImage ToRadialGradient()
    {
        // Both the repeating flag and at least two color stops come from the base builder and must
        // be supplied before building.
        if (!repeating.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because its 'repeating' flag is not set"));
        }

        if (colorStops.Count < 2)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because count of its color stops = '{0}', while minimum 2 color stops are required", this.colorStops.Count));
        }

        // These checks catch the order the setters cannot: a radius added while the shape was
        // unset, with a conflicting shape chosen afterwards.
        if (endingShape == RadialGradientImage.EndingShapeType.Circle && ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because its ending shape is circle, while ellipse radii '{0}' is set", ellipseRadii.Value.SerializeDefault()));
        }

        if (endingShape == RadialGradientImage.EndingShapeType.Ellipse && circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because its ending shape is ellipse, while circle radius '{0}' is set", circleRadius.Value.SerializeDefault()));
        }

        // The first two stops go to Create and the rest are appended in order. Example: four stops
        // pass indexes 0 and 1 to Create, then 2 and 3 to AddColorStop.
        RadialGradientImage rg = RadialGradientImage.Create(repeating.Value, endingShape, colorStops[0], colorStops[1]);

        if (colorStops.Count > 2)
        {
            int startIndex = 2;
            for (int i = startIndex; i < colorStops.Count; i++)
            {
                rg.AddColorStop(colorStops[i]);
            }
        }
        if (position.HasValue)
        {
            rg.SetPosition(position.Value);
        }
        // The setters guarantee at most one size form, so only one branch can apply. With none
        // set, no size is given to the gradient.
        if (extent.HasValue)
        {
            rg.SetSize(extent.Value);
        }
        else if (circleRadius.HasValue)
        {
            rg.SetSize(circleRadius.Value);
        }
        else if (ellipseRadii.HasValue)
        {
            rg.SetSize(ellipseRadii.Value);
        }

        return rg;
    }
}

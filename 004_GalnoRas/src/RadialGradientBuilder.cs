/*
 * Collects the pieces of a CSS radial gradient one at a time and validates them before producing a
 * RadialGradient. Each piece may be set once: position, ending shape, circle radius, ellipse radii
 * or extent keyword. The three size forms exclude each other. A radius is checked against the
 * ending shape when added, and Build repeats that check for a shape that arrives after the radius.
 * Build also needs the repeating flag and at least two inherited color stops.
 */
using System;

internal sealed class RadialGradientBuilder : RepeatableContainer
{
    private BackgroundPosition2? position;
    private RadialGradient.EndingShapeType endingShape;
    private CssLength2? circleRadius;
    private Radius? ellipseRadii;
    private RadialGradient.Extent? extent;

    internal RadialGradient.EndingShapeType GetEndingShape()
    {
        return endingShape;
    }

    internal void Add(BackgroundPosition2 value)
    {
        if (position.HasValue)
        {
            // A second position is rejected rather than replacing the first, so each gradient
            // piece has a single source.
            throw new InvalidOperationException(string.Format("Cannot add a position '{0}', because this instance is already initialized with '{1}' position", value.ToString(), position.Value.ToString()));
        }
        position = value;
    }

    internal void Add(RadialGradient.EndingShapeType shape)
    {
        // Unset is detected by comparing with the enum default, because this field is not nullable
        // like the others.
        if (endingShape == default(RadialGradient.EndingShapeType))
        {
            endingShape = shape;
            return;
        }
        throw new InvalidOperationException(string.Format("Cannot add an ending shape '{0}', because this instance is already initialized with '{1}' shape", shape.ToString(), endingShape.ToString()));
    }

    public void Add(CssLength2 radius)
    {
        if (circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because it was already added ({0})", circleRadius.Value));
        }
        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because an ellipse radii was already added ({0})", ellipseRadii.Value));
        }
        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a circle radius, because an extent keyword was already added ({0})", extent.Value));
        }
        // Only an explicit ellipse shape blocks a circle radius here. With no shape yet the radius
        // is accepted, and Build rejects it if an ellipse shape is added afterwards.
        if (endingShape == RadialGradient.EndingShapeType.Ellipse)
        {
            throw new InvalidOperationException("Cannot add a circle radius, because ending shape is ellipse, which is incompatible with radius");
        }
        circleRadius = radius;
    }

    /// <summary>
    /// As with the single-radius overload, an unset shape is accepted here, and a circle shape
    /// added later is caught by Build.
    /// </summary>
    public void Add(CssLength2 radiusX, CssLength2 radiusY)
    {
        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because it was already added ({0})", ellipseRadii.Value));
        }
        if (circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because a circle radius was already added ({0})", circleRadius.Value));
        }
        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an ellipse radii, because an extent keyword was already added ({0})", extent.Value));
        }
        if (endingShape == RadialGradient.EndingShapeType.Circle)
        {
            throw new InvalidOperationException("Cannot add an ellipse radii, because ending shape is circle, which is incompatible with ellipse radii");
        }
        // The two lengths are combined into one Radius value, so error messages and Build treat
        // them as a single setting.
        ellipseRadii = Radius.Create(radiusX, radiusY);
    }

    public void Add(RadialGradient.Extent value)
    {
        if (extent.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because it was already added ({0})", extent.Value));
        }
        if (circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because a circle radius was already added ({0})", circleRadius.Value));
        }
        if (ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add an extent keyword, because an ellipse radii was already added ({0})", ellipseRadii.Value));
        }
        extent = value;
    }

    internal RadialGradient Build()
    {
        // repeating and items come from RepeatableContainer and must be filled in before Build.
        if (!repeating.HasValue)
        {
            throw new InvalidOperationException("Cannot generate radial gradient, because its 'repeating' flag is not set");
        }
        if (items.Count < 2)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because count of its color stops = '{0}', while minimum 2 color stops are required", items.Count));
        }
        if (endingShape == RadialGradient.EndingShapeType.Circle && ellipseRadii.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because its ending shape is circle, while ellipse radii '{0}' is set", ellipseRadii.Value.ToString()));
        }
        if (endingShape == RadialGradient.EndingShapeType.Ellipse && circleRadius.HasValue)
        {
            throw new InvalidOperationException(string.Format("Cannot generate radial gradient, because its ending shape is ellipse, while circle radius '{0}' is set", circleRadius.Value.ToString()));
        }
        // Create takes the first two stops and any further stops are appended in list order, so
        // three stops call AddStop once with items[2].
        RadialGradient gradient = RadialGradient.Create(repeating.Value, endingShape, items[0], items[1]);
        if (items.Count > 2)
        {
            for (int i = 2; i < items.Count; i++)
            {
                gradient.AddStop(items[i]);
            }
        }
        if (position.HasValue)
        {
            gradient.Set(position.Value);
        }
        // Because the Add methods allow only one size form, at most one of these branches applies.
        // With none set, the gradient keeps whatever size Create gives it.
        if (extent.HasValue)
        {
            gradient.Set(extent.Value);
        }
        else if (circleRadius.HasValue)
        {
            gradient.Set(circleRadius.Value);
        }
        else if (ellipseRadii.HasValue)
        {
            gradient.Set(ellipseRadii.Value);
        }
        return gradient;
    }
}

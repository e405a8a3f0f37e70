/*
 * Builds LayoutDecoration values describing a shape's 3D placement, camera, lighting, bevel and
 * extrusion. BuildShapeProperties reads these settings directly from a Shape.
 * BuildPositionedShapeProperties and BuildGroupShapeProperties take a location and a SeriesGroup,
 * derive rotations and camera distance from the group's transform, and apply fixed default
 * lighting. Each builder returns a fresh default decoration when its source object is null. Shared
 * helpers compute edge offsets for relatively sized shapes, scales, light angles under flips, and
 * bevel sizes.
 */
using System.Drawing;

using ZenbeMex.Drawing;

internal static class ShapeLayoutConverter
{
    /// <summary>
    /// Reads every 3D setting from the shape itself; a null shape yields an all-default decoration.
    /// </summary>
    internal static LayoutDecoration BuildShapeProperties(Shape shape)
    {
        LayoutDecoration layoutOptions = new LayoutDecoration();
        if (shape == null)
        {
            return layoutOptions;
        }
        // A relative width or height counts only when it is set and nonzero. These flags decide
        // both the edge offsets and whether sizes are scaled.
        bool flag = IsSet(shape.GetRelativeWidth());
        bool flag2 = IsSet(shape.GetRelativeHeight());
        ApplyBoundsOffset(ShapeBoundsHelper.GetBounds(shape), flag, flag2, layoutOptions);
        // Lengths go through ToEmu, while angles and intensities go through ToFraction.
        layoutOptions.SetContourWidth((float)UnitConverter4.ToEmu(shape.GetContourWidth()));
        layoutOptions.SetExtrusionHeight((float)UnitConverter4.ToEmu(shape.GetExtrusionHeight()));
        layoutOptions.SetLightAngle((float)UnitConverter4.ToFraction(shape.GetLightAngle()));
        RectangleF resultSize = ShapeBoundsHelper.GetImageBounds(shape);
        // The scales must be set here, because the next lines multiply BoundsInPoints by them.
        ApplyScales(resultSize.Size, shape.SizeInPoints, flag, flag2, layoutOptions);
        resultSize = shape.BoundsInPoints;
        float width = resultSize.Width * layoutOptions.GetScaleX();
        resultSize = shape.BoundsInPoints;
        SizeF sizeF = new SizeF(width, resultSize.Height * layoutOptions.GetScaleY());
        // The anchor is the scaled centre moved by the pivot fraction of the size; for example,
        // width 160 with a pivot fraction of 0.25 gives x = 80 + 40 = 120.
        layoutOptions.SetAnchor(new PointF(sizeF.Width / 2f + sizeF.Width * (float)UnitConverter4.ToFraction(shape.GetPivotX()), sizeF.Height / 2f + sizeF.Height * (float)UnitConverter4.ToFraction(shape.GetPivotY())));
        layoutOptions.SetCameraPosition(new Point3D((float)UnitConverter4.ToEmu(shape.GetCameraX()), (float)UnitConverter4.ToEmu(shape.GetCameraY()), (float)UnitConverter4.ToEmu(shape.GetCameraZ())));
        layoutOptions.SetRotationX((float)UnitConverter4.ToFraction(shape.GetRotationX()));
        // Only the Y rotation is negated in this builder.
        layoutOptions.SetRotationY((float)UnitConverter4.ToFraction(-shape.GetRotationY()));
        layoutOptions.SetCenter(new PointF(sizeF.Width / 2f, sizeF.Height / 2f));
        // The parent offset equals the centre here, whereas the positioned builder takes it from
        // parentLocation.
        layoutOptions.SetParentOffset(layoutOptions.GetCenter());
        layoutOptions.SetExtrusionColor(ColorValue.FromColor(shape.FillColor));
        layoutOptions.SetKeyLightDirection(new Point3D((float)UnitConverter4.ToFraction(shape.GetKeyLightX()), (float)UnitConverter4.ToFraction(shape.GetKeyLightY()), (float)UnitConverter4.ToFraction(shape.GetKeyLightZ())));
        layoutOptions.SetFillLightDirection(new Point3D((float)UnitConverter4.ToFraction(shape.GetFillLightX()), (float)UnitConverter4.ToFraction(shape.GetFillLightY()), (float)UnitConverter4.ToFraction(shape.GetFillLightZ())));
        layoutOptions.SetKeyLightIntensity((float)UnitConverter4.ToFraction(shape.GetKeyLightIntensity()));
        layoutOptions.SetFillLightIntensity((float)UnitConverter4.ToFraction(shape.GetFillLightIntensity()));
        layoutOptions.SetLightingEnabled(shape.GetLightingEnabled());
        layoutOptions.SetLightRig(shape.GetLightRig());
        layoutOptions.SetAmbientIntensity((float)UnitConverter4.ToFraction(shape.GetAmbientIntensity()));
        layoutOptions.SetIsWordArt(shape.IsWordArt);
        layoutOptions.SetSurface(shape.GetSurface());
        layoutOptions.SetSpecularIntensity((float)UnitConverter4.ToFraction(shape.GetSpecularIntensity()));
        layoutOptions.SetShininess((float)UnitConverter4.ToFraction(shape.GetShininess()));
        layoutOptions.SetPerspective(shape.GetPerspective());
        layoutOptions.SetMode(shape.HasEffects() ? EffectMode.Enabled : EffectMode.Disabled);
        return layoutOptions;
    }

    /// <summary>
    /// Builds from a sink and a group: location becomes the centre and anchor, and parentLocation
    /// becomes the parent offset.
    /// </summary>
    internal static LayoutDecoration BuildPositionedShapeProperties(ChildSink sink, PointF location, PointF parentLocation, SeriesGroup group, StyleSettings style, EffectMode mode, ShapeSource source)
    {
        LayoutDecoration layoutOptions = new LayoutDecoration();
        if (sink == null)
        {
            return layoutOptions;
        }
        layoutOptions.SetShapeType(sink.GetShapeType());
        layoutOptions.SetScaleX(1f);
        layoutOptions.SetScaleY(1f);
        // Edge offsets are applied only when effects are not disabled, so a disabled decoration
        // keeps the default left and top.
        if (mode != EffectMode.Disabled)
        {
            ApplyBoundsOffset(ShapeBoundsHelper.GetBounds(sink), IsSet(sink.GetShape().GetRelativeWidth()), IsSet(sink.GetShape().GetRelativeHeight()), layoutOptions);
        }
        ApplyCamera(location, parentLocation, group, layoutOptions);
        layoutOptions.SetRotation((float)sink.GetRotation());
        // Lighting here is always the fixed default and is never read from the shape.
        ApplyDefaultLighting(layoutOptions);
        if (style != null)
        {
            layoutOptions.SetExtrusionHeight((float)style.GetHeight());
            layoutOptions.SetContourWidth(style.GetWidth());
            layoutOptions.SetPresetMaterial(style.GetMode());
            layoutOptions.SetContourColor(GetContourColor(source, style.GetEndPen()));
        }
        layoutOptions.SetMode(mode);
        // Images pass flip value 0 in place of their own flip.
        layoutOptions.SetLightAngle(GetLightAngle(group.GetTransform().GetBrush(), (float)sink.GetRotation(), (FlipOrientation)(sink.GetShapeType() != ShapeType.Image ? (int)sink.GetFlip() : 0), sink.GetShape().IsTextPath()));
        // Partial mode with a non-solid brush cuts extrusion to 60 percent. This runs after the
        // style height is set, so it scales that height.
        if (layoutOptions.GetMode() == EffectMode.Partial && !ColorFactory.IsSolid(group.GetTransform().GetBrush()))
        {
            layoutOptions.SetExtrusionHeight(layoutOptions.GetExtrusionHeight() * 0.6f);
        }
        // The field of view falls back to 0 when the camera has no rotation.
        layoutOptions.SetFieldOfView(group.GetCamera().GetRotation() == null ? 0f : (float)group.GetCamera().GetRotation().GetZ().GetDegrees());
        layoutOptions.SetCameraPreset(group.GetCamera().GetPreset());
        // The bevel step runs after the 0.6 cut, so the default extrusion it sets for circle
        // bevels is not reduced.
        ApplyBevel(style, layoutOptions);
        // Inside a table, a text fill colour on the container replaces the extrusion colour.
        if (sink.GetContainer().GetKind() == TextRunKind.Table)
        {
            TextFillInfo fillInfo = ((TableNode2)sink.GetContainer()).GetFillInfo() as TextFillInfo;
            if (fillInfo != null)
            {
                layoutOptions.SetExtrusionColor(fillInfo.GetColor());
            }
        }
        return layoutOptions;
    }

    /// <summary>
    /// Follows the same steps as the positioned builder, but with no style, bevel or edge offsets.
    /// Location serves as centre, anchor and parent offset.
    /// </summary>
    internal static LayoutDecoration BuildGroupShapeProperties(GroupShape groupParent, PointF location, SeriesGroup group, EffectMode mode)
    {
        LayoutDecoration layoutOptions = new LayoutDecoration();
        if (groupParent == null)
        {
            return layoutOptions;
        }
        layoutOptions.SetShapeType(groupParent.ShapeType);
        layoutOptions.SetScaleX(1f);
        layoutOptions.SetScaleY(1f);
        ApplyCamera(location, location, group, layoutOptions);
        layoutOptions.SetRotation((float)groupParent.Rotation);
        ApplyDefaultLighting(layoutOptions);
        layoutOptions.SetMode(mode);
        layoutOptions.SetLightAngle(GetLightAngle(group.GetTransform().GetBrush(), (float)groupParent.Rotation, groupParent.FlipOrientation, false));
        if (layoutOptions.GetMode() == EffectMode.Partial && !ColorFactory.IsSolid(group.GetTransform().GetBrush()))
        {
            layoutOptions.SetExtrusionHeight(layoutOptions.GetExtrusionHeight() * 0.6f);
        }
        layoutOptions.SetFieldOfView(group.GetCamera().GetRotation() != null ? (float)group.GetCamera().GetRotation().GetZ().GetDegrees() : 0f);
        layoutOptions.SetCameraPreset(group.GetCamera().GetPreset());
        return layoutOptions;
    }

    private static ColorValue GetContourColor(ShapeSource source, ColorSource colorSource)
    {
        // Both the source and the pen's colour source are needed; otherwise the result is
        // ColorValue.Empty.
        if (source != null && colorSource != null)
        {
            IBoundsSource bounds = source.GetBoundsSource();
            return colorSource.Resolve(bounds.GetWidth(), bounds.GetHeight());
        }
        return ColorValue.Empty;
    }

    private static float GetLightAngle(ShapeGradient gradient, float rotation, FlipOrientation flip, bool isTextPath)
    {
        // Rotation is added only to a nonzero gradient angle. For example, angle 45 with rotation
        // 30 and a horizontal flip on a non-text shape gives 165. The result is not wrapped into
        // any range.
        float angle = ColorFactory.GetAngle(gradient);
        if (!MathUtil.IsZero(angle))
        {
            angle += rotation;
        }
        // Text paths react only to vertical or both flips, turning 180 degrees; other shapes turn
        // by 180, -90 or +90 depending on the flip.
        if (isTextPath)
        {
            if (flip == FlipOrientation.Vertical || flip == FlipOrientation.Both)
            {
                angle -= 180f;
            }
        }
        else
        {
            switch (flip)
            {
                case FlipOrientation.Both:
                    angle -= 180f;
                    break;
                case FlipOrientation.Vertical:
                    angle -= 90f;
                    break;
                case FlipOrientation.Horizontal:
                    angle += 90f;
                    break;
            }
        }
        return angle;
    }

    private static void ApplyBoundsOffset(RectangleF rcPointBounds, bool widthRelative, bool heightRelative, LayoutDecoration layoutOptions)
    {
        layoutOptions.SetLeft(GetEdgeValue(layoutOptions.GetLeft(), widthRelative, rcPointBounds.X));
        layoutOptions.SetTop(GetEdgeValue(layoutOptions.GetTop(), heightRelative, rcPointBounds.Y));
    }

    private static void ApplyBevel(StyleSettings style, LayoutDecoration layoutOptions)
    {
        if (style != null && style.GetStartBrush() != null)
        {
            layoutOptions.SetHasBevel(true);
            layoutOptions.SetBevelType(style.GetStartBrush().GetKind());
            ApplyBevelSize((float)style.GetStartBrush().GetWidth(), (float)style.GetStartBrush().GetHeight(), layoutOptions);
            // A circle bevel with no extrusion gets a default extrusion height of 38100.
            if (layoutOptions.GetBevelType() == ShapePicture.Circle && MathUtil.IsZero(layoutOptions.GetExtrusionHeight()))
            {
                layoutOptions.SetExtrusionHeight(38100f);
            }
        }
    }

    private static void ApplyBevelSize(float width, float height, LayoutDecoration layoutOptions)
    {
        // Circle bevels default only the width, and only when it is zero. Other kinds keep both
        // sizes if either is nonzero, and default both to 76200 only when both are zero.
        if (layoutOptions.GetBevelType() == ShapePicture.Circle)
        {
            layoutOptions.SetBevelWidth(MathUtil.IsZero(width) ? 76200f : width);
            layoutOptions.SetBevelHeight(height);
            return;
        }
        if (!MathUtil.IsZero(width) || !MathUtil.IsZero(height))
        {
            layoutOptions.SetBevelWidth(width);
            layoutOptions.SetBevelHeight(height);
            return;
        }
        layoutOptions.SetBevelWidth(76200f);
        layoutOptions.SetBevelHeight(76200f);
    }

    private static float GetEdgeValue(float currentValue, bool relative, float boundsValue)
    {
        // For relative sizes, a negative bound becomes a positive offset (X = -15 gives 15) and
        // any other bound gives 0. Otherwise the current value is kept.
        if (relative)
        {
            if (!(boundsValue < 0f))
            {
                return 0f;
            }
            return -boundsValue;
        }
        return currentValue;
    }

    private static void ApplyDefaultLighting(LayoutDecoration layoutOptions)
    {
        // The key and fill lights mirror each other across X and share the same intensity.
        layoutOptions.SetKeyLightDirection(new Point3D((float)UnitConverter4.ToFraction(50000), (float)UnitConverter4.ToFraction(0), (float)UnitConverter4.ToFraction(10000)));
        layoutOptions.SetKeyLightIntensity((float)UnitConverter4.ToFraction(38000));
        layoutOptions.SetLightingEnabled(true);
        layoutOptions.SetFillLightDirection(new Point3D((float)UnitConverter4.ToFraction(-50000), (float)UnitConverter4.ToFraction(0), (float)UnitConverter4.ToFraction(10000)));
        layoutOptions.SetFillLightIntensity((float)UnitConverter4.ToFraction(38000));
        layoutOptions.SetAmbientIntensity((float)UnitConverter4.ToFraction(20000));
        layoutOptions.SetShininess((float)UnitConverter4.ToFraction(65536));
    }

    private static void ApplyCamera(PointF location, PointF parentLocation, SeriesGroup group, LayoutDecoration layoutOptions)
    {
        layoutOptions.SetCenter(location);
        layoutOptions.SetAnchor(location);
        layoutOptions.SetParentOffset(parentLocation);
        // The group's own transform is used when it has an effect; otherwise one is built from its
        // brush, and that transform must supply an effect for the rotations below.
        GraphicTransform transform = group.GetTransform().GetEffect() != null ? group.GetTransform() : ColorFactory.CreateTransform(group.GetTransform().GetBrush());
        // All three rotations are negated.
        layoutOptions.SetRotationX(-(float)transform.GetEffect().GetX().GetDegrees());
        layoutOptions.SetRotationY(-(float)transform.GetEffect().GetY().GetDegrees());
        layoutOptions.SetRotationZ(-(float)transform.GetEffect().GetZ().GetDegrees());
        layoutOptions.SetIsFlat(ColorFactory.IsSolid(transform.GetBrush()));
        // The 0.01 keeps the divisor above zero: scale 0 puts the camera at 8e8, and scale 1 at
        // about 7.92e6.
        layoutOptions.SetCameraPosition(new Point3D(0d, 0d, 8e+06 / (transform.GetMatrix().GetScale() + 0.01)));
        // && binds tighter than ||, so rotation counts as present when any axis is nonzero or when
        // the brush is none of the three front or flat presets.
        layoutOptions.SetHasRotation(!MathUtil.IsZero(layoutOptions.GetRotationX()) || !MathUtil.IsZero(layoutOptions.GetRotationY()) || !MathUtil.IsZero(layoutOptions.GetRotationZ())
            || group.GetTransform().GetBrush() != ShapeGradient.OrthographicFront && group.GetTransform().GetBrush() != ShapeGradient.PerspectiveFront && group.GetTransform().GetBrush() != ShapeGradient.LegacyFlat);
    }

    private static void ApplyScales(SizeF sizeInPoints, SizeF galnoRaSizeInPoints, bool useXScale, bool useYScale, LayoutDecoration layoutOptions)
    {
        float scaleX = GetScale(sizeInPoints.Width, galnoRaSizeInPoints.Width, useXScale);
        float scaleY = GetScale(sizeInPoints.Height, galnoRaSizeInPoints.Height, useYScale);
        // Both scales are clamped to 0.01..1, so a shape is never scaled up.
        layoutOptions.SetScaleX(MathUtil.Clamp(scaleX, 0.01f, 1f));
        layoutOptions.SetScaleY(MathUtil.Clamp(scaleY, 0.01f, 1f));
    }

    private static float GetScale(float sizePoints, float groupSizeInPoints, bool useSizeMeasurement)
    {
        float num = 1f;
        if (useSizeMeasurement)
        {
            // For example, an image width of 120 in a 100-point shape gives 1 + (100 - 120) / 100
            // = 0.8. Without the flag, the scale stays 1.
            num += (groupSizeInPoints - sizePoints) / groupSizeInPoints;
        }
        return num;
    }

    private static bool IsSet(object value)
    {
        // Returns false for null or zero.
        return value != null && (int)value != 0;
    }
}

/*
 * Builds EffectOptions, which hold depth, camera, lighting and bevel settings, from one of three
 * sources: a drawing shape carrying its own extrusion and lighting values, an Escher shape object
 * placed by layout and document settings, or a group shape. Each entry point returns freshly
 * constructed options for a null input. Otherwise it fills values through shared private helpers
 * for offsets, scale, camera layout, default lights and bevels. Fixed-point and EMU inputs are
 * turned into floats through UnitConverter. In FromShapeObject and FromGroupShape, ApplyDefaults
 * runs before the settings-derived values and before the tight-wrap depth cut, so later steps add
 * to or adjust what the defaults left.
 */
using System.Drawing;
using ZenbeMex.Drawing;

internal static class FormatHelper2
{
    internal static EffectOptions FromShape(ZenbeMex.Drawing.Shape shape)
    {
        EffectOptions options = new EffectOptions();
        if (shape == null)
        {
            return options;
        }

        // An adjust flag is true only for a non-null value that unboxes to a non-zero int; the
        // flags gate both the offset and the scale correction.
        var adjustX = IsSet(shape.GetHorizontalAdjust());
        var adjustY = IsSet(shape.GetVerticalAdjust());
        ApplyOffsets(ShapeBounds5.GetFlatBounds(shape), adjustX, adjustY, options);

        options.SetForwardDepth((float)UnitConverter.EmuToPoints(shape.GetForwardDepth()));
        options.SetDepth((float)UnitConverter.EmuToPoints(shape.GetBackwardDepth()));
        options.SetAngle((float)UnitConverter.FixedToDouble(shape.GetPlaneAngle()));

        // Scale compares the extruded bounds with the nominal point size, and ApplyScale clamps
        // the result to the range 0.01 to 1.
        var bounds = ShapeBounds5.GetExtrudedBounds(shape);
        ApplyScale(bounds.Size, shape.SizeInPoints, adjustX, adjustY, options);

        // The scaled size is the point bounds times the scale just set, so ApplyScale must run
        // first; for example a 200 by 100 box with scales 1 and 0.5 gives 200 by 50.
        bounds = shape.BoundsInPoints;
        var width = bounds.Width * options.GetScaleX();
        bounds = shape.BoundsInPoints;
        var size = new SizeF(width, bounds.Height * options.GetScaleY());

        // The origin is the centre of the scaled size shifted by the origin fractions: with width
        // 200 and an X fraction that converts to 0.25, it lands at 100 + 50 = 150.
        options.SetOrigin(new PointF(size.Width / 2 + size.Width * (float)UnitConverter.FixedToDouble(shape.GetOriginX()), size.Height / 2 + size.Height * (float)UnitConverter.FixedToDouble(shape.GetOriginY())));
        options.SetViewpoint(new ChangeSet(
            (float)UnitConverter.EmuToPoints(shape.GetViewpointX()),
            (float)UnitConverter.EmuToPoints(shape.GetViewpointY()),
            (float)UnitConverter.EmuToPoints(shape.GetViewpointZ())));

        options.SetRotationX((float)UnitConverter.FixedToDouble(shape.GetRotationAngleX()));
        // The Y rotation angle is negated before conversion, unlike X.
        options.SetRotationY((float)UnitConverter.FixedToDouble(-shape.GetRotationAngleY()));
        options.SetCenter(new PointF(size.Width / 2, size.Height / 2));
        options.SetTarget(options.GetCenter());
        options.SetColor(ColorValue2.FromColor(shape.FillColor));
        options.SetKeyLight(new ChangeSet(
            (float)UnitConverter.FixedToDouble(shape.GetKeyLightX()),
            (float)UnitConverter.FixedToDouble(shape.GetKeyLightY()),
            (float)UnitConverter.FixedToDouble(shape.GetKeyLightZ())
            ));
        options.SetFillLight(new ChangeSet(
            (float)UnitConverter.FixedToDouble(shape.GetFillLightX()),
            (float)UnitConverter.FixedToDouble(shape.GetFillLightY()),
            (float)UnitConverter.FixedToDouble(shape.GetFillLightZ())
            ));

        options.SetKeyIntensity((float)UnitConverter.FixedToDouble(shape.GetKeyIntensity()));
        options.SetFillIntensity((float)UnitConverter.FixedToDouble(shape.GetFillIntensity()));
        options.SetKeyHarsh(shape.IsKeyHarsh());
        options.SetFillHarsh(shape.IsFillHarsh());
        options.SetAmbientIntensity((float)UnitConverter.FixedToDouble(shape.GetAmbientIntensity()));

        options.SetWordArt(shape.IsWordArt);
        options.SetRenderMode(shape.GetRenderMode());
        options.SetSpecular((float)UnitConverter.FixedToDouble(shape.GetSpecularAmount()));
        options.SetDiffuse((float)UnitConverter.FixedToDouble(shape.GetDiffuseAmount()));
        options.SetMetallic(shape.IsMetallic());
        // Parallel shapes map to Inline wrapping and all others to Square.
        options.SetWrapType(shape.IsParallel() ? WrapType2.Inline : WrapType2.Square);
        return options;
    }

    /// <summary>
    /// layout with its FirstOptions and SecondOptions, the shape's owner shape and its fill are
    /// dereferenced without checks, so they must be non-null; settings and shapeOptions may be
    /// null.
    /// </summary>
    internal static EffectOptions FromShapeObject(EscherShapeBase shape, PointF origin, PointF target, LayoutOptions3 layout, DocumentSettingsSet settings, WrapType2 wrapType, ShapeOptions shapeOptions)
    {
        EffectOptions options = new EffectOptions();
        if (shape == null)
        {
            return options;
        }

        options.SetShapeType(shape.GetShapeType());
        options.SetScaleX(1.0f);
        options.SetScaleY(1.0f);
        // Offsets come from the flat bounds only for non-Square wrapping; Square leaves the
        // offsets the constructor set.
        if (wrapType != WrapType2.Square)
        {
            ApplyOffsets(ShapeBounds5.GetFlatBounds(shape), IsSet(shape.GetOwnerShape().GetHorizontalAdjust()), IsSet(shape.GetOwnerShape().GetVerticalAdjust()), options);
        }
        ApplyLayout(origin, target, layout, options);
        options.SetShapeRotation((float)shape.GetRotation());
        // Defaults come first, so the settings below add depth, material, contour and extrusion
        // colour on top of the default lights.
        ApplyDefaults(options);

        if (settings != null)
        {
            options.SetDepth((float)settings.GetExtrusionHeight());
            options.SetMaterial(settings.GetMaterial());
            options.SetContour(settings.GetContour());
            options.SetExtrusionColor(ResolveColor(shapeOptions, settings.GetExtrusionColor()));
        }

        options.SetWrapType(wrapType);
        // Image shapes are treated as unflipped when the angle is computed.
        options.SetAngle(ComputeAngle(layout.FirstOptions().GetPreset(), (float)shape.GetRotation(), shape.GetShapeType() != ZenbeMex.Drawing.ShapeType.Image ? shape.GetFlipOrientation() : FlipOrientation.None, shape.GetOwnerShape().IsLegacyFlip()));
        // SetWrapType must come before this check because the check reads the wrap type back;
        // tight wrapping without a perspective preset cuts depth to 60%, so 38100 becomes 22860.
        if (options.GetWrapType() == WrapType2.Tight && !GeometryHelper.IsPerspective(layout.FirstOptions().GetPreset()))
        {
            options.SetDepth(options.GetDepth() * 0.6f);
        }

        options.SetLightRotation(layout.SecondOptions().GetRotation() == null ? 0.0f : (float)layout.SecondOptions().GetRotation().GetRevolution().ToDegrees());
        options.SetLightRig(layout.SecondOptions().GetRigType());

        // Bevel settings run after the 60% cut, so the 38100 default depth given to Level3 bevels
        // is not reduced.
        ApplySettings(settings, options);
        // The gradient style is copied only for gradient fills whose gradient shape is a
        // GradientFill3.
        if (shape.GetFill().GetFillType() == FillKind.Gradient && ((GradientFill)shape.GetFill()).GetGradientShape() is GradientFill3 format)
        {
            options.SetGradientStyle(format.GetStyleValue());
        }

        return options;
    }

    /// <summary>
    /// Follows the FromShapeObject path without document settings, offsets, bevel or gradient;
    /// origin doubles as the target, and legacy flipping is off.
    /// </summary>
    internal static EffectOptions FromGroupShape(ZenbeMex.Drawing.GroupShape group, PointF origin, LayoutOptions3 layout, WrapType2 wrapType)
    {
        EffectOptions options = new EffectOptions();
        if (group == null)
        {
            return options;
        }

        options.SetShapeType(group.ShapeType);
        options.SetScaleX(1.0f);
        options.SetScaleY(1.0f);

        ApplyLayout(origin, origin, layout, options);
        options.SetShapeRotation((float)group.Rotation);
        ApplyDefaults(options);
        options.SetWrapType(wrapType);
        options.SetAngle(ComputeAngle(layout.FirstOptions().GetPreset(), (float)group.Rotation, group.FlipOrientation, false));
        if (options.GetWrapType() == WrapType2.Tight && !GeometryHelper.IsPerspective(layout.FirstOptions().GetPreset()))
        {
            options.SetDepth(options.GetDepth() * 0.6f);
        }

        options.SetLightRotation(layout.SecondOptions().GetRotation() != null ? (float)layout.SecondOptions().GetRotation().GetRevolution().ToDegrees() : 0.0f);
        options.SetLightRig(layout.SecondOptions().GetRigType());
        return options;
    }

    private static ColorValue2 ResolveColor(ShapeOptions shapeOptions, ColorConverter4 color)
    {
        // Both arguments are needed, and either one being null gives ColorValue2.Empty.
        if (shapeOptions != null && color != null)
        {
            RenderContext6 context = shapeOptions.GetRenderContext();
            return color.Resolve(context.GetThemeColors(), context.GetColorMapping());
        }
        return ColorValue2.Empty;
    }

    private static float ComputeAngle(ParagraphSpacingMode preset, float rotation, FlipOrientation flip, bool legacyFlip)
    {
        float angle = GeometryHelper.GetPresetAngle(preset);
        // Shape rotation is added only when the preset has a non-zero angle, so a zero-angle
        // preset ignores rotation, while the flip adjustment below applies either way.
        if (!MathUtil.IsZero(angle)) angle += rotation;

        // Legacy flipping reacts only to Vertical or Both, subtracting 180; Horizontal leaves the
        // angle unchanged.
        if (legacyFlip)
        {
            if (flip == ZenbeMex.Drawing.FlipOrientation.Vertical || flip == ZenbeMex.Drawing.FlipOrientation.Both)
                angle -= 180.0F;
        }
        else
        {
            // Each flip has its own shift here: with a preset angle of 20 and rotation 15,
            // Vertical gives 20 + 15 - 90 = -55 and Horizontal gives 125.
            switch (flip)
            {
                case ZenbeMex.Drawing.FlipOrientation.None:
                    break;
                case ZenbeMex.Drawing.FlipOrientation.Both:
                    angle -= 180.0F;
                    break;
                case ZenbeMex.Drawing.FlipOrientation.Vertical:
                    angle -= 90.0F;
                    break;
                case ZenbeMex.Drawing.FlipOrientation.Horizontal:
                    angle += 90.0F;
                    break;
                default:
                    break;
            }
        }

        return angle;
    }

    private static void ApplyOffsets(RectangleF bounds, bool adjustX, bool adjustY, EffectOptions options)
    {
        options.SetOffsetX(OffsetFor(options.GetOffsetX(), adjustX, bounds.X));
        options.SetOffsetY(OffsetFor(options.GetOffsetY(), adjustY, bounds.Y));
    }


    private static void ApplySettings(DocumentSettingsSet settings, EffectOptions options)
    {
        if (settings != null)
        {
            if (settings.GetBevel() != null)
            {
                options.SetHasBevel(true);
                options.SetBevelPreset(settings.GetBevel().GetPreset());
                ApplyBevelSize((float)settings.GetBevel().GetWidth(), (float)settings.GetBevel().GetHeight(), options);

                // A Level3 bevel on options with no depth gets a default depth of 38100.
                if (options.GetBevelPreset() == OutlineLevel2.Level3 && MathUtil.IsZero(options.GetDepth()))
                    options.SetDepth(38100.0f);
            }
        }
    }

    private static void ApplyBevelSize(float width, float height, EffectOptions options)
    {
        // Level3 substitutes 76200 only for a zero width and keeps even a zero height; other
        // presets fall back to 76200 for both values only when both are zero, and otherwise keep
        // the given pair even if one of them is zero.
        if (options.GetBevelPreset() == OutlineLevel2.Level3)
        {
            options.SetBevelWidth(MathUtil.IsZero(width) ? 76200 : width);
            options.SetBevelHeight(height);
        }
        else
        {
            if (!MathUtil.IsZero(width) || !MathUtil.IsZero(height))
            {
                options.SetBevelWidth(width);
                options.SetBevelHeight(height);
            }
            else
            {
                options.SetBevelWidth(76200);
                options.SetBevelHeight(76200);
            }
        }
    }

    private static float OffsetFor(float current, bool adjust, float position)
    {
        // With adjust set, a negative position becomes a positive offset and any other position
        // becomes 0, so X of -12.5 gives 12.5 and X of 4 gives 0; without adjust the current
        // offset is kept.
        return adjust ? (position < 0 ? -position : 0) : current;
    }

    private static void ApplyDefaults(EffectOptions options)
    {
        // The fill light mirrors the key light on x with equal intensity, and these fixed values
        // go through the same conversion as shape-supplied ones.
        options.SetKeyLight(new ChangeSet(
            (float)UnitConverter.FixedToDouble(50000),
            (float)UnitConverter.FixedToDouble(0),
            (float)UnitConverter.FixedToDouble(10000)
            ));
        options.SetKeyIntensity((float)UnitConverter.FixedToDouble(38000));
        options.SetKeyHarsh(true);
        options.SetFillLight(new ChangeSet(
            (float)UnitConverter.FixedToDouble(-50000),
            (float)UnitConverter.FixedToDouble(0),
            (float)UnitConverter.FixedToDouble(10000)
            ));
        options.SetFillIntensity((float)UnitConverter.FixedToDouble(38000));
        options.SetAmbientIntensity((float)UnitConverter.FixedToDouble(20000));
        options.SetDiffuse((float)UnitConverter.FixedToDouble(65536));
    }
    private static void ApplyLayout(PointF origin, PointF target, LayoutOptions3 layout, EffectOptions options)
    {
        options.SetCenter(origin);
        options.SetOrigin(origin);
        options.SetTarget(target);
        // An explicit rotation on the first options wins; otherwise the preset's camera supplies
        // the rotation, the perspective flag and the field of view.
        var camera = layout.FirstOptions().GetRotation() != null ? layout.FirstOptions() : GeometryHelper.GetPresetCamera(layout.FirstOptions().GetPreset());

        // All three camera angles are negated when stored.
        options.SetRotationX(-(float)camera.GetRotation().GetLatitude().ToDegrees());
        options.SetRotationY(-(float)camera.GetRotation().GetLongitude().ToDegrees());
        options.SetRotationZ(-(float)camera.GetRotation().GetRevolution().ToDegrees());
        options.SetIsPerspective(GeometryHelper.IsPerspective(camera.GetPreset()));

        // The 0.01 keeps the divisor non-zero: a field of view of 0 gives a viewpoint z of
        // 800000000, and 45 gives about 177738.3.
        options.SetViewpoint(new ChangeSet(0, 0, 8000000.0 / (camera.GetFieldOfView().GetDegrees() + 0.01)));
        // Because && binds tighter than ||, the three preset comparisons form one term, so the
        // shape counts as rotated if any angle is non-zero or the preset is none of the three
        // front presets.
        options.SetIsRotated(!MathUtil.IsZero(options.GetRotationX()) || !MathUtil.IsZero(options.GetRotationY()) || !MathUtil.IsZero(options.GetRotationZ()) || layout.FirstOptions().GetPreset() != ParagraphSpacingMode.OrthographicFront && layout.FirstOptions().GetPreset() != ParagraphSpacingMode.PerspectiveFront && layout.FirstOptions().GetPreset() != ParagraphSpacingMode.LegacyPerspectiveFront);
    }

    private static void ApplyScale(SizeF actual, SizeF nominal, bool adjustX, bool adjustY, EffectOptions options)
    {
        float scaleX = ScaleFactor(actual.Width, nominal.Width, adjustX);
        float scaleY = ScaleFactor(actual.Height, nominal.Height, adjustY);

        options.SetScaleX(MathUtil.Limit(scaleX, 0.01f, 1));
        options.SetScaleY(MathUtil.Limit(scaleY, 0.01f, 1));
    }

    private static float ScaleFactor(float actual, float nominal, bool adjust)
    {
        float factor = 1;
        // The factor is 1 + (nominal - actual) / nominal: nominal 100 with actual 120 gives 0.8,
        // and with actual 80 gives 1.2, which ApplyScale clamps to 1.
        if (adjust)
            factor += (nominal - actual) / nominal;

        return factor;
    }

    private static bool IsSet(object value)
    {
        // The value must be null or a boxed int; a boxed value of any other type throws
        // InvalidCastException on the unbox.
        return value != null && (int)value != 0;
    }
}

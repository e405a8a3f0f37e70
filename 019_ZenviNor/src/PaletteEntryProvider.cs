/// <summary>
/// Exposes a font's default color resources as layout values: the bounds give the origin, start and
/// end, and the transform gives the bounds matrix and the resolution. ResolveMaterial picks a
/// per-glyph resource variant through the font's character map and combines its transform with the
/// default one. Project falls back to rendering the glyph when the base projection yields zero. The
/// resolution is computed lazily under a lock.
/// </summary>
internal sealed class PaletteEntryProvider : ScaledPageLayout
{
    private TextFont3 font;

    private uint resolution;

    private object syncRoot = new object();

    internal PaletteEntryProvider(TextFont3 font)
    {
        this.font = font;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetEnd()
    {
        // End is the W component of the default color bounds, while GetStart uses the Y component.
        return GetOrigin().W;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override double GetStart()
    {
        return GetOrigin().Y;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Vector42 GetOrigin()
    {
        return font.GetDefaultResources().Colors.Bounds;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override AffineMatrix GetBounds()
    {
        // Falls back to RenderSettings3.DefaultTransform when the default resources carry no
        // transform.
        if (font.GetDefaultResources().Colors.Transform == null)
        {
            return RenderSettings3.DefaultTransform;
        }
        return font.GetDefaultResources().Colors.Transform;
    }

    public AffineMatrix ResolveMaterial(EquatableKey key)
    {
        int index;
        // An IntegerKey is used directly as the glyph index; any other key is cast to StringToken
        // and looked up by name, and a key of another type fails that cast.
        if ((object)key is IntegerKey)
        {
            index = ((IntegerKey)(object)key).GetValue();
        }
        else
        {
            index = font.FindGlyphIndex(((StringToken)(object)key).GetValue());
        }
        ImageResources resources = font.GetDefaultResources();
        // The variant is used only when the variant array is non-empty and the selector's index
        // falls inside it; otherwise the default resources stay in use.
        if (font.GetResourceVariants() != null)
        {
            if (font.GetResourceVariants().Length != 0)
            {
                byte variant = font.GetCharacterMap().GetSelector().GetVariantIndex(index);
                if (variant < font.GetResourceVariants().Length)
                {
                    resources = font.GetResourceVariants()[(int)variant];
                }
            }
        }
        // A variant that has its own transform is multiplied with the default transform when one
        // exists; a variant without a transform falls through to the default handling below.
        if (!ReferenceEquals(resources, font.GetDefaultResources()) && resources.Colors.Transform != null)
        {
            if (font.GetDefaultResources().Colors.Transform != null)
            {
                return resources.Colors.Transform.Multiply(font.GetDefaultResources().Colors.Transform);
            }
            return resources.Colors.Transform;
        }
        if (font.GetDefaultResources().Colors.Transform != null)
        {
            return font.GetDefaultResources().Colors.Transform;
        }
        return RenderSettings3.DefaultTransform;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override uint GetResolution()
    {
        // Zero means the value has not been computed, and the check is repeated inside the lock so
        // only one thread assigns it. Example: A = 0.25 gives 4. A value of 1/A that truncates to
        // 0 keeps the recomputation going on every call.
        if (resolution == 0)
        {
            lock (syncRoot)
            {
                if (resolution == 0)
                {
                    resolution = (uint)(1.0 / GetBounds().GetA());
                }
            }
        }
        return resolution;
    }

    public override double Project(EquatableKey key, TransformSettings settings)
    {
        double num = base.Project(key, settings);
        // The font is rendered only when the base projection is exactly zero; if Render returns
        // null, the zero is returned.
        if (num == 0.0)
        {
            DrawingModel model = font.Render(key, settings);
            if (model != null)
            {
                return model.GetOffsetX();
            }
        }
        return num;
    }

    internal override int GetKey(EquatableKey key)
    {
        // An IntegerKey is hashed by its integer value, and any other key by its own hash code.
        IntegerKey integerKey = (object)key as IntegerKey;
        if (integerKey != (object)null)
        {
            return integerKey.GetValue().GetHashCode();
        }
        return key.GetHashCode();
    }
}

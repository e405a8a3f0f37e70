/*
 * Gathers text-effect values for one shape through repeated ApplyProperty calls, which turn each
 * recognised property id into an attribute string or a raw value kept in a field. WriteShape then
 * writes all of these at once as attributes of a single element. The text value, the link target
 * and the byte data can also be read or replaced through the accessor methods, so callers set them
 * before WriteShape runs. WriteShape writes nothing unless byte data, link target, stretch or
 * character spacing was set. Whether the right-to-left value is written depends on the shape's
 * kind and on its image link state.
 */
using ZenbeMex.Drawing;

/// <summary>
/// Collects the text-effect properties of a shape and writes them as attributes of a container element.
/// </summary>
internal sealed class ShapeAttributesWriter
{
    internal ShapeAttributesWriter(ShapeBase shape, ElementWriter3 impl, ITextSource context)
    {
        mImpl = impl;
        mShape = shape;
        mContext = context;
    }

    /// <summary>
    /// Stores one converted value per recognised id. An id not listed is ignored, and a repeated id
    /// overwrites the earlier value. Ids 4102 to 4104 keep the object as it is, so val must then be
    /// a byte array or a string, otherwise the cast throws InvalidCastException.
    /// </summary>
    internal void ApplyProperty(int propId, object val)
    {
        switch (propId)
        {
            case 256:
                mAlignment = UnitFormatter.FormatOptionalInt(val);
                break;
            case 257:
                mRotation = UnitFormatter.FormatOptionalInt(val);
                break;
            case 258:
                mSpacing = UnitFormatter.FormatOptionalInt(val);
                break;
            case 259:
                mKern = UnitFormatter.FormatOptionalInt(val);
                break;
            case 263:
                mMirror = mContext.GetFixedPoint((ColorValue2)val);
                break;
            case 264:
                mSize = UnitFormatter.FormatOptionalInt(val);
                break;
            case 265:
                mFont = UnitFormatter.FormatOptionalInt(val);
                break;
            case 266:
                mShadow = UnitFormatter.FormatOptionalInt(val);
                break;
            case 268:
                mFromTextStretch = mContext.GetFixedPoint((ColorValue2)val);
                break;
            case 282:
                // Splits the integer into its integral part, fraction and fixed-point form, builds
                // a new value from those three parts and formats that value with SpecifierCodec.
                ColorValue2 spacing = new ColorValue2((int)val);
                mCharSpacing = SpecifierCodec.FormatCode(new ColorValue2(spacing.GetIntegral(), spacing.GetFraction(), spacing.GetFixedPoint()));
                break;
            case 317:
                mFromTextAlignment = UnitFormatter.FormatBoolIfDiffers(val, false);
                break;
            case 318:
                mFromTextTracking = UnitFormatter.FormatBoolIfDiffers(val, false);
                break;
            case 4102:
                mFromText = (byte[])val;
                break;
            case 4103:
                mFromTextRtl = (string)val;
                break;
            case 4104:
                mFromTextAlternate = (string)val;
                break;
        }
    }

    internal void WriteShape()
    {
        // Returns before any output when byte data, link target, stretch and character spacing are
        // all null, so a shape that has only the other values writes no element at all.
        if (!HasWordArtProperties())
            return;

        mImpl.WriteStartElement(StringTable2.Lookup(-2076670480));

        // The text value comes only from SetBaseUri, since ApplyProperty never assigns it, so the
        // base URI must be set before this call to be written.
        mImpl.WriteAttribute(mContext.GetWordArtCompatibilityOptimization(), mText);

        // The alternate value is written only when byte data was set and the value differs from
        // the text value. For example, when both strings are equal, only the first attribute
        // carries it.
        if (mFromText != null && mFromTextAlternate != mText)
            mImpl.WriteAttribute(mContext.GetWordArtOptimizationAlernateText(), mFromTextAlternate);

        if (CanExportFromTextRtl(mFromTextRtl))
            mImpl.WriteRawAttribute(StringTable2.Lookup(-2076671517), mFromTextRtl);

        // The remaining attributes follow in a fixed order inside the element. Each takes the
        // string prepared by ApplyProperty, which stays null for any id that was never applied.
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670490), mAlignment);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670960), mRotation);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670969), mSpacing);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670928), mKern);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670944), mMirror);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670896), mSize);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670899), mFont);
        mImpl.WriteAttribute(StringTable2.Lookup(-2077026932), mShadow);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670852), mFromTextAlignment);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670868), mFromTextTracking);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670818), mFromTextStretch);
        mImpl.WriteAttribute(StringTable2.Lookup(-2076670836), mCharSpacing);

        mImpl.WriteEndElement();
    }

    bool HasWordArtProperties()
    {
        if (mFromText == null && mFromTextAlternate == null && mFromTextStretch == null && mCharSpacing == null)
            return false;

        return true;
    }

    /// <summary>
    /// Decides whether the right-to-left text value may be written.
    /// </summary>
    /// <param name="fromTextRtl">The right-to-left text value.</param>
    /// <returns>False for an image shape that is only linked when no value is set and conformance is not ignored.</returns>
    bool CanExportFromTextRtl(string fromTextRtl)
    {
        if (!(mShape is Shape))
            return true;

        // A set value or ignored conformance allows writing for any Shape, so only the link-only
        // image case below can refuse.
        if (fromTextRtl != null || mContext.GetIgnoreWordArtConformance())
            return true;

        Shape curShape = (Shape)mShape;

        ImageData imageData = curShape.ImageData;
        return imageData == null || curShape.ShapeType != ShapeType.Image || !imageData.IsLinkOnly;
    }

    internal byte[] GetImageBytes()
    {
        return mFromText;
    }

    internal string GetBaseUri()
    {
        return mText;
    }

    internal void SetBaseUri(string value)
    {
        mText = value;
    }

    internal string GetLinkTarget()
    {
        return mFromTextAlternate;
    }

    internal void SetLinkTarget(string value)
    {
        mFromTextAlternate = value;
    }

    private readonly ElementWriter3 mImpl;
    private readonly ShapeBase mShape;
    private readonly ITextSource mContext;
    private byte[] mFromText;
    private string mText;
    private string mFromTextRtl;
    private string mFromTextAlternate;
    private string mAlignment;
    private string mRotation;
    private string mSpacing;
    private string mKern;
    private string mMirror;
    private string mSize;
    private string mFont;
    private string mShadow;
    private string mFromTextStretch;
    private string mFromTextAlignment;
    private string mFromTextTracking;
    private string mCharSpacing;
}

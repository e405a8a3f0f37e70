/*
 * Holds one gradient color stop: its color as a RawColor, an interpolation kind, a location, a
 * median point location and an extra opacity value. FromDescriptor builds a stop from a parsed
 * descriptor by switching on each child's key name. Every setter except SetOpacity calls
 * OnSolidColorChanged. Value setters skip the call when nothing changes, but the RawColor setter
 * calls it on every assignment. Handlers are attached and detached through AddChangedHandler and
 * RemoveChangedHandler.
 */
using System;
using System.Threading;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Core.RawColor;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

internal sealed class GradientColorPoint2 : IGradientColorPoint
{
    #region Fields

    private ColorTransformKind _interpolationMethod;

    private int _location;

    private int _medianPointLocation;

    private RawColor _rawColor;

    private EventHandler _solidColorChanged;

    /// <summary>
    /// Kept apart from change tracking: SetOpacity raises no event, and FromDescriptor never sets
    /// this value.
    /// </summary>
    private short _aditionalOpacityData;

    #endregion

    #region Constructors

    public GradientColorPoint2()
    {
        // Starts as a 32-bit RGBA raw color with value 0, so GetColor first returns
        // Color.FromArgb(0).
        this._rawColor = new RawColor(PixelDataFormat.Rgba32Bpp, 0);
    }

    #endregion

    #region Events

    /// <summary>
    /// Adds the handler with a lock-free compare-and-swap loop. The combined delegate is stored
    /// only if the field still holds the delegate it was built from; otherwise the loop retries
    /// with the newer value, so concurrent adds and removes are not lost.
    /// </summary>
    internal void AddChangedHandler(EventHandler value)
    {
        EventHandler handler2;
        EventHandler solidColorChanged = this._solidColorChanged;
        do
        {
            handler2 = solidColorChanged;
            EventHandler handler = (EventHandler)Delegate.Combine(handler2, value);
            solidColorChanged = Interlocked.CompareExchange<EventHandler>(ref this._solidColorChanged, handler, handler2);
        } while (!object.ReferenceEquals(solidColorChanged, handler2));
    }

    /// <summary>
    /// Mirrors AddChangedHandler using Delegate.Remove. Removing a handler that is not attached
    /// leaves the delegate unchanged.
    /// </summary>
    internal void RemoveChangedHandler(EventHandler value)
    {
        EventHandler handler2;
        EventHandler solidColorChanged = this._solidColorChanged;
        do
        {
            handler2 = solidColorChanged;
            EventHandler handler = (EventHandler)Delegate.Remove(handler2, value);
            solidColorChanged = Interlocked.CompareExchange<EventHandler>(ref this._solidColorChanged, handler, handler2);
        } while (!object.ReferenceEquals(solidColorChanged, handler2));
    }

    #endregion

    #region Properties

    public Color GetColor()
    {
        return Color.FromArgb(this._rawColor.GetAsInt());
    }

    public void SetColor(Color value)
    {
        // Returns early when the color built from the current raw value equals the new one, so no
        // event fires.
        if (Color.FromArgb(this._rawColor.GetAsInt()) == value)
        {
            return;
        }

        this._rawColor.SetAsInt(value.ToArgb());
        this.OnSolidColorChanged();
    }

    public ColorTransformKind GetGradientType()
    {
        return this._interpolationMethod;
    }

    public void SetGradientType(ColorTransformKind value)
    {
        if (this._interpolationMethod == value)
        {
            return;
        }

        this._interpolationMethod = value;
        this.OnSolidColorChanged();
    }

    public int Location
    {
        get
        {
            return this._location;
        }

        set
        {
            if (this._location == value)
            {
                return;
            }

            this._location = value;
            this.OnSolidColorChanged();
        }
    }

    public int MedianPointLocation
    {
        get
        {
            return this._medianPointLocation;
        }

        set
        {
            if (this._medianPointLocation == value)
            {
                return;
            }

            this._medianPointLocation = value;
            this.OnSolidColorChanged();
        }
    }

    public RawColor RawColor
    {
        get
        {
            return this._rawColor;
        }

        // Replaces the RawColor reference and raises the event without comparing, even when the
        // same object is assigned again.
        set
        {
            this._rawColor = value;
            this.OnSolidColorChanged();
        }
    }

    #endregion

    public short GetOpacity()
    {
        return _aditionalOpacityData;
    }

    public void SetOpacity(short value)
    {
        _aditionalOpacityData = value;
    }

    #region Methods

    /// <summary>
    /// Keys it does not recognize are ignored, and fields whose keys are absent keep their
    /// defaults. Each recognized key must carry the structure type it is cast to, or the cast
    /// throws InvalidCastException.
    /// </summary>
    public static GradientColorPoint2 FromDescriptor(DescriptorStructure colorStructure)
    {
        var result = new GradientColorPoint2();
        foreach (var structure in colorStructure.Structures)
        {
            switch (structure.KeyName.ClassName)
            {
                case "Type":
                    {
                        result.SetGradientType(ParseGradientType((EnumeratedDescriptorStructure)structure));
                    }

                    break;
                case "Clr ":
                    {
                        result.SetColor(BlendModeDecoder.kgy((DescriptorStructure)structure));
                    }

                    break;
                case "Lctn":
                    {
                        result.Location = ((IntegerStructure)structure).Value;
                    }

                    break;
                case "Mdpn":
                    {
                        result.MedianPointLocation = ((IntegerStructure)structure).Value;
                    }

                    break;
            }
        }

        return result;
    }

    /// <summary>
    /// Only the ClrR enumeration is recognized. Any other value throws PsdImageArgumentException,
    /// which also ends a FromDescriptor call.
    /// </summary>
    public static ColorTransformKind ParseGradientType(EnumeratedDescriptorStructure type)
    {
        var enumName = type.EnumName.ClassName;

        switch (enumName)
        {
            case "ClrR":
                {
                    return ColorTransformKind.LongRichard;
                }
        }

        throw new PsdImageArgumentException("Unknown color interpolation method!");
    }

    private void OnSolidColorChanged()
    {
        // The null-conditional invoke reads the field once, so a handler removed at the same time
        // cannot cause a null dereference here.
        this._solidColorChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion
}

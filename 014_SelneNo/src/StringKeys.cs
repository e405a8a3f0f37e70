/*
 * Groups several small internal types that do not call one another. StringKeys and two property
 * descriptors get their text from StringDecoder and fill static state once per type. ImageSurface
 * sizes an image with its padding and builds its single picture child lazily. ProgressTracker
 * wraps progress updates in guards that return false instead of throwing. Descriptor,
 * LabeledOperandPair and EndpointPair hold values passed to their constructors and hand them back,
 * with defaults or formatting.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.Linq;

#region Used Imports

using SelneNo.ProgressManagement;

#endregion

[TagAttribute]
internal sealed class StringKeys
{
    /// <summary>
    /// Each key is resolved once, during type initialization, by passing a numeric id to
    /// StringDecoder, so its text exists only at run time.
    /// </summary>
    public static readonly string FirstKey = StringDecoder.DecodeString(312607308);

    public static readonly string SecondKey = StringDecoder.DecodeString(312607342);

    public static readonly string ThirdKey = StringDecoder.DecodeString(312607342);

    /// <summary>
    /// Declared static readonly rather than const, so code in other assemblies reads the value at
    /// run time instead of compiling it in.
    /// </summary>
    public static readonly int AlphabetSize = 26;

    public static readonly int ShiftAmount = 11;
}

/// <summary>
/// Allowed on methods, constructors and properties, at most once per member, and inherited by
/// overriding members.
/// </summary>
[global::System.AttributeUsage(global::System.AttributeTargets.Method | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[PortingNoteAttribute("Autoporter attribute - not needed in java.")]
internal sealed class PortingHintAttribute : Attribute
{
    public readonly bool Enabled;

    public PortingHintAttribute(bool enabled)
    {
        Enabled = enabled;
    }
}

/// <summary>
/// Treats an image as a positioned element whose size includes its padding and whose only child is
/// a PictureShape, created on first request and then reused.
/// </summary>
internal sealed class ImageSurface : PositionedElement
{
    #region Fields

    private readonly System.Drawing.Image image;
    /// <summary>
    /// Stays null until GetImageSource first runs, and from then on holds the cached child.
    /// </summary>
    private PictureShape pictureShape = null;

    #endregion

    public ImageSurface(System.Drawing.Image image, FloatQuad2 padding)
    {
        this.image = image;
        // Stores the padding on the base element, where Size and GetImageSource read it back
        // through Padding().
        Padding(padding);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override System.Drawing.SizeF Size()
    {
        FloatQuad2 padding;

        padding = base.Padding();

        System.Drawing.SizeF size;

        // Width adds the Y and Z padding components and height adds X and W; a 100x50 image with
        // X=1, Y=2, Z=3, W=4 gives 105x55.
        size = new System.Drawing.SizeF(
                    this.image.Size.Width + padding.GetY() + base.Padding().GetZ(),
                    this.image.Size.Height + padding.GetX() + base.Padding().GetW());

        return size;
    }


    public override SceneNode[] GetChildNodes()
    {
        // Always holds exactly one node, and reading it forces the picture to be built if it does
        // not exist yet.
        SceneNode[] nodes = new SceneNode[1];

        nodes[0] = GetImageSource();

        return nodes;
    }

    public PictureShape GetImageSource()
    {
        // Only the first call builds the shape, so changes to Location or Padding made afterwards
        // do not move the cached picture.
        if (this.pictureShape == null)
        {
            using var stream = new TempFileStream();
            // Saves the image in its own RawFormat and flushes the stream so that all bytes are
            // written before PictureShape receives it.
            this.image.Save(stream, this.image.RawFormat);
            stream.Flush();

            System.Drawing.PointF location;
            location = this.Location();

            FloatQuad2 padding;
            padding = this.Padding();

            // Offsets the origin by Y horizontally and X vertically, the same components Size
            // uses; location (10,20) with X=1, Y=2 gives (12,21).
            System.Drawing.PointF origin = new System.Drawing.PointF(location.X + padding.GetY(),
                                      location.Y + padding.GetX());

            this.pictureShape = new PictureShape(origin,
                                this.image.Size,
                                stream);
        }


        return this.pictureShape;
    }
}

/// <summary>
/// Each helper returns false when the source or its handler info is null, so callers can skip
/// progress reporting without null checks.
/// </summary>
internal sealed class ProgressTracker
{
    #region Methods

    internal static bool TryExtendProgressRange(IProgressSource source, int maxValue)
    {
        if (source == null || source.ProgressEventHandlerInfo == null)
            return false;

        // Adds to the existing maximum rather than replacing it, so repeated calls add up: a
        // maximum of 10 extended by 5 becomes 15, and Value is left unchanged.
        source.ProgressEventHandlerInfo.MaxValue += maxValue;
        return true;
    }

    internal static bool TryExtendProgressRange(ProgressEventHandlerInfo progressManager, int maxValue)
    {
        if (progressManager == null)
            return false;

        progressManager.MaxValue += maxValue;
        return true;
    }

    internal static bool TryRaiseProgressEvent(IProgressSource source, EventType type)
    {
        if (source == null || source.ProgressEventHandlerInfo == null)
            return false;
        // The result is whatever RaiseProgressChanged reports for the event.
        return source.ProgressEventHandlerInfo.RaiseProgressChanged(type);
    }

    internal static bool TryRaiseProgressEvent(ProgressEventHandlerInfo progressManager, EventType type)
    {
        if (progressManager == null)
            return false;
        return progressManager.RaiseProgressChanged(type);
    }

    internal static bool TryAdvanceProgress(IProgressSource source, EventType type, int value)
    {
        // Rejects an advance that would pass the maximum and leaves state untouched: with Value 8
        // and MaxValue 10, an advance of 3 (reaching 11) fails, while 2 (reaching exactly 10)
        // succeeds.
        if (source == null || source.ProgressEventHandlerInfo == null || source.ProgressEventHandlerInfo.Value + value > source.ProgressEventHandlerInfo.MaxValue)
            return false;

        // Value is raised before the event fires, so handlers see the new total, and the increment
        // itself is also passed along.
        source.ProgressEventHandlerInfo.Value += value;
        bool raised = source.ProgressEventHandlerInfo.RaiseProgressChanged(type, value);
        return raised;
    }

    #endregion Methods
}

internal sealed class Descriptor : Object
{
    #region Fields

    private CachedPage owner;

    private AffineTransform target;

    private ushort code;

    private short[] values;

    #endregion Fields

    #region Constructors and Destructors

    internal Descriptor(CachedPage owner, AffineTransform target, ushort code, short first, short second)
    {
        this.owner = owner;
        this.target = target;
        this.code = code;

        // A nonzero second value stores both values even if the first is 0. Only a nonzero first
        // stores a one-element array, and two zeros leave values null. Because the getters return
        // 0 for missing slots, a stored zero and an absent value read the same.
        if (second != 0)
        {
            this.values = new short[2];
            this.values[0] = first;
            this.values[1] = second;
        }
        else
        {
            if (first != 0)
            {
                this.values = new short[1];
                this.values[0] = first;
            }
        }
    }

    #endregion Constructors and Methods

    public CachedPage GetOwner()
    {
        return this.owner;
    }

    public AffineTransform GetTarget()
    {
        return this.target;
    }

    internal ushort GetCode()
    {
        return this.code;
    }

    internal short GetFirstValue()
    {
        // A null or empty array yields 0 instead of throwing.
        if (this.values == null || this.values.Length == 0)
            return 0;

        return this.values[0];
    }

    internal short GetSecondValue()
    {
        if (this.values == null || this.values.Length < 2)
            return 0;

        return this.values[1];
    }
}

/// <summary>
/// Exposes a fixed registry of named values that is built once and shared by every instance.
/// </summary>
internal sealed class AlignmentAdjustDescriptor : TypeNameReader
{

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetDisplayName()
    {
        return StringDecoder.DecodeString(312674738);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetAlignment()
    {
        return CssProperty.AlignmentAdjust;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool AllowsNull()
    {
        // Unlike the caption-side descriptor, this property does not accept an empty value.
        return false;
    }

    public override ValueBase GetDefaultValue()
    {
        // Returns the same object registered under the first name in the registry.
        return (ValueCatalog.StandardProperties.bvjg);
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return AlignmentAdjustDescriptor.knownTypes;
    }

    #region Fields

    private static Registry<ValueBase> knownTypes;

    #endregion Fields

    #region Constructors and Destructors

    /// <summary>
    /// Runs once before the type is first used, so all twelve entries are present by the time
    /// GetKnownTypes returns the registry.
    /// </summary>
    static AlignmentAdjustDescriptor()
    {
        knownTypes = new Registry<ValueBase>();

        knownTypes.ceqf(StringDecoder.DecodeString(312694298), ValueCatalog.StandardProperties.bvjg);
        knownTypes.ceqf(StringDecoder.DecodeString(312694283), ValueCatalog.StandardProperties.bvjx);
        knownTypes.ceqf(StringDecoder.DecodeString(312694289), ValueCatalog.StandardProperties.bvks);
        knownTypes.ceqf(StringDecoder.DecodeString(312694335), ValueCatalog.StandardProperties.bvkt);
        knownTypes.ceqf(StringDecoder.DecodeString(312695256), ValueCatalog.StandardProperties.bvkl);
        knownTypes.ceqf(StringDecoder.DecodeString(312695238), ValueCatalog.StandardProperties.bvkk);
        knownTypes.ceqf(StringDecoder.DecodeString(312695277), ValueCatalog.StandardProperties.bvkm);
        knownTypes.ceqf(StringDecoder.DecodeString(312695290), ValueCatalog.StandardProperties.bvkn);
        knownTypes.ceqf(StringDecoder.DecodeString(312695172), ValueCatalog.StandardProperties.bvko);
        knownTypes.ceqf(StringDecoder.DecodeString(312695186), ValueCatalog.StandardProperties.bvkp);
        knownTypes.ceqf(StringDecoder.DecodeString(312695203), ValueCatalog.StandardProperties.bvku);
        knownTypes.ceqf(StringDecoder.DecodeString(312695221), ValueCatalog.StandardProperties.bvkq);
    }

    #endregion Constructors and Methods
}

/// <summary>
/// Follows the same pattern as the alignment descriptor, with a two-entry registry and empty values
/// allowed.
/// </summary>
internal sealed class CaptionSideDescriptor : NamedValueReader
{

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312701524);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetKind()
    {
        return CssProperty.CaptionSide;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmptyAllowed()
    {
        return true;
    }

    public override ValueBase CreateRoot()
    {
        // The root value is the first of the two registered values.
        return (ValueCatalog.StandardProperties.bvka);
    }

    public override Registry<ValueBase> GetLookup()
    {
        return CaptionSideDescriptor.lookup;
    }

    #region Fields

    private static Registry<ValueBase> lookup;

    #endregion Fields

    #region Constructors and Destructors

    static CaptionSideDescriptor()
    {
        lookup = new Registry<ValueBase>();

        lookup.ceqf(StringDecoder.DecodeString(312694361), ValueCatalog.StandardProperties.bvka);
        lookup.ceqf(StringDecoder.DecodeString(312694383), ValueCatalog.StandardProperties.bvkb);
    }

    #endregion Constructors and Methods
}

internal sealed class LabeledOperandPair : UnsupportedDataReader
{

    [System.Runtime.CompilerServices.SpecialName]
    public override string ToDisplayString()
    {
        // Builds a decoded prefix, then the first style's text, then the separator and second text
        // only when a second style exists, and ends with ')'.
        return new StringBuilder(StringDecoder.DecodeString(312674944))
                  .Append(this.first.GetStringValue())
                  .Append(this.second != null
                          ? StringDecoder.DecodeString(312690111) +
                            this.second.GetStringValue()
                          : string.Empty)
                  .Append(')')
                  .ToString();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void AssignText(string text)
    {
        // Setting text is not supported, and any call throws CodedException with code 15.
        throw new CodedException((ushort)15);
    }

    public override LocalizedText GetDescriptor()
    {
        string firstValue = first.GetStringValue();
        // The second style is optional, and null is passed through to LocalizedText.Create in its
        // place.
        string secondValue = second == null ? null : second.GetStringValue();

        return LocalizedText.Create(firstValue, secondValue, null);
    }

    #region Fields

    private LineStyleBase first;
    private LineStyleBase second;

    #endregion Fields

    #region Constructors and Destructors

    /// <summary>
    /// The first style is dereferenced by ToDisplayString and GetDescriptor, so it must not be
    /// null, while second may be null.
    /// </summary>
    public LabeledOperandPair(LineStyleBase first, LineStyleBase second)
        : base(25)
    {
        this.first = first;
        this.second = second;
    }

    #endregion Constructors and Methods
}

/// <summary>
/// Only the constructor assigns the two records, and the getters return them exactly as given,
/// including null.
/// </summary>
internal sealed class EndpointPair
{
    #region Fields

    private ShapeModifierRecord left;

    private ShapeModifierRecord right;

    #endregion Fields

    #region Constructors and Destructors

    internal EndpointPair(ShapeModifierRecord left, ShapeModifierRecord right)
    {
        this.left = left;
        this.right = right;
    }

    #endregion Constructors and Methods

    public ShapeModifierRecord GetLeft()
    {
        return this.left;
    }

    public ShapeModifierRecord GetRight()
    {
        return this.right;
    }
}

/*
 * Five independent internal types share this file and none of them uses another's state.
 * ExpressionPair reads a two-element DER sequence into a general name and an octet string, and
 * writes them back in the same order. MembershipPredicate tests whether a resolved item occurs in
 * a resolved collection. UnsupportedSaveHandler and RotateHandlerRegistry route conversion and
 * rotate requests by document format, and turn formats they cannot handle into
 * FileTypeNotSupportedException. CircleShape holds a CSS circle() value, checks it when it is
 * built or changed, and compares by value.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
internal sealed class ExpressionPair : AsnEncodable
{
    /// <summary>
    /// Returns an existing ExpressionPair unchanged, wraps an EncodableSequence, and otherwise
    /// throws ArgumentException naming the runtime type. A null obj reaches obj.GetType() and so
    /// throws NullReferenceException instead.
    /// </summary>
    public static ExpressionPair Parse(object obj)
    {
        if (obj is ExpressionPair) {
            return (ExpressionPair)obj;
        }
        if (obj is EncodableSequence) {
            return new ExpressionPair((EncodableSequence)obj);
        }

        throw new System.ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }

    /// <summary>
    /// The tagged object is first unwrapped into a sequence, with the explicitly flag passed
    /// through, so the result is always built by the sequence constructor through Parse.
    /// </summary>
    public static ExpressionPair Create(Asn1TaggedObject obj, bool explicitly)
    {
        return Parse(EncodableSequence.FromParser(obj, explicitly));
    }
    public GeneralName GetLeft()
    {
        ExpressionPair pair = this;
        {
            return pair.left;
        }
    }
    public OctetStringWrapper GetRight()
    {
        ExpressionPair pair = this;
        {
            return pair.right;
        }
    }
    /// <summary>
    /// Encodes left then right, the same positions the constructor reads, so element order survives
    /// a parse and re-encode round trip.
    /// </summary>
    public override PdfObject GetContent()
    {
        return new DerSequence(new AsnEncodable[] { left, right });
    }

    private readonly GeneralName left;
    private readonly OctetStringWrapper right;
    /// <summary>
    /// Reads only positions 0 and 1; any later elements of the sequence are not kept and will not
    /// appear in GetContent.
    /// </summary>
    private ExpressionPair(EncodableSequence sequence)
    {
        left = GeneralName.beng(sequence[0]);
        right = OctetStringWrapper.FromObject(sequence[1]);
    }
}
/// <summary>
/// The outcome is not cached: both nodes are resolved again on every Object() call.
/// </summary>
internal sealed class MembershipPredicate : IObjectHolder, ExpressionTarget
{
    internal static IObjectHolder Create(ResolvableNode collection, ResolvableNode item)
    {
        return new MembershipPredicate(collection, item);
    }
    /// <summary>
    /// The item is resolved once and then compared with each element through static object.Equals,
    /// so two nulls match and value types use their own Equals. Returns boxed true on the first
    /// match and false after a full pass, including for an empty collection. The collection must
    /// resolve to an IEnumerable, or the cast throws InvalidCastException.
    /// </summary>
    object IObjectHolder.Object()
    {
        object value = itemNode.Object();
        foreach (object x in (System.Collections.IEnumerable)collectionNode.Object()) {
            if (Equals(x, value)) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Declares bool, matching the boxed true/false that Object() returns.
    /// </summary>
    System.Type ExpressionTarget.__n4f6d35719f9a77244a2c6c2b()
    {
        return typeof(bool);
    }
    /// <summary>
    /// No constant or default value exists, because the result is known only after both nodes are
    /// resolved in Object().
    /// </summary>
    object ExpressionTarget.GetConstantValue()
    {
        return null;
    }
    object ExpressionTarget.GetDefaultValue()
    {
        return null;
    }
    bool ExpressionTarget.IsValid()
    {
        return false;
    }

    private readonly ResolvableNode collectionNode;
    private readonly ResolvableNode itemNode;
    private MembershipPredicate(ResolvableNode collection, ResolvableNode item)
    {
        collectionNode = collection;
        itemNode = item;
    }
}
/// <summary>
/// Both write paths throw before touching the output stream and ignore the cancellation token. The
/// message names the source file extension and the target format extension, and the page variant
/// adds "by page".
/// </summary>
internal sealed class UnsupportedSaveHandler : ConversionJob
{
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        throw new GalnoRas.Conversion.Exceptions.FileTypeNotSupportedException(string.Format("Can not save {0} to {1}", document.FileType().Extension, GetQuavaLioptions().Format.Extension));
    }
    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
    {
        throw new GalnoRas.Conversion.Exceptions.FileTypeNotSupportedException(string.Format("Can not save {0} to {1} by page", document.FileType().Extension, GetQuavaLioptions().Format.Extension));
    }
}
internal sealed class RotateHandlerRegistry : ResetBase
{
    /// <summary>
    /// Dictionary.Add throws ArgumentException on an existing key, and nothing here clears the map.
    /// So each format can be registered only once per instance.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<DocumentFormat, IStreamDecoder> handlers = new System.Collections.Generic.Dictionary<DocumentFormat, IStreamDecoder>();
    /// <summary>
    /// Fills the map immediately, so GetHandler works as soon as construction finishes.
    /// </summary>
    public RotateHandlerRegistry()
    {
        OnReset();
    }
    /// <summary>
    /// Only Pdf, Xps, Oxps and Tex get a PdfPageRotator. Every other listed format gets an
    /// UnsupportedRotateHandler, and each entry gets its own instance. A format missing from this
    /// list is rejected later by GetHandler.
    /// </summary>
    protected override void OnReset()
    {
        handlers.Add(DocumentFormat.Pdf, CreatePageRotator());
        handlers.Add(DocumentFormat.Xps, CreatePageRotator());
        handlers.Add(DocumentFormat.Oxps, CreatePageRotator());
        handlers.Add(DocumentFormat.Epub, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Tex, CreatePageRotator());
        handlers.Add(DocumentFormat.Doc, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Docm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Docx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Dot, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Dotm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Dotx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Rtf, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Odt, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Ott, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Html, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Mht, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Txt, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Csv, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Garvira, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xls, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xlsx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xlsm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xlsb, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Ods, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xltm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xltx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xlt, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Xlam, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Ppt, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Pptx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Pps, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Ppsx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Odp, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Otp, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Pptm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Ppsm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vsd, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vsdx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vsdm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vssx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vssm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vtx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vstm, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vdx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vstx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.Vsx, CreateUnsupportedHandler());
        handlers.Add(DocumentFormat.One, CreateUnsupportedHandler());
    }
    /// <summary>
    /// Formats are handled in two ways. An unregistered format throws the Merger
    /// FileTypeNotSupportedException here, with the format in the message. A registered but
    /// non-rotatable format returns a handler: Docx, for example, returns an
    /// UnsupportedRotateHandler rather than throwing.
    /// </summary>
    public IStreamDecoder GetHandler(DocumentFormat format)
    {
        RotateHandlerRegistry registry = this;
        {
            if (!registry.handlers.ContainsKey(format)) {
                throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format("Requested rotate operation for '{0}' document type is not supported", format));
            }
            return handlers[format];
        }
    }
    /// <summary>
    /// A new instance is created on every call, so no two formats share a handler object.
    /// </summary>
    private IStreamDecoder CreatePageRotator()
    {
        return new PdfPageRotator();
    }
    private IStreamDecoder CreateUnsupportedHandler()
    {
        return new UnsupportedRotateHandler();
    }
}
/// <summary>
/// Keeps the rule that the radius and the position are never both null. The constructors, Create
/// and both setters check this rule.
/// </summary>
internal sealed class CircleShape : IEquatableKey, IEquatableText, System.IEquatable<IEquatableText>, System.IEquatable<CircleShape>
{
    /// <summary>
    /// Starts with radius CssLength2.aasc and no position, which is the only state here built
    /// without validation from the caller.
    /// </summary>
    internal CircleShape()
    {
        shapeRadius = CssLength2.aasc;
    }
    internal System.Nullable<CssLength2> ShapeRadius()
    {
        CircleShape shape = this;
        {
            return shape.shapeRadius;
        }
    }
    /// <summary>
    /// Null is accepted only while a position is already set, so clearing both is impossible; set
    /// the position first. A non-null value is rejected when aass() is true (reported as negative)
    /// or when aasu() is true (reported as unitless non-zero).
    /// </summary>
    internal void ShapeRadius(System.Nullable<CssLength2> value)
    {
        if (value == null && position == null) {
            throw new System.ArgumentNullException("value", "Cannot set NULL value for shape-radius, because position is also NULL. Specify non-NULL position first.");
        }
        if (value != null && value.Value.aass()) {
            throw new System.ArgumentOutOfRangeException("value", value.Value, "Negative length values are prohibited");
        }
        if (value != null && value.Value.aasu()) {
            throw new System.ArgumentOutOfRangeException("value", value.Value, "Unitless non-zero length values are prohibited");
        }
        shapeRadius = value;
    }
    internal System.Nullable<BackgroundPosition2> Position()
    {
        CircleShape shape = this;
        {
            return shape.position;
        }
    }
    /// <summary>
    /// Null is allowed only when a radius is present. A non-null position is stored without any
    /// further check.
    /// </summary>
    internal void Position(System.Nullable<BackgroundPosition2> value)
    {
        if (value == null && shapeRadius == null) {
            throw new System.ArgumentNullException("value", "Cannot set NULL value for position, because shape-radius is also NULL. Specify non-NULL shape-radius first.");
        }
        position = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool HashKey()
    {
        return position == null && shapeRadius != null && shapeRadius.Value.aash();
    }
    /// <summary>
    /// Examples: radius r alone gives "circle(r)", position p alone gives "circle(at p)", and both
    /// give "circle(r at p)".
    /// </summary>
    public override string ToString()
    {
        var radius = shapeRadius;
        var arg0 = radius == null ? null : radius.ToString();
        var at = position;
        var arg1 = at == null ? null : at.ToString();
        if (arg0 == null && arg1 != null) {
            return string.Format("circle(at {0})", arg1);
        }
        if (arg0 != null && arg1 == null) {
            return string.Format("circle({0})", arg0);
        }
        return string.Format("circle({0} at {1})", arg0, arg1);
    }
    /// <summary>
    /// Reference equality, including both null, returns true early, and a single null returns
    /// false. Otherwise the radius must match in presence and value, and then the position must
    /// match the same way. For example, two radius-only shapes with equal radii are equal.
    /// </summary>
    private static bool AreEqual(CircleShape first, CircleShape second)
    {
        if ((object)first == (object)second) {
            return true;
        }
        if ((object)first == null || (object)second == null) {
            return false;
        }
        var firstRadius = first.shapeRadius;
        var secondRadius = second.shapeRadius;
        if (firstRadius.HasValue == secondRadius.HasValue && (!firstRadius.HasValue || firstRadius.GetValueOrDefault() == secondRadius.GetValueOrDefault())) {
            var firstPosition = first.position;
            var secondPosition = second.position;
            if (firstPosition.HasValue != secondPosition.HasValue) {
                return false;
            }
            if (firstPosition == null) {
                return true;
            }
            return firstPosition.GetValueOrDefault() == secondPosition.GetValueOrDefault();
        }
        return false;
    }
    public bool Equals(CircleShape other)
    {
        CircleShape shape = this;
        {
            return AreEqual(shape, other);
        }
    }
    bool System.IEquatable<IEquatableText>.Equals(IEquatableText other)
    {
        return EqualsShape(other);
    }
    public bool EqualsShape(IEquatableText other)
    {
        CircleShape shape = other as CircleShape;
        return AreEqual(this, shape);
    }
    public bool KeyEquals(IEquatableKey other)
    {
        CircleShape shape = other as CircleShape;
        return AreEqual(this, shape);
    }
    /// <summary>
    /// A non-CircleShape argument becomes null through the as cast, and AreEqual then returns
    /// false. A null obj returns false before AreEqual is reached.
    /// </summary>
    public override bool Equals(object obj)
    {
        CircleShape shape = obj as CircleShape;
        if (obj == null) {
            return false;
        }
        return AreEqual(this, shape);
    }
    /// <summary>
    /// Both operators go through AreEqual, so comparing two null references gives true without
    /// dereferencing either.
    /// </summary>
    public static bool operator ==(CircleShape first, CircleShape second)
    {
        return AreEqual(first, second);
    }
    public static bool operator !=(CircleShape first, CircleShape second)
    {
        return !AreEqual(first, second);
    }
    /// <summary>
    /// Throws when both arguments are null, then applies the same radius checks as the ShapeRadius
    /// setter. Position is not validated. Example: Create(null, p) yields a shape that prints
    /// "circle(at p)".
    /// </summary>
    public static CircleShape Create(System.Nullable<CssLength2> shapeRadius, System.Nullable<BackgroundPosition2> position)
    {
        if (shapeRadius == null && position == null) {
            throw new System.ArgumentException("At least one argument should be null");
        }
        if (shapeRadius != null && shapeRadius.Value.aass()) {
            throw new System.ArgumentOutOfRangeException("shapeRadius", shapeRadius.Value, "Negative radius values are prohibited");
        }
        if (shapeRadius != null && shapeRadius.Value.aasu()) {
            throw new System.ArgumentOutOfRangeException("shapeRadius", shapeRadius.Value, "Unitless non-zero radius values are prohibited");
        }
        return new CircleShape(shapeRadius, position);
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<CssLength2> shapeRadius;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Nullable<BackgroundPosition2> position;
    /// <summary>
    /// Stores both values without checks; in this file it is called only from Create, after
    /// validation.
    /// </summary>
    private CircleShape(System.Nullable<CssLength2> shapeRadius, System.Nullable<BackgroundPosition2> position)
    {
        this.shapeRadius = shapeRadius;
        this.position = position;
    }
}

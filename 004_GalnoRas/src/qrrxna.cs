/*
 * Groups several unrelated document-processing helpers: a one-byte CSS value for
 * column-rule-style, a lazily loaded EML mail message that can be saved back to a stream, an HTML
 * audio element that maps between attribute collections and typed fields, a spreadsheet metadata
 * signature store, an entropy source tied to domain parameters, an enumerator over table shapes in
 * a slide presentation, a metering mode description table and a page-margin adapter over a
 * spreadsheet page setup. The types share no state with one another; each works only on its own
 * fields or on objects passed in. The audio element has the most internal coupling: FromElement
 * splits attributes into fields and an embedded resource, and UpdateSourceAttribute writes those
 * fields back as attributes. Both methods, and CloneNode, must keep the same five attribute names
 * in step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Aspose.Email;

/// <summary>
/// Stores the whole property value in a single byte: codes 0 to 9 hold a line style taken from
/// BorderStyle3, and codes 10, 11 and 12 hold the CSS-wide keywords inherit, initial and unset.
/// </summary>
internal struct ColumnRuleStyle2 : IValueItem, ICssValue, IEquatable<IValueItem>, IEquatable<ColumnRuleStyle2>
{
    /// <summary>
    /// Gets the name of the CSS (Cascading Style Sheets) property.
    /// </summary>
    public const string Name =
        "column-rule-style"
        ;

    /// <summary>
    /// The only state of the value; equality, hashing, serialization and every classification
    /// property read this byte alone.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte code;

    /// <summary>
    /// Private, so values come only from FromStyle or the three keyword fields, which keeps the
    /// code within the ranges the other members decode.
    /// </summary>
    private ColumnRuleStyle2(byte value)
    {
        code =
            value
            ;
    }

    /// <summary>
    /// Defines the property value that holds the <c>none</c> line style.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly
        ColumnRuleStyle2 Default =
            FromStyle(BorderStyle3.None)
            ;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle2 Inherit = new ColumnRuleStyle2(10);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle2 Initial = new ColumnRuleStyle2(11);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly ColumnRuleStyle2 Unset = new ColumnRuleStyle2(12);

    public string PropertyName
    {
        get { return Name; }
    }

    public bool IsValid
    {
        get { return false; }
    }

    public CssValueKind ValueKind
    {
        get { return default(CssValueKind); }
    }

    public bool IsDefault
    {
        get { return this.code == 0; }
    }

    /// <summary>
    /// Codes 10 to 12 are the keywords, so anything above 9 is treated as a keyword.
    /// </summary>
    public bool IsCssWideKeyword
    {
        get { return this.code > 9; }
    }

    /// <summary>
    /// Determines whether the property value is style-defined.
    /// </summary>
    /// <returns>Returns <b>true</b> if the property value is style-defined, otherwise <b>false</b>.</returns>
    public bool IsStyleDefined()
    {
        // A byte is never negative, so the result depends only on the upper bound of 9; this is
        // the same range that ValueString maps to a style name.
        return this.code >= 0 && this.code <= 9
            ;
    }

    /// <summary>
    /// Returns the line style object that holds the style-defined property value.
    /// </summary>
    /// <returns>
    /// Returns the line style object
    /// that holds the style-defined property value.
    /// </returns>
    public BorderStyle3 GetStyle()
    {
        // For example, Inherit holds code 10, so GetStyle throws for it, while a value built by
        // FromStyle with a code from 0 to 9 returns the matching BorderStyle3.
        return IsStyleDefined()
            ? BorderStyle3.FromByte(this.code)
            : throw new InvalidOperationException("Current value is not a style-defined")
            ;
    }

    public string ValueString
    {
        get
        {
            // Checks the ranges in order: style codes become the style's name, 10 to 12 become
            // keyword text, and any other code throws, so both CSS writers below throw for such a
            // value as well.
            return
                0 <= this.code && this.code <= 9
                    ? BorderStyle3.FromByte(this.code).GetName()
                    : this.code == 10
                        ? "inherit"
                        : this.code == 11
                            ? "initial"
                            : this.code == 12
                                ? "unset"
                                : throw new InvalidOperationException(
                                    string.Format("Unexpected value '{0}' has occurred", this.code)
                                  )
                ;
        }
    }

    /// <summary>
    /// Builds the declaration from the fixed property name and ValueString, so a keyword value is
    /// rendered with its keyword text, for example "unset".
    /// </summary>
    public string ToCssString(IStringAttributes options)
    {
        return HtmlSerializer.FormatCssDeclaration(
                                    Name
                                    , ValueString
                                    , options
                                  );
    }

    public void WriteCss(
        IStringAttributes
             options
      , TextWriter
            writer
    )
    {
        HtmlSerializer.WriteCssDeclaration(
                 Name
                 , ValueString
                 , options
                 , writer
               );

    }

    public bool Equals(ColumnRuleStyle2 other)
    {
        return this.code
            == other.code
            ;
    }

    /// <summary>
    /// Routes through the object overload, so an IValueItem that is not a ColumnRuleStyle2 compares
    /// unequal, and one that is compares by its code.
    /// </summary>
    bool IEquatable<IValueItem>.Equals(IValueItem other)
    {
        return Equals(
                 (object)other
               );
    }

    /// <summary>
    /// Indicates whether this instance and a specified object are equal.
    /// </summary>
    /// <param name="obj">Another object to compare to.</param>
    /// <returns>
    /// <b>true</b> if <paramref name="obj" /> and this instance are the same type and represent
    /// the same value; otherwise, <b>false</b>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // The type test comes before the unboxing cast, so null or any other type returns false
        // and never throws.
        return obj != null && obj is ColumnRuleStyle2 && Equals(
                (ColumnRuleStyle2)obj
              )
                 ;
    }

    /// <summary>
    /// Returns the hash code for this instance.
    /// </summary>
    /// <returns>A 32-bit signed integer that is the hash code for this instance.</returns>
    public override int GetHashCode()
    {
        // Hashes the same byte that the equality members compare, so equal values always produce
        // equal hash codes.
        return this.code.GetHashCode();
    }

    /// <summary>
    /// Indicates whether the values of two specified <see cref="ColumnRuleStyle2"/> objects are equal.
    /// </summary>
    /// <param name="left">A <see cref="ColumnRuleStyle2"/> object to compare.</param>
    /// <param name="right">A <see cref="ColumnRuleStyle2"/> object to compare.</param>
    /// <returns>true if the <paramref name="left"/> and <paramref name="right"/> parameters have the same value; otherwise, false.</returns>
    public static bool operator ==(ColumnRuleStyle2 left, ColumnRuleStyle2 right)
    {
        return left.code == right.code;
    }

    /// <summary>
    /// Indicates whether the values of two specified <see cref="ColumnRuleStyle2"/> objects are not equal.
    /// </summary>
    /// <param name="left">A <see cref="ColumnRuleStyle2"/> object to compare.</param>
    /// <param name="right">A <see cref="ColumnRuleStyle2"/> object to compare.</param>
    /// <returns>true if <paramref name="left"/> and <paramref name="right"/> have different values; otherwise, false.</returns>
    public static bool operator !=(ColumnRuleStyle2 left, ColumnRuleStyle2 right)
    {
        return left.code != right.code;
    }

    /// <summary>
    /// Initializes a <see cref="ColumnRuleStyle2"/> from a line style.
    /// </summary>
    /// <param name="lineStyle">The style-defined property value</param>
    public static ColumnRuleStyle2 FromStyle(BorderStyle3 lineStyle)
    {
        // Takes the byte from the line style with no range check here, so ValueString and GetStyle
        // depend on GetValue returning a code from 0 to 9.
        return new ColumnRuleStyle2(lineStyle.GetValue());
    }
}

/// <summary>
/// Loads a MailMessage from the loader's stream when the value is first needed, can write it back
/// as EML, and disposes it when the loader releases it.
/// </summary>
internal sealed class EmlMailMessageSerializer : LazyLoader<MailMessage>
{
    /// <summary>
    /// Resolved once per type from the assembly that defines MailMessage, by a constructor
    /// signature of four long parameters called with zeros; ConfigureLoadOptions is its only user.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly object optionsHandler =
        ByteHelper.FindInstance(typeof(MailMessage).Assembly
            , new Type[]
                {
                    typeof(long),
                    typeof(long),
                    typeof(long),
                    typeof(long)
                }
            , new object[]
                {
                    0L,
                    0L,
                    0L,
                    0L
                });

    /// <summary>
    /// The target stream must support SetLength, which in .NET generally means a writable, seekable
    /// stream.
    /// </summary>
    internal void SaveToStream(Stream to)
    {
        EmlSaveOptions so;

        var msg = GetValue();
        // Truncates first so that a shorter message does not leave earlier trailing bytes behind
        // the newly saved content.
        to.SetLength(0);

        // Saves as EML while keeping embedded messages and signed content as they are; skipping
        // validity checks lets messages that fail those checks still be written.
        so = new EmlSaveOptions(MailMessageSaveType.EmlFormat)
        {
            PreserveEmbeddedMessageFormat = true,
            PreserveSignedContent = true,
            CheckBodyContentEncoding = true,
            FileCompatibilityMode = FileCompatibilityMode.SkipValidityChecking
        };

        msg.Save(to, so);
    }

    protected override MailMessage CreateValue()
    {
        // Rewinds before every load because earlier reads of the same stream may have left its
        // position at the end, which would make the parse start from there.
        this.GetStream().Seek(
                0
                , System.IO.SeekOrigin.Begin
                );

        EmlLoadOptions o = new EmlLoadOptions()
                           {
                               PreserveEmbeddedMessageFormat = true,
                               PreserveTnefAttachments = true
                           };

        // Passes the load options on through ConfigureLoadOptions with the flag set and no text
        // before MailMessage.Load reads them.
        ConfigureLoadOptions(o, true, null);

        return
            MailMessage.Load(
                    this.GetStream()
                    , o
                    );
    }

    /// <summary>
    /// Disposes the message when the loader gives it up, so a caller must not keep using a value it
    /// received after that release.
    /// </summary>
    protected override void OnValueReleased(MailMessage value)
    {
        value.Dispose();
    }

    /// <summary>
    /// Packs the options, the flag and the encoded text into one argument array and hands it to the
    /// resolved handler object through its Equals method; the Boolean result is not used.
    /// </summary>
    private static void ConfigureLoadOptions(LoadOptions options, bool enable, string text)
    {
        object[] arguments =
            new object[]
            {
                options,
                enable,
                ByteHelper.XorEncodeSingle(text, 30)
            };

        optionsHandler.Equals(
                arguments
           );
    }
}

/// <summary>
/// Represents an HTML audio element whose src, autoplay, controls, loop and muted attributes are
/// held as typed fields rather than in the attribute collection.
/// </summary>
internal sealed class AudioElement : ParentElement
{
    public const string TagName =
        "audio"
        ;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool autoPlay;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool controls;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool loop;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool muted;

    /// <summary>
    /// Text of an external or unparsed src; SetSource turns whitespace-only input into null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string source;

    /// <summary>
    /// Decoded embedded audio taken from a base64 data URI; when it is set, UpdateSourceAttribute
    /// prefers it over source.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AudioResource resource;

    public override string ElementName
    {
        get { return TagName; }
    }

    /// <summary>
    /// Adding controls also marks the element as interactive; without controls it stays flow,
    /// phrasing and embedded content.
    /// </summary>
    public override ElementCategory GetNodeType
    {
        // https://html.spec.whatwg.org/multipage/media.html#the-audio-element
        get
        {
            var result =
                    ElementCategory.Flow |
                    ElementCategory.Phrasing |
                    ElementCategory.Embedded;

            if (controls)
            {
                result |= ElementCategory.Interactive;
            }

            return result;
        }
    }

    protected internal override ElementCategory ContentCategory
    {
        // https://html.spec.whatwg.org/multipage/media.html#the-audio-element
        get { return ElementCategory.None; }
    }

    /// <summary>
    /// A null child throws, while a nested audio or video child gives an error message instead of
    /// an exception; any other element name gives ErrorMessage.Empty.
    /// </summary>
    public override ErrorMessage ValidateChild<T>(T childElement)
    {
        if (ValueValidator.IsNull(childElement))
        {
            throw new System.ArgumentNullException(
                    "childElement"
                  );
        }

        return
            childElement.ElementName == TagName ||
            childElement.ElementName == "video"
                ? new ErrorMessage(
                    "AUDIO and VIDEO elements cannot be children of the parent AUDIO element"
                  )
                : ErrorMessage.Empty
                ;
    }

    /// <summary>
    /// The five attributes mirrored in fields are left out of the attribute copy because the fields
    /// above already carry them, and UpdateSourceAttribute writes them back later.
    /// </summary>
    protected internal override CssNodeBase CloneNode()
    {
        var copy = new AudioElement();

        copy.autoPlay = this.autoPlay;
        copy.controls = this.controls;
        copy.loop = this.loop;
        copy.muted = this.muted;

        copy.source = this.source;
        copy.resource = this.resource;

        AttributeCollection2.CopyExcept(
            this.GetAttributes()
            , copy.GetAttributes()
            , new[]
                {
                    "src",
                    "autoplay",
                    "controls",
                    "loop",
                    "muted"
                }
            );

        return copy;
    }

    /// <summary>
    /// Writes the fields back into the attribute collection: first the src value is resolved, then
    /// the four boolean flags are synced.
    /// </summary>
    public void UpdateSourceAttribute(IResourceNameProvider writer, ItemCollection3 outputDocument)
    {
        // Determine a SRC attribute value

        string src;

        // Without a resource, the plain source string is used, and null or whitespace-only text
        // becomes an empty src.
        if (this.resource == null)
        {
            // external resource; or embedded resource that save handler is not defined for
            if (TextDirectionHelper.IsWhiteSpaceOnly(this.source))
            {
                src = string.Empty;
            }
            else
            {
                src = this.source;
            }
        }
        else
        {
            // embedded resource, a save handler is defined

            if (writer != null)
            {
                // nice case, a writer object found, calling its save method

                try
                {
                    // With both a resource and a writer, src becomes whatever the writer's
                    // BuildDataUri returns for that resource.
                    src =
                        writer.BuildDataUri(
                          this.resource
                        );
                }
                catch(Exception e)
                {
                    // A failing writer does not stop the update: the failure is added to
                    // outputDocument when one was given, and src falls back to the resource's file
                    // name.
                    outputDocument?.Add(
                        new WrappedFailure(
                          string.Format(
                              "Exception '{0}' was thrown while " +
                              "executing a provided '{1}.SaveOneResource()' " +
                              "method for the audio resource '{2}' " +
                              "with MIME-type '{3}' in AUDIO element",
                              e == null ? "NULL" : e.GetType().Name,
                              writer.GetType().Name,
                              this.resource.FullFileName,
                              this.resource.GetFormatInfo().MimeCode
                          ),
                          e
                        ));

                    src = resource.FullFileName;
                }
            }
            else
            {
                // not nice case, no writer object found, using the default format
                src = 
                    this.resource.FullFileName;
            }
        }

        // The src attribute is always set, even to an empty string.
        attributes.SetAttribute(
            "src"
            , src
            );

        // A flag is written when the attribute already exists or the field is true; for example,
        // an existing autoplay attribute with autoPlay false is replaced by a false flag, while a
        // missing attribute with a false field stays absent.
        if(attributes.Contains("autoplay") || autoPlay)
        {
            attributes.AddOrReplace(
                new NamedFlag(
                    "autoplay",
                    autoPlay
                    )
              );
        }

        if(attributes.Contains("controls") || controls)
        {
            attributes.AddOrReplace(
                 new NamedFlag(
                    "controls",
                    controls
                    )
                );
        }

        if(attributes.Contains("loop") || loop)
        {
            attributes.AddOrReplace(
                 new NamedFlag(
                    "loop",
                    loop
                    )
                );
        }

        if(attributes.Contains("muted") || muted)
        {
            attributes.AddOrReplace(
                 new NamedFlag(
                    "muted",
                    muted
                    )
                );
        }
    }

    public bool GetAutoPlay()
    {
        return
            this.autoPlay;
    }

    public void SetAutoPlay(bool value)
    {
        autoPlay =
            value;
    }

    public bool GetControls()
    {
        return
            this.controls;
    }

    public void SetControls(bool value)
    {
        controls =
            value;
    }

    public bool GetLoop()
    {
        return
            this.loop;
    }
    public void SetLoop(bool value)
    {
        loop =
            value;
    }

    public bool GetMuted()
    {
        return
            this.muted;
    }
    public void SetMuted(bool value)
    {
        muted =
            value;
    }

    public string GetSource()
    {
        return
            this.source;

    }
    /// <summary>
    /// Stores null for whitespace-only input, so GetSource returns either null or non-blank text.
    /// </summary>
    public void SetSource(string value)
    {
        this.source =
            TextDirectionHelper.IsWhiteSpaceOnly(
                value
                )
                ? null
                : value;
    }

    public AudioResource GetResource()
    {
        return
            this.resource;
    }
    public void SetResource(AudioResource value)
    {
        this.resource =
            value;
    }

    /// <summary>
    /// Builds an element from parsed attributes; a null or empty collection returns an element
    /// whose fields are all at their defaults.
    /// </summary>
    internal static AudioElement FromElement(AttributeCollection2 element)
    {
        var copy = new AudioElement();

        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(element))
        {
            return copy;
        }

        var src =
                element.GetValue(
                    "src"
                )
            ;

        // A blank src leaves both source and resource unset.
        if(!TextDirectionHelper.IsWhiteSpaceOnly(src))
        {
            // Parsing an embedded base64 resource

            if(src.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
            {
                // A data URI whose base64 part cannot be extracted is kept unchanged as the source
                // string.
                var data =
                    Base64DataUri.ExtractBase64FromDataUri(
                        src
                    );

                if(data == null)
                {
                    copy.source =
                        src;
                }
                else
                {
                    // Decoded bytes go into an in-memory stream that the new AudioResource wraps
                    // under a freshly generated GUID name, so two parses of the same data URI give
                    // different names.
                    var stream =
                        new MemoryStream();
                
                    Base64DataUri.WriteBase64ToStream(
                        data
                        , stream
                        , true
                    );

                    var file =
                        new AudioResource(
                            Guid.NewGuid().ToString()
                            , stream
                            , false
                        );

                    copy.resource =
                        file;
                }
            }
            else
            {
                copy.source =
                    src;
            }
        }

        // The flags are set by attribute presence alone, so an attribute such as autoplay="false"
        // still sets autoPlay to true.
        copy.autoPlay = element.Contains(
                                "autoplay"
                            );

        copy.controls = element.Contains(
                                "controls"
                            );

        copy.loop = element.Contains(
                                "loop"
                            );

        copy.muted = element.Contains(
                                "muted"
                            );

        // Every other attribute is copied unchanged, skipping the five already turned into fields.
        AttributeCollection2.CopyExcept(
            element
            , copy.GetAttributes()
            , new[]
            {
                "src",
                "autoplay",
                "controls",
                "loop",
                "muted"
            }
        );

        return copy;
    }
}

/// <summary>
/// Supplies spreadsheet metadata signatures to a signing operation; the set and remove steps do
/// nothing here.
/// </summary>
internal sealed class SpreadsheetSignatureHandler : TypeCache<SpreadsheetSignatureHandler>, IMetadataSignatureStore
{
    /// <summary>
    /// Create signature from appropriate document part
    /// </summary>
    /// <param name="operation">Operation that represents the document opened for signing</param>
    /// <param name="documentSignatureId">Signature id</param>
    /// <returns>created metadata signature</returns>
    public GalnoRas.Signature.Domain.MetadataSignature GetSignature(SignatureOperation operation, string documentSignatureId)
    {
        // Each call creates a new signature from the info key and the given id, adds it to the
        // operation's collection and returns the same instance, so changes the caller makes are
        // seen through the collection; repeated calls with the same id add further entries.
        GalnoRas.Signature.Domain.MetadataSignature signature =
            new GalnoRas.Signature.Domain.SpreadsheetMetadataSignature(
                    SignKeys.GetInfoKey()
                    , documentSignatureId);

        operation.GetSignatureCollection().Add(
                signature
                );

        return signature;
    }

    /// <summary>
    /// Not needed. The signature is not placed to the document in a default place.
    /// </summary>
    /// <param name="operation">Operation that represents the document opened for signing</param>
    /// <param name="documentSignature">Document signature object</param>
    public void SetSignature(SignatureOperation operation, GalnoRas.Signature.Domain.MetadataSignature documentSignature)
    {
    }

    /// <summary>
    /// Not needed
    /// </summary>
    /// <param name="operation">Operation that represents the document opened for signing</param>
    public void RemoveSignature(SignatureOperation operation)
    {
    }
}

/// <summary>
/// Holds the domain parameters or their object identifier together with a random source, and sizes
/// the base entropy source by the bit length of the parameters' order.
/// </summary>
internal sealed class ElementContext2 : EntropySource
{
    readonly DomainParameters domainParameters;
    readonly ObjectIdentifier parametersOid;

    public ElementContext2(DomainParameters parameters, RandomSource2 random)
        : base(
                random,
                parameters.GetOrder().GetBitLength()
                )
    {
        this.domainParameters =
            parameters;
    }

    /// <summary>
    /// Looks the parameters up by identifier and then keeps the identifier, so GetSourceItem is
    /// non-null only for instances built through this constructor.
    /// </summary>
    public ElementContext2(ObjectIdentifier oid, RandomSource2 random)
        : this(
                AsymmetricKeyParameters.GetByOid(oid)
                , random
                )
    {
        this.parametersOid =
            oid;
    }

    public DomainParameters GetElement()
    {
        return
            this.domainParameters;
    }

    public ObjectIdentifier GetSourceItem()
    {
        return
            this.parametersOid;
    }
}

/// <summary>
/// Walks every shape of every slide in order and stops on each table shape; slideIndex and
/// shapeIndex together mark the current table.
/// </summary>
internal sealed class TableShapeEnumerator : SequenceCursor
{
    readonly Aspose.Slides.ISlideCollection slides;
    int slideIndex = 0;
    /// <summary>
    /// Starts at -1 because MoveNextCore increments it before the first check, so the first shape
    /// checked is at index 0.
    /// </summary>
    int shapeIndex = -1;

    internal TableShapeEnumerator(Aspose.Slides.IPresentation presentation)
    {
        this.slides =
                presentation.Slides
                ;
    }

    /// <summary>
    /// Example: slide 0 holds a picture and a table and slide 1 holds one table. The first call
    /// stops at (0, 1), the second skips to (1, 0), and the third runs past the last slide and
    /// returns false. Later calls also return false because slideIndex stays at Count.
    /// </summary>
    protected override bool MoveNextCore()
    {
        while(this.slideIndex < this.slides.Count)
        {
            var shapes =
                    this.slides[
                        this.slideIndex
                        ].Shapes
                        ;

            this.shapeIndex++;

            while(this.shapeIndex < shapes.Count)
            {
                if (shapes[this.shapeIndex] is Aspose.Slides.ITable)
                {
                    return true;
                }

                this.shapeIndex++;
            }

            // Resets so that the increment at the top of the next pass begins the next slide at
            // shape 0.
            this.shapeIndex =
                -1;

            this.slideIndex++;
        }

        return false;
    }

    /// <summary>
    /// Reads the table at the current indices, so it is valid only after MoveNextCore has returned
    /// true.
    /// </summary>
    protected override DocumentTableRangeBase CreateItem(IRangeBounds bounds)
    {
        return
            new TableGrid(

                    (Aspose.Slides.ITable)

                    this.slides[
                        this.slideIndex
                        ].Shapes[
                            this.shapeIndex
                            ],

                    this.GetPosition(),

                    bounds
                    );
    }
}

/// <summary>
/// Maps metering mode codes 0 to 4 to readable descriptions.
/// </summary>
internal sealed class MeteringModeDescriptors : EnumValueInterpreter3<int>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static readonly Dictionary<int, string> descriptions =
        new Dictionary<int, string>()
        {
            { 0, "Specified metering mode" },
            { 1, "Evaluative metering" },
            { 2, "Partial metering" },
            { 3, "Spot metering" },
            { 4, "Center-weighted average" },
        }
        ;
}

/// <summary>
/// Exposes a spreadsheet page setup as page size and margins, reporting its values in points with
/// no unit conversion.
/// </summary>
internal sealed class SpreadsheetPageSetupAdapter : PageMarginsBase
{
    readonly GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetPageSetup pageSetup;

    public SpreadsheetPageSetupAdapter(GalnoRas.Watermark.Contents.Spreadsheet.SpreadsheetPageSetup pageSetup)
    {
        this.pageSetup = pageSetup;
    }

    public override double PageWidth
    {
        get { return pageSetup.Width; }
    }

    public override double PageHeight
    {
        get { return pageSetup.Height; }
    }

    public override GalnoRas.Watermark.UnitOfMeasurement MeasureUnit
    {
        get { return GalnoRas.Watermark.UnitOfMeasurement.Point; }
    }

    public override LengthUnit GetLayoutSettings
    {
        get { return default(LengthUnit); }
    }

    public override double LeftMargin
    {
        get { return pageSetup.LeftMargin; }
    }

    public override double RightMargin
    {
        get { return pageSetup.RightMargin; }
    }

    public override double TopMargin
    {
        get { return pageSetup.TopMargin; }
    }

    public override double BottomMargin
    {
        get { return pageSetup.BottomMargin; }
    }

    public override bool ShowsHeader
    {
        get { return true; }
    }

    public override bool ShowsFooter
    {
        get
        {
            return pageSetup.Width <= 0 || pageSetup.Height <= 0;
        }
    }
}

/*
 * Holds a versioned structure with an optional primary binding, a required secondary binding and
 * an Asn1Factory, and encodes it as an ItemList2 through GetDataHandle. Both field-taking
 * constructors set the version to IntegerValue.Zero. Factory methods accept an existing instance,
 * any object convertible to ValueList2, or a value source read directly or raw.
 */
using System;

internal sealed partial class SignedEnvelope : DocumentHandleBase
{
  private readonly IntegerValue version;
  private readonly Binding primary;
  private readonly Binding secondary;
  private readonly Asn1Factory options;

  public SignedEnvelope(Binding secondary, Asn1Factory options)
    : this((Binding) null, secondary, options)
  {
  }

  public SignedEnvelope(Binding primary, Binding secondary, Asn1Factory options)
  {
    this.version = IntegerValue.Zero;
    this.primary = primary;
    // A null secondary or options throws ArgumentNullException; a null primary is allowed and
    // changes the encoding.
    this.secondary = secondary ?? throw new ArgumentNullException(StringTable.GetString(1245997621));
    this.options = options ?? throw new ArgumentNullException(StringTable.GetString(1245997602));
  }

  public static SignedEnvelope FromObject(object value)
  {
    if (value == null)
      return (SignedEnvelope) null;
    // Any other non-null value is converted to a ValueList2 and passed to the list-based
    // constructor.
    return value is SignedEnvelope envelope ? envelope : new SignedEnvelope(ValueList2.FromObject(value));
  }

  public static SignedEnvelope FromStream(ValueSource2 source, bool isExplicit)
  {
    return new SignedEnvelope(ValueList2.FromSource(source, isExplicit));
  }

  public static SignedEnvelope FromStreamRaw(ValueSource2 source, bool isExplicit)
  {
    return new SignedEnvelope(ValueList2.FromSourceRaw(source, isExplicit));
  }

  public IntegerValue GetVersion()
  {
    return this.version;
  }

  public Binding GetPrimary()
  {
    return this.primary;
  }

  public Binding GetSecondary()
  {
    return this.secondary;
  }

  public Asn1Factory GetOptions()
  {
    return this.options;
  }

  public override Asn1Object GetDataHandle()
  {
    // With a primary the list has four elements, the primary wrapped in an ExplicitTag built with
    // 0; without it the list has three.
    return this.primary != null ? (Asn1Object) new ItemList2(new DocumentHandleBase[4]
    {
      (DocumentHandleBase) this.version,
      (DocumentHandleBase) new ExplicitTag(false, 0, (DocumentHandleBase) this.primary),
      (DocumentHandleBase) this.secondary,
      (DocumentHandleBase) this.options
    }) : (Asn1Object) new ItemList2(new DocumentHandleBase[3]
    {
      (DocumentHandleBase) this.version,
      (DocumentHandleBase) this.secondary,
      (DocumentHandleBase) this.options
    });
  }
}

/*
 * Holds a version and eight components of one structure, checks them on construction and emits
 * them as an ordered sequence through GetDataHandle. The version always starts from
 * DefaultVersion. Every component except optional must be non-null, or the constructor throws
 * ArgumentNullException. FromObject and the two Create methods build instances from other values
 * through ValueList2 helpers, and the getters return the stored components.
 */
using System;

#nullable disable
internal sealed partial class ArgumentSet : DocumentHandleBase
{
  private static readonly IntegerValue DefaultVersion = IntegerValue.dbxa;
  private readonly IntegerValue version;
  private readonly cin source;
  private readonly Binding target;
  private readonly Asn1Factory left;
  private readonly Binding right;
  private readonly IntegerValue number;
  private readonly Asn1Factory optional;
  private readonly Binding result;
  private readonly Asn1Factory finalValue;

  public ArgumentSet(
    cin source,
    Binding target,
    Asn1Factory left,
    Binding right,
    IntegerValue number,
    Asn1Factory optional,
    Binding result,
    Asn1Factory finalValue)
  {
    this.version = ArgumentSet.DefaultVersion;
    this.source = source ?? throw new ArgumentNullException(nameof (source));
    this.target = target ?? throw new ArgumentNullException(nameof (target));
    this.left = left ?? throw new ArgumentNullException(nameof (left));
    this.right = right ?? throw new ArgumentNullException(nameof (right));
    this.number = number ?? throw new ArgumentNullException(nameof (number));
    this.optional = optional;
    this.result = result ?? throw new ArgumentNullException(nameof (result));
    this.finalValue = finalValue ?? throw new ArgumentNullException(nameof (finalValue));
  }

  /// <summary>
  /// Returns null for null and the same instance when value already is an ArgumentSet; otherwise it
  /// wraps ValueList2.brye(value) in a new instance.
  /// </summary>
  public static ArgumentSet FromObject(object value)
  {
    if (value == null)
      return (ArgumentSet) null;
    return !(value is ArgumentSet argumentSet) ? new ArgumentSet(ValueList2.brye(value)) : argumentSet;
  }

  /// <summary>
  /// Differs from CreateStrict only in calling ValueList2.brye instead of bryf; both pass
  /// explicitTag through.
  /// </summary>
  public static ArgumentSet Create(ValueSource2 value, bool explicitTag) => new ArgumentSet(ValueList2.brye(value, explicitTag));

  public static ArgumentSet CreateStrict(ValueSource2 value, bool explicitTag) => new ArgumentSet(ValueList2.bryf(value, explicitTag));

  public cin GetSource() => this.source;

  public Binding GetTarget() => this.target;

  public Asn1Factory GetLeft() => this.left;

  public Binding GetRight() => this.right;

  public Binding GetResult() => this.result;

  public Asn1Factory GetOptional() => this.optional;

  public Asn1Factory GetFinal() => this.finalValue;

  /// <summary>
  /// The element order is fixed, and reordering it changes the emitted sequence: version, source,
  /// target, left, right and number come first, then optional through the overload taking true and
  /// 0, then result and finalValue.
  /// </summary>
  public override Asn1Object GetDataHandle()
  {
    ItemList items = new ItemList(9);
    items.acer(new DocumentHandleBase[] { this.version, this.source, this.target, this.left, this.right, this.number });
    items.acer(true, 0, this.optional);
    items.acer(this.result, this.finalValue);
    return (Asn1Object) new ItemList2(items);
  }
}

/// <summary>
/// Base for style values that wraps one ValueCodeBase and classifies it by code. Code 2 is numeric,
/// and code 3 holding a FunctionExpression is special. Code 1 is cast to TypedRecord and checked by
/// its second code: 21 means auto, 22 is also accepted by IsAutoOrStretchValue, and 23 means
/// stretch.
/// </summary>
internal abstract class StyleValueBase
{
  private ValueCodeBase value;

  protected StyleValueBase(ValueCodeBase a) => this.value = a;

  public override string ToString() => this.GetValue().Serialize();

  protected bool IsSpecialValue() => this.GetValue().GetCode() == 3 && this.GetValue() is FunctionExpression;

  protected bool IsAutoValue()
  {
    return this.GetValue().GetCode() == 1 && ((TypedRecord) this.GetValue()).GetCode2() == 21;
  }

  protected bool IsAutoOrStretchValue()
  {
    return this.GetValue().GetCode() == 1 && (((TypedRecord) this.GetValue()).GetCode2() == 21 || ((TypedRecord) this.GetValue()).GetCode2() == 22);
  }

  protected bool IsStretchValue()
  {
    return this.GetValue().GetCode() == 1 && ((TypedRecord) this.GetValue()).GetCode2() == 23;
  }

  protected bool IsNumeric() => this.GetValue().GetCode() == 2;

  public ValueCodeBase GetValue() => this.value;

  /// <summary>
  /// These accessors cast without checking, so calling one on a value of another kind throws
  /// InvalidCastException.
  /// </summary>
  internal string GetStringValue() => ((TypedRecord) this.GetValue()).GetStringValue();

  internal NumericValue GetLength() => (NumericValue) this.GetValue();

  internal ColorValue2 GetIdentifier() => ((TypedRecord) this.GetValue()).GetSubRecord();
}

internal sealed partial class OutlineStyle : StyleBase
{
  /// <summary>
  /// Each call wraps the given style in a new instance.
  /// </summary>
  internal static OutlineStyle Create(CssStyle style) => new OutlineStyle(style);

  public DeferredValueWrapper GetOutlineColor() => DeferredValueWrapper.Create(this.GetPropertyValue(CssProperty.OutlineColor));

  public OptionBinding GetOutlineWidth() => OptionBinding.Create(this.GetPropertyValue(CssProperty.OutlineWidth));

  /// <summary>
  /// Color and width return wrappers around the raw property value; offset is converted to a length
  /// by the base class.
  /// </summary>
  public CssLength GetOutlineOffset() => this.GetLengthValue(CssProperty.OutlineOffset);
}

/// <summary>Represents the code element.</summary>
/// <spec name="HTML" link="https://html.spec.whatwg.org/multipage/indices.html#element-interfaces">Code Element</spec>
internal sealed class CodeElement2 : ParentElement
{
  #region Fields

  /// <summary>Name of the tag as representation for serializer.</summary>
  public const string TagName = "code";

  #endregion

  #region Properties

  /// <inheritdoc/>
  public override string TagNameConstant => TagName;

  /// <inheritdoc/>
  public override ElementCategory GetNodeType => ElementCategory.Flow | ElementCategory.Phrasing;

  /// <inheritdoc/>
  protected internal override ElementCategory ContentCategory => ElementCategory.Phrasing;

  #endregion

  #region Methods

  /// <inheritdoc />
  protected internal override CssNodeBase CloneNode()
  {
    var result = new CodeElement2();
    AttributeCollection2.CopyExcept(this.GetAttributes(), result.GetAttributes(), null);
    return result;
  }

  #endregion
}

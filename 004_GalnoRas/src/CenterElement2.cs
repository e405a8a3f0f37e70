#nullable disable

/// <summary>
/// Represents a center element, see http://www.w3.org/TR/html-markup/center.html#tags-for-center
/// </summary>
internal sealed class CenterElement2 : ParentElement
{
  /// <summary>The tag name</summary>
  public const string TagName = "center";

  /// <summary>Gets the tag name</summary>
  [global::System.Runtime.CompilerServices.SpecialName]
  public override string GetTagName() { return TagName; }

  /// <summary>Gets the element category</summary>
  [global::System.Runtime.CompilerServices.SpecialName]
  public override ElementCategory GetNodeType() { return ElementCategory.Flow; }

  /// <summary>Gets the content category</summary>
  [global::System.Runtime.CompilerServices.SpecialName]
  protected internal override ElementCategory ContentCategory() { return ElementCategory.Flow; }

  /// <summary>Implementation of the cloning</summary>
  protected internal override CssNodeBase CloneNode()
  {
    // The clone gets the attributes only; this method copies no child nodes.
    var result = new CenterElement2 ();
    AttributeCollection2.CopyExcept (GetAttributes(), result.GetAttributes(), null);
    return result;
  }
}

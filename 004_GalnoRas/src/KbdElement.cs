/// <summary>
/// "kbd" - defines keyboard input 
/// </summary>
internal sealed class KbdElement : ParentElement
{
	/// <summary>
	/// The tag name
	/// </summary>
	public const string TagName = "kbd";

	/// <summary>
	/// Gets the lower case tag name of the element.
	/// </summary>
	/// <returns>The string that represents the name of the tag converted to a lowercase representation.</returns>
	public override string LocalName { get { return TagName; } }

	/// <summary>
	/// Gets the allowed content type for this element
	/// </summary>
	/// <returns>Returns flags enum value indicating allowed content type for this element</returns>
	public override ElementCategory GetNodeType() { return ElementCategory.Flow | ElementCategory.Phrasing; }
	/// <summary>
	/// Returns an enumeration of elements that are possible descendants
	/// </summary>
	/// <returns>Possible descendant enumeration</returns>
	protected internal override ElementCategory ContentCategory { get { return ElementCategory.Phrasing; } }

	/// <summary>
	/// Clones this instance (shallow copy)
	/// </summary>
	/// <returns>Copy of the element</returns>
	protected internal override CssNodeBase CloneNode()
	{
		// Only attributes are copied into the new element; child nodes are not, which makes this a
		// shallow clone.
		var result = new KbdElement();
		// The source attributes are copied into the clone's own collection, so the two elements do
		// not share one attribute set.
		AttributeCollection2.CopyExcept(GetAttributes(), result.GetAttributes(), null);
		return result;
	}
}

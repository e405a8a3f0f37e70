/*
 * Empty class whose only member is a parameterless constructor.
 */
using Aspose.Css;
using Aspose.Css.Model.Type;

internal sealed class NullStyleNode {
	public NullStyleNode() { }
}

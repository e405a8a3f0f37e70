/*
 * Container type that adds no members of its own to CdrObjectContainer.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	public class CdrStyd : CdrObjectContainer
	{
	}
}

/*
 * Subclass of CdrObjectContainer that declares no fields or methods of its own.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	public class CdrUserPalette : CdrObjectContainer
	{
	}
}

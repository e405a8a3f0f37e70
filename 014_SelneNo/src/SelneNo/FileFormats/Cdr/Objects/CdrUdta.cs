/*
 * Container type that declares no members beyond what CdrObjectContainer provides.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	public class CdrUdta : CdrObjectContainer
	{
	}
}

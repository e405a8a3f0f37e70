/*
 * Container object carrying one int, Version, which is stored and returned unchanged.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrVersion : CdrObjectContainer
	{
		private int version;

		[Serialized]
		public int Version
		{
			get
			{
				return version;
			}
			set
			{
				version = value;
			}
		}
	}
}

/*
 * Graphic object whose only value of its own is an int TextIndex, stored as given.
 */
namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrParagraph : CdrGraphicObject
	{
		private int textIndex;

		[Serialized]
		public int TextIndex
		{
			get
			{
				return textIndex;
			}
			set
			{
				textIndex = value;
			}
		}
	}
}

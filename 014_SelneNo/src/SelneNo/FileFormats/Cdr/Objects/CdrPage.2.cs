/*
 * Page object derived from CdrObjectContainer. Id, PageWidth and PageHeight carry [Serialized],
 * and the two sizes are visible only inside the assembly. The bounds box has no such tag and is
 * reached through the GetBounds and SetBounds method pair.
 */
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrPage : CdrObjectContainer
	{
		private int id;

		private double pageWidth;

		private double pageHeight;

		private CdrBbox bounds;

		[Serialized]
		public int Id
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		[Serialized]
		internal double PageWidth
		{
			get
			{
				return pageWidth;
			}
			set
			{
				pageWidth = value;
			}
		}

		[Serialized]
		internal double PageHeight
		{
			get
			{
				return pageHeight;
			}
			set
			{
				pageHeight = value;
			}
		}

		internal CdrBbox GetBounds()
		{
			return bounds;
		}

		internal void SetBounds(CdrBbox value)
		{
			bounds = value;
		}
	}
}

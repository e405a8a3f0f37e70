/*
 * Graphics object that pairs a brush type tag with its data payload. Nothing checks that Type
 * matches the concrete EmfPlusBaseBrushData subclass, and BrushData is null until assigned.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBrush : EmfPlusGraphicsObjectType
	{
		private EmfPlusBaseBrushData brushData;

		private EmfPlusBrushType type;

		public EmfPlusBaseBrushData BrushData
		{
			get
			{
				return brushData;
			}
			set
			{
				brushData = value;
			}
		}

		public EmfPlusBrushType Type
		{
			get
			{
				return type;
			}
			set
			{
				type = value;
			}
		}
	}
}

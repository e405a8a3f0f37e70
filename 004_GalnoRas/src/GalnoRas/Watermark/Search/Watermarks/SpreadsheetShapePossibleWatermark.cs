/*
 * Wraps a spreadsheet shape as a candidate watermark. The generic ShapePossibleWatermark base
 * receives the shape and its collection, and this class keeps a typed reference only to report the
 * shape's worksheet as Parent.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Spreadsheet;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class SpreadsheetShapePossibleWatermark : ShapePossibleWatermark<SpreadsheetShape>
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly SpreadsheetShape shape;

		#endregion Fields

		#region Constructors

		internal SpreadsheetShapePossibleWatermark(SpreadsheetShape shape, SpreadsheetShapeCollection container)
			: base(shape, container)
		{
			this.shape = shape;
		}

		#endregion Constructors

		#region Properties

		public override ContentPart Parent
		{
			get
			{
				return this.shape.Worksheet;
			}
		}

		#endregion Properties
	}
}

/*
 * Wraps a presentation shape as a candidate watermark. The generic ShapePossibleWatermark base
 * receives the shape and its collection, and this class only adds a typed reference so Parent can
 * report the shape's presentation.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.Presentation;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class PresentationShapePossibleWatermark : ShapePossibleWatermark<PresentationShape>
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly PresentationShape shape;

		#endregion Fields

		#region Constructors

		internal PresentationShapePossibleWatermark(PresentationShape shape, PresentationShapeCollection container)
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
				return this.shape.Presentation;
			}
		}

		#endregion Properties
	}
}

/*
 * Wraps a word-processing shape as a candidate watermark, with the generic ShapePossibleWatermark
 * base receiving the shape and its collection. The typed reference is written through the private
 * SetShape and read through GetShape, which Parent uses to report the shape's section.
 */
using System.Runtime.InteropServices;
using System.Diagnostics;

using GalnoRas.Watermark.Contents;
using GalnoRas.Watermark.Contents.WordProcessing;

namespace GalnoRas.Watermark.Search.Watermarks
{
	[ComVisible(false)]
	public class WordProcessingShapePossibleWatermark : ShapePossibleWatermark<WordProcessingShape>
	{
		#region Fields

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WordProcessingShape shape;

		#endregion Fields

		#region Constructors

		internal WordProcessingShapePossibleWatermark(WordProcessingShape shape, WordProcessingShapeCollection container)
			: base(shape, container)
		{
			this.SetShape(shape);
		}

		#endregion Constructors

		#region Properties

		public override ContentPart Parent
		{
			get
			{
				return this.GetShape().Section;
			}
		}

		#endregion Properties

		#region Methods

		internal WordProcessingShape GetShape()
		{
			return this.shape;
		}

		private void SetShape(WordProcessingShape shape)
		{
			this.shape = shape;
		}

		#endregion Methods
	}
}

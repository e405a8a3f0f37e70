/*
 * Describes an ellipse only by the bounding rectangle it inherits; the constructors pass straight
 * through.
 */
using System;

namespace Aspose.PSD.Shapes
{
	/// <summary>
	/// Delimetes elipse
	/// </summary>
	[Serializable]
	public class EllipseShape : RectangleShape
	{
		#region Constructors

		public EllipseShape() : base()
		{ }

		public EllipseShape(System.Drawing.RectangleF rectangle)
			: base(rectangle)
		{ }

		#endregion
	}
}

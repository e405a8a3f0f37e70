using System;

namespace Aspose.PSD.Shapes
{
	/// <summary>
	/// Delimits pie by stratt angle, sweep angle, rectangle
	/// </summary>
	[Serializable]
	public class PieShape : EllipseShape
	{
		#region Fields

		/// <summary>
		/// Both angles default to zero, so a default pie has no sweep.
		/// </summary>
		private float startAngle = 0;
		private float sweepAngle = 0;

		#endregion

		#region Constructors
		
		public PieShape() : base()
		{ }

		/// <summary>
		/// Angles are stored unchecked; negative or large sweeps are kept as passed.
		/// </summary>
		public PieShape(System.Drawing.RectangleF rectangle, float startAngle, float sweepAngle)
			: base(rectangle)
		{ 
			this.startAngle = startAngle;
			this.sweepAngle = sweepAngle;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets StartAngle of ellipse 
		/// </summary>
		public float StartAngle
		{
			get { return this.startAngle; }
			set { this.startAngle = value;}
		}

		/// <summary>
		/// Gets or sets SweepAngle of ellipse
		/// </summary>
		public float SweepAngle
		{
			get { return this.sweepAngle; }
			set { this.sweepAngle = value;}
		}

		#endregion
	}
}

using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Domain
{
	/// <summary>
	/// Represents point on the page for some annotation types
	/// </summary>
	[Serializable]
	internal struct Point
	{
		#region Fields And Propeties
		/// <summary>
		/// Point uses double coordinates, while Rectangle uses float. Converting between them can
		/// lose precision.
		/// </summary>
		private double x;
		/// <summary>
		/// Gets x coordinate of the point
		/// </summary>
		[XmlElement("x")]
		public double X
		{
			get { return this.x; }
			set { this.x = value; }
		}
		private double y;
		/// <summary>
		/// Gets y coordinate of the point
		/// </summary>
		[XmlElement("y")]
		public double Y
		{
			get { return this.y; }
			set { this.y = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Point"/> struct.
		/// </summary>
		/// <param name="x">x-coordinate of the point</param>
		/// <param name="y">y-coordinate of the point</param>
		public Point(double x, double y) : this()
		{
			// The constructor chains to this(), which zeroes all fields first. C# before version
			// 11 requires that before property setters run inside a struct constructor.
			this.X = x;
			this.Y = y;
		}
	}
}

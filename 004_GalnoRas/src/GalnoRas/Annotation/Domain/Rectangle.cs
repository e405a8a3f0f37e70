using System;
using System.Diagnostics;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Domain
{
	/// <summary>
	/// Represents annotation bounds
	/// </summary>
	[Serializable]
	internal struct Rectangle
	{
		#region Fields And Propeties
		/// <summary>
		/// DebuggerBrowsable Never hides these properties from debugger variable views, leaving
		/// only the backing fields visible. Values are float, about 7 significant digits.
		/// </summary>
		private float x;
		/// <summary>
		/// Get x coordinate
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[XmlElement("x")]
		public float X
		{
			get { return this.x; }
			set { this.x = value; }
		}
		private float y;
		/// <summary>
		/// Get y coordinate
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[XmlElement("y")]
		public float Y
		{
			get { return this.y; }
			set { this.y = value; }
		}
		private float width;
		/// <summary>
		/// Gets width
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[XmlElement("width")]
		public float Width
		{
			get { return this.width; }
			set { this.width = value; }
		}
		private float height;
		/// <summary>
		/// Gets height
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[XmlElement("height")]
		public float Height
		{
			get { return this.height; }
			set { this.height = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Rectangle"/> struct.
		/// </summary>
		/// <param name="x">x-coordinate of the rectangle</param>
		/// <param name="y">y-coordinate of the rectangle</param>
		/// <param name="width">width the rectangle</param>
		/// <param name="height">height the rectangle</param>
		public Rectangle(float x, float y, float width, float height) : this()
		{
			// Chaining to this() zeroes the fields, so the property setters can run. No check is
			// made, so negative or zero width and height are stored as given.
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}
	}
}

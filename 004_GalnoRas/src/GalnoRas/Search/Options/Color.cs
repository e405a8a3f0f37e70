using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
	/// <summary>
	/// Stucture for settings of color. Alpha value isn't used.
	/// </summary>
	[ComVisible(false)]
	public class Color
	{
		#region Fields

		readonly int alpha;
		readonly int red;
		readonly int green;
		readonly int blue;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Initializes a new instance of the <see cref="Color"/> class.
		/// </summary>
		/// <param name="alpha">The alpha channel is not used.</param>
		/// <param name="red">The red channel.</param>
		/// <param name="green">The green channel.</param>
		/// <param name="blue">The blue channel.</param>
		public Color(int alpha, int red, int green, int blue)
		{
			// All four channels are checked before any field is set, so an invalid argument leaves
			// no partly built color.
			CheckValue(alpha, "alpha");
			CheckValue(red, "red");
			CheckValue(green, "green");
			CheckValue(blue, "blue");
			this.alpha = alpha;
			this.red = red;
			this.green = green;
			this.blue = blue;
		}

		/// <summary>
		/// Channels are read in the same alpha, red, green, blue order that Write uses. Values read
		/// here do not pass through CheckValue.
		/// </summary>
		internal Color(Stream stream)
		{
			alpha = BinarySerializer.ReadVarInt(stream);
			red = BinarySerializer.ReadVarInt(stream);
			green = BinarySerializer.ReadVarInt(stream);
			blue = BinarySerializer.ReadVarInt(stream);
		}

		#endregion

		#region "Attributes"

		/// <summary>
		/// Gets the alpha value.
		/// </summary>
		/// <value>The alpha value which is not used.</value>
		public int Alpha
		{
			get { return alpha; }
		}

		/// <summary>
		/// Gets the red channel.
		/// </summary>
		/// <value>The red channel.</value>
		public int Red
		{
			get { return red; }
		}

		/// <summary>
		/// Gets the green channel.
		/// </summary>
		/// <value>The green channel.</value>
		public int Green
		{
			get { return green; }
		}

		/// <summary>
		/// Gets the blue channel.
		/// </summary>
		/// <value>The blue channel.</value>
		public int Blue
		{
			get { return blue; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Each channel is written as two uppercase hex digits, alpha first even though alpha
			// is not used. For example, Color(255, 16, 32, 48) gives "#FF102030".
			return "#" + alpha.ToString("X2") + red.ToString("X2") + green.ToString("X2") + blue.ToString("X2");
		}

		#endregion

		#region Internal Methods

		internal void Write(Stream stream)
		{
			BinarySerializer.WriteVarInt(alpha, stream);
			BinarySerializer.WriteVarInt(red, stream);
			BinarySerializer.WriteVarInt(green, stream);
			BinarySerializer.WriteVarInt(blue, stream);
		}

		#endregion

		#region Private Methods

		static void CheckValue(int value, string name)
		{
			// Both 0 and 255 are accepted; -1 or 256 throws, naming the offending channel.
			if (value < 0 || value > 255)
			{
				string message = string.Format(CultureInfo.InvariantCulture, "The value must be in the range from {0} to {1}", 0, 255);
				throw new ArgumentOutOfRangeException(name, message);
			}
		}

		#endregion
	}
}

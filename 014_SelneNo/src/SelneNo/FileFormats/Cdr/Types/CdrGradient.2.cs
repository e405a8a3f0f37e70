/*
 * Gradient settings: an int type and mode, a double angle and midpoint, three int offsets and a
 * list of CdrGradientStop entries. Each sits behind a [Serialized] property that stores values as
 * given.
 */
using System.Collections.Generic;


namespace SelneNo.FileFormats.Cdr.Types
{
	[Configuration(FormatKind.Serializable)]
	public class CdrGradient
	{
		private int type;

		private int mode;

		private double angle;

		private double midPoint;

		private int edgeOffset;

		private int centerXOffset;

		private int centerYOffset;

		private List<CdrGradientStop> stops;

		/// <summary>
		/// Starts Stops as an empty list, so a new gradient can take stops through Stops.Add
		/// straight away. The setter can still replace the list with another list or with null.
		/// </summary>
		[DefaultConstructor]
		public CdrGradient()
		{
			Stops = new List<CdrGradientStop>();
		}

		[Serialized]
		public int Type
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

		[Serialized]
		public int Mode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		[Serialized]
		public double Angle
		{
			get
			{
				return angle;
			}
			set
			{
				angle = value;
			}
		}

		[Serialized]
		public double MidPoint
		{
			get
			{
				return midPoint;
			}
			set
			{
				midPoint = value;
			}
		}

		[Serialized]
		public int EdgeOffset
		{
			get
			{
				return edgeOffset;
			}
			set
			{
				edgeOffset = value;
			}
		}

		[Serialized]
		public int CenterXOffset
		{
			get
			{
				return centerXOffset;
			}
			set
			{
				centerXOffset = value;
			}
		}

		[Serialized]
		public int CenterYOffset
		{
			get
			{
				return centerYOffset;
			}
			set
			{
				centerYOffset = value;
			}
		}

		/// <summary>
		/// Stops stay in the order the caller adds them, and nothing sorts them by Offset.
		/// </summary>
		[Serialized]
		public List<CdrGradientStop> Stops
		{
			get
			{
				return stops;
			}
			set
			{
				stops = value;
			}
		}
	}
}

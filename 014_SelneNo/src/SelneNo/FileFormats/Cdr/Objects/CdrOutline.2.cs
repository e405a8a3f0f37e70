/*
 * Holds an outline's stroke settings as plain fields behind get/set properties, each tagged
 * [Serialized], and no setter checks or converts its value. Color and DashArray hold references.
 * Whoever reads them gets the same CdrColor and list the outline keeps, so changes made through
 * them show up in the outline.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Cdr.Types;


namespace SelneNo.FileFormats.Cdr.Objects
{
	[Configuration(FormatKind.Serializable)]
	public class CdrOutline : CdrDictionaryItem
	{
		private short lineType;

		private short capsType;

		private short joinType;

		private double lineWidth;

		private double stretch;

		private double angle;

		private CdrColor color;

		/// <summary>
		/// Stays null until assigned. The getter hands out this same list, so adding an entry
		/// through DashArray changes the outline itself.
		/// </summary>
		private List<int> dashArray;

		/// <summary>
		/// StartMarkerId and EndMarkerId are plain ints, and nothing here checks them against any
		/// list of markers.
		/// </summary>
		private int startMarkerId;

		private int endMarkerId;

		[Serialized]
		public short LineType
		{
			get
			{
				return lineType;
			}
			set
			{
				lineType = value;
			}
		}

		[Serialized]
		public short CapsType
		{
			get
			{
				return capsType;
			}
			set
			{
				capsType = value;
			}
		}

		[Serialized]
		public short JoinType
		{
			get
			{
				return joinType;
			}
			set
			{
				joinType = value;
			}
		}

		[Serialized]
		public double LineWidth
		{
			get
			{
				return lineWidth;
			}
			set
			{
				lineWidth = value;
			}
		}

		[Serialized]
		public double Stretch
		{
			get
			{
				return stretch;
			}
			set
			{
				stretch = value;
			}
		}

		[Serialized]
		public double Aangle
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
		public CdrColor Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}

		[Serialized]
		public List<int> DashArray
		{
			get
			{
				return dashArray;
			}
			set
			{
				dashArray = value;
			}
		}

		[Serialized]
		public int StartMarkerId
		{
			get
			{
				return startMarkerId;
			}
			set
			{
				startMarkerId = value;
			}
		}

		[Serialized]
		public int EndMarkerId
		{
			get
			{
				return endMarkerId;
			}
			set
			{
				endMarkerId = value;
			}
		}
	}
}

using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	/// <summary>
	/// Represents auto focus information.
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2AFInfoPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the number of AF (Auto Focus) points.
		/// </summary>
		public ushort NumAFPoints
		{
			get
			{
				// The stored value is a long cast to ushort with no range check, so only its low
				// 16 bits survive: 65536 reads as 0 and -1 reads as 65535. Every getter in this
				// class reads its value this way.
				return (ushort)base.GetValue("NumAFPoints").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the number of AF (Auto Focus) points.
		/// </summary>
		internal void SetNumAFPoints(ushort value)
		{
			// The ushort is widened to long, which is the type the getter unpacks, so every value
			// from 0 to 65535 reads back unchanged. The other setters here follow the same
			// pattern.
			base.SetValue("NumAFPoints", (long)value);
		}
		/// <summary>
		/// Gets the number of valid AF (Auto Focus) points.
		/// </summary>
		public ushort ValidAFPoints
		{
			get
			{
				// This key must be spelled exactly as in SetValidAFPoints. The getter and setter
				// are tied together only by this string literal.
				return (ushort)base.GetValue("ValidAFPoints").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the number of valid AF (Auto Focus) points.
		/// </summary>
		internal void SetValidAFPoints(ushort value)
		{
			// Nothing checks this against NumAFPoints, so the package can hold a valid count
			// larger than the total count.
			base.SetValue("ValidAFPoints", (long)value);
		}
		/// <summary>
		/// Gets the CanonImageWidth.
		/// </summary>
		public ushort CanonImageWidth
		{
			get
			{
				return (ushort)base.GetValue("CanonImageWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CanonImageWidth.
		/// </summary>
		internal void SetCanonImageWidth(ushort value)
		{
			base.SetValue("CanonImageWidth", (long)value);
		}
		/// <summary>
		/// Gets the CanonImageHeight.
		/// </summary>
		public ushort CanonImageHeight
		{
			get
			{
				return (ushort)base.GetValue("CanonImageHeight").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the CanonImageHeight.
		/// </summary>
		internal void SetCanonImageHeight(ushort value)
		{
			base.SetValue("CanonImageHeight", (long)value);
		}
		/// <summary>
		/// Gets the AFImageWidth.
		/// </summary>
		public ushort AFImageWidth
		{
			get
			{
				return (ushort)base.GetValue("AFImageWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AFImageWidth.
		/// </summary>
		internal void SetAFImageWidth(ushort value)
		{
			base.SetValue("AFImageWidth", (long)value);
		}
		/// <summary>
		/// Gets the AFImageHeight.
		/// </summary>
		public ushort AFImageHeight
		{
			get
			{
				return (ushort)base.GetValue("AFImageHeight").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AFImageHeight.
		/// </summary>
		internal void SetAFImageHeight(ushort value)
		{
			base.SetValue("AFImageHeight", (long)value);
		}
		/// <summary>
		/// Gets the AFAreaWidth.
		/// </summary>
		public ushort AFAreaWidth
		{
			get
			{
				return (ushort)base.GetValue("AFAreaWidth").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AFAreaWidth.
		/// </summary>
		internal void SetAFAreaWidth(ushort value)
		{
			base.SetValue("AFAreaWidth", (long)value);
		}
		/// <summary>
		/// Gets the AFAreaHeight.
		/// </summary>
		public ushort AFAreaHeight
		{
			get
			{
				return (ushort)base.GetValue("AFAreaHeight").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AFAreaHeight.
		/// </summary>
		internal void SetAFAreaHeight(ushort value)
		{
			base.SetValue("AFAreaHeight", (long)value);
		}
		/// <summary>
		/// Gets the coordinates of the centers of individual AF (Auto Focus) points in the X dimension.
		/// </summary>
		public ushort AFAreaXPositions
		{
			get
			{
				return (ushort)base.GetValue("AFAreaXPositions").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the coordinates of the centers of individual AF (Auto Focus) points in the X dimension.
		/// </summary>
		internal void SetAFAreaXPositions(ushort value)
		{
			base.SetValue("AFAreaXPositions", (long)value);
		}
		/// <summary>
		/// Gets the coordinates of the centers of individual AF (Auto Focus) points in the Y dimension.
		/// </summary>
		public ushort AFAreaYPositions
		{
			get
			{
				return (ushort)base.GetValue("AFAreaYPositions").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the coordinates of the centers of individual AF (Auto Focus) points in the Y dimension.
		/// </summary>
		internal void SetAFAreaYPositions(ushort value)
		{
			base.SetValue("AFAreaYPositions", (long)value);
		}
		/// <summary>
		/// Gets the AFPointsInFocus.
		/// </summary>
		public ushort AFPointsInFocus
		{
			get
			{
				return (ushort)base.GetValue("AFPointsInFocus").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the AFPointsInFocus.
		/// </summary>
		internal void SetAFPointsInFocus(ushort value)
		{
			base.SetValue("AFPointsInFocus", (long)value);
		}
		/// <summary>
		/// Gets the primary AF point information.
		/// </summary>
		public ushort PrimaryAFPointAFInfo
		{
			get
			{
				return (ushort)base.GetValue("PrimaryAFPointAFInfo").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the primary AF point information.
		/// </summary>
		internal void SetPrimaryAFPointAFInfo(ushort value)
		{
			base.SetValue("PrimaryAFPointAFInfo", (long)value);
		}
		/// <summary>
		/// Gets the primary AF point actually selected.
		/// </summary>
		public ushort PrimaryAFPoint
		{
			get
			{
				return (ushort)base.GetValue("PrimaryAFPoint").ToStruct<long>(0L);
			}
		}

		/// <summary>
		/// Sets the primary AF point actually selected.
		/// </summary>
		internal void SetPrimaryAFPoint(ushort value)
		{
			base.SetValue("PrimaryAFPoint", (long)value);
		}
	}
}

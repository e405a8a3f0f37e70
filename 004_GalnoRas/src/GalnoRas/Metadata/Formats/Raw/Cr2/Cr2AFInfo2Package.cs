/*
 * Exposes a CR2 raw file's second autofocus info block as ushort properties over a string-keyed
 * value store, with descriptors coming from a FormatPropertyProvider instance. Each value is kept
 * as a long under a key equal to its property name. Setters widen the ushort, and getters read the
 * long, defaulting to 0 when absent, then narrow it back to ushort.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	[ComVisible(false)]
	public sealed class Cr2AFInfo2Package : RawDictionaryBasePackage
	{
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			return new FormatPropertyProvider();
		}

		public ushort AFInfoSize => (ushort)GetValue("AFInfoSize").ToStruct<long>(0L);

		internal void SetAFInfoSize(ushort value)
		{
			SetValue("AFInfoSize", (long)value);
		}

		public ushort AFAreaMode => (ushort)GetValue("AFAreaMode").ToStruct<long>(0L);

		internal void SetAFAreaMode(ushort value)
		{
			SetValue("AFAreaMode", (long)value);
		}

		/// <summary>
		/// Setter-written values stay within 0 to 65535 and so round-trip exactly:
		/// SetNumAFPoints(9) stores 9L and NumAFPoints returns 9.
		/// </summary>
		public ushort NumAFPoints => (ushort)GetValue("NumAFPoints").ToStruct<long>(0L);

		internal void SetNumAFPoints(ushort value)
		{
			SetValue("NumAFPoints", (long)value);
		}

		public ushort ValidAFPoints => (ushort)GetValue("ValidAFPoints").ToStruct<long>(0L);

		internal void SetValidAFPoints(ushort value)
		{
			SetValue("ValidAFPoints", (long)value);
		}

		/// <summary>
		/// CanonImageWidth/Height and AFImageWidth/Height are four independent keys, so setting one
		/// pair does not update the other.
		/// </summary>
		public ushort CanonImageWidth => (ushort)GetValue("CanonImageWidth").ToStruct<long>(0L);

		internal void SetCanonImageWidth(ushort value)
		{
			SetValue("CanonImageWidth", (long)value);
		}

		public ushort CanonImageHeight => (ushort)GetValue("CanonImageHeight").ToStruct<long>(0L);

		internal void SetCanonImageHeight(ushort value)
		{
			SetValue("CanonImageHeight", (long)value);
		}

		public ushort AFImageWidth => (ushort)GetValue("AFImageWidth").ToStruct<long>(0L);

		internal void SetAFImageWidth(ushort value)
		{
			SetValue("AFImageWidth", (long)value);
		}

		public ushort AFImageHeight => (ushort)GetValue("AFImageHeight").ToStruct<long>(0L);

		internal void SetAFImageHeight(ushort value)
		{
			SetValue("AFImageHeight", (long)value);
		}

		/// <summary>
		/// Each of the area size and position properties holds a single ushort, not one value per
		/// AF point.
		/// </summary>
		public ushort AFAreaWidths => (ushort)GetValue("AFAreaWidths").ToStruct<long>(0L);

		internal void SetAFAreaWidths(ushort value)
		{
			SetValue("AFAreaWidths", (long)value);
		}

		public ushort AFAreaHeights => (ushort)GetValue("AFAreaHeights").ToStruct<long>(0L);

		internal void SetAFAreaHeights(ushort value)
		{
			SetValue("AFAreaHeights", (long)value);
		}

		public ushort AFAreaXPositions => (ushort)GetValue("AFAreaXPositions").ToStruct<long>(0L);

		internal void SetAFAreaXPositions(ushort value)
		{
			SetValue("AFAreaXPositions", (long)value);
		}

		public ushort AFAreaYPositions => (ushort)GetValue("AFAreaYPositions").ToStruct<long>(0L);

		internal void SetAFAreaYPositions(ushort value)
		{
			SetValue("AFAreaYPositions", (long)value);
		}

		/// <summary>
		/// AFPointsInFocus and AFPointsSelected are likewise single ushort values under their own
		/// keys.
		/// </summary>
		public ushort AFPointsInFocus => (ushort)GetValue("AFPointsInFocus").ToStruct<long>(0L);

		internal void SetAFPointsInFocus(ushort value)
		{
			SetValue("AFPointsInFocus", (long)value);
		}

		public ushort AFPointsSelected => (ushort)GetValue("AFPointsSelected").ToStruct<long>(0L);

		internal void SetAFPointsSelected(ushort value)
		{
			SetValue("AFPointsSelected", (long)value);
		}

		/// <summary>
		/// An unset PrimaryAFPoint reads as 0, the same as a stored 0.
		/// </summary>
		public ushort PrimaryAFPoint => (ushort)GetValue("PrimaryAFPoint").ToStruct<long>(0L);

		internal void SetPrimaryAFPoint(ushort value)
		{
			SetValue("PrimaryAFPoint", (long)value);
		}
	}
}

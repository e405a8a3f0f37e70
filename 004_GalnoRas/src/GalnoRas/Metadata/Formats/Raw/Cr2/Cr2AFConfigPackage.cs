/*
 * Exposes a CR2 raw file's autofocus configuration as int properties over a string-keyed value
 * store. Each value is kept as a long under a key identical to its property name. The internal
 * setters widen the int to long, and the getters read the long back, with 0 when the key is
 * absent, then narrow it to int. Known property descriptors come from an ezu instance.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	[ComVisible(false)]
	public sealed class Cr2AFConfigPackage : RawDictionaryBasePackage
	{
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			return new ezu();
		}

		/// <summary>
		/// Getter and setter must use the same key string; a mismatch leaves the getter reading 0.
		/// </summary>
		public int AFConfigTool => (int)GetValue("AFConfigTool").ToStruct<long>(0L);

		/// <summary>
		/// Storing a long rather than an int keeps the stored type matching the getter's
		/// ToStruct&lt;long&gt; read.
		/// </summary>
		internal void SetAFConfigTool(int value)
		{
			SetValue("AFConfigTool", (long)value);
		}

		/// <summary>
		/// Values written through these setters always fit int, so the narrowing cast round-trips
		/// them: SetAFTrackingSensitivity(2) stores 2L and the getter returns 2.
		/// </summary>
		public int AFTrackingSensitivity => (int)GetValue("AFTrackingSensitivity").ToStruct<long>(0L);

		internal void SetAFTrackingSensitivity(int value)
		{
			SetValue("AFTrackingSensitivity", (long)value);
		}

		public int AFAccelDecelTracking => (int)GetValue("AFAccelDecelTracking").ToStruct<long>(0L);

		internal void SetAFAccelDecelTracking(int value)
		{
			SetValue("AFAccelDecelTracking", (long)value);
		}

		public int AFPointSwitching => (int)GetValue("AFPointSwitching").ToStruct<long>(0L);

		internal void SetAFPointSwitching(int value)
		{
			SetValue("AFPointSwitching", (long)value);
		}

		/// <summary>
		/// AIServoFirstImage and AIServoSecondImage are separate keys, so setting one leaves the
		/// other at its stored value or 0.
		/// </summary>
		public int AIServoFirstImage => (int)GetValue("AIServoFirstImage").ToStruct<long>(0L);

		internal void SetAIServoFirstImage(int value)
		{
			SetValue("AIServoFirstImage", (long)value);
		}

		public int AIServoSecondImage => (int)GetValue("AIServoSecondImage").ToStruct<long>(0L);

		internal void SetAIServoSecondImage(int value)
		{
			SetValue("AIServoSecondImage", (long)value);
		}

		public int USMLensElectronicMF => (int)GetValue("USMLensElectronicMF").ToStruct<long>(0L);

		internal void SetUSMLensElectronicMF(int value)
		{
			SetValue("USMLensElectronicMF", (long)value);
		}

		public int AFAssistBeam => (int)GetValue("AFAssistBeam").ToStruct<long>(0L);

		internal void SetAFAssistBeam(int value)
		{
			SetValue("AFAssistBeam", (long)value);
		}

		public int OneShotAFRelease => (int)GetValue("OneShotAFRelease").ToStruct<long>(0L);

		internal void SetOneShotAFRelease(int value)
		{
			SetValue("OneShotAFRelease", (long)value);
		}

		/// <summary>
		/// The key string must keep the EOSiTRAF suffix spelled identically in both getter and
		/// setter.
		/// </summary>
		public int AutoAFPointSelEOSiTRAF => (int)GetValue("AutoAFPointSelEOSiTRAF").ToStruct<long>(0L);

		internal void SetAutoAFPointSelEOSiTRAF(int value)
		{
			SetValue("AutoAFPointSelEOSiTRAF", (long)value);
		}

		public int LensDriveWhenAFImpossible => (int)GetValue("LensDriveWhenAFImpossible").ToStruct<long>(0L);

		internal void SetLensDriveWhenAFImpossible(int value)
		{
			SetValue("LensDriveWhenAFImpossible", (long)value);
		}

		public int SelectAFAreaSelectionMode => (int)GetValue("SelectAFAreaSelectionMode").ToStruct<long>(0L);

		internal void SetSelectAFAreaSelectionMode(int value)
		{
			SetValue("SelectAFAreaSelectionMode", (long)value);
		}

		/// <summary>
		/// SelectAFAreaSelectionMode and AFAreaSelectionMethod are distinct keys despite their
		/// similar names, so each needs its own setter call.
		/// </summary>
		public int AFAreaSelectionMethod => (int)GetValue("AFAreaSelectionMethod").ToStruct<long>(0L);

		internal void SetAFAreaSelectionMethod(int value)
		{
			SetValue("AFAreaSelectionMethod", (long)value);
		}

		public int OrientationLinkedAF => (int)GetValue("OrientationLinkedAF").ToStruct<long>(0L);

		internal void SetOrientationLinkedAF(int value)
		{
			SetValue("OrientationLinkedAF", (long)value);
		}

		public int ManualAFPointSelPattern => (int)GetValue("ManualAFPointSelPattern").ToStruct<long>(0L);

		internal void SetManualAFPointSelPattern(int value)
		{
			SetValue("ManualAFPointSelPattern", (long)value);
		}

		public int AFPointDisplayDuringFocus => (int)GetValue("AFPointDisplayDuringFocus").ToStruct<long>(0L);

		internal void SetAFPointDisplayDuringFocus(int value)
		{
			SetValue("AFPointDisplayDuringFocus", (long)value);
		}

		/// <summary>
		/// VFDisplayIllumination, like the other values, is stored only under its own key and is
		/// not derived from any other property.
		/// </summary>
		public int VFDisplayIllumination => (int)GetValue("VFDisplayIllumination").ToStruct<long>(0L);

		internal void SetVFDisplayIllumination(int value)
		{
			SetValue("VFDisplayIllumination", (long)value);
		}

		public int AFStatusViewfinder => (int)GetValue("AFStatusViewfinder").ToStruct<long>(0L);

		internal void SetAFStatusViewfinder(int value)
		{
			SetValue("AFStatusViewfinder", (long)value);
		}

		/// <summary>
		/// As with every property here, an unset value reads as 0, which cannot be told apart from
		/// a stored 0.
		/// </summary>
		public int InitialAFPointInServo => (int)GetValue("InitialAFPointInServo").ToStruct<long>(0L);

		internal void SetInitialAFPointInServo(int value)
		{
			SetValue("InitialAFPointInServo", (long)value);
		}
	}
}

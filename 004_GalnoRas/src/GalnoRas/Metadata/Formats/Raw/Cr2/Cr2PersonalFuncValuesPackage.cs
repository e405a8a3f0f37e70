namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;

	/// <summary>
	/// Provides access to Cr2 Personal Func Values
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2PersonalFuncValuesPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the PF_1Value.
		/// </summary>
		public ushort PF1Value => (ushort) this.GetValue("PF1Value").ToStruct<long>(0L);

		/// <summary>
		/// Every value here is a ushort widened to long on store and cast back on read; a name
		/// never set reads as 0, which cannot be told apart from a stored 0.
		/// </summary>
		internal void SetPF1Value(ushort value) => this.SetValue("PF1Value", (long) value);

		/// <summary>
		/// Gets the PF_2Value.
		/// </summary>
		public ushort PF2Value => (ushort) this.GetValue("PF2Value").ToStruct<long>(0L);

		internal void SetPF2Value(ushort value) => this.SetValue("PF2Value", (long) value);

		/// <summary>
		/// Gets the PF_3Value.
		/// </summary>
		public ushort PF3Value => (ushort) this.GetValue("PF3Value").ToStruct<long>(0L);

		internal void SetPF3Value(ushort value) => this.SetValue("PF3Value", (long) value);

		/// <summary>
		/// Gets the PF_4 Exposure Time min.
		/// </summary>
		public ushort PF4ExposureTimeMin => (ushort) this.GetValue("PF4ExposureTimeMin").ToStruct<long>(0L);

		internal void SetPF4ExposureTimeMin(ushort value) => this.SetValue("PF4ExposureTimeMin", (long) value);

		/// <summary>
		/// Gets the PF_4 Exposure Time max.
		/// </summary>
		public ushort PF4ExposureTimeMax => (ushort) this.GetValue("PF4ExposureTimeMax").ToStruct<long>(0L);

		/// <summary>
		/// Min and max are stored independently, and nothing here checks that the minimum is not
		/// above the maximum.
		/// </summary>
		internal void SetPF4ExposureTimeMax(ushort value) => this.SetValue("PF4ExposureTimeMax", (long) value);

		/// <summary>
		/// Gets the PF_5 Aperture min.
		/// </summary>
		public ushort PF5ApertureMin => (ushort) this.GetValue("PF5ApertureMin").ToStruct<long>(0L);

		internal void SetPF5ApertureMin(ushort value) => this.SetValue("PF5ApertureMin", (long) value);

		/// <summary>
		/// Gets the PF_5 Aperture max.
		/// </summary>
		public ushort PF5ApertureMax => (ushort) this.GetValue("PF5ApertureMax").ToStruct<long>(0L);

		/// <summary>
		/// The aperture pair works the same way: each setter writes its own name and neither reads
		/// the other.
		/// </summary>
		internal void SetPF5ApertureMax(ushort value) => this.SetValue("PF5ApertureMax", (long) value);

		/// <summary>
		/// Gets the PF_8 Bracket shots.
		/// </summary>
		public ushort PF8BracketShots => (ushort) this.GetValue("PF8BracketShots").ToStruct<long>(0L);

		/// <summary>
		/// Bracket shots is a plain count up to 65535; zero is stored like any other value and
		/// reads back as zero.
		/// </summary>
		internal void SetPF8BracketShots(ushort value) => this.SetValue("PF8BracketShots", (long) value);

		/// <summary>
		/// Gets the PF_19 Shooting Speed low.
		/// </summary>
		public ushort PF19ShootingSpeedLow => (ushort) this.GetValue("PF19ShootingSpeedLow").ToStruct<long>(0L);

		internal void SetPF19ShootingSpeedLow(ushort value) => this.SetValue("PF19ShootingSpeedLow", (long) value);

		/// <summary>
		/// Gets the PF_19 Shooting Speed high.
		/// </summary>
		public ushort PF19ShootingSpeedHigh => (ushort) this.GetValue("PF19ShootingSpeedHigh").ToStruct<long>(0L);

		/// <summary>
		/// The low and high shooting speeds are also separate, so a high value below the low one is
		/// kept as given.
		/// </summary>
		internal void SetPF19ShootingSpeedHigh(ushort value) => this.SetValue("PF19ShootingSpeedHigh", (long) value);

		/// <summary>
		/// Gets the PF_20 max continuous shots.
		/// </summary>
		public ushort PF20MaxContinousShots => (ushort) this.GetValue("PF20MaxContinousShots").ToStruct<long>(0L);

		/// <summary>
		/// The name keeps the spelling Continous, and reading or writing under any other spelling
		/// would address a different property.
		/// </summary>
		internal void SetPF20MaxContinousShots(ushort value) => this.SetValue("PF20MaxContinousShots", (long) value);

		/// <summary>
		/// Gets the PF_23 Shutter button time.
		/// </summary>
		public ushort PF23ShutterButtonTime => (ushort) this.GetValue("PF23ShutterButtonTime").ToStruct<long>(0L);

		/// <summary>
		/// The three PF23 times are independent names, so setting one leaves the other two
		/// unchanged.
		/// </summary>
		internal void SetPF23ShutterButtonTime(ushort value) => this.SetValue("PF23ShutterButtonTime", (long) value);

		/// <summary>
		/// Gets the PF_23 FE Lock time.
		/// </summary>
		public ushort PF23FELockTime => (ushort) this.GetValue("PF23FELockTime").ToStruct<long>(0L);

		internal void SetPF23FELockTime(ushort value) => this.SetValue("PF23FELockTime", (long) value);

		/// <summary>
		/// Gets the PF_23 Post Release time.
		/// </summary>
		public ushort PF23PostReleaseTime => (ushort) this.GetValue("PF23PostReleaseTime").ToStruct<long>(0L);

		internal void SetPF23PostReleaseTime(ushort value) => this.SetValue("PF23PostReleaseTime", (long) value);

		/// <summary>
		/// Gets the PF_25 AE Mode.
		/// </summary>
		public ushort PF25AEMode => (ushort) this.GetValue("PF25AEMode").ToStruct<long>(0L);

		/// <summary>
		/// The PF25 settings are nine separate names, each set and read on its own.
		/// </summary>
		internal void SetPF25AEMode(ushort value) => this.SetValue("PF25AEMode", (long) value);

		/// <summary>
		/// Gets the PF_25 Metering Mode.
		/// </summary>
		public ushort PF25MeteringMode => (ushort) this.GetValue("PF25MeteringMode").ToStruct<long>(0L);

		internal void SetPF25MeteringMode(ushort value) => this.SetValue("PF25MeteringMode", (long) value);

		/// <summary>
		/// Gets the PF_25 Drive Mode.
		/// </summary>
		public ushort PF25DriveMode => (ushort) this.GetValue("PF25DriveMode").ToStruct<long>(0L);

		internal void SetPF25DriveMode(ushort value) => this.SetValue("PF25DriveMode", (long) value);

		/// <summary>
		/// Gets the PF_25 AF Mode.
		/// </summary>
		public ushort PF25AFMode => (ushort) this.GetValue("PF25AFMode").ToStruct<long>(0L);

		internal void SetPF25AFMode(ushort value) => this.SetValue("PF25AFMode", (long) value);

		/// <summary>
		/// Gets the PF_25 AF point selection.
		/// </summary>
		public ushort PF25AFPointSel => (ushort) this.GetValue("PF25AFPointSel").ToStruct<long>(0L);

		internal void SetPF25AFPointSel(ushort value) => this.SetValue("PF25AFPointSel", (long) value);

		/// <summary>
		/// Gets the PF_25 Image size.
		/// </summary>
		public ushort PF25ImageSize => (ushort) this.GetValue("PF25ImageSize").ToStruct<long>(0L);

		internal void SetPF25ImageSize(ushort value) => this.SetValue("PF25ImageSize", (long) value);

		/// <summary>
		/// Gets the PF_25 WB Mode.
		/// </summary>
		public ushort PF25WBMode => (ushort) this.GetValue("PF25WBMode").ToStruct<long>(0L);

		internal void SetPF25WBMode(ushort value) => this.SetValue("PF25WBMode", (long) value);

		/// <summary>
		/// Gets the PF_25 Parameters.
		/// </summary>
		public ushort PF25Parameters => (ushort) this.GetValue("PF25Parameters").ToStruct<long>(0L);

		internal void SetPF25Parameters(ushort value) => this.SetValue("PF25Parameters", (long) value);

		/// <summary>
		/// Gets the PF_25 Color matrix.
		/// </summary>
		public ushort PF25ColorMatrix => (ushort) this.GetValue("PF25ColorMatrix").ToStruct<long>(0L);

		/// <summary>
		/// The color matrix is held as a single ushort rather than an array, so it carries only one
		/// 16-bit number.
		/// </summary>
		internal void SetPF25ColorMatrix(ushort value) => this.SetValue("PF25ColorMatrix", (long) value);

		/// <summary>
		/// Gets the PF_27 value.
		/// </summary>
		public ushort PF27Value => (ushort) this.GetValue("PF27Value").ToStruct<long>(0L);

		/// <summary>
		/// Neither this package nor the movie package overrides GetMetadataProperties, so the
		/// inherited listing applies to both.
		/// </summary>
		internal void SetPF27Value(ushort value) => this.SetValue("PF27Value", (long) value);
	}
}

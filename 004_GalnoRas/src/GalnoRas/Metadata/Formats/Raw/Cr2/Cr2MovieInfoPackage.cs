namespace GalnoRas.Metadata.Formats.Raw.Cr2
{
	using System.Runtime.InteropServices;
	using GalnoRas.Metadata.Common;

	/// <summary>
	/// Provides access to Cr2 Movie info
	/// </summary>
	[ComVisible(false)]
	public sealed class Cr2MovieInfoPackage : RawDictionaryBasePackage
	{
		/// <summary>
		/// Gets the frame rate value.
		/// </summary>
		public ushort FrameRate => (ushort) this.GetValue("FrameRate").ToStruct<long>(0L);

		internal void SetFrameRate(ushort value) => this.SetValue("FrameRate", (long) value);

		/// <summary>
		/// Gets the frame count value.
		/// </summary>
		public ushort FrameCount => (ushort) this.GetValue("FrameCount").ToStruct<long>(0L);

		internal void SetFrameCount(ushort value) => this.SetValue("FrameCount", (long) value);

		/// <summary>
		/// Gets the frame count2 value.
		/// </summary>
		public int FrameCount2 => (int) this.GetValue("FrameCount2").ToStruct<long>(0L);

		/// <summary>
		/// The value is stored as long and read back with an int cast, so the full int range
		/// round-trips and a missing value reads as 0.
		/// </summary>
		internal void SetFrameCount2(int value) => this.SetValue("FrameCount2", (long) value);

		/// <summary>
		/// Gets the frame rate2 value.
		/// </summary>
		public float FrameRate2 => (float) this.GetValue("FrameRate2").ToStruct<double>(0d);

		/// <summary>
		/// Unlike the other setters, this one passes the float as is instead of widening it to
		/// long; the getter reads a double, defaulting to 0, and narrows it to float.
		/// </summary>
		internal void SetFrameRate2(float value) => this.SetValue("FrameRate2", value);

		/// <summary>
		/// Gets the duration value.
		/// </summary>
		public ushort Duration => (ushort) this.GetValue("Duration").ToStruct<long>(0L);

		/// <summary>
		/// Duration is held in 16 bits like the other counters here, so a value above 65535 cannot
		/// be set through this method.
		/// </summary>
		internal void SetDuration(ushort value) => this.SetValue("Duration", (long) value);

		/// <summary>
		/// Gets the audio bitrate value.
		/// </summary>
		public ushort AudioBitrate => (ushort) this.GetValue("AudioBitrate").ToStruct<long>(0L);

		internal void SetAudioBitrate(ushort value) => this.SetValue("AudioBitrate", (long) value);

		/// <summary>
		/// Gets the audio sample rate value.
		/// </summary>
		public ushort AudioSampleRate => (ushort) this.GetValue("AudioSampleRate").ToStruct<long>(0L);

		internal void SetAudioSampleRate(ushort value) => this.SetValue("AudioSampleRate", (long) value);

		/// <summary>
		/// Gets the audio channels value.
		/// </summary>
		public ushort AudioChannels => (ushort) this.GetValue("AudioChannels").ToStruct<long>(0L);

		internal void SetAudioChannels(ushort value) => this.SetValue("AudioChannels", (long) value);

		/// <summary>
		/// Gets the video codec value.
		/// </summary>
		public byte[] VideoCodec => this.GetValue("VideoCodec").ToArray<byte>();

		internal void SetVideoCodec(byte[] value) => this.SetValue("VideoCodec", value);
	}
}

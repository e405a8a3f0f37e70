using GalnoRas.Metadata.Common;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Document
{
	/// <summary>
	/// Contains slide metadata.
	/// </summary>
	[ComVisible(false)]
	public sealed class PresentationSlide : CustomPackage
	{
		#region Properties

		/// <summary>
		/// Gets the slide layout name.
		/// </summary>
		public string Name
		{
			get { return GetValue("SlideName").ToClass<string>(); }
		}

		internal void SetName(string value)
		{
			this.SetValue("SlideName", value);
		}

		/// <summary>
		/// Gets the slide number in the presentation.
		/// </summary>
		public int Number
		{
			get { return GetValue("SlideNumber").ToStruct<int>(0); }
		}

		internal void SetNumber(int value)
		{
			this.SetValue("SlideNumber", value);
		}

		/// <summary>
		/// Gets the unique identifier of the slide.
		/// </summary>
		public uint SlideId
		{
			// Narrowed back from the stored long. A missing value reads as 0.
			get { return (uint)GetValue("SlideId").ToStruct<long>(0L); }
		}

		internal void SetSlideId(uint value)
		{
			// Widened to long because values above int.MaxValue, such as 4294967295, do not fit an
			// int.
			this.SetValue("SlideId", (long)value);
		}
		#endregion
	}
}

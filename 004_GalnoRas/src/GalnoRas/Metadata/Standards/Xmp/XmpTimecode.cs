using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp.Schemes;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// Represents XMP timecode data structure.
	/// </summary>
	[ComVisible(false)]
	public sealed partial class XmpTimecode : XmpComplexType
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmpTimecode" /> class.
		/// Factory constructor.
		/// </summary>
		/// <param name="format">The time format.</param>
		/// <param name="timeValue">The time value in string form.</param>
		public XmpTimecode(XmpTimeFormat format, string timeValue)
			: this()
		{
			// The enum is turned into its string form here, so TimeFormat always holds text rather
			// than the enum.
			this.SetTimeFormat(format);
			this.TimeValue = timeValue;
		}


		#region Properties


		/// <summary>
		/// Gets or sets the time format.
		/// </summary>
		public string TimeFormat
		{
			get { return this.GetString("xmpDM:timeFormat"); }
			// Any string is accepted here; only SetTimeFormat limits the value to what
			// XmpTimeFormat produces.
			set { this.SetText("xmpDM:timeFormat", value); }
		}

		/// <summary>
		/// Gets or sets the string-valued time portion of XMP time data structure.
		/// </summary>
		public string TimeValue
		{
			get { return this.GetString("xmpDM:timeValue"); }
			set { this.SetText("xmpDM:timeValue", value); }
		}


		#endregion


		#region Methods


		/// <summary>
		/// Sets the time format.
		/// </summary>
		/// <param name="timeFormat">The time format.</param>
		public void SetTimeFormat(XmpTimeFormat timeFormat)
		{
			this.TimeFormat = timeFormat.GetValue();
		}


		#endregion


		#region Override Methods


		/// <summary>
		/// Both fields are declared as plain text, which matches the string setters that go through
		/// SetText.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			yield return XmpPropertyDescriptor.CreateScalar("xmpDM:timeFormat", typeof(XmpText), PropertyAccessLevels.Full);
			yield return XmpPropertyDescriptor.CreateScalar("xmpDM:timeValue", typeof(XmpText), PropertyAccessLevels.Full);
		}


		#endregion
	}
}

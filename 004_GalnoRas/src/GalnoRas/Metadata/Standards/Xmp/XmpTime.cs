using GalnoRas.Metadata.Common;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// Represents XMP time data structure.
	/// </summary>
	[ComVisible(false)]
	public sealed partial class XmpTime : XmpComplexType
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="XmpTime" /> class.
		/// Factory constructor.
		/// </summary>
		/// <param name="scale">The scale rational.</param>
		/// <param name="value">The numerator integer value.</param>
		public XmpTime(XmpRational scale, int value)
			: this()
		{
			// The constructor goes through the typed setters, so no text parsing happens; SetText
			// only handles values that arrive as strings.
			this.Scale = scale;
			this.Value = value;
		}


		#region Standard Namespace (xmpDM)


		/// <summary>
		/// Gets or sets the value of "scale" data property from "xmpDM" namespace.
		/// The text string, typically in the form of string representing a pair of integers separated by "/" character, for example: "1000/1".
		/// </summary>
		/// <value>
		/// The rational value.
		/// </value>
		public XmpRational Scale
		{
			get { return this.GetRational("xmpDM:scale"); }
			set { this.SetValue("xmpDM:scale", value); }
		}

		/// <summary>
		/// Gets or sets the value of "value" data property from "xmpDM" namespace.
		/// The integer value, typically the numerator of the <see cref="Scale" /> property.
		/// </summary>
		public int? Value
		{
			get { return this.GetInteger("xmpDM:value"); }
			set { this.SetValue("xmpDM:value", value); }
		}


		/// <summary>
		/// Text for "scale" is parsed as a rational and text for "value" as an integer, so the
		/// typed getters can read them back. Any other path falls through to the base handling.
		/// </summary>
		internal override void SetText(string propertyPath, string value)
		{
			switch (propertyPath)
			{
				case "xmpDM:scale":
					{
						this.SetRational(propertyPath, value);
						return;
					}
				case "xmpDM:value":
					{
						this.SetInteger(propertyPath, value);
						return;
					}
			}

			base.SetText(propertyPath, value);
		}


		#endregion


		#region Override Methods


		/// <summary>
		/// The types listed here should match the parsing in SetText.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			yield return XmpPropertyDescriptor.CreateScalar("xmpDM:scale", typeof(XmpRational), PropertyAccessLevels.Full);
			yield return XmpPropertyDescriptor.CreateScalar("xmpDM:value", typeof(XmpInteger), PropertyAccessLevels.Full);
		}


		#endregion
	}
}

using GalnoRas.Metadata.Common;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Xmp
{
	/// <summary>
	/// Represents XMP version data structure.
	/// </summary>
	[ComVisible(false)]
	public sealed class XmpVersion : XmpComplexType
	{
		#region Standard Namespace (stVer)


		/// <summary>
		/// Gets or sets the value of "stVer:comments" property, which is a plain text containing actions that may have occured to the aggregated resource - "for a human".
		/// </summary>
		public string Comments
		{
			get { return this.GetString("stVer:comments"); }
			set { this.SetText("stVer:comments", value); }
		}

		/// <summary>
		/// Gets or sets the "stVer:event" property, which may be an instance of the <see cref="XmpResourceEvent" /> type representing a machine structured event log for the managed resource.
		/// </summary>
		public XmpResourceEvent Event
		{
			get { return this.GetValue("stVer:event").ToClass<XmpResourceEvent>(); }
			// The cast selects the complex-type overload of SetValue, so the event is stored as a
			// nested structure and not as a scalar.
			set { this.SetValue("stVer:event", (XmpComplexType)value); }
		}

		/// <summary>
		/// Gets or sets the value of "stVer:modifier" property, which is a plain-text string representing a person who modified the aggregated resource.
		/// </summary>
		public string Modifier
		{
			get { return this.GetString("stVer:modifier"); }
			set { this.SetText("stVer:modifier", value); }
		}

		/// <summary>
		/// Gets or sets the value of "stVer:modifyDate" property, which may be a <see cref="DateTime" /> instance representing a date(, time and timezone) of when the version was modified.
		/// </summary>
		public DateTime? ModifyDate
		{
			get { return this.GetDate("stVer:modifyDate"); }
			// This format keeps whole seconds and writes no time-zone offset. Fractional seconds
			// and the DateTime's zone are not kept in the stored text.
			set { this.SetValue("stVer:modifyDate", value, "yyyy-MM-ddTHH:mm:ss"); }
		}

		/// <summary>
		/// Gets or sets the value of "stVer:version" property, which is a plain text string indicating what the meaning of the given version is.
		/// </summary>
		public string VersionNumber
		{
			get { return this.GetString("stVer:version"); }
			set { this.SetText("stVer:version", value); }
		}


		/// <summary>
		/// Date text is parsed into a date instead of being kept as plain text, so ModifyDate can
		/// read it back. Every other path goes to the base.
		/// </summary>
		internal override void SetText(string propertyPath, string value)
		{
			if (propertyPath == "stVer:modifyDate")
			{
				this.SetDate(propertyPath, value);
				return;
			}

			base.SetText(propertyPath, value);
		}


		/// <summary>
		/// The event path gets an XmpResourceEvent so the nested structure has the type that the
		/// Event getter converts to. Other paths use the base factory.
		/// </summary>
		internal override XmpComplexType CreateComplexType(string propertyPath)
		{
			if (propertyPath == "stVer:event")
			{
				return new XmpResourceEvent();
			}

			return base.CreateComplexType(propertyPath);
		}


		#endregion


		#region Override Methods


		/// <summary>
		/// Only the four scalar fields are listed here; the event structure has no descriptor in
		/// this list.
		/// </summary>
		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			yield return XmpPropertyDescriptor.CreateScalar("stVer:comments", typeof(XmpText), PropertyAccessLevels.Full);
			yield return XmpPropertyDescriptor.CreateScalar("stVer:modifier", typeof(XmpText), PropertyAccessLevels.Full);
			yield return XmpPropertyDescriptor.CreateScalar("stVer:modifyDate", typeof(XmpDate), PropertyAccessLevels.Full);
			yield return XmpPropertyDescriptor.CreateScalar("stVer:version", typeof(XmpText), PropertyAccessLevels.Full);
		}


		#endregion
	}
}

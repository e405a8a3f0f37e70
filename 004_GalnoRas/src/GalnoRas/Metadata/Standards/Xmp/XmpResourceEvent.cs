/*
 * Gives typed access to the stEvt fields of a resource event. Each string property reads and
 * writes its field through the base GetString and SetText, and When goes through GetDate and
 * SetValue. The descriptor list declares all six fields as scalars: five as text and the when
 * field as a date, each with full access and no tags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public sealed class XmpResourceEvent : XmpComplexType
	{
		public string Action
		{
			get
			{
				return GetString("stEvt:action");
			}
			set
			{
				SetText("stEvt:action", value);
			}
		}

		public string Changed
		{
			get
			{
				return GetString("stEvt:changed");
			}
			set
			{
				SetText("stEvt:changed", value);
			}
		}

		public string InstanceID
		{
			get
			{
				return GetString("stEvt:instanceID");
			}
			set
			{
				SetText("stEvt:instanceID", value);
			}
		}

		public string Parameters
		{
			get
			{
				return GetString("stEvt:parameters");
			}
			set
			{
				SetText("stEvt:parameters", value);
			}
		}

		public string SoftwareAgent
		{
			get
			{
				return GetString("stEvt:softwareAgent");
			}
			set
			{
				SetText("stEvt:softwareAgent", value);
			}
		}

		public DateTime? When
		{
			get
			{
				return GetDate("stEvt:when");
			}
			set
			{
				// The pattern has whole seconds but no fraction or offset part.
				SetValue("stEvt:when", value, "yyyy-MM-ddTHH:mm:ss");
			}
		}

		internal override void SetText(string property, string value)
		{
			// Text assigned to the when field is routed to SetDate, which matches its date
			// descriptor, while every other field stays plain text.
			if (property == "stEvt:when")
			{
				SetDate(property, value);
			}
			else
			{
				base.SetText(property, value);
			}
		}

		internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
		{
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:action", typeof(XmpText), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:changed", typeof(XmpText), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:instanceID", typeof(XmpText), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:parameters", typeof(XmpText), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:softwareAgent", typeof(XmpText), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
			yield return XmpPropertyDescriptor.CreateScalar("stEvt:when", typeof(XmpDate), PropertyAccessLevels.Full, Array.Empty<PropertyTag>());
		}
	}
}

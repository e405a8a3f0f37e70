/*
 * A setting that stores one string and registers a boxed getter and setter for it under "hexPath"
 * in the base's binding list. Setting and reading both pass the text through
 * ByteOrderMark.EnsureBom, and reading stores the result back.
 */
using System;
using System.Collections.Generic;

namespace Aspose.PSD
{
	internal sealed class StringOption : SettingsBase
	{
		private string text;

		public StringOption()
		{
			List<BindingDescriptor> bindings = adhe;
			bindings.Add(new BindingDescriptor(new Provider<object>(GetBoxedValue), new Action<object>(SetBoxedValue), typeof(string), new string[1] { "hexPath" }));
		}

		public string GetValue()
		{
			text = ByteOrderMark.EnsureBom(text);
			return text;
		}

		public void SetValue(string value)
		{
			text = ByteOrderMark.EnsureBom(value);
		}

		private object GetBoxedValue()
		{
			return GetValue();
		}

		private void SetBoxedValue(object value)
		{
			SetValue((string)value);
		}
	}
}

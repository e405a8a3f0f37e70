/*
 * Stores typed XMP values in the inherited property store, keyed by qualified names of the form
 * "prefix:localName" whose prefix must equal Prefix. The public Set overloads wrap primitives in
 * XMP value objects and pass them to SetProperty. SetProperty validates the name, stores values
 * that are not null, logs the change and calls RefreshValues; a null value removes the entry
 * instead. The internal getters read through FindValue and the shared value converter, and give
 * null when a name is absent. The string-taking setters try a typed value first and fall back to
 * plain text when its constructor throws ArgumentException.
 */
using GalnoRas.Metadata.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace GalnoRas.Metadata.Standards.Xmp
{
	[ComVisible(false)]
	public partial class XmpPackage : XmpMetadataContainer
	{

		/// <summary>
		/// Created once per package and used by every nullable getter to turn a stored value into a
		/// platform type.
		/// </summary>
		private readonly XmpValueConverter valueConverter;

		private string prefix;

		private string namespaceUri;

		/// <summary>
		/// Both arguments must be non-empty. Prefix then limits every property name, so prefix "dc"
		/// accepts "dc:title" but rejects "xmp:title".
		/// </summary>
		public XmpPackage(string prefix, string namespaceUri)
		{ 

			Guard.ThrowIfNullOrEmpty(prefix, "prefix");


			Guard.ThrowIfNullOrEmpty(namespaceUri, "namespaceUri");
			Prefix = prefix;
			NamespaceUri = namespaceUri;
			valueConverter = new XmpValueConverter();
		}

		public string Prefix
		{
			get
			{ 
				return prefix;
			}
			private set
			{
				prefix = value;
			}
		}

		public string NamespaceUri
		{
			get
			{ 
				return namespaceUri;
			}
			private set
			{
				namespaceUri = value;
			}
		}

		public string XmlNamespace
		{
			get
			{ 
				// This is built on each read from the current Prefix and NamespaceUri, not cached.
				return XmlText2.BuildXmlnsAttribute(Prefix, NamespaceUri);
			}
		}

		public virtual void Set(string name, string value)
		{
			 
			// Only emptiness is checked here; the "prefix:localName" shape is checked later in
			// SetProperty.
			Guard.ThrowIfNullOrEmpty(name, "name");

			Set(name, new XmpText(value));
		}

		public void Set(string name, int value)
		{
			 
			Guard.ThrowIfNullOrEmpty(name, "name");

			Set(name, new XmpInteger(value));
		}

		public void Set(string name, bool value)
		{
			 
			Guard.ThrowIfNullOrEmpty(name, "name");

			Set(name, new XmpBoolean(value));
		}

		public void Set(string name, System.DateTime value)
		{
			// A DateTime set this way carries no time zone, so null is passed.
			SetDateWithTimeZone(name, value, null);
		}

		public void Set(string name, double value)
		{
			 
			Guard.ThrowIfNullOrEmpty(name, "name");

			Set(name, new XmpReal(value));
		}

		public bool Remove(string name)
		{
			return RemoveProperty(name);
		}

		public void Clear()
		{
			ClearProperties();
		}

		public void Set(string name, XmpValueBase value)
		{
			// A null value removes the property, so Set(name, (XmpValueBase)null) acts like
			// Remove(name). A non-null value can still be removed later if SetProperty finds
			// IsNull() true.
			if (value != null)
			{
				SetProperty(CreateProperty(name, value));
			}
			else
			{
				Remove(name);
			}
		}

		public virtual void Set(string name, XmpComplexType value)
		{
			// The wrapper is created even for a null complex type, so whether the value is stored
			// or removed depends on IsNull in SetProperty.
			SetProperty(CreateProperty(name, new XmpComplexTypeValue(value)));
		}

		public virtual void Set(string name, XmpArray value)
		{
			// The cast routes the array to the XmpValueBase overload, so a null array removes the
			// property.
			Set(name, (XmpValueBase)value);
		}

		public override string GetXmpRepresentation()
		{
			string name = null;
			StringBuilder xmp = new StringBuilder();
			// Elements are concatenated with no separator, in the store's key order. Null
			// properties and values that are null or report IsNull are skipped.
			foreach (string key in GetPropertyStore().Keys)
			{
				name = key;
				MetadataProperty metadataProperty = GetPropertyStore()[name];
				if (metadataProperty == null)
				{
					continue;
				}
				if (metadataProperty.Value != null && !metadataProperty.Value.IsNull())
				{
					string attributeValue = XmpMetadataSerializer.ToXmlElement(metadataProperty);
					xmp.Append(attributeValue);
				}
			}
			return xmp.ToString();
		}

		internal string GetComplex(string name)
		{
			return GetValue(name).ToClass<string>();
		}

		internal T[] GetArray<T>(string name)
		{
			// The value is null when the name is absent and also when the stored value is not an
			// XmpArray; both cases return a null array.
			XmpArray xmpValue = FindValue(name) as XmpArray;
			if (xmpValue != null)
			{
				return xmpValue.ToPlatformArray<T>();
			}
			return default;
		}

		internal bool? GetBool(string name)
		{
			// The explicit cast throws InvalidCastException if the stored value is not an
			// XmpValueBase. A missing name passes null to the converter.
			return valueConverter.AsBoolean((XmpValueBase)FindValue(name));
		}

		internal int? GetInt(string name)
		{
			return valueConverter.AsInteger((XmpValueBase)FindValue(name));
		}

		internal double? GetRational(string name)
		{
			return valueConverter.AsReal((XmpValueBase)FindValue(name));
		}

		internal System.DateTime? GetDateTime(string name)
		{
			XmpValueBase propertyValue = (XmpValueBase)FindValue(name);
			System.DateTime? dateTimeValue = valueConverter.AsDate(propertyValue);
			// default for DateTime? is null, so an unconvertible value comes back the same as a
			// missing one.
			if (!dateTimeValue.HasValue)
			{
				return default;
			}
			return dateTimeValue.Value;
		}

		internal double? GetReal(string name)
		{
			return valueConverter.AsReal((XmpValueBase)FindValue(name));
		}

		internal XmpRational GetRationalValue(string name)
		{
			return valueConverter.AsRational((XmpValueBase)FindValue(name));
		}

		internal XmpLangAlt GetLangAlt(string name)
		{
			return FindValue(name) as XmpLangAlt;
		}

		internal T GetComplex<T>(string name) where T : XmpComplexType
		{
			if (GetPropertyStore().ContainsKey(name))
			{
				MetadataProperty xmpProperty = GetPropertyStore()[name];
				// This returns null when the key is absent or the stored value reports IsNull.
				if (!xmpProperty.Value.IsNull())
				{
					return xmpProperty.Value.ToClass<T>();
				}
			}
			return default;
		}

		internal void SetStringArray(string name, string[] value, XmpArrayType arrayType)
		{
			Set(name, XmpArray.From(value, arrayType));
		}

		internal void SetDateArray(string name, System.DateTime[] value, XmpArrayType arrayType)
		{
			Set(name, XmpArray.From(value, arrayType));
		}

		internal void SetIntArray(string name, int[] value, XmpArrayType arrayType)
		{
			Set(name, XmpArray.From(value, arrayType));
		}

		internal void SetOptionalBool(string name, int? value)
		{
			// A value is stored through the matching Set overload. Null removes the property,
			// which also holds for the double, bool and DateTime overloads below.
			if (value.HasValue)
			{
				Set(name, value.Value);
			}
			else
			{
				Remove(name);
			}
		}

		internal void SetOptionalBool(string name, double? value)
		{
			if (value.HasValue)
			{
				Set(name, value.Value);
			}
			else
			{
				Remove(name);
			}
		}

		internal void SetOptionalBool(string name, bool? value)
		{
			if (value.HasValue)
			{
				Set(name, value.Value);
			}
			else
			{
				Remove(name);
			}
		}

		internal void SetOptionalBool(string name, System.DateTime? value)
		{
			// No time zone is passed, matching Set(string, DateTime).
			SetOptionalDateWithFormat(name, value, null);
		}

		internal void SetOptionalDateWithFormat(string name, System.DateTime? value, string timeZone)
		{
			if (value.HasValue)
			{
				SetDateWithTimeZone(name, value.Value, timeZone);
			}
			else
			{
				Remove(name);
			}
		}

		internal void SetGuid(string name, string value)
		{
			// Only ArgumentException triggers the fallback: the same string is stored as XmpText
			// instead. Other exceptions propagate. The five setters below follow the same pattern.
			try
			{
				Set(name, new XmpGuid(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetDate2(string name, string value)
		{
			try
			{
				Set(name, new XmpDate(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetInteger(string name, string value)
		{
			try
			{
				Set(name, new XmpInteger(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetReal(string name, string value)
		{
			try
			{
				Set(name, new XmpReal(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetBoolean(string name, string value)
		{
			try
			{
				Set(name, new XmpBoolean(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetRational(string name, string value)
		{
			try
			{
				Set(name, new XmpRational(value));
			}
			catch (ArgumentException)
			{
				Set(name, new XmpText(value));
			}
		}

		internal void SetArray(string name, XmpArray value)
		{
			string name2 = name;
			XmpArray xmpArray = value;
			// The bag converter delegate is built from the method group on first use and kept in a
			// static field. After that, all packages reuse it.
			SetConvertedArray(name2, xmpArray, ConverterCache.BagConverter ?? (ConverterCache.BagConverter = ConverterCache.Instance.ToBagItem));
		}

		internal void SetSequenceArray(string name, XmpArray value)
		{
			string name2 = name;
			XmpArray xmpArray = value;
			SetConvertedArray(name2, xmpArray, ConverterCache.SeqConverter ?? (ConverterCache.SeqConverter = ConverterCache.Instance.ToSeqItem));
		}

		internal string GetPropertiesText()
		{
			StringBuilder stringBuilder = new StringBuilder();
			foreach (KeyValuePair<string, string> keyValue in XmpMetadataSerializer.GetNamespaceMap(this))
			{
				// Each namespace becomes one xmlns attribute followed by a space. The trailing
				// space is trimmed below, so an empty map gives "".
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0} ", XmlText2.BuildXmlnsAttribute(keyValue.Key, keyValue.Value));
			}
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Length--;
			}
			return stringBuilder.ToString();
		}

		internal void CopyFrom(XmpPackage other)
		{ 

			Guard.ThrowIfNull(other, "other");
			// Each property goes through SetProperty, so a name whose prefix differs from this
			// package's Prefix throws ArgumentException. Keys already present are overwritten, and
			// properties absent from other stay as they are.
			foreach (MetadataProperty property in other)
			{
				SetProperty(property);
			}
		}

        internal override void SetStringProperty(string location, string name, string @namespace, string value) =>
            Set(FormatQualifiedName(Prefix, name), value);

        internal override void SetArrayProperty(string location, string name, string @namespace, XmpArray value) =>
            Set(FormatQualifiedName(Prefix, name), value);

        internal override void SetComplexProperty(string location, string name, string @namespace, XmpComplexType value) =>
            Set(FormatQualifiedName(Prefix, name), value);

        /// <summary>
        /// This is sealed, so subclasses customize CreateComplexType instead. That method receives
        /// the qualified name, which the base version ignores.
        /// </summary>
        internal sealed override XmpComplexType CreateQualifiedComplexType(string location, string name) =>
            CreateComplexType(FormatQualifiedName(Prefix, name));

        internal virtual XmpComplexType CreateComplexType(string name) =>
            new XmpComplexType();

        internal PropertyValue FindValue(string name)
		{ 
			// This returns null when the key is absent.
			return GetPropertyStore().ContainsKey(name) ? GetPropertyStore()[name].Value : null;
		}

		private void SetDateWithTimeZone(string name, System.DateTime value, string timeZone)
		{ 

			Guard.ThrowIfNullOrEmpty(name, "name");
			Set(name, new XmpDate(value, timeZone));
		}

		private void SetProperty(MetadataProperty xmpProperty)
		{
			if (xmpProperty != null)
			{
				// Validation runs before the null check, so a badly formed name throws even when
				// the call would only remove.
				ValidateName(xmpProperty.Name);
				if (xmpProperty.Value != null && !xmpProperty.Value.IsNull())
				{
					// An existing entry with the same name is replaced. The change is then logged,
					// and RefreshValues may commit packages nested in the value.
					GetPropertyStore()[xmpProperty.Name] = xmpProperty;
					LogAddOrUpdate(xmpProperty.Name);
					this.RefreshValues(xmpProperty.Value);
				}
				else
				{
					Remove(xmpProperty.Name);
				}
			}
		}

		private void ValidateName(string name)
		{ 

			Guard.ThrowIfNullOrEmpty(name, "name");
			// Empty parts are dropped: "dc:title" and "dc::title" both give ["dc","title"], while
			// "title" and "dc:a:b" are rejected. The prefix comparison is ordinal and
			// case-sensitive.
			string[] nameParts = name.Split(new string[] { ":" }, System.StringSplitOptions.RemoveEmptyEntries);
			if (nameParts.Length != 2 || nameParts[0] != Prefix)
			{
				throw new ArgumentException(string.Format("The property name must have the following structure: {0}{1}localName", Prefix, ":"));
			}
		}

		private void SetConvertedArray(string name, XmpArray value, ValueConverter valueCreator)
		{
			// Each item string is converted through valueCreator, and the array is rebuilt with
			// its original ArrayType. If value is null, converts to no strings, or anything in the
			// try throws (including the inner Set), the bare catch falls through. The original
			// value is then stored unchanged, so a null value removes the property.
			try
			{
				string[] stringValues;
				if (value != null)
				{
					string[] v = value.ToPlatformArray<string>();
					stringValues = v;
					if (stringValues != null && stringValues.Length != 0)
					{
						XmpValueBase[] values = new XmpValueBase[stringValues.Length];
						for (int i = 0; i < stringValues.Length; i++)
						{
							values[i] = valueCreator(stringValues[i]);
						}
						Set(name, (XmpValueBase)new XmpArray(value.ArrayType, values));
						return;
					}
				}
			}
			catch
			{
			}
			Set(name, (XmpValueBase)value);
		}

		[Serializable]
		private sealed partial class ConverterCache
		{
			/// <summary>
			/// These fields are filled lazily by SetArray and SetSequenceArray and are shared by
			/// all XmpPackage instances.
			/// </summary>
			public static ValueConverter BagConverter;

			public static ValueConverter SeqConverter;

			public static readonly ConverterCache Instance = new ConverterCache();
		}

		/// <summary>
		/// This delegate turns one array item string into an XMP value for SetConvertedArray.
		/// </summary>
		private delegate XmpValueBase ValueConverter(string value);
    }
}

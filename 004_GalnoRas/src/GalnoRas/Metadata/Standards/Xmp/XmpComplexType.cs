/*
 * Holds the named values of one XMP structure together with a prefix-to-namespace-URI map. Each
 * typed setter wraps its raw value in an XMP value object and passes it to the private
 * SetValue(string, XmpValueBase), which stores it and refreshes derived values; a null nullable
 * input stores a null value instead. The Set...Property overrides first register the namespace to
 * get a prefix, then build the key from it. Getters look up the key and convert through the shared
 * value converter, returning null when the key is missing. Serialization concatenates the XML
 * elements of every non-null value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Metadata.Common;
using Newtonsoft.Json;

namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// Wraps XMP complex type.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public class XmpComplexType : XmpMetadataContainer
    {
        /// <summary>
        /// Maps prefix to namespace URI; RegisterNamespace reuses an existing prefix for a known
        /// URI, so each URI it adds gets one prefix.
        /// </summary>
        private IDictionary<string, string> namespaces;

        private readonly XmpValueConverter valueConverter;

        /// <summary>
        /// Keyed by qualified name (for example "xmpG:red"); every getter and GetXmpRepresentation
        /// read it through PropertyDictionary.
        /// </summary>
        private Dictionary<string, MetadataProperty> properties;

        internal XmpComplexType()
        {
            namespaces = new Dictionary<string, string>();
            valueConverter = new XmpValueConverter();
            properties = new Dictionary<string, MetadataProperty>();
        }

        /// <summary>
        /// Both guards throw on null or empty input, and the pair becomes the first entry, so a
        /// later registration of the same URI reuses this prefix.
        /// </summary>
        internal XmpComplexType(string prefix, string namespaceUri) : this()
        {
            Guard.ThrowIfNullOrEmpty(prefix, "prefix");
            Guard.ThrowIfNullOrEmpty(namespaceUri, "namespaceUri");
            namespaces.Add(prefix, namespaceUri);
        }

        /// <summary>
        /// Gets the metadata properties.
        /// </summary>
        /// <value>
        /// The metadata properties.
        /// </value>
        internal override IDictionary<string, MetadataProperty> PropertyDictionary => properties;

        /// <summary>
        /// Gets the XMP representation for this instance.
        /// </summary>
        /// <returns>
        /// The XMP representation of this value.
        /// </returns>
        public override string GetXmpRepresentation()
        {
            var sb = new System.Text.StringBuilder();

            // Output order follows dictionary enumeration; an empty dictionary yields an empty
            // string.
            foreach (var propertyValue in PropertyDictionary.Values)
            {
                if (propertyValue != null)
                    sb.Append(XmpMetadataSerializer.ToXmlElement(propertyValue));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return GetXmpRepresentation();
        }

        /// <summary>
        /// Gets the namespace URI.
        /// </summary>
        /// <param name="prefix">The prefix.</param>
        /// <returns>Familiar name.</returns>
        public string GetNamespaceUri(string prefix)
        {
            // An unknown prefix yields null rather than an exception; a null prefix still throws
            // from ContainsKey.
            return namespaces.ContainsKey(prefix) ? namespaces[prefix] : null;
        }

        /// <summary>
        /// Virtual so a subclass can change how text values are stored under a name.
        /// </summary>
        internal virtual void SetText(string prefix, string value)
        {
            var property = new XmpText(value);
            SetValue(prefix, property);
        }

        internal void SetValue(string name, XmpRational value)
        {
            SetValue(name, (XmpValueBase)value);
        }

        internal void SetValue(string name, int value)
        {
            var property = new XmpInteger(value);
            SetValue(name, property);
        }

        internal void SetValue(string name, double value)
        {
            var property = new XmpReal(value);
            SetValue(name, property);
        }

        internal void SetValue(string name, string[] value, XmpArrayType arrayType)
        {
            SetValue(name, XmpArray.From(value, arrayType));
        }

        internal void SetValue(string name, bool value)
        {
            var property = new XmpBoolean(value);
            SetValue(name, property);
        }

        internal void SetValue(string name, XmpComplexType value)
        {
            SetValue(name, new XmpComplexTypeValue(value));
        }

        /// <summary>
        /// A null input goes to the XmpValueBase overload as null, so the entry is stored as null
        /// and RefreshValues is skipped.
        /// </summary>
        internal void SetValue(string name, int? value)
        {
            if (value != null)
                SetValue(name, value.Value);
            else
                SetValue(name, (XmpValueBase)null);
        }

        internal void SetValue(string name, bool? value)
        {
            if (value != null)
                SetValue(name, value.Value);
            else
                SetValue(name, (XmpValueBase)null);
        }

        internal void SetValue(string name, double? value)
        {
            if (value != null)
                SetValue(name, value.Value);
            else
                SetValue(name, (XmpValueBase)null);
        }

        internal void SetValue(string name, DateTime? value)
        {
            SetValue(name, value, null);
        }

        /// <summary>
        /// A null format is turned into XmpDate.Iso8601Format by the XmpDate constructor.
        /// </summary>
        internal void SetValue(string name, DateTime? value, string format)
        {
            if (value != null)
                SetValue(name, value.Value, format);
            else
                SetValue(name, (XmpValueBase)null);
        }

        /// <summary>
        /// The prefix returned by RegisterNamespace, not the requested one, forms the key, so a
        /// prefix clash gives keys such as "xmpG_1:..." instead of overwriting another namespace's
        /// value.
        /// </summary>
        internal override void SetStringProperty(string prefix, string propertyName, string nameSpace, string value)
        {
            var familiarName = RegisterNamespace(prefix, nameSpace);
            SetText(FormatQualifiedName(familiarName, propertyName), value);
        }

        internal override void SetArrayProperty(string prefix, string propertyName, string nameSpace, XmpArray value)
        {
            var familiarName = RegisterNamespace(prefix, nameSpace);
            SetValue(FormatQualifiedName(familiarName, propertyName), value);
        }

        internal override void SetComplexProperty(string prefix, string propertyName, string nameSpace, XmpComplexType value)
        {
            var familiarName = RegisterNamespace(prefix, nameSpace);
            SetValue(FormatQualifiedName(familiarName, propertyName), value);
        }

        /// <summary>
        /// The stored URIs (dictionary values) are compared with the prefix argument; on the first
        /// match the key and propertyName are passed to CreateComplexType, otherwise a new empty
        /// instance is returned.
        /// </summary>
        internal sealed override XmpComplexType GetComplexType(string prefix, string propertyName)
        {
            foreach (var pair in namespaces)
            {
                if (pair.Value == prefix)
                {
                    var result = CreateComplexType(FormatQualifiedName(pair.Key, propertyName));
                    return result;
                }
            }

            return new XmpComplexType();
        }

        /// <summary>
        /// The base ignores familiarName; an override can return a specialised structure for that
        /// property.
        /// </summary>
        internal virtual XmpComplexType CreateComplexType(string familiarName)
        {
            return new XmpComplexType();
        }

        private void SetValue(string name, DateTime value, string format)
        {
            var xmpValue = new XmpDate(value, format);
            SetValue(name, xmpValue);
        }

        /// <summary>
        /// Returns the prefix already mapped to this URI if there is one, so one namespace never
        /// gets two prefixes. A prefix taken by another URI gets "_1" appended, so "xmpG" becomes
        /// "xmpG_1", or the next free number if that is taken too, and the mapping is then added
        /// under that key.
        /// </summary>
        private string RegisterNamespace(string prefix, string namespaceUri)
        {
            // Linear scan over URIs; a URI match returns its existing prefix whatever prefix was
            // requested.
            foreach (var pair in namespaces)
            {
                if (pair.Value == namespaceUri)
                    return pair.Key;
            }

            if (namespaces.ContainsKey(prefix))
            {
                var index = 1;
                while (namespaces.ContainsKey(prefix + "_" + index))
                    index++;
                prefix += "_" + index;
            }

            // The indexer rather than Add is used, since the chosen key is already known to be
            // free.
            namespaces[prefix] = namespaceUri;
            return prefix;
        }

        internal string GetString(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return PropertyDictionary[familiarName].Value.ToClass<string>();

            return null;
        }

        internal string[] GetStringArray(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return PropertyDictionary[familiarName].Value.ToArray<string>();

            return null;
        }

        internal int? GetInteger(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return valueConverter.AsInteger((XmpValueBase) PropertyDictionary[familiarName].Value);

            return null;
        }

        internal double? GetReal(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return valueConverter.AsReal((XmpValueBase) PropertyDictionary[familiarName].Value);

            return null;
        }

        internal XmpRational GetRational(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return valueConverter.AsRational((XmpValueBase) PropertyDictionary[familiarName].Value);

            return null;
        }

        internal bool? GetBoolean(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
                return valueConverter.AsBoolean((XmpValueBase) PropertyDictionary[familiarName].Value);

            return null;
        }

        internal DateTime? GetDate(string familiarName)
        {
            if (PropertyDictionary.ContainsKey(familiarName))
            {
                var result = valueConverter.AsDate((XmpValueBase) PropertyDictionary[familiarName].Value);
                return result.HasValue ? result.Value : default(DateTime?);
            }

            return null;
        }

        /// <summary>
        /// The result gets the same dictionary instances, not copies, so later edits through either
        /// object show in both; in the base class AsComplexType returns this.
        /// </summary>
        internal XmpComplexType Copy()
        {
            var result = AsComplexType();
            result.namespaces = namespaces;
            result.properties = properties;
            return result;
        }

        /// <summary>
        /// If the XmpInteger constructor throws ArgumentException, the raw string is kept as
        /// XmpText, so an unparsable value such as "twelve" is still stored.
        /// </summary>
        internal void SetInteger(string familiarName, string value)
        {
            try
            {
                SetValue(familiarName, new XmpInteger(value));
            }
            catch (ArgumentException)
            {
                SetValue(familiarName, new XmpText(value));
            }
        }

        /// <summary>
        /// Same fallback as SetInteger: a string XmpReal rejects is stored as text.
        /// </summary>
        internal void SetReal(string familiarName, string value)
        {
            try
            {
                SetValue(familiarName, new XmpReal(value));
            }
            catch (ArgumentException)
            {
                SetValue(familiarName, new XmpText(value));
            }
        }

        /// <summary>
        /// Same fallback for rationals: a rejected string is kept as XmpText.
        /// </summary>
        internal void SetRational(string familiarName, string value)
        {
            try
            {
                SetValue(familiarName, new XmpRational(value));
            }
            catch (ArgumentException)
            {
                SetValue(familiarName, new XmpText(value));
            }
        }

        /// <summary>
        /// Same fallback for dates: a string XmpDate rejects is stored as text.
        /// </summary>
        internal void SetDate(string familiarName, string value)
        {
            try
            {
                SetValue(familiarName, new XmpDate(value));
            }
            catch (ArgumentException)
            {
                SetValue(familiarName, new XmpText(value));
            }
        }

        /// <summary>
        /// Hook used by Copy; subclasses may return a different instance to receive the shared
        /// dictionaries.
        /// </summary>
        internal virtual XmpComplexType AsComplexType()
        {
            return this;
        }

        /// <summary>
        /// The cast selects the PropertyValue overload; without it this call would bind to this
        /// same method and recurse forever. Only a non-null value whose IsNull is false triggers
        /// RefreshValues.
        /// </summary>
        private void SetValue(string name, XmpValueBase value)
        {
            SetValue(name, (PropertyValue)value);

            if (value != null && !value.IsNull())
                RefreshValues(value);
        }
    }
}

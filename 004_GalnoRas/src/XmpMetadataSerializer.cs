/*
 * Helps write XMP metadata. It copies the complex items of an array property, renders a property
 * as an XML element, and gathers the namespace prefixes a package uses. Namespace gathering walks
 * properties recursively through arrays and complex-type values, so nested structures add their
 * prefixes to one shared map.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Xmp;

internal static class XmpMetadataSerializer
{
	internal static XmpArray ConvertArrayItems(XmpArray xmpProperty)
	{
		if (xmpProperty != null && xmpProperty.Type == MetadataPropertyType.MetadataArray)
		{
			MetadataPackage[] array = xmpProperty.ToArray<MetadataPackage>();
			if (array != null)
			{
				XmpComplexType[] array2 = new XmpComplexType[array.Length];
				for (int num = 0; num < array.Length; num++)
				{
					// Items are cast without a type test, so a non-complex item throws
					// InvalidCastException; null items stay null in the copy.
					XmpComplexType xmpComplexType = (XmpComplexType)array[num];
					if (xmpComplexType != null)
					{
						array2[num] = xmpComplexType.Copy();
					}
				}
				return new XmpArray(xmpProperty.ArrayType, array2);
			}
		}
		// A property that is not a metadata array, or whose items come back null, is returned as
		// the same instance.
		return xmpProperty;
	}

	internal static string ToXmlElement(MetadataProperty property)
	{
		string value = string.Empty;
		IXmpType xmpValue = (IXmpType)property.Value;
		if (xmpValue != null)
		{
			value = xmpValue.GetXmpRepresentation();
			// Complex values get rdf:parseType="Resource" so their child elements are read as
			// properties of one resource. A null value produces an empty element such as
			// <name></name>.
			if (xmpValue is XmpComplexTypeValue)
			{
				return string.Format(CultureInfo.InvariantCulture, "<{0} {1}=\"{2}\">{3}</{0}>", property.Name, "rdf:parseType", "Resource", value);
			}
		}
		return string.Format(CultureInfo.InvariantCulture, "<{0}>{1}</{0}>", property.Name, value);
	}

	internal static IDictionary<string, string> GetNamespaceMap(XmpPackage package)
	{
		Dictionary<string, string> map = new Dictionary<string, string>();
		// The package's own prefix goes in first, and nested prefixes are added only when absent,
		// so on a clash the package URI wins, then the first URI found.
		map.Add(package.Prefix, package.NamespaceUri);
		foreach (MetadataProperty property in package)
		{
			CollectNamespaces(map, property);
		}
		return map;
	}

	private static void CollectNamespaces(Dictionary<string, string> map, MetadataProperty property)
	{
		if (property != null)
		{
			// Each value matches at most one of these types; the other as cast yields null, and
			// that call does nothing.
			CollectNamespaces(map, property.Value as XmpArray);
			CollectNamespaces(map, property.Value as XmpComplexTypeValue);
		}
	}

	private static void CollectNamespaces(Dictionary<string, string> map, XmpArray array)
	{
		if (array != null && array.Type == MetadataPropertyType.MetadataArray)
		{
			XmpComplexType[] items = array.ToArray<XmpComplexType>();
			if (items != null)
			{
				for (int i = 0; i < items.Length; i++)
				{
					CollectNamespaces(map, items[i]);
				}
			}
		}
	}

	private static void CollectNamespaces(Dictionary<string, string> map, XmpComplexTypeValue value)
	{
		if (value != null && !value.IsNull())
		{
			CollectNamespaces(map, value.ToClass<XmpComplexType>());
		}
	}

	private static void CollectNamespaces(Dictionary<string, string> map, XmpComplexType complexType)
	{
		if (complexType != null)
		{
			foreach (string prefix in complexType.Prefixes)
			{
				if (!map.ContainsKey(prefix))
				{
					map.Add(prefix, complexType.GetNamespaceUri(prefix));
				}
			}
			foreach (MetadataProperty property in complexType)
			{
				CollectNamespaces(map, property);
			}
		}
	}
}

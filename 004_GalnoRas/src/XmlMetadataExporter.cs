/*
 * Serializes a set of metadata properties into an XML tree rooted at a Properties element. Each
 * Save builds a fresh XmlDocument in a field that the three WriteProperties overloads use to
 * create nodes, so those overloads depend on Save having set it. Each property becomes a
 * MetadataProperty element with Name, Type and Value attributes. A property holding nested
 * packages instead contributes an element named after each package's runtime type, placed beside
 * the property elements and filled recursively.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Export;

/// <summary>
/// Exports metadata property values in XML format.
/// </summary>
internal sealed class XmlMetadataExporter : MetadataWriterBase
{
    private readonly XmlExportOptions m_exportOptions;
    private XmlDocument m_xmlDoc;

    internal XmlMetadataExporter(IEnumerable<MetadataProperty> properties, XmlExportOptions exportOptions)
        : base(properties)
    {
        m_exportOptions = exportOptions;
    }

    #region implement content export routines

    internal override void Save(Stream stream)
    {
        // A new document per call keeps nodes from an earlier save out of this one.
        m_xmlDoc = new XmlDocument();

        XmlNode rootNode = m_xmlDoc.CreateElement("Properties");
        m_xmlDoc.AppendChild(rootNode);
        WriteProperties(GetProperties(), rootNode);
        m_xmlDoc.Save(stream);
    }

    internal override void Save(string filePath)
    {
        m_xmlDoc = new XmlDocument();

        XmlNode rootNode = m_xmlDoc.CreateElement("Properties");
        m_xmlDoc.AppendChild(rootNode);
        WriteProperties(GetProperties(), rootNode);
        m_xmlDoc.Save(filePath);
    }

    private void WriteProperties(MetadataPackage package, XmlNode parentNode)
    {
        if (package != null)
        {
            // The element takes the name of the package's runtime class, and the package is then
            // walked as a sequence of properties.
            XmlNode packageNode = m_xmlDoc.CreateElement(package.GetType().Name);
            parentNode.AppendChild(packageNode);
            WriteProperties((IEnumerable<MetadataProperty>)package, packageNode);
        }
    }

    private void WriteProperties(IEnumerable<MetadataProperty> properties, XmlNode parentNode)
    {
        XmlAttribute nameAttribute = null;
        XmlAttribute typeAttribute = null;
        XmlAttribute valueAttribute = null;
        foreach (MetadataProperty property in properties)
        {
            if (property == null)
            {
                continue;
            }

            // These are reset for each property so that attributes built for the previous property
            // cannot make this one pass the check at the end of the loop.
            typeAttribute = null;
            valueAttribute = null;

            nameAttribute = m_xmlDoc.CreateAttribute("Name");
            nameAttribute.Value = property.Name;
            // Properties with no value get neither a Type nor a Value attribute, so no element is
            // written for them.
            if (property.Value != null && !property.Value.IsNull())
            {
                typeAttribute = m_xmlDoc.CreateAttribute("Type");
                typeAttribute.Value = property.Value.Type.ToString();
                switch (property.Value.Type)
                {
                    // Nested packages are written under parentNode, beside the property elements,
                    // and no Value attribute is made, so the property itself leaves no
                    // MetadataProperty element.
                    case MetadataPropertyType.Metadata:
                        WriteProperties((MetadataPackage)property.Value.RawValue, parentNode);
                        break;
                    case MetadataPropertyType.MetadataArray:
                        WriteProperties((MetadataPackage[])property.Value.RawValue, parentNode);
                        break;
                    case MetadataPropertyType.PropertyValueArray:
                        var values = (PropertyValue[])property.Value.RawValue;
                        if (values == null)
                        {
                            break;
                        }

                        // Values are split by kind. For [package A, 5, "x"], the 5 and "x" are
                        // formatted together into one Value attribute and A is not written.
                        // Packages are written out only when every element is a package.
                        var packages = new List<MetadataPackage>();
                        var rawValues = new List<object>();
                        foreach (PropertyValue value in values)
                        {
                            if (value.Type == MetadataPropertyType.Metadata)
                            {
                                packages.Add((MetadataPackage)value.RawValue);
                            }
                            else
                            {
                                rawValues.Add(value.RawValue);
                            }
                        }

                        if (rawValues.Count > 0)
                        {
                            valueAttribute = m_xmlDoc.CreateAttribute("Value");
                            valueAttribute.Value = GetContainer().FormatValue(rawValues.ToArray());
                            break;
                        }

                        WriteProperties(packages.ToArray(), parentNode);
                        break;
                    default:
                        valueAttribute = m_xmlDoc.CreateAttribute("Value");
                        valueAttribute.Value = GetContainer().FormatValue(property.Value.RawValue);
                        break;
                }
            }

            // A property is written only when all three attributes exist, which the nested-package
            // cases and a null value array never reach.
            if (nameAttribute != null && typeAttribute != null && valueAttribute != null)
            {
                XmlElement propertyElement = m_xmlDoc.CreateElement("MetadataProperty");
                propertyElement.Attributes.Append(nameAttribute);
                propertyElement.Attributes.Append(typeAttribute);
                propertyElement.Attributes.Append(valueAttribute);
                parentNode.AppendChild(propertyElement);
            }
        }
    }

    private void WriteProperties(MetadataPackage[] packages, XmlNode parentNode)
    {
        // A null array writes nothing, and null entries are passed on and skipped by the
        // single-package overload.
        if (packages != null)
        {
            foreach (MetadataPackage package in packages)
            {
                WriteProperties(package, parentNode);
            }
        }
    }

    #endregion
}

/*
 * Creates OpenDocument graphic objects from element names. It looks the name up in a static table
 * and calls the matching type's constructor with the parent object.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdObjectFactory3
{
    /// <summary>
    /// Keys are read from the string table when the type is first initialized. The collection
    /// initializer uses Add, so two keys that resolve to the same string would make initialization
    /// throw. Several names map to OdTextSpan.
    /// </summary>
    private static readonly Dictionary<string, Type> objectTypes = new Dictionary<string, Type>
    {
        { StringTable.GetString(1522706215), typeof(OdPage) },
        { StringTable.GetString(1522706199), typeof(OdCustomShape) },
        { StringTable.GetString(1522706191), typeof(OdEnhancedGeometry) },
        { StringTable.GetString(1522706402), typeof(OdLine) }, { StringTable.GetString(1522706386), typeof(OdAngleEllipse) },
        { StringTable.GetString(1522706383), typeof(OdCircle) }, { StringTable.GetString(1522706361), typeof(OdPath) },
        { StringTable.GetString(1522706345), typeof(OdImageObject) }, { StringTable.GetString(1522706328), typeof(OdFrame) },
        { StringTable.GetString(1522706315), typeof(OdTextBox) }, { StringTable.GetString(1522706023), typeof(OdTextParagraph) },
        { StringTable.GetString(1522706026), typeof(OdTextSpan) }, { StringTable.GetString(1522706010), typeof(OdTextSpan) },
        { StringTable.GetString(1522705993), typeof(OdTextSpan) }, { StringTable.GetString(1522705980), typeof(OdEquation) },
        { StringTable.GetString(1522705960), typeof(OdConnector) }, { StringTable.GetString(1522705927), typeof(OdRectangle) },
        { StringTable.GetString(1522706167), typeof(OdContainer) }, { StringTable.GetString(1522706170), typeof(OdList) },
        { StringTable.GetString(1522706154), typeof(OdListItem) }, { StringTable.GetString(1522706113), typeof(OdMeasure) },
        { StringTable.GetString(1522706098), typeof(OdTextMeasure) },
        { StringTable.GetString(1522706095), typeof(OdPolygon) }, { StringTable.GetString(1522706072), typeof(OdPolyLine) }
    };

    public OdObjectFactory3()
    {
    }

    /// <summary>
    /// Lookup uses the dictionary's default case-sensitive ordinal comparison. An unknown name
    /// returns null, and a null name makes ContainsKey throw ArgumentNullException.
    /// </summary>
    internal static OdObject CreateObject(string name, OdObject parent)
    {
        if (!objectTypes.ContainsKey(name))
        {
            return null;
        }
        // Each mapped type needs a constructor that accepts the parent object, or Activator throws
        // MissingMethodException.
        return (OdObject)Activator.CreateInstance(objectTypes[name], new object[] { parent });
    }
}

/*
 * Maps each supported OpenDocument object type to the importer type that handles it and creates
 * importers on demand. The static constructor fills the table once, before first use. Create looks
 * up the object's exact runtime type, so a subclass of a listed type finds no importer, and it
 * builds a new importer on every call.
 */
using System;
using System.Collections.Generic;

internal sealed class OdObjectFactory
{
    /// <summary>
    /// Keys are object types and values are importer types; the table is filled only in the static
    /// constructor and only read afterwards.
    /// </summary>
    private static readonly Dictionary<Type, Type> importerTypes;
    static OdObjectFactory()
    {
        // Add throws on a repeated key, which would fail type initialization and make every later
        // use of the class throw TypeInitializationException.
        importerTypes = new Dictionary<Type, Type>();
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.OdMetadata), typeof(OdMetadataReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPage), typeof(OdPageAttributesReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdCustomShape), typeof(CustomShapeReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPath), typeof(OdPathImporter));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEnhancedGeometry), typeof(OdEnhancedGeometryReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLine), typeof(fbt));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdFrame), typeof(OdObjectXmlHandler));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdImageObject), typeof(ImageLoader5));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextBox), typeof(OdTextBoxRectangleHandler));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextParagraph), typeof(TextParagraphReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextSpan), typeof(OdTextSpanReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEquation), typeof(EquationXmlLoader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdAngleEllipse), typeof(OdAngleEllipseReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdCircle), typeof(ayt));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdConnector), typeof(OdConnectorReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMarker), typeof(OdMarkerReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdRectangle), typeof(RectangleXmlReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdContainer), typeof(CdrObjectHandler));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdList), typeof(OdNodeReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdListItem), typeof(OpenDocumentNodeReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMeasure), typeof(OdMeasureElementReader));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextMeasure), typeof(OdTextMeasureImporter));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPolygon), typeof(PolygonParser));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPolyLine), typeof(qc));
        importerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdText), typeof(OdTextContentHandler));
    }
    /// <summary>
    /// Returns null for an unmapped type, and a null odObject throws at GetType. Each mapped type
    /// needs a public parameterless constructor and must derive from OdObjectImporter, or the call
    /// throws.
    /// </summary>
    internal static OdObjectImporter Create(SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        if (!importerTypes.ContainsKey(odObject.GetType()))
        {
            return null;
        }
        return (OdObjectImporter)Activator.CreateInstance(importerTypes[odObject.GetType()]);
    }
}

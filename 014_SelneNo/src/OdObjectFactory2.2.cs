/// <summary>
/// Maps OpenDocument object types to the reader types that handle them, and creates a new reader
/// for a given object. The static constructor fills the table once, after which it is only read.
/// Create looks up the object's exact runtime type, instantiates the mapped type through its public
/// parameterless constructor, and casts the result to OdNodeReader.
/// </summary>
internal sealed class OdObjectFactory2 {
    /// <summary>
    /// Keys are matched by exact type, so a subclass of a registered type finds no entry through
    /// its base.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<System.Type, System.Type> readerTypes;

    static OdObjectFactory2() {
        // Each type may appear only once as a key. Dictionary.Add throws on a duplicate, which
        // would fail the type initializer, and every later use of the class would then throw
        // TypeInitializationException.
        readerTypes = new System.Collections.Generic.Dictionary<System.Type, System.Type>();
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.OdMetadata), typeof(OdMetadataLoader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPage), typeof(OdPageReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdCustomShape), typeof(OdCustomShapeReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPath), typeof(OdPathReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEnhancedGeometry), typeof(OdEnhancedGeometryParser));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLine), typeof(OdLineXmlLoader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdFrame), typeof(OdNodeHandler));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdImageObject), typeof(EmptyDrawHelper));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextBox), typeof(TextBoxRectangleResolver));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextParagraph), typeof(OdTextParagraphReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextSpan), typeof(OdTextSpanReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEquation), typeof(OdEquationReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdAngleEllipse), typeof(AngleEllipseXmlReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdCircle), typeof(PlaceholderSubtype));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdConnector), typeof(OdConnectorLoader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMarker), typeof(OdMarkerXmlReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdRectangle), typeof(OdRectangleXmlReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdContainer), typeof(OpenDocumentObjectHandler));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdList), typeof(OdListReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdListItem), typeof(OdNodeReader2));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMeasure), typeof(OdMeasureShapeHandler));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdTextMeasure), typeof(OdTextMeasureReader));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPolygon), typeof(OdPolygonImporter));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPolyLine), typeof(PlaceholderFilter));
        readerTypes.Add(typeof(SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdText), typeof(OdTextReader));
    }

    public OdObjectFactory2() {
    }

    internal static OdNodeReader Create(SelneNo.FileFormats.OpenDocument.OdObject obj) {
        // An unregistered type yields null rather than an exception, so callers must check the
        // result. obj itself must not be null, since GetType is called on it.
        if (!readerTypes.ContainsKey(obj.GetType())) {
            return null;
        }

        // Every call builds a new reader, so readers share no state between objects. A mapped type
        // that is not an OdNodeReader fails this cast with InvalidCastException.
        return (OdNodeReader)System.Activator.CreateInstance(readerTypes[obj.GetType()]);
    }
}

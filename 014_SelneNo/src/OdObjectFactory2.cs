/*
 * Maps element names to OpenDocument object types and builds instances by reflection. The static
 * constructor fills the lookup table once, before the class is first used. CreateObject then looks
 * the name up, returns null for unknown names, and otherwise calls the mapped type's constructor
 * that takes the parent object.
 */
using System;
using System.Collections.Generic;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
///     Represents OpenDocument object factory.
/// </summary>
internal sealed class OdObjectFactory2
{
    /// <summary>
    /// Keyed by element name with the default case-sensitive comparer; filled only in the static
    /// constructor and never modified afterwards.
    /// </summary>
    private static readonly Dictionary<string, Type> TypeNames;

    static OdObjectFactory2()
    {
        // Dictionary.Add throws on a duplicate key, which would fail the static constructor and
        // make every later use of the class throw TypeInitializationException, so each name added
        // must be distinct.
        TypeNames = new Dictionary<string, Type>();
        TypeNames.Add(StringDecoder.DecodeString(312996499), typeof(OdPage));
        TypeNames.Add(StringDecoder.DecodeString(312996515), typeof(OdCustomShape));
        TypeNames.Add(StringDecoder.DecodeString(312996427), typeof(OdEnhancedGeometry));
        TypeNames.Add(StringDecoder.DecodeString(312996460), typeof(OdLine));
        TypeNames.Add(StringDecoder.DecodeString(312996476), typeof(OdAngleEllipse));
        TypeNames.Add(StringDecoder.DecodeString(312996363), typeof(OdCircle));
        TypeNames.Add(StringDecoder.DecodeString(312996377), typeof(OdPath));
        TypeNames.Add(StringDecoder.DecodeString(312996393), typeof(OdImageObject));
        TypeNames.Add(StringDecoder.DecodeString(312996406), typeof(OdFrame));
        TypeNames.Add(StringDecoder.DecodeString(312997319), typeof(OdTextBox));
        TypeNames.Add(StringDecoder.DecodeString(312997331), typeof(OdTextParagraph));
        // Three different names map to OdTextSpan, so several element kinds produce the same span
        // object.
        TypeNames.Add(StringDecoder.DecodeString(312997348), typeof(OdTextSpan));
        TypeNames.Add(StringDecoder.DecodeString(312997364), typeof(OdTextSpan));
        TypeNames.Add(StringDecoder.DecodeString(312997257), typeof(OdTextSpan));
        TypeNames.Add(StringDecoder.DecodeString(312997274), typeof(OdEquation));
        TypeNames.Add(StringDecoder.DecodeString(312997286), typeof(OdConnector));
        TypeNames.Add(StringDecoder.DecodeString(312997299), typeof(OdRectangle));
        TypeNames.Add(StringDecoder.DecodeString(312997187), typeof(OdContainer));
        TypeNames.Add(StringDecoder.DecodeString(312997204), typeof(OdList));
        TypeNames.Add(StringDecoder.DecodeString(312997220), typeof(OdListItem));
        TypeNames.Add(StringDecoder.DecodeString(312997233), typeof(OdMeasure));
        TypeNames.Add(StringDecoder.DecodeString(312997148), typeof(OdTextMeasure));
        TypeNames.Add(StringDecoder.DecodeString(312997163), typeof(OdPolygon));
        TypeNames.Add(StringDecoder.DecodeString(312997174), typeof(OdPolyLine));
    }

    /// <summary>
    ///     Creates OpenDocument object.
    /// </summary>
    /// <param name="name">Object name.</param>
    /// <param name="parentObj">Parent object.</param>
    /// <returns>OdObject instance if name represents OpenDocument object; otherwise - null.</returns>
    internal static OdObject CreateObject(string name, OdObject parentObj)
    {
        // A null name throws ArgumentNullException here, because Dictionary rejects null keys.
        if (!TypeNames.ContainsKey(name))
        {
            return null;
        }

        Type type = TypeNames[name];
        // Each mapped type needs a public constructor that accepts a single parent object,
        // otherwise CreateInstance throws MissingMethodException.
        object[] args = new object[1];
        args[0] = parentObj;
        // The cast requires every mapped type to derive from OdObject. An exception thrown inside
        // the constructor surfaces wrapped in TargetInvocationException.
        OdObject result = (OdObject)Activator.CreateInstance(type, args);
        return result;
    }
}

/*
 * Writes single DXF entity and table records as group code and value pairs through WriteText,
 * WriteAttribute and WriteValue. Each record writer first writes a record start pair, then calls
 * WriteEntityHeader, and then emits its own fields in a fixed order. WriteEntityHeader writes the
 * handle, extended data, soft owner and subclass markers only when the header version read from
 * clzy is 3 or above, and it writes the name under code 2 and the flags under code 70 for every
 * version. Most record writers end with WriteExtendedData on the record header, while the block
 * parser overload wraps each named group in a pair of code 102 lines. WriteDimensionStyle walks
 * several parallel lists with separate cursors, so that optional groups are interleaved after the
 * attribute each one belongs to.
 */
using System.Collections;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Writes CAD entities and table records to a DXF stream.
/// </summary>
internal sealed partial class CadDxfWriter : IFinalizable
{
    /// <summary>
    /// Writes the point entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="streamContainer">The stream writer.</param>
    private void WritePointEntity(CadEntityWithHandles entity, StreamContainer streamContainer)
    {
        // The entity is read only through this cast, so the caller must pass a CadDimensionRecord
        // here; every later field comes from it.
        CadDimensionRecord dimension = entity as CadDimensionRecord;
        // The record start pair must come first, because the header and attribute pairs that
        // follow are read as part of this record.
        WriteText(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677488), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The dimension's handle value is passed as the header name and goes out under code 2, and
        // the style value is passed as the flags and goes out under code 70. With useOwnerHandle
        // false, any handle written uses the code 5 form.
        WriteEntityHeader(dimension, streamContainer, dimension.GetHandle().GetValue52(), StringTable.GetString(1522671886), dimension.GetStyle().GetValue52(), false);

        // Each WriteAttribute call takes the entity's attribute table, the attribute to write, the
        // formatted value and the same subclass string given to the header. The first point goes
        // out as X, Y and Z under Cad010, Cad020 and Cad030, in that order.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad010,
            FormatValue(dimension.GetFirstPoint().GetX()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad020,
            FormatValue(dimension.GetFirstPoint().GetY()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad030,
            FormatValue(dimension.GetFirstPoint().GetZ()),
            StringTable.GetString(1522671886));

        // The second point uses Cad011, Cad021 and Cad031, so each coordinate keeps the axis digit
        // pattern of the first point and changes only the last digit.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad011,
            FormatValue(dimension.GetSecondPoint().GetX()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad021,
            FormatValue(dimension.GetSecondPoint().GetY()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad031,
            FormatValue(dimension.GetSecondPoint().GetZ()),
            StringTable.GetString(1522671886));

        // The third point follows the same pattern with Cad012, Cad022 and Cad032.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad012,
            FormatValue(dimension.GetThirdPoint().GetX()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad022,
            FormatValue(dimension.GetThirdPoint().GetY()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad032,
            FormatValue(dimension.GetThirdPoint().GetZ()),
            StringTable.GetString(1522671886));

        // Elevation, transform, owner and rotation are written between the third point and the
        // extension point, so the extension point's coordinates come last in the record.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad079,
            FormatValue(dimension.GetElevation()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad146,
            FormatValue(dimension.GetTransform()),
            StringTable.GetString(1522671886));

        // The owner is cast to CadObjectBase so that C# overload resolution picks the FormatValue
        // overload for object references.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad346,
            FormatValue((CadObjectBase)dimension.GetOwner()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad071,
            FormatValue(dimension.GetRotation()),
            StringTable.GetString(1522671886));

        // The extension point is written as Cad013, Cad023 and Cad033 and ends the record; no
        // extended data is written after it.
        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad013,
            FormatValue(dimension.GetExtensionPoint().GetX()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad023,
            FormatValue(dimension.GetExtensionPoint().GetY()),
            StringTable.GetString(1522671886));

        WriteAttribute(
            dimension.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad033,
            FormatValue(dimension.GetExtensionPoint().GetZ()),
            StringTable.GetString(1522671886));
    }

    /// <summary>
    /// Writes the solid entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="streamContainer">The stream writer.</param>
    private void WriteSolidEntity(CadEntityWithHandles entity, StreamContainer streamContainer)
    {
        // The entity must be a CadEntityRecord5. The cast result supplies every field, while the
        // uncast entity is handed to the header.
        CadEntityRecord5 solid = entity as CadEntityRecord5;
        WriteText(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677263), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The label becomes the code 2 name and the level becomes the code 70 flags in the header.
        WriteEntityHeader(entity, streamContainer, solid.Label(), StringTable.GetString(1522672097), solid.Level(), false);

        // The scalar and point fields follow in a fixed order. Points are split into separate X, Y
        // and Z attributes, and Pattern contributes only X and Y.
        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad040,
            FormatValue(solid.Weight()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad010,
            FormatValue(solid.Pattern().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad020,
            FormatValue(solid.Pattern().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad041,
            FormatValue(solid.Scale()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad011,
            FormatValue(solid.Style().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad021,
            FormatValue(solid.Style().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad031,
            FormatValue(solid.Style().GetZ()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad012,
            FormatValue(solid.Layout().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad022,
            FormatValue(solid.Layout().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad032,
            FormatValue(solid.Layout().GetZ()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad042,
            FormatValue(solid.Elevation()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad043,
            FormatValue(solid.Thickness()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad044,
            FormatValue(solid.Reserved()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad050,
            FormatValue(solid.StartWidth()),
            StringTable.GetString(1522672097));

        // Note, and later Font, Description, Prefix, Suffix and Unit, are passed to WriteAttribute
        // without FormatValue. Their values are used exactly as the accessors return them.
        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad361,
            solid.Note(),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad071,
            FormatValue(solid.WeightBold()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad281,
            FormatValue(solid.RenderingOptions()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad072,
            FormatValue(solid.EdgeVisibility()),
            StringTable.GetString(1522672097));

        // The break start point, break end point and third point use the Cad11x, Cad12x and Cad13x
        // attribute families. The last digit of each attribute tells the three points apart.
        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad110,
            FormatValue(solid.BreakStartPoint().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad120,
            FormatValue(solid.BreakStartPoint().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad130,
            FormatValue(solid.BreakStartPoint().GetZ()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad111,
            FormatValue(solid.BreakEndPoint().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad121,
            FormatValue(solid.BreakEndPoint().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad131,
            FormatValue(solid.BreakEndPoint().GetZ()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad112,
            FormatValue(solid.ThirdPoint().GetX()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad122,
            FormatValue(solid.ThirdPoint().GetY()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad132,
            FormatValue(solid.ThirdPoint().GetZ()),
            StringTable.GetString(1522672097));

        // Color and height are written under Cad079 and Cad146, the same attributes the dimension
        // writer uses for elevation and transform.
        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad079,
            FormatValue(solid.Color()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad146,
            FormatValue(solid.Height()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad345,
            solid.Font(),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad346,
            solid.Description(),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad073,
            FormatValue(solid.Flags()),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad332,
            solid.Prefix(),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad334,
            solid.Suffix(),
            StringTable.GetString(1522672097));

        WriteAttribute(
            solid.EntityTable,
            streamContainer,
            CadEntityAttribute.Cad348,
            solid.Unit(),
            StringTable.GetString(1522672097));

        // Extended data from the record header is written after all the attributes, so it closes
        // the solid record.
        WriteExtendedData(streamContainer, solid.GetHeader());
    }

    /// <summary>
    /// Writes the text entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="streamContainer">The stream writer.</param>
    private void WriteTextEntity(IStyleSheetPart entity, StreamContainer streamContainer)
    {
        // The text record writes its fields straight through WriteText with literal group codes,
        // instead of going through WriteAttribute and an entity table.
        CadEntityRecord3 text = entity as CadEntityRecord3;
        WriteText(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677271), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The name goes under code 2 and the color index under code 70 through the header.
        WriteEntityHeader(text, streamContainer, text.Name(), StringTable.GetString(1522671913), text.ColorIndex(), false);
        // Height, width, scale, line weight and radius are formatted numbers under codes 40, 41,
        // 50, 71 and 42, and the layer string follows under code 3.
        WriteText(streamContainer, 40.ToString(), FormatValue(text.Height()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 41.ToString(), FormatValue(text.Width()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 50.ToString(), FormatValue(text.Scale()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 71.ToString(), FormatValue(text.LineWeight()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 42.ToString(), FormatValue(text.Radius()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 3.ToString(), text.Layer(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // WriteValue chooses the group code for the owner itself; this writer supplies no code.
        WriteValue(streamContainer, text.Owner());
        WriteExtendedData(streamContainer, text.GetHeader());
    }

    /// <summary>
    /// Writes the polyline entity.
    /// </summary>
    /// <param name="block">The block record.</param>
    /// <param name="streamContainer">The stream writer.</param>
    /// <param name="flags">The flags written when the record has none of its own.</param>
    private void WritePolylineEntity(CadBlockRecord block, StreamContainer streamContainer, int flags)
    {
        // Only a read-only block writes the handle, extended data, soft owner and subclass
        // sequence. Any other block gets a single code 70 pair holding the caller's flags.
        if (block.IsReadOnly())
        {
            // The code 5 handle here is written without the version check that WriteEntityHeader
            // applies.
            WriteText(streamContainer, 5.ToString(), block.GetLayerName(), CadConsts.CadAcadVersion.NONE, 3, 1);
            WriteExtendedData(block.GetViewport(), string.Empty, streamContainer);
            WriteValue(streamContainer, block.GetSoftOwnerObject());
            WriteText(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522677305), CadConsts.CadAcadVersion.NONE, 3, 1);
            // A locked integer tag takes priority over the flags argument. For example, a caller
            // passing flags 0 gets 70 with the tag's formatted value when the tag is locked, and
            // 70 with 0 only when it is not.
            if (block.GetIntValueTag().IsLocked())
            {
                WriteText(streamContainer, 70.ToString(), FormatValue(block.GetIntValueTag()), CadConsts.CadAcadVersion.NONE, 3, 1);
            }
            else
            {
                WriteText(streamContainer, 70.ToString(), FormatValue(flags), CadConsts.CadAcadVersion.NONE, 3, 1);
            }

            // When the subclass tag is locked, its marker is written and then every stored entity
            // value is written verbatim. Each value's attribute, cast to int, is used as its group
            // code, so the stored values come out under their own codes.
            if (block.GetSubclassTag().IsLocked())
            {
                WriteText(streamContainer, StringTable.GetString(1522881431), block.GetSubclassTag().GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
                foreach (CadEntityValue value in block.GetEntities())
                {
                    WriteText(streamContainer, ((int)value.GetEntityAttribute()).ToString(), value.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
                }
            }
        }
        else
        {
            WriteText(streamContainer, 70.ToString(), FormatValue(flags), CadConsts.CadAcadVersion.NONE, 3, 1);
        }
    }

    /// <summary>
    /// Writes the extended data stored for the given name.
    /// </summary>
    /// <param name="parser">The block parser.</param>
    /// <param name="name">The name.</param>
    /// <param name="streamContainer">The stream writer.</param>
    internal void WriteExtendedData(CadBlockParser parser, string name, StreamContainer streamContainer)
    {
        // Nothing is written when the parser holds no blocks or has no entry under name.
        if (parser.GetBlocks().Count > 0 && parser.GetBlocks().ContainsKey(name))
        {
            // Each layer set becomes one bracketed group: an opening code 102 line with the prefix
            // string and the layer name, then its values under their own codes, then a closing
            // code 102 line.
            foreach (NamedLayerSet layerSet in parser.GetBlocks()[name])
            {
                WriteText(streamContainer, 102.ToString(), StringTable.GetString(1522869773) + layerSet.GetLayerName(), CadConsts.CadAcadVersion.NONE, 3, 1);
                foreach (CadEntityValue value in layerSet.GetLayers())
                {
                    // Values are written with their stored code and raw text, with no formatting.
                    WriteText(streamContainer, value.GetCode().ToString(), value.GetRawValue(), CadConsts.CadAcadVersion.NONE, 3, 1);
                }

                // For four particular layer names, the closing line carries the closing string
                // alone. For any other name, the layer name is written first and the closing
                // string is appended to it.
                WriteText(
                    streamContainer,
                    102.ToString(),
                    layerSet.GetLayerName() == StringTable.GetString(1522674475) || layerSet.GetLayerName() == StringTable.GetString(1522685280) || layerSet.GetLayerName() == StringTable.GetString(1522685273) || layerSet.GetLayerName() == StringTable.GetString(1522685263) ? StringTable.GetString(1522944722) : layerSet.GetLayerName() + StringTable.GetString(1522944722),
                    CadConsts.CadAcadVersion.NONE,
                    3,
                    1);
            }
        }
    }

    /// <summary>
    /// Writes the layer entity.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="streamContainer">The stream writer.</param>
    private void WriteLayerEntity(IStyleSheetPart entity, StreamContainer streamContainer)
    {
        // The entity must be a CadEntityRecord4. Its name and flags go to the header as codes 2
        // and 70.
        CadEntityRecord4 layer = entity as CadEntityRecord4;
        WriteText(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677313), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteEntityHeader(layer, streamContainer, layer.GetName(), StringTable.GetString(1522671958), layer.GetFlags(), false);
        // The color is written under code 62 and the line type name under code 6. The handle and
        // flag fields go through WriteValue, which picks their codes.
        WriteText(streamContainer, 62.ToString(), FormatValue(layer.GetColor()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteValue(streamContainer, layer.GetLinkedHandle());
        WriteText(streamContainer, 6.ToString(), layer.GetLineTypeName(), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteValue(streamContainer, layer.GetClosedFlag());
        WriteValue(streamContainer, layer.GetLineWeight());
        WriteValue(streamContainer, layer.GetPlotStyleHandle());
        WriteValue(streamContainer, layer.GetMaterialHandle());
        WriteValue(streamContainer, layer.GetShadowHandle());
        // The layer record closes with the header's extended data, just as the solid and text
        // writers do.
        WriteExtendedData(streamContainer, layer.GetHeader());
    }

    /// <summary>
    /// Writes the dimension style.
    /// </summary>
    /// <param name="entry">The dictionary entry holding the style.</param>
    /// <param name="streamContainer">The stream writer.</param>
    private void WriteDimensionStyle(DictionaryEntry entry, StreamContainer streamContainer)
    {
        // Only the entry's value is used; the dictionary key is not read.
        CadEntityRecord2 style = entry.Value as CadEntityRecord2;
        WriteText(streamContainer, StringTable.GetString(1522932355), StringTable.GetString(1522677301), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The type name becomes the code 2 name, and the line type index becomes the code 70
        // flags.
        WriteEntityHeader(style, streamContainer, style.GetTypeName(), StringTable.GetString(1522671947), style.GetLineTypeIndex(), false);
        WriteText(streamContainer, 3.ToString(), style.GetLayerName3(), CadConsts.CadAcadVersion.NONE, 3, 1);

        // Three fixed pairs under codes 72, 73 and 40 come before the per-attribute loop.
        WriteText(streamContainer, 72.ToString(), FormatValue(style.GetColorIndex()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 73.ToString(), FormatValue(style.GetFlags()), CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 40.ToString(), FormatValue(style.GetThickness()), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Each cursor walks its own list separately from i and moves forward only when its group
        // is written. A list shorter than the attribute list therefore just stops adding groups
        // once it runs out.
        int layerIndex = 0;
        int blockIndex = 0;
        int tangentIndex = 0;
        int groupIndex = 0;
        int controlPointIndex = 0;
        int pointIndex = 0;
        int segmentIndex = 0;
        // Each attribute produces one code 49 line, followed by whichever optional groups apply to
        // that index.
        for (int i = 0; i < style.GetAttributes().Count; i++)
        {
            CadDoubleProperty attribute = style.GetAttributes()[i];
            WriteText(streamContainer, 49.ToString(), FormatValue(attribute), CadConsts.CadAcadVersion.NONE, 3, 1);
            // fl is reset to 0 on every pass. When there is no ancestor entry at index i, fl stays
            // 0 and the code 75, 340, 50 and 9 groups are all skipped for that attribute.
            short fl = 0;
            if (i < style.GetAncestors().Count)
            {
                // Ancestors are indexed by i itself, not by a cursor, so ancestor k always belongs
                // to attribute k.
                CadShortEntry item = style.GetAncestors()[i];
                fl = item.GetValue52();
                WriteText(streamContainer, 74.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
            }

            // A code 75 line is written only for a positive fl and only while layer entries
            // remain.
            if (fl > 0 && layerIndex < style.GetLayers().Count)
            {
                CadShortEntry item = style.GetLayers()[layerIndex];
                WriteText(streamContainer, 75.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
                layerIndex++;
            }

            // Every attribute with a positive fl writes exactly one code 340 line. Once the block
            // list runs out, a zero is written in its place, so the number of 340 lines always
            // equals the number of attributes with a positive fl.
            if (fl > 0)
            {
                if (blockIndex < style.GetBlocks2().Count)
                {
                    CadStringEntry item = style.GetBlocks2()[blockIndex];

                    WriteText(
                        streamContainer,
                        340.ToString(),
                        FormatValue((CadObjectBase)item),
                        CadConsts.CadAcadVersion.NONE,
                        3,
                        1);
                    blockIndex++;
                }
                else
                {
                    WriteText(
                        streamContainer,
                        340.ToString(),
                        FormatValue(0),
                        CadConsts.CadAcadVersion.NONE, 3, 1);
                }
            }

            // A control point under code 46 is written either when the next vertex index equals i
            // or while control points remain. Because of the second test, control points are used
            // up one per attribute until none are left.
            if ((style.GetVertexIndices().Count > controlPointIndex && style.GetVertexIndices()[controlPointIndex] == i) || style.GetControlPoints().Count > controlPointIndex)
            {
                CadDoubleProperty item = style.GetControlPoints()[controlPointIndex];
                WriteText(streamContainer, 46.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
                controlPointIndex++;
            }

            // Tangents under code 50 need fl above 1. For example, fl 1 writes 75 and 340 only,
            // while fl 2 or 3 also writes a tangent while tangents remain.
            if (fl > 1 && tangentIndex < style.GetTangents().Count)
            {
                CadDoubleProperty item = style.GetTangents()[tangentIndex];
                WriteText(streamContainer, 50.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
                tangentIndex++;
            }

            // Points under code 44 follow the same rule as control points. The second test holds
            // while points remain past the cursor.
            if ((style.GetFaceIndices().Count > pointIndex && style.GetFaceIndices()[pointIndex] == i) || (style.GetPoints().Count > 0 && style.GetPoints().Count > pointIndex))
            {
                CadDoubleProperty item = style.GetPoints()[pointIndex];
                WriteText(streamContainer, 44.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
                pointIndex++;
            }

            // Segments under code 45 use the edge indices and the segment list in the same way.
            if ((style.GetEdgeIndices().Count > segmentIndex && style.GetEdgeIndices()[segmentIndex] == i) ||
                (style.GetSegments().Count > 0 && style.GetSegments().Count > segmentIndex))
            {
                CadDoubleProperty item = style.GetSegments()[segmentIndex];
                WriteText(streamContainer, 45.ToString(), FormatValue(item), CadConsts.CadAcadVersion.NONE, 3, 1);
                segmentIndex++;
            }

            // The code 9 group needs fl to be exactly 2. For example, fl 3 writes a tangent but no
            // group entry.
            if (fl == 2 && groupIndex < style.GetGroups().Count)
            {
                CadStringEntry item = style.GetGroups()[groupIndex];
                WriteText(streamContainer, 9.ToString(), FormatValue((CadObjectBase)item), CadConsts.CadAcadVersion.NONE, 3, 1);
                groupIndex++;
            }
        }

        // Extended data is written once, after every attribute and its groups.
        WriteExtendedData(streamContainer, style.GetHeader());
    }

    /// <summary>
    /// Writes the common entity header.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="streamContainer">The stream.</param>
    /// <param name="name">The name.</param>
    /// <param name="subclassMarker">The subclass marker.</param>
    /// <param name="flags">The flags.</param>
    /// <param name="useOwnerHandle"><c>true</c> to write the handle under group code 105.</param>
    private void WriteEntityHeader(
        CadEntityWithHandles entity,
        StreamContainer streamContainer,
        string name,
        string subclassMarker,
        short flags,
        bool useOwnerHandle)
    {
        // Versions below 3 get only the name and flags pairs. From version 3 upward, the handle,
        // extended data, soft owner and two subclass markers come first.
        if ((int)clzy.GetHeaderData().GetVersion() >= 3)
        {
            // With useOwnerHandle set, the entity is cast to CadEntity4 and its Attr105 value goes
            // under code 105; otherwise the layer name value goes under code 5. Every call in
            // these writers passes false.
            WriteText(
                streamContainer,
                (useOwnerHandle ? 105 : 5).ToString(),
                useOwnerHandle ? ((CadEntity4)entity).GetAttr105().GetValue52() : entity.GetLayerName(),
                CadConsts.CadAcadVersion.NONE,
                3,
                1);

            // Extended data is looked up under the empty name in the entity's viewport parser and
            // is written between the handle and the soft owner.
            WriteExtendedData(entity.GetViewport(), string.Empty, streamContainer);
            WriteValue(streamContainer, entity.GetSoftOwnerObject());

            // The generic subclass marker is written before the marker passed in, under the same
            // code, so the caller's marker is always the second of the two.
            WriteText(
                streamContainer,
                StringTable.GetString(1522881431),
                StringTable.GetString(1522686604),
                CadConsts.CadAcadVersion.NONE,
                3,
                1);

            WriteText(
                streamContainer,
                StringTable.GetString(1522881431),
                subclassMarker,
                CadConsts.CadAcadVersion.NONE,
                3,
                1);
        }

        // The name and flags are written for every version and always come last in the header, so
        // a caller's next pair follows the code 70 line.
        WriteText(streamContainer, 2.ToString(), name, CadConsts.CadAcadVersion.NONE, 3, 1);
        WriteText(streamContainer, 70.ToString(), FormatValue(flags), CadConsts.CadAcadVersion.NONE, 3, 1);
    }
}

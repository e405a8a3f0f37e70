/*
 * Writes a line-type table object as group-code attributes after a common owned-object header.
 * When the object has structured line-type elements, each element is written from its own fields.
 * Otherwise the dash pattern is rebuilt from parallel lists, walked by dash length, with a
 * separate cursor for each optional list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenviNor.Sources;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad;

internal sealed class LineTypeTableWriter : CadOwnedObjectWriter
{
    protected override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923315263);
    }

    protected override void WriteObject(ZenviNor.FileFormats.Cad.CadObjects.CadOwnedObjectBase ownedObject, CadFileWriter writer)
    {
        ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject cadLineTypeTableObject = (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableObject)ownedObject;
        // The header carries the name, a resource-string value and the flags before any
        // table-specific codes.
        WriteOwnedHeader(cadLineTypeTableObject, cadLineTypeTableObject.Name, ResourceStrings2.GetString(-923315243), cadLineTypeTableObject.Flags, writer);
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad003, cadLineTypeTableObject.Description); // group code attribute code 3
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad072, cadLineTypeTableObject.AlignmentCode); // group code attribute code 72
        // When the structured list has items, code 73 takes its count from that list, so it
        // matches the elements written below; otherwise the stored count is written unchanged.
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad073, (cadLineTypeTableObject.LineTypeElements.Count > 0) ? ((short)cadLineTypeTableObject.LineTypeElements.Count) : cadLineTypeTableObject.NumberOfLinetypeElements); // group code attribute code 73
        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, cadLineTypeTableObject.PatternLength, false); // group code attribute code 40

        if (cadLineTypeTableObject.LineTypeElements.Count > 0)
        {
            foreach (ZenviNor.FileFormats.Cad.CadTables.CadLineTypeTableElement lineTypeElement in cadLineTypeTableObject.LineTypeElements)
            {
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad049, lineTypeElement.DashDotLength, false); // group code attribute code 49
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, (short)lineTypeElement.ShapeFlag); // group code attribute code 74
                if ((lineTypeElement.ShapeFlag & ZenviNor.FileFormats.Cad.CadConsts.CadLineTypeShapeFlag.IsText) != 0 || (lineTypeElement.ShapeFlag & ZenviNor.FileFormats.Cad.CadConsts.CadLineTypeShapeFlag.IsShape) != 0)
                {
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad075, lineTypeElement.ShapeNumber); // group code attribute code 75
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, lineTypeElement.StyleHandle); // group code attribute code 340
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, lineTypeElement.Scale, false); // group code attribute code 46
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, lineTypeElement.RotationAngle, false); // group code attribute code 50
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, lineTypeElement.Offset.X, false); // group code attribute code 44
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, lineTypeElement.Offset.Y, false); // group code attribute code 45
                    if ((lineTypeElement.ShapeFlag & ZenviNor.FileFormats.Cad.CadConsts.CadLineTypeShapeFlag.IsText) != 0)
                    {
                        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad009, lineTypeElement.Text); // group code attribute code 9
                    }
                }
            }
        }
        else
        {
            // Each cursor advances only when its list supplies a value, so these lists hold
            // entries only for the elements that use them, in element order.
            int shapeIndex = 0;
            int styleIndex = 0;
            int rotationIndex = 0;
            int textIndex = 0;
            int scaleIndex = 0;
            int offsetXIndex = 0;
            int offsetYIndex = 0;
            // The dash-length list drives the loop, and surplus entries in any other list are
            // never written.
            for (int i = 0; i < cadLineTypeTableObject.DashDotLength.Count; i++)
            {
                double dashDotLength = cadLineTypeTableObject.DashDotLength[i];
                writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad049, dashDotLength, false); // group code attribute code 49
                // Stays 0 when LineTypeElement is shorter than the dash list, so such a dash gets
                // no code 74 and none of the per-element extras.
                short elementType = 0;
                if (i < cadLineTypeTableObject.LineTypeElement.Count)
                {
                    short lineTypeElementValue = cadLineTypeTableObject.LineTypeElement[i];
                    elementType = lineTypeElementValue;
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad074, lineTypeElementValue); // group code attribute code 74
                }

                // With LineTypeElement [0, 2, 4] and ShapeNumber [5, 7], the first dash writes no
                // code 75, the second writes 5 and the third writes 7.
                if (elementType > 0 && shapeIndex < cadLineTypeTableObject.ShapeNumber.Count)
                {
                    short shapeNumber = cadLineTypeTableObject.ShapeNumber[shapeIndex];
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad075, shapeNumber); // group code attribute code 75
                    shapeIndex++;
                }

                if (elementType > 0)
                {
                    if (styleIndex < cadLineTypeTableObject.StyleReference.Count)
                    {
                        string styleReference = cadLineTypeTableObject.StyleReference[styleIndex];
                        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, styleReference); // group code attribute code 340
                        styleIndex++;
                    }
                    else
                    {
                        // An element of type above 0 with no style reference left still gets a
                        // code 340, written as 0, so every such element carries one.
                        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, 0); // group code attribute code 340
                    }
                }

                // Only the length of Scale decides whether a scale is written; the index list never
                // changes the outcome.
                if (elementType > 0 && cadLineTypeTableObject.Scale.Count > scaleIndex)
                {
                    double scale = cadLineTypeTableObject.Scale[scaleIndex];
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, scale, false); // group code attribute code 46
                    scaleIndex++;
                }

                // Rotation needs a type above 1, so a type-1 element writes a scale and offsets
                // but no code 50.
                if (elementType > 1 && rotationIndex < cadLineTypeTableObject.RotationAngle.Count)
                {
                    double rotationAngle = cadLineTypeTableObject.RotationAngle[rotationIndex];
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad050, rotationAngle, false); // group code attribute code 50
                    rotationIndex++;
                }

                if (elementType > 0)
                {
                    // As for the scale, only the lengths of OffsetX and OffsetY decide whether an
                    // offset is written.
                    if (cadLineTypeTableObject.OffsetX.Count > offsetXIndex)
                    {
                        double offsetX = cadLineTypeTableObject.OffsetX[offsetXIndex];
                        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, offsetX, false); // group code attribute code 44
                        offsetXIndex++;
                    }

                    if (cadLineTypeTableObject.OffsetY.Count > offsetYIndex)
                    {
                        double offsetY = cadLineTypeTableObject.OffsetY[offsetYIndex];
                        writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, offsetY, false); // group code attribute code 45
                        offsetYIndex++;
                    }
                }

                // Text is written only for elements that IsTextElement accepts, and TextStrings is
                // consumed in order.
                if (IsTextElement(cadLineTypeTableObject.LineTypeElement, elementType) && textIndex < cadLineTypeTableObject.TextStrings.Count)
                {
                    string text = cadLineTypeTableObject.TextStrings[textIndex];
                    writer.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad009, text); // group code attribute code 9
                    textIndex++;
                }
            }
        }
    }

    /// <summary>
    /// A type of 2 is always text. Otherwise, if any element in the list has type 2, no other type
    /// counts as text; if none does, every type of 2 or more does. With list [0, 4] a 4 is text,
    /// with [2, 4] it is not, and 0 or 1 never is.
    /// </summary>
    private bool IsTextElement(List<short> elementTypes, short elementType)
    {
        if (elementType == 2)
        {
            return true;
        }

        foreach (short type in elementTypes)
        {
            if (type == 2)
            {
                return false;
            }
        }

        return elementType >= 2;
    }
}

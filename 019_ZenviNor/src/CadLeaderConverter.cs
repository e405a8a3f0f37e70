/*
 * Turns a CAD leader entity into a drawable node: an optional arrowhead followed by the leader's
 * polyline. Convert takes color, arrow size and scale from the leader's dimension style, each
 * overridden by entries in the xdata from GetAcadData. FindXdataValue locates those entries as a
 * 1070 entry holding a code, followed by the value entry. When fnlq is non-zero and the leader has
 * associated annotation, Convert may add a hook vertex and a text segment before drawing. The
 * transform's owner color is swapped for the draw and restored before returning.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.Primitives;

internal sealed class CadLeaderConverter : CadEntityConverterBase2
{
    [System.Runtime.CompilerServices.SpecialName]
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.LEADER;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool GetIsClosed()
    {
        return true;
    }

    public override NodeBase5 Convert(CadEntityBase entity, CadRenderer renderer, TransformEntry transform)
    {
        VisitableNode2 result = new VisitableNode2();

        CadLeader leader = (CadLeader)entity;
        // A leader with fewer than two vertices, or with PathType 1, yields null instead of a
        // node.
        if (leader.Coordinates.Count < 2 || leader.PathType == 1)
        {
            return null;
        }

        // A missing arrowhead flag counts as drawing the arrow; only an explicit value other than
        // 1 suppresses it.
        bool drawArrow = !leader.ArrowHeadFlag.HasValue || leader.ArrowHeadFlag.Value == 1;
        CadDimensionStyleTable style = FindDimensionStyle(renderer.GetEldeTix(), leader.StyleType);

        List<Cad3DPoint> coordinates = leader.Coordinates;

        // The color index starts from the style's Dimclrd (0 without a style), and xdata code 176
        // overrides it.
        short colorNumber = (style != null) ? style.Dimclrd : (short)0;

        CadCodeValue variable176;

        variable176 = FindXdataValue(leader, 176, false);
        short colorNumberXdata = colorNumber;

        if (variable176 != null)
        {
            colorNumberXdata = variable176.GetShortValue();
        }

        PaletteColor2 currentMeshColor = new PaletteColor2(colorNumberXdata, renderer.GetStyles());
        ArgbColor3 curMeshColor = ArgbColor3.FromNativeColor(currentMeshColor.ToColor());
        ArgbColor3 oldMeshColor = transform.GetOwner();
        // Only indices 1 to 255 change the owner color, and not when the rasterization options
        // request UseDrawColor. oldMeshColor is kept so the end of Convert can restore it.
        if (colorNumberXdata > 0 && colorNumberXdata < 256)
        {
            if (renderer.GetRasterizationOptions() == null || renderer.GetRasterizationOptions().DrawType != CadDrawTypeMode.UseDrawColor)
            {
                transform.SetOwner(curMeshColor);
            }
        }

        // The arrow size stays 0 unless the header defines DIMASZ. In that case ResolveArrowSize
        // chooses the style or xdata size and uses the header value as the fallback.
        float variable40 = 0;
        if (renderer.GetEldeTix().Header != null && renderer.GetEldeTix().Header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMASZ))
        {
            var size = ((ZenviNor.FileFormats.Cad.CadParameters.CadDoubleParameter)renderer.GetEldeTix().Header.HeaderProperties[CadHeaderAttribute.DIMASZ][0]).Value;
            variable40 = ResolveArrowSize(leader, style, size);
        }

        CadCodeValue temp;
        // Xdata code 40 counts only when it is followed by a 1040 entry, and its text is parsed
        // with invariant culture. Otherwise the named style's Dimscale applies, but only when the
        // header has DIMASZ and the style table holds that name.
        temp = FindXdataValue(leader, 40, true);
        float scaleFactor = 1;
        if (temp != null && temp.Value != null)
        {
            scaleFactor = float.Parse(temp.Value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        else if (leader.StyleType != null && renderer.GetEldeTix().Header != null &&
                 renderer.GetEldeTix().Header.HeaderProperties.ContainsKey(CadHeaderAttribute.DIMASZ) &&
                 renderer.GetEldeTix().DimensionStyles != null && renderer.GetEldeTix().DimensionStyles.ContainsKey(leader.StyleType))
        {
            scaleFactor = (float)renderer.GetEldeTix().DimensionStyles[leader.StyleType].Dimscale;
        }

        // A scale of 0.0001 or less, including zero or a negative value, leaves the arrow size as
        // is. For example, a size of 2.5 with scale 4 becomes 10.
        if (scaleFactor > 0.0001)
        {
            variable40 *= scaleFactor;
        }

        if (renderer.GetEldeTix().fnlq() != 0 && leader.AnnotType == 0 && !string.IsNullOrEmpty(leader.AssociatedAnnotation))
        {
            Cad3DPoint textDirection = leader.HorizontalDirection;
            // With HookLineFlag 0, the hook runs opposite to HorizontalDirection.
            if (leader.HookLineFlag == 0)
            {
                textDirection = Vector3Math2.Negate(textDirection);
            }

            int lastIdx = coordinates.Count - 1;
            // This is the direction of the final segment. If its absolute cosine against the text
            // direction is below the threshold, a vertex equal to the end point plus textDirection
            // scaled by the arrow size is inserted before the last vertex.
            Cad3DPoint dirVec = coordinates[lastIdx] - coordinates[lastIdx - 1];
            if (Math.Abs(Vector3Math2.Dot(textDirection, dirVec) / (Vector3Math2.Length(textDirection) * Vector3Math2.Length(dirVec))) < 0.9659258262890683)
            {
                coordinates.Insert(lastIdx, coordinates[lastIdx] + textDirection * variable40);
            }

            // The text vertical position comes from the style's Dimtad and is overridden by xdata
            // code 77. Any non-zero value extends the line past its end, against the text
            // direction, by TextWidth plus the length of the annotation offset.
            short textVerticalPos = style != null ? style.Dimtad : (short)0;
            CadCodeValue textVerticalPOSs = FindXdataValue(leader, 77, false);
            if (textVerticalPOSs != null)
            {
                textVerticalPos = textVerticalPOSs.GetShortValue();
            }

            if (textVerticalPos != 0)
            {
                double hookOffset = leader.TextWidth + Vector3Math2.Length(leader.AnnotationPlacementPointOffset);
                coordinates.Add(coordinates[coordinates.Count - 1] + Vector3Math2.Negate(textDirection) * hookOffset);
            }
        }

        // The arrow is drawn only when its size is at most half of the foew value between the
        // first two vertices.
        double lentgLine0_1 = coordinates[0].foew(coordinates[1]) * 0.5;

        if (drawArrow && variable40 <= lentgLine0_1)
        {
            result.AddChild(this.enud(entity, renderer, variable40, coordinates, transform));
        }

        // Lines are added after the arrow, so the arrow node, when present, is the first child.
        result.AddChildren(CreateLines(coordinates, renderer, entity, transform).ToArray());

        transform.SetOwner(oldMeshColor);
        return result;
    }

    protected override CadBlockEntity CreateBlockEntity(CadEntityBase entity, CadRenderer renderer, ref bool useDefaultArrow)
    {
        CadLeader leader = (CadLeader)entity;
        string blockName;

        CadDimensionStyleTable leaderStyle = FindDimensionStyle(renderer.GetEldeTix(), leader.StyleType);

        blockName = string.Empty;

        // Xdata code 341 names the block directly. Without it, the style's Dimldrblk is used, but
        // only when the leader has associated annotation.
        CadCodeValue adskBlockName = FindXdataValue(leader, 341, false);
        if (adskBlockName != null)
        {
            blockName = adskBlockName.GetStringValue();
        }
        else
        {
            string arrowName = string.Empty;
            if (leaderStyle != null)
            {
                arrowName = leaderStyle.Dimldrblk;
            }

            if (leader.AssociatedAnnotation != null)
            {
                blockName = arrowName;
            }

            if (arrowName == null && leader.AssociatedAnnotation == null)
            {
                blockName = null;
            }
        }

        CadBlockEntity block = null;
        // A null or empty name, or the reserved resource name, sets useDefaultArrow. Otherwise the
        // first block whose SoftOwner equals the name is returned, or null if none matches, and
        // the flag is left unchanged.
        if (!string.IsNullOrEmpty(blockName) && blockName != ResourceStrings2.GetString(-923332216))
        {
            foreach (CadBlockEntity blk in renderer.GetEldeTix().fnlz().Values)
            {
                if (blk.SoftOwner == blockName)
                {
                    block = blk;
                    break;
                }
            }
        }
        else
        {
            useDefaultArrow = true;
        }

        return block;
    }

    protected override System.Collections.Generic.List<Cad3DPoint> GetVertices(CadEntityBase entity)
    {
        return ((CadLeader)entity).Coordinates;
    }

    internal static CadDimensionStyleTable FindDimensionStyle(ZenviNor.FileFormats.Cad.EldeTix image, string styleName)
    {
        CadDimensionStyleTable result = null;

        // Returns null when no name is given or the table is missing or empty. An unknown name
        // falls back to the standard style if it exists.
        if (styleName == null || image.DimensionStyles == null || image.DimensionStyles.Keys.Count == 0)
        {
            return null;
        }

        if (image.DimensionStyles.ContainsKey(styleName))
        {
            result = image.DimensionStyles[styleName];
        }
        else if (image.DimensionStyles.ContainsKey(CadCommon.STANDARD_STYLE))
        {
            result = image.DimensionStyles[CadCommon.STANDARD_STYLE];
        }
        else
        {
            return null;
        }

        return result;
    }

    internal static float ResolveArrowSize(ICadObjectContainer container, CadDimensionStyleTable style, double defaultSize)
    {
        float x0 = 0;

        if (style != null)
        {
            x0 = (float)style.Dimasz;
        }

        CadCodeValue xdata41 = FindXdataValue(container, 41, false);
        if (xdata41 != null)
        {
            float size2 = (float)xdata41.GetDoubleValue();
            if (Math.Abs(size2) > 0)
            {
                x0 = size2;
            }
        }

        // The style's Dimasz is the base, and a non-zero xdata code 41 replaces it. Any result
        // below 0.0001, negative included, falls back to defaultSize; for example, style 0 with no
        // xdata returns defaultSize.
        if (x0 < 0.0001)
        {
            x0 = (float)defaultSize;
        }

        return x0;
    }

    internal static CadCodeValue FindXdataValue(ICadObjectContainer container, short code, bool requireDouble)
    {
        CadXdata cadXdata = container.XdataContainer.GetAcadData();

        if (cadXdata != null)
        {
            if (cadXdata.DataList.Count > 0)
            {
                for (int i = 0; i < cadXdata.DataList.Count; i++)
                {
                    // Returns the entry right after the first 1070 entry whose short value equals
                    // code. With requireDouble, that following entry must have code 1040, or the
                    // scan moves on.
                    if (cadXdata.DataList[i].Code == 1070 && cadXdata.DataList[i].GetShortValue() == code)
                    {
                        if ((requireDouble && cadXdata.DataList[i + 1].Code == 1040) || !requireDouble)
                        {
                            return cadXdata.DataList[i + 1];
                        }
                    }
                }
            }
        }

        return null;
    }
}

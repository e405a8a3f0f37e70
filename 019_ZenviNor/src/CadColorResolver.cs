/*
 * Works out the color a CAD entity is drawn with, from its color index, its optional packed
 * true-color value, its transparency, its layer, the block inserts and dimension the renderer is
 * inside, and the paper color. ResolveEntityColor drives the path: ComputeEntityColor gives a base
 * color, a decoded true color overrides it, an insert's layer can replace pure white or black, and
 * ResolveInheritedColor then walks the entity and its enclosing inserts. A renderer DrawType of 0
 * finally collapses the result. Index 7 is swapped by paper brightness, and ComputeShadingColor
 * shades faces from their normals and the viewport direction.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;

/// <summary>
/// All members are static and keep no state between calls; every input comes from the arguments and
/// the renderer.
/// </summary>
internal sealed class CadColorResolver
{
    public static ArgbColor3 ResolveEntityColor(
        ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase ent,
        CadRenderer eldeTix,
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insertBlock)
    {
        ArgbColor3 finalColor;
        // Alpha is the low byte of Transparency unless it is unset or exactly 0x1000000, which
        // both mean fully opaque 0xFF; for example 0x020000CC gives 0xCC, that is 204.
        int alpha = ent.Transparency.HasValue && ent.Transparency != 0x1000000 ? ent.Transparency.Value & 0xFF : 0xFF;

        finalColor = ComputeEntityColor(ent, eldeTix, alpha);
        short colorId;
        // colorId receives the effective palette index, and the return value is an RGB value only
        // when the packed ColorValue carries a true color, as traced in DecodeColorValue.
        int? colorIndexThreshold = DecodeColorValue(ent.ColorId, ent.ColorValue, out colorId);

        bool ignoreIndexZore = false;
        // When the effective index names the palette entry that ComputeEntityColor treats as its
        // first resource-string case, the entity's layer sets ignoreIndexZore if that layer has a
        // decoded true color or an index other than 7; inscount below then becomes 0, so the
        // insert stack is not walked.
        if (new PaletteColor2(colorId, eldeTix.GetStyles()).ToString() == ResourceStrings2.GetString(-923311332))
        {
            if (ent.LayerName != null && eldeTix.GetEldeTix().fnma() != null && eldeTix.GetEldeTix().fnma().Count > 0)
            {
                CadLayerTable layerTable = eldeTix.GetEldeTix().fnma().GetLayer(ent.LayerName);
                short lcolor;
                ignoreIndexZore = DecodeColorValue(layerTable.ColorId, layerTable.Attribute420, out lcolor).HasValue || lcolor != 7;
            }
        }
        if (colorIndexThreshold != null)
        {
            // A decoded true color replaces the base color, and the second constructor call puts
            // the entity alpha back onto it.
            finalColor = new ArgbColor3((int)colorIndexThreshold);
            finalColor = new ArgbColor3(alpha, finalColor);
        }

        // An explicitly passed insert wins over the top of the renderer's insert stack.
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject lastInsert = insertBlock ?? eldeTix.PeekInsert();

        // Only an index-256 entity inside an insert whose current color is exactly white or black
        // takes the insert layer's color here; other colors pass through untouched.
        if (lastInsert != null && colorId == 256 && lastInsert.LayerName != null && eldeTix.GetEldeTix().fnma() != null)
        {
            if (finalColor == ArgbColor3.White || finalColor == ArgbColor3.Black)
            {
                if (eldeTix.GetEldeTix().fnma().Count > 0)
                {
                    finalColor = CreateLayerColor(eldeTix.GetEldeTix().fnma().GetLayer(lastInsert.LayerName),
                        eldeTix.dxas(), eldeTix.GetStyles(), alpha);
                }
            }
        }

        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject[] ciss = eldeTix.GetInsertStack();
        // inscount is how many stack entries ResolveInheritedColor walks: 0 when the stack holds
        // one insert or the layer check above set the flag, otherwise the full length, for example
        // 3 for a three-deep stack.
        int inscount = ciss.Length == 1 || ignoreIndexZore ? 0 : ciss.Length;

        ArgbColor3 selectedColor = ResolveInheritedColor(ent, eldeTix, inscount, lastInsert, ciss, alpha);

        // A non-null inherited color overrides every earlier step.
        if (selectedColor != null)
            finalColor = selectedColor;

        // With DrawType 0 the entity color is not kept: it comes back as the paper color if it
        // equals the paper color, and as dxau() otherwise.
        if (eldeTix.dxao() != null && eldeTix.dxao().DrawType == 0)
        {
            if (finalColor == eldeTix.dxas())
            {
                return eldeTix.dxas();
            }

            return eldeTix.dxau();
        }

        return finalColor;
    }

    /// <summary>
    /// Calculates important Cad Image Entity Normal Colors.
    /// </summary>
    public static ArgbColor3 CreateCircleColor(short colorId, int? alpha, int? colorValue, string layerName, CadRenderer eldeTix,
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insertBlock)
    {
        // 1 step - create entity.
        CadCircle ent = new CadCircle { fosg = colorId };
        // create entity

        // 2 step - set important entity properties
        ent.Transparency = alpha;
        // The circle only carries the given fields through the same entity path in
        // ResolveEntityColor and is not kept after the call.
        ent.LayerName = layerName;
        ent.ColorValue = colorValue;

        // help method
        ArgbColor3 convertColor = ResolveEntityColor(ent, eldeTix, insertBlock);
        return convertColor;
    }

    /// <summary>
    /// Creates a color by entity's color fields (colorId + alphaValue + colorValue)
    /// </summary>
    /// 
    /// <returns>
    /// - "true": if the conversion is successful;
    /// - "false": if colorIndexValue is not processed
    /// </returns>
    public static bool TryDecodeColorIndex(int colorValue, out short colorIndex,
        out int? colorAlpha)
    {
        colorIndex = 0;
        colorAlpha = new int?();

        // The top byte of the packed value acts as a flag byte, and the lower bytes carry either
        // an index or an RGB value.
        byte b = (byte)(colorValue >> 24);

        // With bit 3 of the flag byte set nothing is decoded, and false comes back with index 0
        // and no RGB.
        if ((b & 0b00001000) != 0b00001000)
        {
            if ((b & 0x01) == 0x01)
            {
                // With bit 0 set, the low 16 bits are the palette index; for example 0xC3000005
                // gives index 5.
                colorIndex = (short)colorValue;
            }
            else if ((b & 0x01) == 0x00)
            {
                // With bit 0 clear, the low 24 bits are an RGB value even though the out parameter
                // is named colorAlpha; 0xC2FF8000 gives 0xFF8000.
                colorAlpha = new int?((int)colorValue &0X00FF_FFFF);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Current entity's color.
    /// </summary>
    /// <param name="ent">Current entity</param>
    /// <param name="eldeTix">Current cad image</param>
    /// <param name="inscount"> if "0" insert`s blocks have True colors, otherwise nerest to zero color. </param>
    /// <param name="alpha"> Alpha value that provides transparency effects </param>
    private static ArgbColor3 ResolveInheritedColor(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase ent, CadRenderer eldeTix, int inscount,
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject insertBlock,
        ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject[] insertBlocks, int alpha)
    {
        int i;

        ArgbColor3 color = null;

        List<int> inheritedColors;

        List<string> inheritedLayers;

        bool inheritedFail;

        bool hasInserts;
        // Inheritance applies only when no true color was decoded and the effective index is 0 or
        // 256; any other entity gets null, and the caller keeps its earlier color.
        if (DecodeColorValue(ent.ColorId, ent.ColorValue, out short finalColorIndex) == null)
        {
            if (finalColorIndex == 0 || finalColorIndex == 256)
            {
                string entityLayerName = ent.LayerName;
                int entityColorId = finalColorIndex;

                // fail data
                inheritedFail = true;

                /// inherited colors and layer names from block container to insert it
                inheritedColors = new List<int>();
                inheritedLayers = new List<string>();

                // inheritedFail stays true only if every collected index is 0, and then the walk
                // is skipped and null comes back.
                if (entityColorId != 0)
                {
                    inheritedFail = false;
                }
                // The two lists are parallel: the index and layer name at position j always come
                // from the same object, with the entity first.
                inheritedColors.Add(entityColorId);
                inheritedLayers.Add(entityLayerName);

                // The explicit insert is added only when no stack walk will happen and no
                // dimension is active, so it never appears alongside the stack entries.
                if (inscount == 0 && insertBlock != null && eldeTix.GetDimension() == null)
                {
                    string blockLayerName = insertBlock.LayerName;
                    int blockColorId = insertBlock.ColorId;

                    inheritedColors.Add(blockColorId);
                    inheritedLayers.Add(blockLayerName);

                    if (blockColorId != 0)
                    {
                        inheritedFail = false;
                    }
                }

                // Stack entries 0 to inscount − 1 follow in the order of the stack array.
                for (i = 0; i < inscount; i++)
                {
                    var insertBlockItem = insertBlocks[i];
                    string entityInsLayerName = insertBlockItem.LayerName;
                    int entityInsColor = insertBlockItem.ColorId;

                    inheritedColors.Add(entityInsColor);
                    inheritedLayers.Add(entityInsLayerName);

                    if (entityInsColor != 0)
                    {
                        inheritedFail = false;
                    }
                }

                // Color Layer must be equal 256. "Color depends on the layer"
                ArgbColor3 l_color;

                hasInserts = false;
                if (!inheritedFail)
                {
                    // The walk stops at the first entry that yields a definite color; index-0
                    // entries only look ahead and never stop it.
                    for (int j = 0; j < inheritedColors.Count; j++)
                    {
                        if (inheritedColors[j] == 256)
                        {
                            // An index-256 entry whose layer name equals this resource string
                            // defers to the next entry's layer, and skips it when there is no next
                            // entry or that layer is missing or has index 7; it also sets
                            // hasInserts, which changes how later entries are read.
                            if (inheritedLayers[j] == ResourceStrings2.GetString(-923332216))
                            {
                                hasInserts = true;
                                if (j >= inheritedColors.Count - 1)
                                    continue;

                                var layer = eldeTix.GetEldeTix().fnma().GetLayer(inheritedLayers[j + 1]);
                                if (layer == null || layer.ColorId == 7)
                                    continue;
                                color = CreateLayerColor(layer, eldeTix.dxas(), eldeTix.GetStyles(), alpha);
                                break;
                            }
                            else
                            {
                                // Any other index-256 entry takes its own layer's color and stops,
                                // unless that layer is not found.
                                l_color = GetLayerColor(eldeTix, alpha, inheritedLayers[j]);
                                if (l_color != null)
                                {
                                    color = l_color;
                                    break;
                                }
                            }
                        }

                        // An index-0 entry looks ahead: when the next entry is also 0, the next
                        // entry's layer color is taken if found, but the loop goes on, so a later
                        // entry can still replace it.
                        if (inheritedColors[j] == 0)
                        {
                            if (j < inheritedColors.Count - 1)
                            {
                                if (inheritedColors[j + 1] == 0)
                                {
                                    color = GetLayerColor(eldeTix, alpha, inheritedLayers[j + 1]) ?? color;
                                }
                            }
                            else if (hasInserts)
                            {
                                // A final index-0 entry uses its own layer only after a deferral
                                // above has set hasInserts.
                                color = GetLayerColor(eldeTix, alpha, inheritedLayers[j]) ?? color;
                            }
                        }

                        // не ByLayer, но цвет отличный 256 и 0
                        if (inheritedColors[j] != 0 && inheritedColors[j] != 256)
                        {
                            // After a deferral, explicit indices fall back to their entry's layer
                            // color and the walk goes on.
                            if (hasInserts)
                            {
                                color = GetLayerColor(eldeTix, alpha, inheritedLayers[j]) ?? color;
                            }
                            else if (inheritedColors[j] != 7)
                            {
                                // Otherwise an explicit index other than 7 becomes its palette
                                // color with the entity alpha and ends the walk, and a negative
                                // index gives WhiteTransparent. Index 7 is skipped, so entity 0
                                // followed by insert 7 leaves the result null.
                                color = inheritedColors[j] >= 0 ? ArgbColor3.FromNativeColor(new PaletteColor2((short)inheritedColors[j],
                                    eldeTix.GetStyles()).ToColor(alpha)) : ArgbColor3.WhiteTransparent;
                                break;
                            }
                        }
                    }
                }
            }
        }

        // Trace: entity index 0 inside one insert with index 3 gives lists [0, 3]; at j = 0 the
        // next entry is not 0, and j = 1 returns palette color 3.
        return color;
    }

    /// <summary>
    /// Calculates a cad image layer color.
    /// </summary>
    private static ArgbColor3 GetLayerColor(CadRenderer eldeTix, int alpha, string layerName)
    {
        // An unknown layer name gives null, so callers can keep their earlier color with ??.
        CadLayerTable layerTable = eldeTix.GetEldeTix().fnma().GetLayer(layerName);
        if (layerTable == null)
            return null;

        return CreateLayerColor(layerTable, eldeTix.dxas(), eldeTix.GetStyles(), alpha);
    }

    /// <summary>
    /// Converts background color to white [to be visible right after exporting] or returns the same color
    /// </summary>
    public static ArgbColor3 ApplyBlackFallback(ArgbColor3 color, ArgbColor3 paperColor, ObjectTable colorWave, int colorIndex)
    {
        // Only index 7 is adjusted; every other color is returned as given.
        if (colorIndex == 7)
        {
            // don't want the background color of the entity to be black or white. Then do not disappear on their backgrounds
            int paperColorSum = Math.Abs(paperColor.Red2()) + Math.Abs(paperColor.Green2()) + 
                                Math.Abs(paperColor.Blue2());
            // paperColorSum is the paper's distance from black and colorSum its distance from
            // white, each summed over three channels. White paper gives 765 and 0, so the color is
            // swapped; black paper gives 0 and 765, so it is kept, and a tie also keeps it.
            int colorSum = Math.Abs(paperColor.Red2() - 255) + Math.Abs(paperColor.Green2() - 255) + 
                           Math.Abs(paperColor.Blue2() - 255);
            // converting background colors that are close to white to white
            if (paperColorSum > colorSum)
            {
                byte[] decodeRgb = PaletteColor2.GetPaletteBytes(colorWave);
                // The replacement comes from the palette bytes of colorWave and is built without
                // the entity alpha.
                color = ArgbColor3.FromRgb(decodeRgb[0], decodeRgb[1], decodeRgb[2]);
            }
        }

        return color;
    }

    /// <summary>
    /// Recalculate layer's color by entity color data.
    /// </summary>
    private static ArgbColor3 ComputeEntityColor(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase ent, CadRenderer eldeTix,
        int alpha)
    {
        // Inside an active dimension whose index is 256, the dimension's layer takes the place of
        // the entity's own layer in the lookups below.
        string entLayerName = eldeTix.GetDimension() != null && eldeTix.GetDimension().ColorId == 256 ? eldeTix.GetDimension().LayerName : 
            ent.LayerName;

        ArgbColor3 entColor;

        ArgbColor3 paperColor = eldeTix.dxas();
        short entColorId = ent.ColorId;
        // entColorId is overwritten with the effective index, which both the palette entry and the
        // index-7 check below use.
        int? colorIndexThreshold = DecodeColorValue(entColorId, ent.ColorValue, out entColorId);
        PaletteColor2 wave = new PaletteColor2(entColorId, eldeTix.GetStyles());

        // The palette color is only a starting point that a decoded true color or a layer rule
        // below may replace.
        entColor = ArgbColor3.FromNativeColor(wave.ToColor(alpha));

        if (colorIndexThreshold == null)
        {
            // color is set 7 -> black = white but paper color is white or black background so we have nothing to see
            entColor = ApplyBlackFallback(entColor, paperColor, eldeTix.GetStyles(), entColorId);
        }
        else
        {
            entColor = FromRgbValue((int)colorIndexThreshold, alpha);
        }

        // layers properties
        EldeTix eldeTixCast = eldeTix.GetEldeTix();
        // Without a layer name or any layers, the color from the index or true color is final.
        if (entLayerName == null || eldeTixCast.fnma() == null || eldeTixCast.fnma().Count == 0)
            return entColor;

        // BYLAYER
        if (wave.ToString() == ResourceStrings2.GetString(-923311332))
        {
            // In the first resource-string case, the entity's layer color replaces the palette
            // color through the CreateLayerColor rules.
            entColor = CreateLayerColor(eldeTixCast.fnma().GetLayer(entLayerName), paperColor, eldeTix.GetStyles(), alpha);
        }
        // BYBLOCK
        else if (wave.ToString() == ResourceStrings2.GetString(-923310866))
        {
            // The second resource-string case inherits from the container: the branches below are
            // checked in order, and the first that applies wins.
            ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase blockEntityForThisObject = eldeTix.FindBlockEntity(ent);

            // BlockBLOCK
            if (eldeTix.GetDimension() != null && ent != eldeTix.GetDimension() &&
                blockEntityForThisObject is ZenviNor.FileFormats.Cad.CadObjects.CadDimensionBase)
                return ComputeEntityColor(eldeTix.GetDimension(), eldeTix, alpha);

            // Dimension
            if (ent is ZenviNor.FileFormats.Cad.CadObjects.CadDimensionBase)
            {
                // A dimension takes the layer of the block named by its BlockName, looked up in
                // fnlz().
                var blockObj = eldeTix.GetEldeTix().fnlz()[((ZenviNor.FileFormats.Cad.CadObjects.CadDimensionBase)ent).BlockName];
                entColor = CreateLayerColor(eldeTixCast.fnma().GetLayer(blockObj.LayerName),
                    paperColor, eldeTix.GetStyles(), alpha);
                return entColor;
            }
            else if (eldeTix.PeekInsert() != null && ent != eldeTix.PeekInsert() &&
                     blockEntityForThisObject is ZenviNor.FileFormats.Cad.CadObjects.CadInsertObject)
            {
                // Recurses on the current insert; the ent != PeekInsert() check keeps the insert
                // itself out of this branch, so this recursion stops one level down.
                entColor = ComputeEntityColor(eldeTix.PeekInsert(), eldeTix, alpha);
            }
            else if (eldeTix.PeekInsert() == null && eldeTix.GetEntityOwner() != null)
            {
                // Outside any insert, the color from GetEntityOwner is used as is.
                entColor = eldeTix.GetEntityOwner();
            }
            else if (eldeTix.GetDimension() != null)
            {
                // Inside a dimension, the entity's own layer decides.
                entColor = CreateLayerColor(eldeTixCast.fnma().GetLayer(entLayerName),
                    paperColor, eldeTix.GetStyles(), alpha);
            }
            else
            {
                // Otherwise the paper-brightness test from ApplyBlackFallback applies: on paper
                // closer to white the palette bytes replace the color, and otherwise the palette
                // color stays.
                int colorSum = Math.Abs(paperColor.Red2()) + Math.Abs(paperColor.Green2()) +
                               Math.Abs(paperColor.Blue2());
                int sum = Math.Abs(paperColor.Red2() - 255) + Math.Abs(paperColor.Green2() - 255) + 
                          Math.Abs(paperColor.Blue2() - 255);

                if (colorSum > sum)
                {
                    byte[] decodeRgb = PaletteColor2.GetPaletteBytes(eldeTix.GetStyles());
                    entColor = ArgbColor3.FromRgb(decodeRgb[0], decodeRgb[1], decodeRgb[2]);
                }
            }
        }

        return entColor;
    }

    /// <summary>
    /// Calculates important block color.
    /// </summary>
    private static ArgbColor3 ComputeContrastColor(ArgbColor3 paperColor, ObjectTable colorWave, int alpha)
    {
        // The same distance test picks the result: paper closer to white gives the palette bytes
        // with the given alpha, and otherwise the FromIndex7Alt entry is used; a tie takes the
        // second path.
        int sum = Math.Abs(paperColor.Red2()) + Math.Abs(paperColor.Green2()) + Math.Abs(paperColor.Blue2());
        int diff = Math.Abs(paperColor.Red2() - 255) + Math.Abs(paperColor.Green2() - 255) + 
                   Math.Abs(paperColor.Blue2() - 255);

        // Set the block color according to the color of the drawing to make it easier to see.
        if (sum > diff)
        {
            return ArgbColor3.FromArgb(alpha, (int)PaletteColor2.GetPaletteBytes(colorWave)[0], (int)PaletteColor2.GetPaletteBytes(colorWave)[1], 
                (int)PaletteColor2.GetPaletteBytes(colorWave)[2]);
        }

        return ArgbColor3.FromNativeColor(PaletteColor2.FromIndex7Alt(colorWave).ToColor(alpha));
    }

    /// <summary>
    /// Creates by Cad document "layer color"
    /// </summary>
    private static ArgbColor3 CreateLayerColor(CadLayerTable layer, ArgbColor3 paperColor, ObjectTable colorWave, int alpha)
    {
        int? colorIntegerValue = layer.Attribute420;
        short colorIndexValue;
        // The layer's packed value in Attribute420 is decoded like an entity's: a true color wins,
        // index 7 follows paper contrast, and any other index maps to the palette.
        int? colorAlpha = DecodeColorValue(layer.ColorId, colorIntegerValue, out colorIndexValue);

        if (colorAlpha != null)
        {
            return FromRgbValue((int)colorAlpha, alpha);
        }

        if (colorIndexValue == 7)
        {
            // Set the layer color according to the color of the drawing to make it easier to see.
            return ComputeContrastColor(paperColor, colorWave, alpha);
        }

        // Math.Abs makes a negative layer index use the same palette entry as its positive value.
        return ArgbColor3.FromNativeColor(new PaletteColor2(Math.Abs(colorIndexValue), colorWave).ToColor(alpha));
    }

    /// <summary>
    /// Decodes the color fields into an RGB value or a color index.
    /// </summary>
    ///
    /// <param name="colorId"> Id of the Entity Color</param>
    /// <param name="cadAlpha"> Packed color value</param>
    /// <param name="colorIndex"> Resulting color index</param>
    /// <returns> ? RGB or null when a color index is used</returns>
    internal static int? DecodeColorValue(short colorId, int? cadAlpha, out short colorIndex)
    {
        // Traces: a null packed value returns null with index colorId; 0xC3000005 returns null
        // with index 5; 0xC2FF8000 returns 0xFF8000 with index colorId, so a true color never
        // changes the index.
        if (cadAlpha == null)
        {
            // "NULL Entity color"
            colorIndex = colorId;
            return new int?();
        }
        int? alpha;

        // A packed value that does not decode, because flag bit 3 is set, also falls back to
        // colorId.
        if (!TryDecodeColorIndex((int)cadAlpha, out colorIndex, out alpha))
        {
            // "Entity color is not RGB".
            colorIndex = colorId;
            return new int?();
        }

        if (alpha != null)
        {
            // "RGB threshold is not changed"
            colorIndex = colorId;
            return alpha;
        }

        // "ColorIndex is changed, RGB is NULL"
        colorIndex = (short)colorIndex;
        // Here the index came from the packed value, and no RGB is returned.
        return new int?();
    }

    /// <summary>
    /// Creates a color from a packed Red-Green-Blue value and an alpha value.
    /// </summary>
    internal static ArgbColor3 FromRgbValue(int threshold, int alpha)
    {
        // The top byte is dropped and alpha comes from the argument; 0xFF8000 gives red 255, green
        // 128, blue 0.
        byte red = (byte)(threshold >> 16);
        byte green = (byte)(threshold >> 8);
        byte blue = (byte)threshold;

        return ArgbColor3.FromArgb(alpha, red, green, blue);
    }

    // Computes the shading color of a face from its normal and the active view direction.
    internal static ArgbColor3 ComputeShadingColor(List<Vector3D2> list, CadRenderer eldeTix, TransformEntry entity, string entityLayerName, short entityColorId)
    {
        ZenviNor.Primitives.Point3D viewDirection;
        ZenviNor.Primitives.Point3D zVector;
        Vector3D2 darkestColor;

        // The active viewport's direction, once normalized, is the reference the face is shaded
        // against.
        ZenviNor.FileFormats.Cad.CadTables.CadVportTableObject activeViewPort = eldeTix.eldi;
        viewDirection = new ZenviNor.Primitives.Point3D(activeViewPort.ViewDirection.X, 
            activeViewPort.ViewDirection.Y, 
            activeViewPort.ViewDirection.Z);
        // normalize the vector
        viewDirection = viewDirection.Normalize();

        Vector3D2 vector1 = ComputeNormalSum(list);
        // Reverse works in place, so the caller's list is left in reversed order; vector2 is the
        // normal for the opposite winding.
        list.Reverse();
        Vector3D2 vector2 = ComputeNormalSum(list);

        // The blend ends are dark = (0, 0, 0.4) + 0.2·c1 and bright = (0.4, 0.4, 0) + 0.6·c1, with
        // c1 the owner color scaled to 0..1.
        double c1Percent = 0.2;
        double c1Brightening = 0.6;
        double c2Percent = 0.4;
        double c2Brightening = 0.4;

        Vector3D2 c1 = new Vector3D2(entity.GetOwner().Red2() / 255d, entity.GetOwner().Green2() / 255d, entity.GetOwner().Blue2() / 255d);

        CadLayerTable layerTable = eldeTix.GetEldeTix().fnma().GetLayer(entityLayerName);

        // For index 7, set directly or through a layer with index 7, pure black becomes white and
        // pure white becomes black before blending.
        if (entityColorId == 7 || (entityColorId == 0x100 && layerTable.ColorId == 7))
        {
            if (entity.GetOwner().Red2() == 0 && entity.GetOwner().Green2() == 0 && entity.GetOwner().Blue2() == 0)
            {
                c1 = new Vector3D2(1, 1, 1);
            }

            if (entity.GetOwner().Red2() == 255 && entity.GetOwner().Green2() == 255 && entity.GetOwner().Blue2() == 255)
            {
                c1 = new Vector3D2(0, 0, 0);
            }
        }

        Vector3D2 dark = new Vector3D2(0, 0, c2Percent) + (c1 * (c1Percent));
        Vector3D2 bright = new Vector3D2(c2Brightening, c2Brightening, 0) + (c1 * c1Brightening);

        darkestColor = new Vector3D2();

        ZenviNor.Primitives.Point3D refVector1 = new ZenviNor.Primitives.Point3D(0, 1.0, 0, 1.0);
        ZenviNor.Primitives.Point3D refVector2 = new ZenviNor.Primitives.Point3D(0, 0, 1.0, 1.0);
        // When X and Y of the view direction are both within 1/64 of zero, the Y axis replaces the
        // Z axis in the cross product, whose result would otherwise be close to zero.
        if (System.Math.Abs(viewDirection.X) < 0.015625 && System.Math.Abs(viewDirection.Y) < 0.015625)
        {
            zVector = ZenviNor.Primitives.Point3D.CrossProduct(refVector1, viewDirection);
        }
        else
        {
            zVector = ZenviNor.Primitives.Point3D.CrossProduct(refVector2, viewDirection);
        }

        zVector = zVector.Normalize();
        ZenviNor.Primitives.Point3D yVector = ZenviNor.Primitives.Point3D.CrossProduct(viewDirection, zVector).Normalize();
        // darkestColor holds the normalized axis the face normal is measured against, not a color.
        darkestColor = new Vector3D2(zVector.X, zVector.Y, zVector.Z);

        double vectorCos;
        // The normal is chosen to point the same way as the view direction, so the reversed
        // winding is used when the first normal points against it.
        if (Vector3D2.Dot(vector1, new Vector3D2(viewDirection.X, viewDirection.Y, viewDirection.Z)) < 0)
        {
            vectorCos = Vector3D2.Dot(vector2, darkestColor);
        }
        else
        {
            vectorCos = Vector3D2.Dot(vector1, darkestColor);
        }

        // multiple maps the cosine from −1..1 to 0..1, so 1 gives pure dark and −1 pure bright;
        // for white c1 and cosine 0 the blend is (0.6, 0.6, 0.6), which scales to 153 per channel.
        double multiple = (1 + vectorCos) / 2;
        Vector3D2 newColor = (dark * multiple) + (bright * (1 - multiple));

        // The int casts truncate each channel toward zero.
        return new ArgbColor3((int)(newColor.GetX() * 255), (int)(newColor.GetY() * 255), (int)(newColor.GetZ() * 255));
    }

    // See: https://en.wikipedia.org/wiki/Shoelace_formula
    /// <returns> Normal Vector</returns>
    internal static Vector3D2 ComputeNormalSum(List<Vector3D2> list)
    {
        // Each edge from a vertex to the next, wrapping from the last vertex back to the first,
        // adds to all three components, and the sum is then scaled to unit length.
        Vector3D2 normal = new Vector3D2();
        for (int i = 0; i < list.Count; i++)
        {
            Vector3D2 point2;

            if (i == list.Count - 1)
            {
                point2 = list[0];
            }
            else
            {
                point2 = list[i + 1];
            }

            // Trace for the square (0,0,0), (1,0,0), (1,1,0), (0,1,0): X and Y stay 0, and only
            // the edge from (1,1) to (0,1) adds −2 to Z, so the result is (0, 0, −1).
            normal.SetX((normal.GetX() + (list[i].GetZ() + point2.GetZ()) * (point2.GetY() - list[i].GetY())));
            normal.SetY((normal.GetY() + (list[i].GetX() + point2.GetX()) * (point2.GetZ() - list[i].GetZ())));
            normal.SetZ((normal.GetZ() + (list[i].GetY() + point2.GetY()) * (point2.GetX() - list[i].GetX())));
        }

        // normalize the result vector
        double l =
            System.Math.Sqrt(normal.GetX() * normal.GetX() + normal.GetY() * normal.GetY() + normal.GetZ() * normal.GetZ());
        // Each component is narrowed to float.
        return new Vector3D2((float)(normal.GetX() / l), (float)(normal.GetY() / l), (float)(normal.GetZ() / l));
    }
}

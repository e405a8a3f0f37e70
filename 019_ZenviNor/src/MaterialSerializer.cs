/*
 * Serializes a CadMaterial as a sequence of coded attributes after the base class's common data.
 * It writes base colors, then one block per texture map, then lighting, normal map, procedural and
 * mode settings. Each map block has the same shape: blend factor, source, file name, projection,
 * tiling, auto-transform, then one attribute per transform matrix element. Several codes reappear
 * later in the method, so the order of calls defines the output and must be kept.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MaterialSerializer : CadObjectWriter2 {
    [System.Runtime.CompilerServices.SpecialName]
    protected override string __nccee5204db7a81a8c7f43a5f() {
        return ResourceStrings2.GetString(-923312570);
    }
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject obj, CadFileWriter writer) {
        // The base class writes its shared data first, so the material fields follow it in the
        // output.
        base.WriteSubclassData(obj, writer);
        // Any object that is not a CadMaterial makes this cast throw InvalidCastException.
        CadMaterial material = (CadMaterial)obj;
        // The name, and each color's Value below, use WriteAttribute rather than the optional
        // variant used for most other fields.
        writer.WriteAttribute(CadEntityAttribute.Cad001, material.MaterialName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad002, material.Description);
        // Casting the color method through byte? to short? writes it as a 16-bit integer code; a
        // null, where the property allows one, stays null through the casts.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad070, (short?)(byte?)material.AmbientColor.Method);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad040, material.AmbientColor.Factor);
        writer.WriteAttribute(CadEntityAttribute.Cad090, material.AmbientColor.Value);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad071, (short?)(byte?)material.DiffuseColor.Method);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad041, material.DiffuseColor.Factor);
        writer.WriteAttribute(CadEntityAttribute.Cad091, material.DiffuseColor.Value);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad042, material.DiffuseMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad072, (short?)(byte?)material.DiffuseMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad003, material.DiffuseMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad073, (short?)(byte?)material.DiffuseMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad074, (short?)(byte?)material.DiffuseMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad075, (short?)(byte?)material.DiffuseMap.AutoTransform);
        // Each matrix element becomes its own attribute with code 043, in enumeration order; for
        // example a matrix of 16 values writes code 043 sixteen times, and an empty one writes
        // none.
        foreach (double v in material.DiffuseMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad043, v, false);
        }
        // Specular gloss sits between the diffuse map block and the specular color, not inside
        // either group.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad044, material.SpecularGlossFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad076, (short?)(byte?)material.SpecularColor.Method);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad045, material.SpecularColor.Factor);
        writer.WriteAttribute(CadEntityAttribute.Cad092, material.SpecularColor.Value);
        // The specular map block has the same layout as the diffuse map block, with codes 046,
        // 077, 004, 078, 079, 170 and matrix code 047.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad046, material.SpecularMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad077, (short?)(byte?)material.SpecularMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad004, material.SpecularMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad078, (short?)(byte?)material.SpecularMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad079, (short?)(byte?)material.SpecularMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad170, (short?)(byte?)material.SpecularMap.AutoTransform);
        foreach (double v in material.SpecularMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad047, v, false);
        }
        // The reflection map block follows the same layout, with matrix code 049 and no color
        // group before it.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad048, material.ReflectionMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad171, (short?)(byte?)material.ReflectionMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad006, material.ReflectionMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad172, (short?)(byte?)material.ReflectionMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad173, (short?)(byte?)material.ReflectionMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad174, (short?)(byte?)material.ReflectionMap.AutoTransform);
        foreach (double v in material.ReflectionMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad049, v, false);
        }
        // Opacity is a single percentage followed by its own map block with matrix code 142.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad140, material.OpacityPercent);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad141, material.OpacityMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad175, (short?)(byte?)material.OpacityMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad007, material.OpacityMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad176, (short?)(byte?)material.OpacityMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad177, (short?)(byte?)material.OpacityMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad178, (short?)(byte?)material.OpacityMap.AutoTransform);
        foreach (double v in material.OpacityMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad142, v, false);
        }
        // In the bump map block, the projection, tiling and auto-transform codes 270 to 272 are
        // used again for later fields.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad143, material.BumpMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad179, (short?)(byte?)material.BumpMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad008, material.BumpMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad270, (short?)(byte?)material.BumpMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad271, (short?)(byte?)material.BumpMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad272, (short?)(byte?)material.BumpMap.AutoTransform);
        foreach (double v in material.BumpMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad144, v, false);
        }
        // Refraction index precedes the refraction map block, whose source code 273 reappears
        // below for the final gather mode.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad145, material.RefractionIndex);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad146, material.RefractionMap.BlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad273, (short?)(byte?)material.RefractionMap.Source);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad009, material.RefractionMap.FileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad274, (short?)(byte?)material.RefractionMap.Projection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad275, (short?)(byte?)material.RefractionMap.Tiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad276, (short?)(byte?)material.RefractionMap.AutoTransform);
        foreach (double v in material.RefractionMap.TransformMatrix) {
            writer.WriteAttribute(CadEntityAttribute.Cad147, v, false);
        }
        // From here on the values are written straight from material properties with no casts,
        // except for the last three fields.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad460, material.ColorBleedScale);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad461, material.InjallaRioumpScale);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad462, material.ReflectanceScale);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad463, material.TransmittanceScale);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad290, material.TwoSidedMaterial);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad464, material.Luminance);
        // LuminanceMode reuses code 270 and NormalMapMethod code 271, both already written for the
        // bump map, so only their position separates them.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad270, material.LuminanceMode);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad271, material.NormalMapMethod);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad465, material.NormalMapStrength);
        // The normal map fields reuse the diffuse map codes 042, 072, 003, 073, 074, 075 and 043
        // in the same order.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad042, material.NormalMapBlendFactor);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad072, material.NormalMapSource);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad003, material.NormalMapSourceFileName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad073, material.NormalMapperProjection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad074, material.NormalMapperTiling);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad075, material.NormalMapperAutoTransform);
        // Unlike the map blocks above, the normal map transform is passed as one value rather than
        // looped element by element.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad043, material.NormalMapperTransform);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad293, material.MaterialsAnonymous);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad272, material.GlobalIlluminationMode);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad273, material.FinalGatherMode);
        // Procedural values come as a name, then boolean, integer, real, text, table end and three
        // color forms, each under its own code except the integer, which reuses 271.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad300, material.GenProcName);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad291, material.GenProcValBool);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad271, material.GenProcValInt);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad469, material.GenProcValReal);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad301, material.GenProcValText);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad292, material.GenProcTableEnd);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad062, material.GenProcValColorIndex);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad420, material.GenProcValColorRGB);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad430, material.GenProcValColorName);
        // MapUTile is a third use of code 270 in this method.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad270, material.MapUTile);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad148, material.Translucence);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad149, material.SelfIllumination);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad468, material.Reflectivity);
        // The illumination model is cast to int? directly, while ChannelFlags below goes through
        // byte? before widening to int?.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad093, (int?)material.IlluminationModel);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad094, (int?)(byte?)material.ChannelFlags);
        // Mode is written last as a 16-bit value.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad282, (short?)material.Mode);
    }
}

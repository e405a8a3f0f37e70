/*
 * Fills a CadMaterial from a stream of coded nodes, but only when the reader's current subclass
 * marker equals a string from ResourceStrings2. Visit tests the nodes against one fixed sequence
 * of expected attribute codes. When the current node matches, its value is stored on the material
 * and OwnerLink.ReadEntityNode reads the next node. When it doesn't match, the node is left for
 * the next check. Runs of repeating codes are gathered into lists by while loops. The first node
 * that no check consumed is handed back through pendingCodeValue, so the caller continues from
 * there.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    /// <summary>
    /// The checks run strictly in sequence and never go back, so a node is recognised only if it
    /// arrives in this order. For example, if 40 comes before 70, the 40 is stored as
    /// AmbientColor.Factor. The 70 then matches no remaining check, so every later test fails and
    /// the 70 ends up in pendingCodeValue.
    /// </summary>
    public override void Visit(CadMaterial material)
    {
        // Both conditions must hold before any node is read. If the marker differs, or the current
        // node is already Cad100, the material is left untouched and pendingCodeValue is not
        // assigned.
        if (SubclassMarker == ResourceStrings2.GetString(-923312570) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            // Every optional field can be absent. A missing code leaves that material property at
            // whatever value it already had, and the same node is passed on to the next check.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
            {
                material.MaterialName = EntityCodeValue.GetStringValue();
                // Reading the next node only after a match keeps an unmatched node available to
                // the checks further down. Reading unconditionally would silently drop fields that
                // happen to be absent.
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad002)
            {
                material.Description = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }



            // Ambient component
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad070)
            {
                // Casting a short to an enum does not validate it, so a value outside the defined
                // CadMaterialColorMethod members is stored unchanged.
                material.AmbientColor.Method = (CadMaterialColorMethod)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad040)
            {
                material.AmbientColor.Factor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad090)
            {
                // The colour is stored as the raw integer from the node, with no conversion into
                // separate channels.
                material.AmbientColor.Value = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Diffuse component
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad071)
            {
                // The diffuse group repeats the ambient pattern: an optional method, then a
                // factor, then a colour value, each in its own code.
                material.DiffuseColor.Method = (CadMaterialColorMethod)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad041)
            {
                material.DiffuseColor.Factor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad091)
            {
                material.DiffuseColor.Value = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Diffuse map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad042)
            {
                // Cad042 is tested again later for NormalMapBlendFactor, so its meaning depends on
                // position. A 42 that follows the diffuse colour fields lands here. A 42 met only
                // after the normal map strength goes to the later check.
                material.DiffuseMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad072)
            {
                // The map source, projection, tiling and auto-transform codes are all shorts cast
                // into their enums without range checks. The same six-step layout repeats for
                // every map that follows.
                material.DiffuseMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
            {
                material.DiffuseMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad073)
            {
                material.DiffuseMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad074)
            {
                material.DiffuseMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad075)
            {
                material.DiffuseMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Gathers every consecutive Cad043 node. For example, three 43 nodes in a row add
            // three doubles and the loop stops at the next code. The list is added to, not
            // cleared, so it grows by exactly the number of consecutive 43s read here.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad043)
            {
                material.DiffuseMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Specular component
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad044)
            {
                // The gloss factor is read before the specular colour method, unlike the ambient
                // and diffuse groups. A gloss value that arrives after 76 is therefore not picked
                // up here.
                material.SpecularGlossFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad076)
            {
                material.SpecularColor.Method = (CadMaterialColorMethod)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad045)
            {
                material.SpecularColor.Factor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad092)
            {
                material.SpecularColor.Value = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Specular map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad046)
            {
                // The specular map reuses the diffuse map layout with its own set of codes (46,
                // 77, 4, 78, 79, 170, 47).
                material.SpecularMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad077)
            {
                material.SpecularMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad004)
            {
                material.SpecularMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad078)
            {
                material.SpecularMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad079)
            {
                material.SpecularMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad170)
            {
                material.SpecularMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Like the diffuse loop, this collects any run of consecutive Cad047 values. A run of
            // zero leaves the matrix list as it was.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad047)
            {
                material.SpecularMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Reflection map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad048)
            {
                // The reflection map has no scalar property read ahead of it, unlike opacity and
                // refraction, so its blend factor is the first field of the group.
                material.ReflectionMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad171)
            {
                material.ReflectionMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad006)
            {
                material.ReflectionMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad172)
            {
                material.ReflectionMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad173)
            {
                material.ReflectionMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad174)
            {
                material.ReflectionMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Gathers the reflection map's transform values for as long as consecutive Cad049
            // nodes appear.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad049)
            {
                material.ReflectionMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Opacity map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad140)
            {
                // The percentage is stored exactly as read, with no scaling or clamping.
                material.OpacityPercent = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad141)
            {
                material.OpacityMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad175)
            {
                material.OpacityMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad007)
            {
                material.OpacityMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad176)
            {
                material.OpacityMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad177)
            {
                material.OpacityMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad178)
            {
                material.OpacityMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Collects the opacity map transform from consecutive Cad142 nodes.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad142)
            {
                material.OpacityMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Bump map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad143)
            {
                material.BumpMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad179)
            {
                material.BumpMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad008)
            {
                material.BumpMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            // Cad270 is also tested later, for LuminanceMode and for MapUTile. Take the stream
            // "270 1, 290 1, 464 0.3, 270 0": the first 270 becomes BumpMap.Projection and the
            // second becomes LuminanceMode.
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad270)
            {
                material.BumpMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad271)
            {
                // Cad271 appears again for NormalMapMethod and GenProcValInt. Each occurrence is
                // claimed by the first of those checks still ahead in the sequence.
                material.BumpMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad272)
            {
                // Cad272 is reused later for GlobalIlluminationMode. Only a 272 met after the
                // normal map and anonymous-flag checks goes there.
                material.BumpMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Gathers the bump map transform from consecutive Cad144 nodes.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad144)
            {
                material.BumpMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Refraction map
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad145)
            {
                // The refraction index is read before the refraction map fields. It is stored as a
                // plain double with no range check.
                material.RefractionIndex = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad146)
            {
                material.RefractionMap.BlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad273)
            {
                // Cad273 is reused later for FinalGatherMode, so a 273 here is taken as the
                // refraction map source only because it sits in this position.
                material.RefractionMap.Source = (CadMaterialMapSource)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad009)
            {
                material.RefractionMap.FileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad274)
            {
                material.RefractionMap.Projection = (CadMaterialMapProjection)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad275)
            {
                material.RefractionMap.Tiling = (CadMaterialMapTiling)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad276)
            {
                material.RefractionMap.AutoTransform = (CadMaterialMapAutoTransform)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Collects the refraction map transform from consecutive Cad147 nodes. This is the
            // last of the repeating map loops.
            while (EntityCodeValue.Attribute == CadEntityAttribute.Cad147)
            {
                material.RefractionMap.TransformMatrix.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Scales
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad460)
            {
                // The four scale values are each optional doubles, but they must appear in the
                // order 460, 461, 462, 463 to all be read.
                material.ColorBleedScale = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad461)
            {
                material.InjallaRioumpScale = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad462)
            {
                material.ReflectanceScale = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad463)
            {
                material.TransmittanceScale = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // Additional flags
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad290)
            {
                // The boolean comes from GetBoolValue on the node. How a raw value maps to true or
                // false is decided there.
                material.TwoSidedMaterial = EntityCodeValue.GetBoolValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad464)
            {
                material.Luminance = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad270)
            {
                // Unlike the map fields above, the luminance mode and the normal map values that
                // follow are stored as raw shorts rather than cast to enums.
                material.LuminanceMode = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad271)
            {
                // A 271 reaches this check only if it was not already taken as BumpMap.Tiling.
                // That happens when codes between them (such as 290 or 464) were read first.
                material.NormalMapMethod = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad465)
            {
                material.NormalMapStrength = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad042)
            {
                // Codes 42, 72, 3, 73, 74, 75 and 43 repeat the diffuse map codes, this time for
                // the normal map. They apply here only when met after the normal map strength.
                material.NormalMapBlendFactor = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad072)
            {
                material.NormalMapSource = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad003)
            {
                material.NormalMapSourceFileName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad073)
            {
                material.NormalMapperProjection = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad074)
            {
                material.NormalMapperTiling = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad075)
            {
                material.NormalMapperAutoTransform = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad043)
            {
                // This is a single if, not a loop, so it stores one double at most. Any further
                // consecutive Cad043 nodes are left unread for the checks below, which they do not
                // match.
                material.NormalMapperTransform = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad293)
            {
                material.MaterialsAnonymous = EntityCodeValue.GetBoolValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad272)
            {
                // A 272 arrives here only when the earlier BumpMap.AutoTransform check did not
                // consume it, for example because the bump map block was absent or came earlier.
                material.GlobalIlluminationMode = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad273)
            {
                material.FinalGatherMode = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad300)
            {
                // The GenProc values store the name of a generated procedure followed by one
                // optional value in each of several types. This sequence reads at most one of each
                // kind.
                material.GenProcName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad291)
            {
                material.GenProcValBool = EntityCodeValue.GetBoolValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad271)
            {
                // This is the third check for Cad271. It is reached only after the earlier 271
                // checks have been passed, by consumption or by absence.
                material.GenProcValInt = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad469)
            {
                material.GenProcValReal = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad301)
            {
                material.GenProcValText = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad292)
            {
                // GenProcTableEnd is read as a boolean. Nothing in this method loops back to read
                // a further GenProc entry after it.
                material.GenProcTableEnd = EntityCodeValue.GetBoolValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad062)
            {
                material.GenProcValColorIndex = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad420)
            {
                // The colour is stored as the integer read from the node, alongside the index and
                // name forms read just before and after.
                material.GenProcValColorRGB = EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad430)
            {
                material.GenProcValColorName = EntityCodeValue.GetStringValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad270)
            {
                // This is the last check for Cad270. It fires only when a 270 appears after the
                // GenProc colour fields.
                material.MapUTile = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad148)
            {
                material.Translucence = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad149)
            {
                material.SelfIllumination = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad468)
            {
                material.Reflectivity = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad093)
            {
                // The integer is cast to the illumination model enum without validation. An
                // undefined value is kept as-is.
                material.IlluminationModel = (CadMaterialIlluminationModel)EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad094)
            {
                // The value is cast to a flags enum, so any combination of bits, including
                // undefined ones, is kept unchanged.
                material.ChannelFlags = (CadMaterialChannelFlag)EntityCodeValue.GetIntValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad282)
            {
                // The nullable cast means Mode becomes non-null whenever Cad282 is present. If the
                // code is absent, Mode keeps its previous value, which may be null.
                material.Mode = (CadMaterialMode?)EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad277)
            {
                material.Attribute277 = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad280)
            {
                material.Attribute280 = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad097)
            {
                // GetLongValue reads the node as a 64-bit integer, unlike the short and int reads
                // used for the other codes.
                material.Attribute097 = EntityCodeValue.GetLongValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad281)
            {
                material.Attribute281 = EntityCodeValue.GetShortValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad466)
            {
                // The list is created lazily, so a material without Cad466 keeps a null
                // Attribute466. An existing list is appended to rather than replaced.
                if (material.Attribute466 == null)
                {
                    material.Attribute466 = new List<double>();
                }

                // Because this is an if and not a loop, only one Cad466 value is added per call. A
                // second consecutive 466 stays unread.
                material.Attribute466.Add(EntityCodeValue.GetDoubleValue());
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad098)
            {
                material.Attribute098 = EntityCodeValue.GetLongValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad467)
            {
                material.Attribute467 = EntityCodeValue.GetDoubleValue();
                EntityCodeValue = OwnerLink.ReadEntityNode();
            }

            // This hands the unconsumed node back to the reader. For example, a 0 node that ends
            // the record, or any out-of-order code, is kept here, so the caller processes it next
            // instead of reading past it.
            pendingCodeValue = EntityCodeValue;
        }
    }
}

/*
 * Serializes several kinds of CAD object into DXF group-code/value pairs on a StreamContainer, as
 * one part of the DxfWriter class. The objects are materials, detail view styles, extension
 * records, block rotation actions, grips and parameters, ACSH history and table geometry. Each
 * method writes its object's fields in a fixed sequence through shared helpers such as
 * WriteToStream, WriteToStreamIfSet, WriteKeyValueToStream and the binary writers, so the order of
 * the calls is the order of the pairs in the output. The block writers call a base writer such as
 * WriteCadBlockAction, WriteBlockGrip or WriteCadBlock2PtParameters first, then emit their own
 * code 100 subclass marker and fields. Most methods end by handing the object's extended data to
 * WriteXData.
 */
using System;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadParameters;
using ZenviNor.FileFormats.Cad.Dwg.PageAndSection.Writer;

namespace ZenviNor.FileFormats.Cad
{
    /// <summary>
    /// Dxf writer to write Cad image
    /// </summary>
    public partial class DxfWriter : ICadWriter
    {
        /// <summary>
        /// Writes the cad material.
        /// </summary>
        /// <param name="material">The material.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadMaterial(CadMaterial material, StreamContainer streamContainer)
        {
            // Only the name and the ambient, diffuse and specular color values go through
            // WriteToStream, along with the matrix loops below. Every other scalar field in this
            // method goes through WriteToStreamIfSet, and each pair lands in the output in the
            // order of these calls.
            WriteToStream(streamContainer, CadEntityAttribute.Cad001, material.MaterialName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad002, material.Description, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad070, material.AmbientColorMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad040, material.AmbientColorFactor, CadAcadVersion.NONE);
            WriteToStream(streamContainer, CadEntityAttribute.Cad090, material.AmbientColorValue, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad071, material.DiffuseColorMethod, CadAcadVersion.NONE);

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad041, material.DiffuseColorFactor, CadAcadVersion.NONE);
            WriteToStream(streamContainer, CadEntityAttribute.Cad091, material.DiffuseColorValue, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad042, material.DiffuseMapBlendFactor, CadAcadVersion.NONE);

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad072, material.DiffuseMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad003, material.DiffuseMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad073, material.DiffuseMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad074, material.TilingMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad075, material.AutoTransformMethod, CadAcadVersion.NONE);

            // Each element of the diffuse transform becomes its own pair under the same code 43,
            // in the order the collection enumerates them. A collection of 16 values writes 16
            // pairs, an empty one writes none, and a null collection makes the foreach throw.
            foreach (double val in material.DiffuseTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad043, value, CadAcadVersion.NONE);
            }

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad044, material.SpecularGlossFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad076, material.SpecularColorMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad045, material.SpecularColorFactor, CadAcadVersion.NONE);
            WriteToStream(streamContainer, CadEntityAttribute.Cad092, material.SpecularColorValue, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad046, material.SpecularMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad077, material.SpecularMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad004, material.SpecularMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad078, material.SpecularMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad079, material.SpecularMapMapperTilingMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad170, material.SpecularMapMapperAutoTransformMethod, CadAcadVersion.NONE);


            // The specular map transform follows the same one-pair-per-element pattern, this time
            // under code 47, right after the specular mapper settings.
            foreach (double val in material.SpecularMapMapperTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad047, value, CadAcadVersion.NONE);
            }

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad048, material.ReflectionMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad171, material.ReflectionMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad006, material.ReflectionMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad172, material.ReflectionMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad173, material.ReflectionMapMapperTilingMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad174, material.ReflectionMapMapperAutoTransformMethod, CadAcadVersion.NONE);
            

            // The reflection map transform is written element by element under code 49. Its
            // position just after the reflection mapper settings is the only thing tying these
            // pairs to that map.
            foreach (double val in material.ReflectionMapMapperTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad049, value, CadAcadVersion.NONE);
            }

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad140, material.OpacityPercent, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad141, material.OpacityMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad175, material.OpacityMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad007, material.OpacityMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad176, material.OpacityMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad177, material.OpacityMapMapperTilingMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad178, material.OpacityMapMapperAutoTransformMethod, CadAcadVersion.NONE);
    

            // The opacity map transform elements each become a code 142 pair, following the
            // opacity mapper settings.
            foreach (double val in material.OpacityMapMapperTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad142, value, CadAcadVersion.NONE);
            }

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad143, material.BumpMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad179, material.BumpMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad008, material.BumpMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad270, material.BumpMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad271, material.BumpMapMapperTilingMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad272, material.BumpMapMapperAutoTransformMethod, CadAcadVersion.NONE);


            // The bump map transform elements each become a code 144 pair, following the bump
            // mapper settings.
            foreach (double val in material.BumpMapMapperTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad144, value, CadAcadVersion.NONE);
            }

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad145, material.RefractionIndex, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad146, material.RefractionMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad273, material.RefractionMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad009, material.RefractionMapFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad274, material.RefractionMapMapperProjectionMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad275, material.RefractionMapMapperTilingMethod, CadAcadVersion.NONE);
         
            // The refraction map transform elements each become a code 147 pair. No auto-transform
            // setting is written before them in this group, unlike the other map groups.
            foreach (double val in material.RefractionMapMapperTransformMatrix)
            {
                var value = val;
                WriteToStream(streamContainer, CadEntityAttribute.Cad147, value, CadAcadVersion.NONE);
            }

            // From here the remaining scalar settings are written. Several codes below (042, 003,
            // 072 to 075, 043, 090, 270 to 273) already appear earlier in the method, so in the
            // output only their position in the sequence separates them from the earlier pairs.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad460, material.ColorBleedScale, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad461, material.InjallaRioumpScale, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad462, material.ReflectanceScale, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad463, material.TransmittanceScale, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad290, material.TwoSidedMaterial, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad464, material.Luminance, CadAcadVersion.NONE);
            // Code 270 appears here for the luminance mode and again further down for the map U
            // tile, besides the bump map projection pair above. Codes 271 and 272 are reused the
            // same way.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad270, material.LuminanceMode, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad271, material.NormalMapMethod, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad465, material.NormalMapStrength, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad042, material.NormalMapBlendFactor, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad072, material.NormalMapSource, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad003, material.NormalMapSourceFileName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad073, material.NormalMapperProjection, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad074, material.NormalMapperTiling, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad075, material.NormalMapperAutoTransform, CadAcadVersion.NONE);
            // Unlike the earlier transform matrices, the normal map transform is passed whole to
            // WriteToStreamIfSet as one call rather than looped element by element.
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad043, material.NormalMapperTransform, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad293, material.MaterialsAnonymous, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad272, material.GlobalIlluminationMode, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad273, material.FinalGatherMode, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad300, material.GenProcName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad291, material.GenProcValBool, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad271, material.GenProcValInt, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad469, material.GenProcValReal, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad301, material.GenProcValText, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad292, material.GenProcTableEnd, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad062, material.GenProcValColorIndex, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad420, material.GenProcValColorRGB, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad430, material.GenProcValColorName, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad270, material.MapUTile, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad148, material.Translucence, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad090, material.SelfIlluminaton, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad468, material.Reflectivity, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad093, material.IlluminationModel, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad094, material.ChannelFlags, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad282, material.Attribute282, CadAcadVersion.NONE);
            // Extended data comes after every material pair.
            WriteXData(streamContainer, material.XdataContainer);
        }

        /// <summary>
        /// Writes the cad detail view style.
        /// </summary>
        /// <param name="detailViewStyle">The detail view style.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadDetailViewStyle(CadDetailViewStyleObject detailViewStyle, StreamContainer streamContainer)
        {
            // These three pairs are written through WriteToStream ahead of the parameter list, and
            // the description uses code 3 here rather than code 2 as in the material writer.
            WriteToStream(streamContainer, CadEntityAttribute.Cad070, detailViewStyle.ClassVersion, CadAcadVersion.NONE);
            WriteToStream(streamContainer, CadEntityAttribute.Cad003, detailViewStyle.Description, CadAcadVersion.NONE);
            WriteToStream(streamContainer, CadEntityAttribute.Cad290, detailViewStyle.ModifiedForRecentAnnotations, CadAcadVersion.NONE);
            // The key text DetailViewStyleParameterList with the value "{" precedes the
            // parameters. WriteKeyValueToStream takes its key as a string, which is what allows
            // this non-numeric key.
            WriteKeyValueToStream(streamContainer, "DetailViewStyleParameterList", "{", CadAcadVersion.NONE);
            foreach (var parameter in detailViewStyle.GetParametersDictionary())
            {
                // Each dictionary key is cast to int and written as decimal text, so a key whose
                // numeric value is 40 becomes the key "40". GetStringValue supplies the value
                // text, and entries follow the dictionary's enumeration order.
                WriteKeyValueToStream(streamContainer, ((int)parameter.Key).ToString(), GetStringValue(parameter.Value), CadAcadVersion.NONE);
            }

            WriteXData(streamContainer, detailViewStyle.XdataContainer);
        }

        /// <summary>
        /// Writes the cad x record.
        /// </summary>
        /// <param name="xRecord">The x record.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadXRecord(CadXRecord xRecord, StreamContainer streamContainer)
        {
            // This text doubles as the application name passed to the application-code and
            // attribute writers further down.
            const string objectStringParameter = "XRecordDataList";

            #region Pairs
            // The duplicate cloning flag is the first pair of every record, written before any
            // stored data.
            WriteToStream(streamContainer, CadEntityAttribute.Cad280, xRecord.DuplicateCloningFlag, CadAcadVersion.NONE);
            // When the data from GetAcadData exists but has no Name, and the container holds
            // entries, the pairs of every extended-data entry are written inline as ordinary
            // record pairs. If GetAcadData returns null, neither this branch nor the trailing
            // WriteXData runs, so no extended data is written at all.
            if (xRecord.XdataContainer.GetAcadData() != null && xRecord.XdataContainer.GetAcadData().Name == null && xRecord.XdataContainer.Xdatas.Count > 0)
            {
                foreach (CadXdata data in xRecord.XdataContainer.Xdatas)
                {
                    foreach (CadCodeValue cadCodeValue in data.DataList)
                        WriteToStream(streamContainer, cadCodeValue.Attribute, cadCodeValue.Value, CadAcadVersion.NONE);
                }

            }

            // Each stored 102-value item is written under its own numeric code, cast to the
            // attribute enum, with its value converted to text by the item itself.
            foreach (var item in xRecord.Attribute102Values)
            {
                WriteToStream(streamContainer, (CadEntityAttribute)item.Code, item.GetStringValue(), CadAcadVersion.NONE);
            }


            // Items with a non-empty Value are written as text under their code. Items with a null
            // or empty Value fall back to binary data, and an item with neither text nor binary
            // data writes nothing.
            foreach (var item in xRecord.Objects)
            {
                if (string.IsNullOrEmpty(item.Value))
                {
                    var binData = item.GetBinaryData();
                    if (binData != null && binData.Length > 0)
                    {
                        // The code reaches the enum through its text form. Enum.Parse throws when
                        // that text is neither a member name nor a number, which stops the rest of
                        // the record from being written.
                        var attribute = (CadEntityAttribute)Enum.Parse(typeof(CadEntityAttribute), item.Code.ToString());
                        WriteBinaryDataFromType(binData, streamContainer, (int)attribute);
                    }
                }
                else
                {
                    WriteKeyValueToStream(streamContainer, item.Code.ToString(), item.Value, CadAcadVersion.NONE);
                }
            }
            // BinaryData311 and BinaryData310 must be non-null, because their Length is read
            // directly. An empty array skips its pair, and the code 311 data is always written
            // before the code 310 data when both are present.
            if (xRecord.BinaryData311.Length > 0)
            {
                WriteBinaryData(xRecord.BinaryData311, streamContainer, CadEntityAttribute.Cad311, 254);
            }
            if (xRecord.BinaryData310.Length > 0)
            {
                WriteBinaryData(xRecord.BinaryData310, streamContainer, CadEntityAttribute.Cad310, 254);
            }


            #region Application codes
            const string applicationName = objectStringParameter;
            WriteApplicationCodesContainer(xRecord.ApplicationCodesContainer, applicationName, streamContainer);
            #endregion
            #region Other Object Attributes

            // Other object attributes follow the application codes and are written under the same
            // application name.
            WriteCadObjectAttributes(streamContainer, xRecord.Attributes, applicationName);

            #endregion

           // The two tests on Name exclude each other, so for a given record at most one path
           // runs: the inline pairs written near the top, or this trailing extended-data block.
           if(xRecord.XdataContainer.GetAcadData() != null && xRecord.XdataContainer.GetAcadData().Name != null)
            WriteXData(streamContainer, xRecord.XdataContainer);
            #endregion
        }


        /// <summary>
        /// Writes the cad block base pt class.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteBlockActionWithBasePt(CadBlockActionWithBasePt cadObject, StreamContainer streamContainer)
        {
            // Writes the AcDbBlockAction subclass group. The rotate-action writer calls it right
            // after WriteCadBlockAction, so these pairs follow the base action's pairs.
            WriteToStream(streamContainer, CadEntityAttribute.Cad100, "AcDbBlockAction", CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad092, cadObject.Attribute92, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad093, cadObject.Attribute93, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad301, cadObject.Attribute301, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad302, cadObject.Attribute302, CadAcadVersion.NONE);
            // The third and then the fourth extended-data entry are read by fixed index, and their
            // pairs are written inline on either side of the 280 pair. The container must hold at
            // least four entries, or the indexing throws before the 280 pair is reached.
            foreach (CadCodeValue cadCodeValue in cadObject.XdataContainer.Xdatas[2].DataList)
                WriteToStream(streamContainer, cadCodeValue.Attribute, cadCodeValue.Value, CadAcadVersion.NONE);

            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad280, cadObject.Attribute280, CadAcadVersion.NONE);
            foreach (CadCodeValue cadCodeValue in cadObject.XdataContainer.Xdatas[3].DataList)
                WriteToStream(streamContainer, cadCodeValue.Attribute, cadCodeValue.Value, CadAcadVersion.NONE);
        }

        /// <summary>
        /// Writes the cad block rotate action.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteBlockRotateAction(CadBlockRotateAction cadObject, StreamContainer streamContainer)
        {
            // Base action pairs come first, then the base-point group, then this class's marker.
            // Swapping these calls would reorder the subclass sections in the output.
            WriteCadBlockAction(cadObject, streamContainer);
            WriteBlockActionWithBasePt(cadObject, streamContainer);
            // This marker goes through WriteKeyValueToStream with the key text "100", rather than
            // the CadEntityAttribute.Cad100 overload used in the other writers.
            WriteKeyValueToStream(streamContainer, (100).ToString(), "AcDbBlockRotateAction", CadAcadVersion.NONE);


            foreach (var parameter in cadObject.CadBlockRotationAction)
            {
                // Each rotation-action parameter is keyed by its Type cast to int as decimal text,
                // and GetStringValue supplies the value. An empty collection writes only the
                // marker and the extended data.
                WriteKeyValueToStream(streamContainer, ((int)parameter.Type).ToString(), GetStringValue(parameter), CadAcadVersion.NONE);
            }

            // Extended data is written last, after the base-point group has already written the
            // third and fourth entries' pairs inline.
            WriteXData(streamContainer, cadObject.XdataContainer);
        }

        /// <summary>
        /// Writes the cad block rotation grip.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadBlockRotationGrip(CadBlockRotationGrip cadObject, StreamContainer streamContainer)
        {
            // The base grip pairs come first, so the AcDbBlockRotationGrip marker and the extended
            // data follow them.
            WriteBlockGrip(cadObject, streamContainer);
            WriteKeyValueToStream(streamContainer, (100).ToString(), "AcDbBlockRotationGrip", CadAcadVersion.NONE);
            WriteXData(streamContainer, cadObject.XdataContainer);
        }

        /// <summary>
        /// Writes the cad block rotation parameter.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadBlockRotationParameter(CadBlockRotationParameter cadObject, StreamContainer streamContainer)
        {
            // The two-point parameter pairs come first, then this class's marker, the 305 and 306
            // pairs, the third extended-data entry's pairs, and finally each list entry.
            WriteCadBlock2PtParameters(cadObject, streamContainer);
            WriteToStream(streamContainer, CadEntityAttribute.Cad100, "AcDbBlockRotationParameter", CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad305, cadObject.Attribute305, CadAcadVersion.NONE);
            WriteToStreamIfSet(streamContainer, CadEntityAttribute.Cad306, cadObject.Attribute306, CadAcadVersion.NONE);
            // The third extended-data entry is indexed directly, so the container needs at least
            // three entries for this loop to run.
            foreach (CadCodeValue cadCodeValue in cadObject.XdataContainer.Xdatas[2].DataList)
                WriteToStream(streamContainer, cadCodeValue.Attribute, cadCodeValue.Value, CadAcadVersion.NONE);
            foreach (var type in cadObject.BlockRotationParameterList)
            {
                // Each entry supplies its own Type as the group code and is passed whole as the
                // value, so the WriteToStream overload chosen for it decides how it becomes text.
                WriteToStream(streamContainer, type.Type, type, CadAcadVersion.NONE);
            }
        }

        /// <summary>
        /// Writes the cad ACSH history class.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadAcshHistoryClass(CadAcshHistoryClass cadObject, StreamContainer streamContainer)
        {

            // Only the parameter list and the extended data are written. Each item's Type becomes
            // an int key in decimal text and GetStringValue gives its value, so an empty list
            // leaves just the extended data.
            foreach (var item in cadObject.AcshHistoryClassParameterList)
            {
                WriteKeyValueToStream(streamContainer, ((int)item.Type).ToString(), GetStringValue(item), CadAcadVersion.NONE);
            }
            WriteXData(streamContainer, cadObject.XdataContainer);
        }

        /// <summary>
        /// Writes the CAD table geometry.
        /// </summary>
        /// <param name="cadObject">The cad object.</param>
        /// <param name="streamContainer">The stream container.</param>
        private void WriteCadTableGeometry(CadTableGeometry cadObject, StreamContainer streamContainer)
        {
            // Table geometry follows the same pattern: each parameter is keyed by its Type as
            // decimal text with its GetStringValue text as the value, in list order, followed by
            // the extended data.
            foreach (var item in cadObject.TableGeometryParams)
            {
                WriteKeyValueToStream(streamContainer, ((int)item.Type).ToString(), GetStringValue(item), CadAcadVersion.NONE);
            }
            WriteXData(streamContainer, cadObject.XdataContainer);
        }

    }
}

/*
 * Builds a U3D scene from one mesh, one line set and their colors, and writes it as bytes to a
 * stream supplied by the caller. WriteScene registers the geometry in a new U3dScene. It then
 * creates the view, node, resource, material, light and codec objects, each bound to that scene,
 * and asks each one to Build its value blocks. Every block is stamped with a running value in its
 * max field, the blocks are sorted by count, and they are serialized into a data buffer. The
 * header is serialized last, once the data length is known, but it is emitted to the stream first.
 * The Creize helpers return null when their mesh or line set id is not registered, and those nulls
 * are skipped at build time.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

/// <summary>
/// Serializes a U3D scene to a stream
/// </summary>
internal sealed class U3dSceneWriter
{
    /// <summary>
    /// No constructor sets this readonly field, so it stays false and the normal count in the mesh
    /// description comes from the model's existing normals.
    /// </summary>
    readonly bool perFaceNormals;

    /// <summary>
    /// This is the output target for WriteScene. The writer writes to it but never disposes or
    /// flushes it, so the caller keeps ownership.
    /// </summary>
    Stream Stream
        ;

    public U3dSceneWriter(Stream stream)
    {
        // The stream is not null-checked here. A null stream only fails at the end of WriteScene,
        // after all the building work is done.
        Stream = stream;
    }

    /// <summary>
    /// Writes the specified U3D block
    /// </summary>
    /// <param name="block">The block.</param>
    /// <param name="binaryWriter">The binary writer.</param>
    private void Write(IUnsignedValues block, BinaryWriter binaryWriter)
    {
        //write header
        binaryWriter.Write(block.GetStep());
        // Each block is laid out as step, min, max, then every value in order. No count field is
        // written, so the number of values comes only from what GetValues yields.
        binaryWriter.Write(block.GetMinValue());
        binaryWriter.Write(block.GetMaxValue());

        foreach (uint alignment in block.GetValues())
        {
            binaryWriter.Write(alignment);
        }
    }

    /// <summary>
    /// Writes the specified block object.
    /// </summary>
    /// <param name="blockObject">The block object.</param>
    /// <param name="binaryWriter">The binary writer.</param>
    private void Write(TreeNode9 blockObject, BinaryWriter binaryWriter)
    {
        // A null node writes nothing and does not throw.
        if (blockObject == null)
        {
            return;
        }

        List<IUnsignedValues> blocks;
        // Build hands back the node's blocks through the out parameter. A null list means there is
        // nothing to write.
        blockObject.Build(out blocks);
        if (blocks == null)
        {
            return;
        }

        foreach (IUnsignedValues block in blocks)
        {
            Write(block, binaryWriter);
        }
    }

    /// <summary>
    /// Creizes the and write CLOD mesh.
    /// </summary>
    /// <param name="file">The U3D scene.</param>
    /// <param name="meshId">The mesh id.</param>
    /// <param name="nodeName">The node name.</param>
    /// <param name="groupName">The group name.</param>
    /// <param name="polyBlockMaterialIds">The poly block material ids.</param>
    /// <param name="materialIds">The material ids.</param>
    /// <returns></returns>
    private TreeNode9 CreizeAndWriteCLODMesh(U3dScene file, string meshId, string nodeName, string groupName, List<ColorRgba> polyBlockMaterialIds, Dictionary<ColorRgba, string> materialIds)
    {
        // The method returns null unless the mesh id is registered. WriteScene adds that null to
        // file.nodes, and the build loop skips it.
        TreeNode9 resultObject = null;
        List<List<string>> materialIdsList = new List<List<string>>();
        // If either argument is null, the node gets one empty group instead of one group per block
        // color.
        if ((polyBlockMaterialIds != null) && (materialIds != null))
        {
            foreach (ColorRgba materialId in polyBlockMaterialIds)
            {
                string blockMaterialResourceName;
                // Colors missing from the map are dropped, so fewer groups than entries are
                // possible. For example, [red, blue] with only red mapped gives one group.
                if (materialIds.TryGetValue(materialId, out blockMaterialResourceName))
                {
                    materialIdsList.Add(new List<string> { blockMaterialResourceName });
                }
            }
        }
        else
        {
            materialIdsList.Add(new List<string>());
        }
        if (file.meshes.ContainsKey(meshId))
        {
            // Both flags are 0 on the wrapper. It holds two children in fixed order: the model
            // node, and then the group record.
            CadEntityState generator = new CadEntityState(file);
            generator.SetName(nodeName);
            generator.SetSecondaryFlags(0u);
            generator.SetPrimaryFlags(0u);

            List<TreeNode9> list = new List<TreeNode9>();
            U3dNodeModel generator1 = new U3dNodeModel(file);
            generator1.SetName(nodeName);
            // The label is the mesh id, which ties this node to the mesh resource that
            // CreizeMeshResource names with the same id.
            generator1.SetLabel(meshId);
            generator1.SetVersion(3u);
            NamedMatrixEntry transform = default(NamedMatrixEntry);
            transform.Name = string.Empty;
            // An identity matrix places the mesh with no translation, rotation or scale.
            transform.Matrix = new U3dMatrix4x4F { Matrix = Matrix42.Identity() };
            generator1.SetAttributes(new List<NamedMatrixEntry> { transform });
            list.Add(generator1);
            StringListTableRecord tmp = new StringListTableRecord(file);
            tmp.SetName(nodeName);
            tmp.SetVersion(15u);
            // Each group holds one material resource name, in the order of polyBlockMaterialIds.
            tmp.SetGroups(materialIdsList);
            list.Add(tmp);
            generator.SetChildren(list);
            resultObject = generator;
        }
        return resultObject;

    }

    /// <summary>
    /// This mirrors CreizeAndWriteCLODMesh, but it checks lineSets instead of meshes, sets version
    /// 1 instead of 3, and labels the model node with the line id.
    /// </summary>
    private TreeNode9 CreizeAndWriteLineCLODMesh(U3dScene file, string lineId, string nodeName, string groupName, List<ColorRgba> polyBlockMaterialIds, Dictionary<ColorRgba, string> materialIds)
    {
        TreeNode9 resultObject = null;
        List<List<string>> materialIdsList = new List<List<string>>();
        // Groups are built with the same rules as for meshes: unmapped colors are dropped, and
        // null input gives a single empty group.
        if ((polyBlockMaterialIds != null) && (materialIds != null))
        {
            foreach (ColorRgba materialId in polyBlockMaterialIds)
            {
                string blockMaterialResourceName;
                if (materialIds.TryGetValue(materialId, out blockMaterialResourceName))
                {
                    materialIdsList.Add(new List<string> { blockMaterialResourceName });
                }
            }
        }
        else
        {
            materialIdsList.Add(new List<string>());
        }
        // An unregistered line id yields null, which the build loop in WriteScene skips.
        if (file.lineSets.ContainsKey(lineId))
        {
            CadEntityState generator = new CadEntityState(file);
            generator.SetName(nodeName);
            generator.SetSecondaryFlags(0u);
            generator.SetPrimaryFlags(0u);

            List<TreeNode9> list = new List<TreeNode9>();
            U3dNodeModel generator1 = new U3dNodeModel(file);
            generator1.SetName(nodeName);
            generator1.SetLabel(lineId);
            generator1.SetVersion(1u);
            NamedMatrixEntry transform = default(NamedMatrixEntry);
            transform.Name = string.Empty;
            transform.Matrix = new U3dMatrix4x4F { Matrix = Matrix42.Identity() };
            generator1.SetAttributes(new List<NamedMatrixEntry> { transform });
            list.Add(generator1);
            StringListTableRecord generator2 = new StringListTableRecord(file);
            generator2.SetName(nodeName);
            generator2.SetVersion(15u);
            generator2.SetGroups(materialIdsList);
            list.Add(generator2);
            generator.SetChildren(list);
            resultObject = generator;
        }
        return resultObject;

    }

    /// <summary>
    /// Creizes the mesh resource.
    /// </summary>
    /// <param name="file">The U3D scene.</param>
    /// <param name="model">The model.</param>
    /// <returns>Mesh resource block </returns>
    private TreeNode9 CreizeMeshResource(U3dScene file, string model)
    {
        TreeNode9 resultObject = null;
        // The method returns null if the model id is not among the registered meshes.
        if (file.meshes.ContainsKey(model))
        {
            U3dBaseMesh modelMesh = file.meshes[model];
            CadEntityState meshResource = new CadEntityState(file);
            //mesh resource
            meshResource.SetName(model);
            meshResource.SetSecondaryFlags(0u);
            // Primary flags 1 mark this wrapper, where the scene nodes use 0.
            meshResource.SetPrimaryFlags(1u);
            List<TreeNode9> list = new List<TreeNode9>();
            CLODMeshBlock tmp = new CLODMeshBlock(file);
            tmp.SetName(model);
            tmp.SetFlags(0u);
            // Both position and normal quality take the position count. For example, a mesh with 8
            // positions sets both to 8.
            tmp.SetPositionQuality((uint)modelMesh.GetPositions().Count);
            tmp.SetNormalQuality((uint)modelMesh.GetPositions().Count);
            // The texture coordinate, diffuse and specular qualities are the constant 1000,
            // whatever the mesh contains.
            tmp.SetTexCoordQuality(1000u);
            tmp.SetDiffuseQuality(1000u);
            tmp.SetSpecularQuality(1000u);
            // These bound and center values are fixed constants and are not computed from the mesh
            // positions.
            tmp.SetMaxX(0.000132145f);
            tmp.SetMaxY(6.1035156E-05f);
            tmp.SetMaxZ(6.1035156E-05f);
            tmp.SetCenterX(6.1035156E-05f);
            tmp.SetCenterY(6.1035156E-05f);
            tmp.SetMinX(0.9f);
            tmp.SetMinY(0.5f);
            tmp.SetMinZ(0.985f);
            list.Add(tmp); //mesh continuation
            meshResource.SetChildren(list);
            resultObject = meshResource;
        }
        return resultObject;
    }

    /// <summary>
    /// Creizes the mesh codec resource.
    /// </summary>
    /// <param name="file">The U3D scene.</param>
    /// <param name="meshId">The mesh id.</param>
    /// <returns>Mesh codec block</returns>
    private TreeNode9 CreizeMeshCodecResource(U3dScene file, string meshId)
    {
        TreeNode9 resultObject = null;
        // The codec carries only the mesh id as its name, and it is created only for a registered
        // mesh.
        if (file.meshes.ContainsKey(meshId))
        {
            MeshBlockCodec codec = new MeshBlockCodec(file);
            codec.SetName(meshId);
            resultObject = codec;
        }
        return resultObject;
    }

    private TreeNode9 CreizeLineResource(U3dScene file, string lineId)
    {
        TreeNode9 resultObject = null;
        // The line wrapper's children come in a fixed order: the line set writer, and then the
        // line set block, both named with the line id.
        if (file.lineSets.ContainsKey(lineId))
        {
            CadEntityState lineResource = new CadEntityState(file);
            lineResource.SetName(lineId);
            lineResource.SetSecondaryFlags(0u);
            lineResource.SetPrimaryFlags(1u);
            List<TreeNode9> list = new List<TreeNode9>();
            U3dLineSetWriter lineWriter = new U3dLineSetWriter(file);
            lineWriter.SetName(lineId);
            list.Add(lineWriter);
            U3dLineSetBlock lineBlock = new U3dLineSetBlock(file);
            lineBlock.SetName(lineId);
            list.Add(lineBlock);
            lineResource.SetChildren(list);
            resultObject = lineResource;
        }
        return resultObject;
    }

    /// <summary>
    /// Creizes the material list resources.
    /// </summary>
    /// <param name="file">The U3D scene.</param>
    /// <param name="materialIds">The material ids.</param>
    /// <returns>One texture state per material</returns>
    private IEnumerable<TreeNode9> CreizeMaterialListResource(U3dScene file, Dictionary<ColorRgba, string> materialIds)
    {
        // This is a lazy iterator, so the objects are created when AddRange enumerates it. Each
        // map entry yields one texture state, using the resource name for both name setters.
        foreach (KeyValuePair<ColorRgba, string> material in materialIds)
        {
            TextureState genReferenceMaterial = new TextureState(file);
            genReferenceMaterial.SetName(material.Value);
            genReferenceMaterial.SetName4(material.Value);
            yield return genReferenceMaterial;
        }
    }

    /// <summary>
    /// Creizes the material resources.
    /// </summary>
    /// <param name="file">The U3D scene.</param>
    /// <param name="materialIds">The material ids.</param>
    /// <returns>One color state per material</returns>
    private IEnumerable<TreeNode9> CreizeMaterialResource(U3dScene file, Dictionary<ColorRgba, string> materialIds)
    {
        // Each map entry yields one color state. The mid color takes the RGB and the second weight
        // takes the alpha; the other colors are black and the first weight is 0. For example, red
        // at alpha 0.5 gives mid (1,0,0) and second weight 0.5.
        foreach (KeyValuePair<ColorRgba, string> material in materialIds)
        {
            FillColorState genMaterial = new FillColorState(file);
            genMaterial.SetName(material.Value);
            genMaterial.SetBaseIndex(63u);
            genMaterial.SetStartColor(new Vector3F() { R = 0f, G = 0f, B = 0f });
            genMaterial.SetMidColor(new Vector3F() { R = material.Key.GetRed(), G = material.Key.GetGreen(), B = material.Key.GetBlue() });
            genMaterial.SetEndColor(new Vector3F() { R = 0f, G = 0f, B = 0f });
            genMaterial.SetAccentColor(new Vector3F() { R = 0f, G = 0f, B = 0f });
            genMaterial.SetFirstWeight(0f);
            genMaterial.SetSecondWeight(material.Key.GetAlpha());
            yield return genMaterial;
        }
    }

    /// <summary>
    /// Assigns a resource name to every distinct material.
    /// </summary>
    /// <param name="materials">The mesh materials.</param>
    /// <param name="lineMaterials">The line materials.</param>
    /// <returns>Material to resource name map</returns>
    private Dictionary<ColorRgba, string> GetMaterialIds(List<ColorRgba> materials, List<ColorRgba> lineMaterials)
    {
        // Names are assigned in first-seen order, mesh colors before line colors, so a color used
        // by both lists shares one name.
        Dictionary<ColorRgba, string> materialIds = new Dictionary<ColorRgba, string>();
        if (materials != null)
        {
            foreach (ColorRgba material in materials)
            {
                if (!materialIds.ContainsKey(material))
                {
                    // The name is the current map size, formatted with a resource format string.
                    // For example, mesh [red, blue, red] and line [blue, green] number red 0, blue
                    // 1 and green 2.
                    materialIds.Add(material, materialIds.Count.ToString(ResourceStrings2.GetString(-923423476)));
                }
            }
        }
        if (lineMaterials != null)
        {
            foreach (ColorRgba material in lineMaterials)
            {
                if (!materialIds.ContainsKey(material))
                {
                    materialIds.Add(material, materialIds.Count.ToString(ResourceStrings2.GetString(-923423476)));
                }
            }
        }
        return materialIds;
    }

    /// <summary>
    /// Writes the mesh, the line set and their materials as a U3D scene to the stream.
    /// </summary>
    /// <param name="model">The mesh.</param>
    /// <param name="materials">The mesh materials.</param>
    /// <param name="line">The line set.</param>
    /// <param name="lineMaterials">The line materials.</param>
    public void WriteScene(U3dBaseMesh model, System.Collections.Generic.List<ColorRgba> materials, ZenviNor.FileFormats.U3d.Elements.U3dBaseLineSet line, System.Collections.Generic.List<ColorRgba> lineMaterials)
    {
        // All node and resource ids come from the resource string table, so the blocks refer to
        // one another through these shared strings.
        string viewNodeId = ResourceStrings2.GetString(-923423464);
        string viewId = ResourceStrings2.GetString(-923422986);
        string lightNodeId = ResourceStrings2.GetString(-923423026);
        string lightId = ResourceStrings2.GetString(-923423023);
        string materialList = ResourceStrings2.GetString(-923423063);
        string meshGroup = ResourceStrings2.GetString(-923423048);
        string meshId = ResourceStrings2.GetString(-923423093);
        string lineGroup = ResourceStrings2.GetString(-923423130);
        string lineId = ResourceStrings2.GetString(-923423114);

        U3dScene file = new U3dScene();
        file.compressed = true;

        // One map covers both mesh and line colors, so both material group lists and the material
        // resources resolve to the same names.
        var materialsIds = GetMaterialIds(materials, lineMaterials);
        if (model != null)
        {
            // The caller's model is renamed to the mesh id, so the argument is changed in place.
            model.name = meshId;
            file.meshes.Add(meshId, model);
            ZenviNor.FileFormats.U3d.Elements.U3dAuthorMeshDescription meshDescription = new ZenviNor.FileFormats.U3d.Elements.U3dAuthorMeshDescription
            {
                NumFaces = (UInt32)model.GetFaces().Count,
                NumPositions = (UInt32)model.GetPositions().Count,
                NumNormals = (UInt32)(perFaceNormals ? model.GetFaces().Count * 3 : model.GetNormals().Count),
                NumDiffuseColors = (UInt32)model.GetDiffuseColors().Count,
                NumSpecularColors = (UInt32)model.GetSpecularColors().Count,
                NumTexCoords = (UInt32)model.GetTexCoords().Count,
                NumMaterials = (uint)(materials != null ? materials.Count : 0),
                NumBaseVertices = 0,
            };
            // One shader is added per entry in materials, duplicates included. For example, [red,
            // red] gives two shaders, while the map holds one name.
            if (meshDescription.NumMaterials > 0)
            {
                for (int n = 0; n < materials.Count; n++)
                {
                    meshDescription.Shaders.Add(new U3dAuthorMaterial());
                }
            }

            file.meshDescriptions.Add(meshId, meshDescription);
            // Normals are excluded only when the normal count is 0.
            meshDescription.ExcludeNormals = meshDescription.NumNormals == 0;
            if (!meshDescription.ExcludeNormals)
            {
                // Every face's A, B and C must index into the positions list, or the List indexer
                // throws ArgumentOutOfRangeException.
                foreach (U3dFace face in model.GetFaces())
                {
                    // The Newell normal is taken over the face's three corner positions, with the
                    // index list 0, 1, 2 selecting them in order.
                    Vector3F normal = Vector3F.NewellFaceNormal(new List<Vector3F>() { model.GetPositions()[(int)face.Positions.A], model.GetPositions()[(int)face.Positions.B], model.GetPositions()[(int)face.Positions.C] }, new List<int>() { 0, 1, 2 });

                    // The same face normal is appended three times, once per corner, after any
                    // normals the model already had.
                    model.GetNormals().Add(normal);
                    model.GetNormals().Add(normal);
                    model.GetNormals().Add(normal);
                }
            }
        }
        if (line != null)
        {
            // Counts are taken from the source line set, and the material count uses the raw list
            // length, including duplicates.
            U3dAuthorLineSetDescription lineSetDescription = new U3dAuthorLineSetDescription
            {
                NumLines = (UInt32)line.GetLines().Count,
                NumPositions = (UInt32)line.GetPoints().Count,
                NumMaterials = (uint)(lineMaterials != null ? lineMaterials.Count : 0)
            };
            if (lineSetDescription.NumMaterials > 0)
            {
                for (int n = 0; n < lineMaterials.Count; n++)
                {
                    lineSetDescription.Shaders.Add(new U3dAuthorMaterial());
                }
            }

            // The description and the line set are both stored under lineId, which
            // CreizeLineResource and CreizeAndWriteLineCLODMesh later look up.
            file.authorLineSets.Add(lineId, lineSetDescription);
            ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSet lineSet = new ZenviNor.FileFormats.U3d.Elements.U3dAuthorLineSet(lineSetDescription);
            file.lineSets.Add(lineId, lineSet);

            // Points are copied by index, so position i in the scene equals point i of the source.
            for (int i = 0; i < line.GetPoints().Count; i++)
                lineSet.SetPosition((uint)i, line.GetPoints()[i]);

            for (int i = 0; i < line.GetLines().Count; i++)
            {
                // Each line copies its position pair, and its ShadingId becomes the line's
                // material index.
                lineSet.SetPositionLines((uint)i, line.GetLines()[i].Positions);
                lineSet.SetMaterialLine((uint)i, line.GetLines()[i].ShadingId);
            }
        }

        // The fixed length 36 is used again below, when the header offset is computed.
        U3dHeaderBlock meta = new U3dHeaderBlock(file);
        meta.SetLength(36u);
        meta.SetChecksum(106u);
        meta.SetHasOptionalData(false);
        meta.SetLocked(false);

        //----------------- WRITE FILE LEVEL DATA ------
        file.nodes = new List<TreeNode9>();
        // The view node is an entity state wrapper whose one child holds the view id and an
        // identity transform.
        CadEntityState viewNode = new CadEntityState(file);
        viewNode.SetName(viewNodeId);
        viewNode.SetSecondaryFlags(0u);
        viewNode.SetPrimaryFlags(0u);
        List<TreeNode9> viewChildren = new List<TreeNode9>();
        NodeData viewData = new NodeData(file);
        viewData.SetName(viewNodeId);
        viewData.SetName3(viewId);
        viewData.SetOffsetX(1f);
        viewData.SetOffsetY(float.MaxValue);
        viewData.SetVisibility(default(U3dRadians));
        viewData.SetMode(default(U3dFilterMode));
        viewData.SetLengthA(36f);
        NamedMatrixEntry transform = default(NamedMatrixEntry);
        transform.Name = string.Empty;
        transform.Matrix = new U3dMatrix4x4F { Matrix = Matrix42.Identity() };
        viewData.SetAttributes(new List<NamedMatrixEntry> { transform });
        viewChildren.Add(viewData);
        viewNode.SetChildren(viewChildren);
        file.nodes.Add(viewNode);

        //nodes
        file.nodes.Add(CreizeAndWriteCLODMesh(file, meshId, meshGroup, materialList, materials, materialsIds));
        file.nodes.Add(CreizeAndWriteLineCLODMesh(file, lineId, lineGroup, materialList, lineMaterials, materialsIds));

        // The light node references the light resource through lightId, with an identity
        // transform.
        CadEntityState lightNode = new CadEntityState(file);
        lightNode.SetName(lightNodeId);
        lightNode.SetSecondaryFlags(0u);
        lightNode.SetPrimaryFlags(0u);
        List<TreeNode9> lightChildren = new List<TreeNode9>();
        NamedItemList lightItems = new NamedItemList(file);
        lightItems.SetName(lightNodeId);
        lightItems.SetLabel(lightId);
        transform = default(NamedMatrixEntry);
        transform.Name = string.Empty;
        transform.Matrix = new U3dMatrix4x4F { Matrix = Matrix42.Identity() };
        lightItems.SetAttributes(new List<NamedMatrixEntry> { transform });
        lightChildren.Add(lightItems);
        lightNode.SetChildren(lightChildren);
        file.nodes.Add(lightNode);

        // These also add null when the mesh or line set is absent.
        file.nodes.Add(CreizeMeshResource(file, meshId));
        file.nodes.Add(CreizeLineResource(file, lineId));

        //Materialization
        if (materialsIds.Count > 0)
        {
            // The color states all come before the texture states, and both follow the same
            // dictionary enumeration.
            file.nodes.AddRange(CreizeMaterialResource(file, materialsIds));
            file.nodes.AddRange(CreizeMaterialListResource(file, materialsIds));
        }
        else
        {
            // With no colors at all, one fixed default material pair named materialList is emitted
            // instead.
            FillColorState genMaterial = new FillColorState(file);
            genMaterial.SetName(materialList);
            genMaterial.SetBaseIndex(63u);
            genMaterial.SetStartColor(new ZenviNor.Vector3F() { R = 0.18f, G = 0.06f, B = 0.06f });
            genMaterial.SetMidColor(new ZenviNor.Vector3F() { R = 0.878431f, G = 0.560784f, B = 0.341176f });
            genMaterial.SetEndColor(new ZenviNor.Vector3F() { R = 0.072f, G = 0.072f, B = 0.072f });
            genMaterial.SetAccentColor(new ZenviNor.Vector3F() { R = 0.32f, G = 0.32f, B = 0.32f });
            genMaterial.SetFirstWeight(0.1f);
            genMaterial.SetSecondWeight(1f);
            file.nodes.Add(genMaterial);

            TextureState genReferenceMaterial = new TextureState(file);
            genReferenceMaterial.SetName(materialList);
            genReferenceMaterial.SetMode(1u);
            genReferenceMaterial.SetScale(0f);
            genReferenceMaterial.SetWrapU(1559u);
            genReferenceMaterial.SetWrapV(1542u);
            genReferenceMaterial.SetFilter(1u);
            genReferenceMaterial.SetUsageMask(0u);
            genReferenceMaterial.SetFormat(0u);
            genReferenceMaterial.SetName4(materialList);
            genReferenceMaterial.SetLayers(new List<SceneNodeRecord>());

            file.nodes.Add(genReferenceMaterial);

        }

        // The light resource is named with lightId, matching the label on the light node.
        LightResource generator3 = new LightResource(file);
        generator3.SetName(lightId);
        generator3.SetFlags(1u);
        generator3.SetKind(2);
        generator3.SetColor(new Vector4F() { R = 1.0f, G = 1.0f, B = 1.0f, A = 1.0f });
        generator3.SetIntensity(1.0f);
        generator3.SetRange(0.0f);
        generator3.SetConstantAttenuation(0.0f);
        generator3.SetQuadraticAttenuation(1.0f);
        generator3.SetLinearAttenuation(180.0f);
        file.nodes.Add(generator3);

        // The view resource uses viewId, matching the name set on the view node data, and it has
        // one entry.
        ResourceView generator2 = new ResourceView(file);
        generator2.SetViewName(viewId);
        ParagraphInfo viewEntry = default(ParagraphInfo);
        viewEntry.Text = string.Empty;
        viewEntry.Style = 0u;
        VertexData3 vertex = default(VertexData3);
        vertex.Color = 1u;
        vertex.Emission = new Vector4F() { R = 0f, G = 0f, B = 0f, A = 0f };
        vertex.Near = 0f;
        vertex.Opacity = 1000f;
        viewEntry.Vertex = vertex;
        generator2.SetEntries(new List<ParagraphInfo> { viewEntry });
        file.nodes.Add(generator2);

        // The codec resource is added last and is null without a mesh.
        file.nodes.Add(CreizeMeshCodecResource(file, meshId));

        // This is a running value: it grows by 256 for each consecutive block whose step matches
        // either constant, and resets to 0 on any other block.
        int shadingId = 0;
        List<IUnsignedValues> blocks = new List<IUnsignedValues>();
        foreach (TreeNode9 uObjects in file.nodes)
        {
            // This skips the nulls added when the mesh or line set is missing.
            if (uObjects != null)
            {
                List<IUnsignedValues> list;
                uObjects.Build(out list);
                foreach (var elem in list)
                {
                    // For example, the step sequence 0xFFFFFF3B, 0xFFFFFF3F, then any other step,
                    // stores 256, 512, 0 as the max values.
                    if (elem.GetStep() == 0xFFFFFF3Bu || elem.GetStep() == 0xFFFFFF3Fu)
                    {
                        shadingId += 256;
                    }
                    else
                    {
                        shadingId = 0;
                    }

                    elem.SetMaxValue((uint)shadingId);
                    blocks.Add(elem);
                }
            }
        }
        // List.Sort is not stable, so blocks with equal counts may not keep their build order.
        blocks.Sort(new Comparison<IUnsignedValues>((a, b) => a.GetCount().CompareTo(b.GetCount())));

        //update positions and finalize
        shadingId = -1;
        // The marker starts at -1, so the first block always passes the count test below.
        for (int i = 0; i < blocks.Count; i++)
        {
            if (blocks[i].GetCount() > shadingId)
            {
                PriorityRecord modifierChain = new PriorityRecord(file);
                modifierChain.SetPriority(blocks[i].GetCount());
                List<IUnsignedValues> boBlocks;
                // The record is built from the block's count used as its priority, and its first
                // built block gets that priority as its max value.
                modifierChain.Build(out boBlocks);

                boBlocks[0].SetMaxValue(modifierChain.GetPriority());

                // The marker becomes that priority, and the extra increment of i skips the block
                // that follows.
                shadingId = (int)modifierChain.GetPriority();
                //skipp the total chain of scopes
                i++;
            }
        }

        // Data and header go to separate buffers because the header offset depends on the data
        // length.
        using (MemoryStream memStream = new MemoryStream()) {
            using (MemoryStream dataStream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(memStream))
                {
                    using (BinaryWriter dataWriter = new BinaryWriter(dataStream))
                    {

                        //Data Blocks
                        foreach (
                        IUnsignedValues block
                        in blocks)
                        {
                            // Blocks are written in their sorted order.
                            Write(block, dataWriter);
                        }

                        // The offset is the header length plus the data size. For example, 200
                        // data bytes give an offset of 36 + 200 = 236.
                        meta.SetOffset(meta.GetLength() + (uint)dataStream.Length);
                        //Header Block
                        Write(meta, writer);

                        // The header bytes go first, then the data bytes. The buffers are still
                        // open here, since their writers are disposed only after these writes.
                        Stream.Write(memStream.ToArray(), 0, (int)memStream.Length);
                        Stream.Write(dataStream.ToArray(), 0, (int)dataStream.Length);
                    }
                }
            }
        }
    }
}

using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

/// <summary>
/// 	This block defines the level-of-detail mapping from triangles to vertices on a continuous mesh that is stored as a base mesh with a sequence of progressive mesh
///	continuation blocks. A continuous mesh, when collapsed one detail level at a time, is isomorphic to a progressive mesh. The continuous base mesh block
///	specifies a base mesh, and the progressive mesh continuation blocks refine the base mesh to its full resolution. The continuous base mesh block supplies only
///	a minimal amount of base mesh information needed to represent the level-of-detail mapping from triangles to vertices. The remaining geometric description for
///	the base mesh is given after the first progressive mesh continuation block.
/// </summary>
internal sealed class MeshBlockCodec : TreeNode9
{
    private const uint IndexContextBase = 1024;

    public MeshBlockCodec(U3dScene fileInfo) : base(fileInfo)
    {
        SetInfo(U3dBlockType.GeneratorCLODBaseMeshContinuationU3D);
    }


    /// <summary>
    /// Reads block content
    /// </summary>
    /// <param name="reader">Data reader</param>
    protected override void WriteCore(ArithmeticBitReader reader)
    {
        reader.ReadString(out deoa); // string MeshID;
        var iMeshDesc = deob.bifa[deoa];
        if (!deob.bifc.ContainsKey(deoa))
            deob.bifc.Add(deoa, new U3dBaseMesh(deoa));
        var baseMesh = deob.bifc[deoa];
        U3dAuthorMaterial aMaterial;

        reader.ReadUInt32(out var reserved);
        reader.ReadUInt32(out var numBaseFaces); // u32 numBaseFaces;
        reader.ReadUInt32(out var numBasePositions); // u32 numBasePositions;
        reader.ReadUInt32(out var numBaseNormals); // u32 numBaseNormals;
        reader.ReadUInt32(out var numBaseDiffuseColors); // u32 numBaseDiffuseColors;
        reader.ReadUInt32(out var numBaseSpecularColors); // u32 numBaseSpecularColors;
        reader.ReadUInt32(out var numBaseTexCoords); // u32 numBaseTexCoords;

        // list of base position vertices
        for (var i = 0; i < numBasePositions; i++)
        {
            reader.ReadSingle(out var val1);
            reader.ReadSingle(out var val2);
            reader.ReadSingle(out var val3);
            baseMesh.GetPositions().Add(new Vector3F(val1, val2, val3));
        }

        // list of base normal vectors
        for (var i = 0; i < numBaseNormals; i++)
        {
            reader.ReadSingle(out var val1);
            reader.ReadSingle(out var val2);
            reader.ReadSingle(out var val3);
            baseMesh.GetNormals().Add(new Vector3F(val1, val2, val3));
        }

        // list of base diffuse color values
        for (var i = 0; i < numBaseDiffuseColors; i++)
        {
            reader.ReadSingle(out var val1);
            reader.ReadSingle(out var val2);
            reader.ReadSingle(out var val3);
            reader.ReadSingle(out var val4);
            baseMesh.GetDiffuseColors().Add(new Vector4F(val1, val2, val3, val4));
        }

        // list of base specular color values
        for (var i = 0; i < numBaseSpecularColors; i++)
        {
            reader.ReadSingle(out var val1);
            reader.ReadSingle(out var val2);
            reader.ReadSingle(out var val3);
            reader.ReadSingle(out var val4);
            baseMesh.GetSpecularColors().Add(new Vector4F(val1, val2, val3, val4));
        }

        // list of base texture coordinates
        for (var i = 0; i < numBaseTexCoords; i++)
        {
            reader.ReadSingle(out var val1);
            reader.ReadSingle(out var val2);
            reader.ReadSingle(out var val3);
            reader.ReadSingle(out var val4);
            baseMesh.GetTexCoords().Add(new Vector4F(val1, val2, val3, val4));
        }

        for (var i = 0; i < numBaseFaces; i++)
        {
            var f = new U3dFace();
            // base mesh triangle indices
            reader.DecodeValue(1, out f.ShadingId);

            // 0
            aMaterial = new U3dAuthorMaterial();
            if (f.ShadingId < iMeshDesc.NumMaterials)
                aMaterial = iMeshDesc.Shaders[(int) f.ShadingId];

            reader.DecodeValue(IndexContextBase + numBasePositions, out f.Positions.A); // (n0, n1, n2, n0', n1', n2', ...)

            if (iMeshDesc.ExcludeNormals == false)
                reader.DecodeValue(IndexContextBase + numBaseNormals, out f.Normals.A);

            if (aMaterial.HasDiffuseColors)
                reader.DecodeValue(IndexContextBase + numBaseDiffuseColors,
                    out f.DiffuseColors.A);

            if (aMaterial.HasSpecularColors)
                reader.DecodeValue(IndexContextBase + numBaseSpecularColors,
                    out f.SpecularColors.A);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                reader.DecodeValue(IndexContextBase + numBaseTexCoords,
                    out f.TexCoords.A);

            // 1
            reader.DecodeValue(IndexContextBase + numBasePositions,
                out f.Positions.B);

            if (iMeshDesc.ExcludeNormals == false)
                reader.DecodeValue(IndexContextBase + numBaseNormals,
                    out f.Normals.B);

            if (aMaterial.HasDiffuseColors)
                reader.DecodeValue(IndexContextBase + numBaseDiffuseColors,
                    out f.DiffuseColors.B);

            if (aMaterial.HasSpecularColors)
                reader.DecodeValue(IndexContextBase + numBaseSpecularColors,
                    out f.SpecularColors.B);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                reader.DecodeValue(IndexContextBase + numBaseTexCoords, out f.TexCoords.B);

            // 2
            reader.DecodeValue(IndexContextBase + numBasePositions, out f.Positions.C);

            if (iMeshDesc.ExcludeNormals == false)
                reader.DecodeValue(IndexContextBase + numBaseNormals, out f.Normals.C);

            if (aMaterial.HasDiffuseColors)
                reader.DecodeValue(IndexContextBase + numBaseDiffuseColors,
                    out f.DiffuseColors.C);

            if (aMaterial.HasSpecularColors)
                reader.DecodeValue(IndexContextBase + numBaseSpecularColors,
                    out f.SpecularColors.C);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                reader.DecodeValue(IndexContextBase + numBaseTexCoords,
                    out f.TexCoords.C);

            baseMesh.GetFaces().Add(f);
        }
    }


    /// <summary>
    /// Writes block content
    /// </summary>
    /// <param name="writer">Data writer</param>
    protected override void BuildCore(RangeEncoder writer)
    {
        var iMeshDesc = deob.bifa[deoa];
        var baseMesh = deob.bifc[deoa];
        writer.WriteString(deoa); // string MeshID;

        U3dAuthorMaterial aMaterial;

        writer.WriteUInt32(0);
        writer.WriteUInt32((uint) baseMesh.GetFaces().Count);
        writer.WriteUInt32((uint) baseMesh.GetPositions().Count);
        writer.WriteUInt32((uint) baseMesh.GetNormals().Count);
        writer.WriteUInt32((uint) baseMesh.GetDiffuseColors().Count);
        writer.WriteUInt32((uint) baseMesh.GetSpecularColors().Count);
        writer.WriteUInt32((uint) baseMesh.GetTexCoords().Count);

        // list of base position vertices
        foreach (var val in baseMesh.GetPositions()) //!< (x, y, z, x', y', z', ...)
        {
            writer.WriteSingle(val.X);
            writer.WriteSingle(val.Y);
            writer.WriteSingle(val.Z);
        }

        // list of base normal vectors
        foreach (var val in baseMesh.GetNormals()) //!< (x, y, z, x', y', z', ...)
        {
            writer.WriteSingle(val.X);
            writer.WriteSingle(val.Y);
            writer.WriteSingle(val.Z);
        }

        // list of base diffuse color values
        foreach (var val in baseMesh.GetDiffuseColors())
        {
            writer.WriteSingle(val.R);
            writer.WriteSingle(val.G);
            writer.WriteSingle(val.B);
            writer.WriteSingle(val.A);
        }

        // list of base specular color values
        foreach (var val in baseMesh.GetSpecularColors())
        {
            writer.WriteSingle(val.R);
            writer.WriteSingle(val.G);
            writer.WriteSingle(val.B);
            writer.WriteSingle(val.A);
        }

        // list of base texture coordinates
        foreach (var val in baseMesh.GetTexCoords())
        {
            writer.WriteSingle(val.X);
            writer.WriteSingle(val.Y);
            writer.WriteSingle(val.Z);
            writer.WriteSingle(val.W);
        }

        foreach (var i in baseMesh.GetFaces())
        {
            // base mesh triangle indices
            writer.WriteUInt32Pair(1, i.ShadingId); //shading ID is uint.

            // 0
            aMaterial = new U3dAuthorMaterial();
            if (i.ShadingId < iMeshDesc.NumMaterials)
                aMaterial = iMeshDesc.Shaders[(int) i.ShadingId];

            writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetPositions().Count,
                i.Positions.A); // (n0, n1, n2, n0', n1', n2', ...)

            if (iMeshDesc.ExcludeNormals == false)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetNormals().Count,
                    i.Normals.A);

            if (aMaterial.HasDiffuseColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetDiffuseColors().Count,
                    i.DiffuseColors.A);

            if (aMaterial.HasSpecularColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetSpecularColors().Count,
                    i.SpecularColors.A);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetTexCoords().Count,
                    i.TexCoords.A);

            // 1
            writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetPositions().Count, i.Positions.B);

            if (iMeshDesc.ExcludeNormals == false)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetNormals().Count, i.Normals.B);

            if (aMaterial.HasDiffuseColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetDiffuseColors().Count, i.DiffuseColors.B);

            if (aMaterial.HasSpecularColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetSpecularColors().Count, i.SpecularColors.B);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetTexCoords().Count, i.TexCoords.B);

            // 2
            writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetPositions().Count, i.Positions.C);

            if (iMeshDesc.ExcludeNormals == false)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetNormals().Count, i.Normals.C);

            if (aMaterial.HasDiffuseColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetDiffuseColors().Count, i.DiffuseColors.C);

            if (aMaterial.HasSpecularColors)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetSpecularColors().Count, i.SpecularColors.C);

            for (var j = 0; j < aMaterial.NumTextureLayers; j++)
                writer.WriteUInt32Pair(IndexContextBase + (uint) baseMesh.GetTexCoords().Count, i.TexCoords.C);
        }
    }
}

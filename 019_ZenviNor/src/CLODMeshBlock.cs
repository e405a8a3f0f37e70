/*
 * Reads and writes one mesh declaration block of a U3D scene. The quality settings, three min
 * floats and trailing records stay on the block. Counts, materials and inverse quantization
 * factors go into a U3dAuthorMeshDescription shared through deob. WriteCore reads the block name
 * into deoa, then looks up or creates both the description in deob.bifa and a U3dAuthorMesh in
 * deob.bifd under that name. BuildCore writes the same fields in the same order from the
 * description stored under deoa, so the two methods must change together to keep the stream
 * layout.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class CLODMeshBlock : TreeNode9
{
	private uint flags;

	private uint positionQuality;

	private uint normalQuality;

	private uint texCoordQuality;

	private uint diffuseQuality;

	private uint specularQuality;

	private float minX;

	private float minY;

	private float minZ;

	private float maxX;

	private float maxY;

	private float maxZ;

	private float centerX;

	private float centerY;

	/// <summary>
	/// Records read after the trailing count; BuildCore writes their count and then each record in
	/// list order.
	/// </summary>
	private List<RecordData> blocks;

	public CLODMeshBlock(U3dScene scene)
		: base(scene)
	{
		SetInfo(U3dBlockType.GeneratorCLODMeshU3D);
		// Starts with an empty list because WriteCore appends to GetBlocks() without a null check.
		SetBlocks(new List<RecordData>());
	}

	public uint GetFlags()
	{
		return flags;
	}

	public void SetFlags(uint value)
	{
		flags = value;
	}

	public uint GetPositionQuality()
	{
		return positionQuality;
	}

	public void SetPositionQuality(uint value)
	{
		positionQuality = value;
	}

	public uint GetNormalQuality()
	{
		return normalQuality;
	}

	public void SetNormalQuality(uint value)
	{
		normalQuality = value;
	}

	public uint GetTexCoordQuality()
	{
		return texCoordQuality;
	}

	public void SetTexCoordQuality(uint value)
	{
		texCoordQuality = value;
	}

	public uint GetDiffuseQuality()
	{
		return diffuseQuality;
	}

	public void SetDiffuseQuality(uint value)
	{
		diffuseQuality = value;
	}

	public uint GetSpecularQuality()
	{
		return specularQuality;
	}

	public void SetSpecularQuality(uint value)
	{
		specularQuality = value;
	}

	public float GetMinX()
	{
		return minX;
	}

	public void SetMinX(float value)
	{
		minX = value;
	}

	public float GetMinY()
	{
		return minY;
	}

	public void SetMinY(float value)
	{
		minY = value;
	}

	public float GetMinZ()
	{
		return minZ;
	}

	public void SetMinZ(float value)
	{
		minZ = value;
	}

	public float GetMaxX()
	{
		return maxX;
	}

	public void SetMaxX(float value)
	{
		maxX = value;
	}

	public float GetMaxY()
	{
		return maxY;
	}

	public void SetMaxY(float value)
	{
		maxY = value;
	}

	public float GetMaxZ()
	{
		return maxZ;
	}

	public void SetMaxZ(float value)
	{
		maxZ = value;
	}

	public float GetCenterX()
	{
		return centerX;
	}

	public void SetCenterX(float value)
	{
		centerX = value;
	}

	public float GetCenterY()
	{
		return centerY;
	}

	public void SetCenterY(float value)
	{
		centerY = value;
	}

	public List<RecordData> GetBlocks()
	{
		return blocks;
	}

	public void SetBlocks(List<RecordData> value)
	{
		blocks = value;
	}

	protected override void WriteCore(ArithmeticBitReader reader)
	{
		reader.ReadString(out deoa);
		// Existing entries are reused, so a second block with the same name overwrites the counts
		// of the same description and appends its materials to the Shaders already there.
		if (!deob.bifa.ContainsKey(deoa))
		{
			deob.bifa.Add(deoa, new U3dAuthorMeshDescription());
		}
		U3dAuthorMeshDescription description = deob.bifa[deoa];
		uint reserved;
		// The reserved word is read and dropped; BuildCore always writes 0 in its place.
		reader.ReadUInt32(out reserved);
		reader.ReadUInt32(out flags);
		// Only bit 0 reaches the description: flags 5 sets ExcludeNormals, and BuildCore rebuilds
		// flags from that alone, writing 1.
		description.ExcludeNormals = (flags & 1u) != 0u;
		reader.ReadUInt32(out description.NumFaces);
		reader.ReadUInt32(out description.NumPositions);
		reader.ReadUInt32(out description.NumNormals);
		reader.ReadUInt32(out description.NumDiffuseColors);
		reader.ReadUInt32(out description.NumSpecularColors);
		reader.ReadUInt32(out description.NumTexCoords);
		reader.ReadUInt32(out description.NumMaterials);
		if (!deob.bifd.ContainsKey(deoa))
		{
			deob.bifd.Add(deoa, new U3dAuthorMesh(description));
		}
		U3dAuthorMesh mesh = deob.bifd[deoa];
		// NumMaterials, just read, sets how many materials follow; each material reads its own
		// fields.
		for (int i = 0; i < description.NumMaterials; i++)
		{
			U3dAuthorMaterial material = new U3dAuthorMaterial();
			material.Read(reader);
			description.Shaders.Add(material);
		}
		reader.ReadUInt32(out positionQuality);
		reader.ReadUInt32(out normalQuality);
		mesh.SetTotalPositions(normalQuality);
		mesh.SetMaximumPositions(normalQuality);
		mesh.SetMinimumPositions(positionQuality);
		reader.ReadUInt32(out texCoordQuality);
		reader.ReadUInt32(out diffuseQuality);
		reader.ReadUInt32(out specularQuality);
		// The inverse quantization factors go to the shared description, not to this block.
		reader.ReadSingle(out description.InverseQuantPosition);
		reader.ReadSingle(out description.InverseQuantNormal);
		reader.ReadSingle(out description.InverseQuantTexCoord);
		reader.ReadSingle(out description.InverseQuantDiffuseColor);
		reader.ReadSingle(out description.InverseQuantSpecularColor);
		reader.ReadSingle(out minX);
		reader.ReadSingle(out minY);
		reader.ReadSingle(out minZ);
		uint count;
		reader.ReadUInt32(out count);
		// Counts down from the stored count, so a count of 0 reads no records.
		for (; count > 0u; count--)
		{
			RecordData record = default(RecordData);
			record.ReadFrom(reader);
			GetBlocks().Add(record);
		}
	}

	/// <summary>
	/// Needs deob.bifa to hold an entry under deoa before it runs.
	/// </summary>
	protected override void BuildCore(RangeEncoder writer)
	{
		U3dAuthorMeshDescription description = deob.bifa[deoa];
		writer.WriteString(deoa);
		writer.WriteUInt32(0u);
		flags = 0u;
		if (description.ExcludeNormals)
		{
			flags |= 1u;
		}
		writer.WriteUInt32(flags);
		writer.WriteUInt32(description.NumFaces);
		writer.WriteUInt32(description.NumPositions);
		writer.WriteUInt32(description.NumNormals);
		writer.WriteUInt32(description.NumDiffuseColors);
		writer.WriteUInt32(description.NumSpecularColors);
		writer.WriteUInt32(description.NumTexCoords);
		writer.WriteUInt32(description.NumMaterials);
		// NumMaterials was written above from the description, not from Shaders.Count, so the two
		// must agree for a reader's loop to find every material.
		foreach (U3dAuthorMaterial material in description.Shaders)
		{
			material.Write(writer);
		}
		writer.WriteUInt32(positionQuality);
		writer.WriteUInt32(normalQuality);
		writer.WriteUInt32(texCoordQuality);
		writer.WriteUInt32(diffuseQuality);
		writer.WriteUInt32(specularQuality);
		writer.WriteSingle(description.InverseQuantPosition);
		writer.WriteSingle(description.InverseQuantNormal);
		writer.WriteSingle(description.InverseQuantTexCoord);
		writer.WriteSingle(description.InverseQuantDiffuseColor);
		writer.WriteSingle(description.InverseQuantSpecularColor);
		writer.WriteSingle(minX);
		writer.WriteSingle(minY);
		writer.WriteSingle(minZ);
		writer.WriteUInt32((uint)GetBlocks().Count);
		foreach (RecordData item in GetBlocks())
		{
			item.WriteTo(writer);
		}
	}
}

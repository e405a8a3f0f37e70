/*
 * Encodes and decodes one line-set generator as a series of progressive continuation blocks, one
 * vertex ("priority") at a time. Build cuts the vertex range into chunks of at most 4096 and
 * writes each through InternalEncode, and WriteCore reads a chunk back through
 * InternalDecodeAuthorLineSet into the scene's line set named by generatorId. Each vertex is
 * stored as a quantized offset from its parent vertex, followed by the lines that join it to
 * earlier vertices. Normals, colours and texture coordinates on those lines are sent as residuals
 * against a value predicted from the parent's neighbouring lines. The LineSetAdjacency held in a
 * field answers the neighbour queries for both directions, and the last*Pos fields let the encoder
 * mark a repeated attribute with a one-bit flag instead of resending it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class U3dLineSetBlock : TreeNode9
{
	/// <summary>
	/// Rebuilt over the current line set at the start of WriteCore and Build, so the GetLod*
	/// predictors and InternalEncode query neighbours of that set and not of a stale one.
	/// </summary>
	private LineSetAdjacency authorLineSetDescriptionProcessor;

	/// <summary>
	/// Index of the last diffuse colour written in the current block, so a repeat can be flagged
	/// instead of resent; Build resets it to uint.MaxValue before each block, which forces the
	/// block's first colour to be written in full.
	/// </summary>
	private uint lastDiffusePos;

	private uint lastSpecularPos;

	private uint lastTexCoordPos;

	/// <summary>
	/// Half-open vertex range [firstLineSet, lastLineSet) carried by the block; WriteCore fills it
	/// from the stream.
	/// </summary>
	private uint firstLineSet;

	private uint lastLineSet;

	public U3dLineSetBlock(U3dScene scene)
		: base(scene)
	{
		SetInfo(U3dBlockType.GeneratorLineSetContinuationU3D);
	}

	public uint GetRangeStart()
	{
		return firstLineSet;
	}

	public void SetRangeStart(uint firstlineset)
	{
		firstLineSet = firstlineset;
	}

	public uint GetRangeEnd()
	{
		return lastLineSet;
	}

	public void SetRangeEnd(uint lastlineset)
	{
		lastLineSet = lastlineset;
	}

	/// <summary>
	/// Reads a block in the order Build writes it: generator id, one 32-bit word, then start and
	/// end priorities. The generator's description must already exist in scene.authorLineSets.
	/// </summary>
	protected override void WriteCore(ArithmeticBitReader reader)
	{
		reader.ReadString(out generatorId);
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		// The first block for a generator creates the line set; later blocks append to the same
		// one.
		if (!scene.lineSets.ContainsKey(generatorId))
		{
			scene.lineSets.Add(generatorId, new U3dAuthorLineSet(description));
		}
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		// Adjacency is rebuilt here because WriteCore can run for a line set that Build never
		// touched.
		authorLineSetDescriptionProcessor = new LineSetAdjacency(authorLineSet);
		reader.ReadUInt32(out var count);
		reader.ReadUInt32(out firstLineSet);
		reader.ReadUInt32(out lastLineSet);
		// After each vertex, adjacency is refreshed so the next vertex's neighbour queries see the
		// lines just added, and normals are renormalized so that later predictions sum unit
		// vectors.
		for (uint i = firstLineSet; i < lastLineSet; i++)
		{
			InternalDecodeAuthorLineSet(reader, i);
			authorLineSetDescriptionProcessor.UpdateAdjacency();
			authorLineSet.NormalizeNormals();
		}
	}

	/// <summary>
	/// Produces one encoded block per chunk of up to 4096 vertices; if the description has zero
	/// positions the loop never runs and the list stays empty.
	/// </summary>
	public override void Build(out List<IUnsignedValues> blocks)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		blocks = new List<IUnsignedValues>();
		authorLineSetDescriptionProcessor = new LineSetAdjacency(authorLineSet);
		authorLineSet.NormalizeNormals();
		uint numPositions = description.NumPositions;
		uint start = 0u;
		while (start < numPositions)
		{
			// Example: 10000 positions give the ranges [0,4096), [4096,8192) and [8192,10000); the
			// last chunk is clamped to numPositions.
			uint end = start + 4096u;
			if (end > numPositions)
			{
				end = numPositions;
			}
			RangeEncoder encoder = new RangeEncoder();
			encoder.WriteString(generatorId);
			encoder.WriteUInt32(0u);
			encoder.WriteUInt32(start);
			encoder.WriteUInt32(end);
			// Reset per block, so no block relies on a colour or texture coordinate sent in an
			// earlier block when marking repeats.
			lastDiffusePos = uint.MaxValue;
			lastSpecularPos = uint.MaxValue;
			lastTexCoordPos = uint.MaxValue;
			for (uint priority = start; priority < end; priority++)
			{
				InternalEncode(encoder, priority);
			}
			start = end;
			encoder.ReadValue(out IUnsignedValues values);
			// Tags the encoded values with this node's block type, set in the constructor.
			values.SetStep((uint)GetInfo());
			blocks.Add(values);
		}
	}

	/// <summary>
	/// Decodes one vertex: parent index, position residual, its normals, then every line joining it
	/// to an earlier vertex together with the per-endpoint attributes. The description from
	/// GetDescriptionCopy supplies running counters that serve as the next free index for each
	/// attribute array.
	/// </summary>
	private void InternalDecodeAuthorLineSet(ArithmeticBitReader reader, uint priority)
	{
		U3dAuthorLineSetDescription sceneDescription = scene.authorLineSets[generatorId];
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		U3dAuthorLineSetDescription authorLineSetDescription = authorLineSet.GetDescriptionCopy();
		uint parentPriority;
		// Context 1024+priority matches the encoder for priorities of 2 and up. Priorities 0 and 1
		// both use context 1025, which is where InternalEncode writes the parent of vertex 0 and
		// of vertex 1.
		if (priority > 1)
		{
			reader.DecodeValue(1024u + priority, out parentPriority);
		}
		else
		{
			reader.DecodeValue(1025u, out parentPriority);
		}
		reader.DecodeValue(20u, out byte dequant);
		reader.DecodeValue(21u, out uint posPosX);
		reader.DecodeValue(22u, out uint posPosY);
		reader.DecodeValue(23u, out uint posPosZ);
		Vector3F parentPosition = new Vector3F(0f, 0f, 0f);
		// Vertex 0 has no parent, so its decoded offset is its absolute position.
		if (priority > 0)
		{
			authorLineSet.GetPosition(parentPriority, out parentPosition);
		}
		Vector3F position = DequantizePosition(dequant, posPosX, posPosY, posPosZ) + parentPosition;
		authorLineSetDescription.NumPositions++;
		authorLineSet.SetPosition(priority, position);
		reader.DecodeValue(40u, out uint numNormals);
		if (numNormals > 0)
		{
			// A single predicted normal is computed from the parent's neighbours, and each decoded
			// normal residual is added to it.
			GetLodNormalsForPriority(priority, parentPriority, out var parentDstNormal);
			for (uint i = 0u; i < numNormals; i++)
			{
				reader.DecodeValue(41u, out dequant);
				reader.DecodeValue(42u, out uint normalPosX);
				reader.DecodeValue(43u, out uint normalPosY);
				reader.DecodeValue(44u, out uint normalPosZ);
				Vector3F normal = DequantizeNormal(dequant, normalPosX, normalPosY, normalPosZ) + parentDstNormal;
				authorLineSet.SetNormal(authorLineSetDescription.NumNormals, normal);
				authorLineSetDescription.NumNormals++;
			}
		}
		reader.DecodeValue(1u, out uint numLines);
		// A vertex with no lines to earlier vertices ends here; vertex 0 is always written with
		// zero lines.
		if (numLines <= 0)
		{
			return;
		}
		U3dLineIndices lineIndex = default(U3dLineIndices);
		uint[] normals = new uint[2];
		uint[] diffuse = new uint[2];
		uint[] specular = new uint[2];
		// Holds the texture-coordinate index for each endpoint for up to 8 layers; the check below
		// rejects materials with more layers before any layer index can go past the array.
		uint[,] textures = new uint[8, 2];
		for (uint l = 0u; l < numLines; l++)
		{
			uint lineIndex2 = authorLineSetDescription.NumLines;
			reader.DecodeValue(1u, out uint material);
			authorLineSet.SetMaterialLine(lineIndex2, material);
			// The line's first endpoint is the earlier vertex read from the stream, and its second
			// is the vertex being decoded, matching the order in which InternalEncode writes the
			// endpoints.
			reader.DecodeValue(1024u + priority, out uint compressedPriority);
			lineIndex[0] = compressedPriority;
			lineIndex[1] = priority;
			authorLineSet.SetPositionLines(lineIndex2, lineIndex);
			authorLineSet.GetMaterial(material, out U3dAuthorMaterial authorMaterial);
			if (authorMaterial.NumTextureLayers > (uint)textures.GetLength(0))
			{
				throw new InvalidDataException("Line set material has more texture layers than supported.");
			}
			// k = 0 is the earlier endpoint and k = 1 the current vertex. For each endpoint the
			// stream holds a local normal index, then the optional diffuse, specular and per-layer
			// texture data, in that order.
			for (uint k = 0u; k < 2; k++)
			{
				reader.DecodeValue(45u, out normals[k]);
				if (authorMaterial.HasDiffuseColors)
				{
					reader.DecodeValue(56u, out dequant);
					// Flag 0 means a new colour follows as a residual against the predicted parent
					// colour. Any other value reuses the most recently decoded colour, which
					// mirrors the encoder's lastDiffusePos check.
					if (dequant == 0)
					{
						reader.DecodeValue(41u, out byte normalx);
						reader.DecodeValue(60u, out uint posDiffuseR);
						reader.DecodeValue(61u, out uint posDiffuseG);
						reader.DecodeValue(62u, out uint posDiffuseB);
						reader.DecodeValue(63u, out uint posDiffuseA);
						GetLodDiffuseColorForPriority(isDiffuse: true, priority, parentPriority, out var parentDiffuseColor);
						Vector4F color = DequantizeColors(isDiffuse: true, normalx, posDiffuseR, posDiffuseG, posDiffuseB, posDiffuseA) + parentDiffuseColor;
						authorLineSet.SetDiffuseColor(authorLineSetDescription.NumDiffuseColors, color);
						diffuse[k] = authorLineSetDescription.NumDiffuseColors;
						authorLineSetDescription.NumDiffuseColors++;
					}
					else
					{
						diffuse[k] = authorLineSetDescription.NumDiffuseColors - 1;
					}
				}
				if (authorMaterial.HasSpecularColors)
				{
					reader.DecodeValue(56u, out dequant);
					if (dequant == 0)
					{
						reader.DecodeValue(41u, out byte normalx2);
						reader.DecodeValue(60u, out uint posSpecularR);
						reader.DecodeValue(61u, out uint posSpecularG);
						reader.DecodeValue(62u, out uint posSpecularB);
						reader.DecodeValue(63u, out uint posSpecularA);
						GetLodDiffuseColorForPriority(isDiffuse: false, priority, parentPriority, out var parentSpecularColor);
						Vector4F color2 = DequantizeColors(isDiffuse: false, normalx2, posSpecularR, posSpecularG, posSpecularB, posSpecularA) + parentSpecularColor;
						authorLineSet.SetSpecularColor(authorLineSetDescription.NumSpecularColors, color2);
						specular[k] = authorLineSetDescription.NumSpecularColors;
						authorLineSetDescription.NumSpecularColors++;
					}
					else
					{
						specular[k] = authorLineSetDescription.NumSpecularColors - 1;
					}
				}
				// Texture data is present only when the scene-level description declares texture
				// coordinates, the same test InternalEncode makes on its description.
				if (sceneDescription.NumTexCoords > 0)
				{
					for (uint i = 0u; i < authorMaterial.NumTextureLayers; i++)
					{
						reader.DecodeValue(39u, out dequant);
						if (dequant == 0)
						{
							reader.DecodeValue(32u, out byte texSign);
							reader.DecodeValue(33u, out uint posTexX);
							reader.DecodeValue(34u, out uint posTexY);
							reader.DecodeValue(35u, out uint posTexZ);
							reader.DecodeValue(36u, out uint posTexW);
							GetLodTextureCoordinatesForPriority(i, priority, parentPriority, out Vector4F parentTexCoord);
							Vector4F texCoord = DequantizeTextureCoordinates(texSign, posTexX, posTexY, posTexZ, posTexW) + parentTexCoord;
							authorLineSet.SetTexCoord(authorLineSetDescription.NumTexCoords, texCoord);
							textures[i, k] = authorLineSetDescription.NumTexCoords;
							authorLineSetDescription.NumTexCoords++;
						}
						else
						{
							textures[i, k] = authorLineSetDescription.NumTexCoords - 1;
						}
					}
				}
			}
			if (authorMaterial.HasNormals)
			{
				// Local normal indices count from the first normal decoded for this vertex.
				// Example: after decoding 4 normals NumNormals is 10, so d is 6 and local indices
				// 0 and 1 map to 6 and 7.
				uint d = authorLineSetDescription.NumNormals - numNormals;
				lineIndex[0] = d + normals[0];
				lineIndex[1] = d + normals[1];
				authorLineSet.SetNormalLines(lineIndex2, lineIndex);
			}
			authorLineSetDescription.NumLines++;
			if (authorMaterial.HasDiffuseColors)
			{
				lineIndex[0] = diffuse[0];
				lineIndex[1] = diffuse[1];
				authorLineSet.SetDiffuseLines(lineIndex2, lineIndex);
			}
			if (authorMaterial.HasSpecularColors)
			{
				lineIndex[0] = specular[0];
				lineIndex[1] = specular[1];
				authorLineSet.SetSpecularLines(lineIndex2, lineIndex);
			}
			// Only the texture-layer assignment is skipped here; the line has already been counted
			// and its other attributes stored.
			if (authorLineSetDescription.NumTexCoords <= 0)
			{
				continue;
			}
			for (uint i = 0u; i < authorMaterial.NumTextureLayers; i++)
			{
				lineIndex[0] = textures[i, 0];
				lineIndex[1] = textures[i, 1];
				authorLineSet.SetTexLayerLine(i, lineIndex2, lineIndex);
			}
		}
	}

	/// <summary>
	/// Sign bit 0 negates X, bit 1 negates Y and bit 2 negates Z, the inverse of ConvertToColors.
	/// Each magnitude is scaled by the description's inverse position quantization.
	/// </summary>
	private Vector3F DequantizePosition(byte normal, uint posX, uint posY, uint posZ)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		Vector3F position = default(Vector3F);
		position.X = (((normal & 1) <= 0) ? ((float)posX * description.InverseQuantPosition) : (0f - (float)posX * description.InverseQuantPosition));
		position.Y = (((normal & 2) > 0) ? (0f - (float)posY * description.InverseQuantPosition) : ((float)posY * description.InverseQuantPosition));
		position.Z = (((normal & 4) > 0) ? (0f - (float)posZ * description.InverseQuantPosition) : ((float)posZ * description.InverseQuantPosition));
		return position;
	}

	private Vector3F DequantizeNormal(byte normal, uint normalX, uint normalY, uint normalZ)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		Vector3F position = default(Vector3F);
		position.X = (((normal & 1) <= 0) ? ((float)normalX * description.InverseQuantNormal) : (0f - (float)normalX * description.InverseQuantNormal));
		position.Y = (((normal & 2) <= 0) ? ((float)normalY * description.InverseQuantNormal) : (0f - (float)normalY * description.InverseQuantNormal));
		position.Z = (((normal & 4) > 0) ? (0f - (float)normalZ * description.InverseQuantNormal) : ((float)normalZ * description.InverseQuantNormal));
		return position;
	}

	/// <summary>
	/// Bits 0 to 3 of the sign byte negate R, G, B and A; the scale is the inverse diffuse or
	/// inverse specular quantization, chosen by isDiffuse.
	/// </summary>
	private Vector4F DequantizeColors(bool isDiffuse, byte color, uint colorX, uint colorY, uint colorZ, uint colorW)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		float quant = (isDiffuse ? description.InverseQuantDiffuseColor : description.InverseQuantSpecularColor);
		Vector4F position = default(Vector4F);
		position.R = (((color & 1) <= 0) ? ((float)colorX * quant) : ((0f - (float)colorX) * quant));
		position.G = (((color & 2) <= 0) ? ((float)colorY * quant) : ((0f - (float)colorY) * quant));
		position.B = (((color & 4) <= 0) ? ((float)colorZ * quant) : ((0f - (float)colorZ) * quant));
		position.A = (((color & 8) <= 0) ? ((float)colorW * quant) : ((0f - (float)colorW) * quant));
		return position;
	}

	private Vector4F DequantizeTextureCoordinates(byte texCoord, uint texX, uint texY, uint texZ, uint texW)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		Vector4F position = default(Vector4F);
		position.R = (((texCoord & 1) <= 0) ? ((float)texX * description.InverseQuantTexCoord) : (0f - (float)texX * description.InverseQuantTexCoord));
		position.G = (((texCoord & 2) <= 0) ? ((float)texY * description.InverseQuantTexCoord) : (0f - (float)texY * description.InverseQuantTexCoord));
		position.B = (((texCoord & 4) <= 0) ? ((float)texZ * description.InverseQuantTexCoord) : (0f - (float)texZ * description.InverseQuantTexCoord));
		position.A = (((texCoord & 8) <= 0) ? ((float)texW * description.InverseQuantTexCoord) : (0f - (float)texW * description.InverseQuantTexCoord));
		return position;
	}

	/// <summary>
	/// Writes one vertex in the exact order InternalDecodeAuthorLineSet reads it. The parent of
	/// vertex p is always p-1, and its position is sent as the difference from the parent's
	/// position.
	/// </summary>
	private void InternalEncode(RangeEncoder writer, uint priorityLevel)
	{
		U3dAuthorLineSetDescription description = scene.authorLineSets[generatorId];
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		uint num = 0u;
		// Vertex 0 is sent as parent 0 under context 1025 with an absolute position, no normals
		// and no lines.
		if (priorityLevel == 0)
		{
			writer.WriteUInt32Pair(1025u, 0u);
			authorLineSet.GetPosition(0u, out var position);
			ConvertToColors(position, out var signPos, out var posX, out var posY, out var posZ);
			writer.WriteUInt32Byte(20u, signPos);
			writer.WriteUInt32Pair(21u, posX);
			writer.WriteUInt32Pair(22u, posY);
			writer.WriteUInt32Pair(23u, posZ);
			writer.WriteUInt32Pair(40u, 0u);
			writer.WriteUInt32Pair(1u, 0u);
			return;
		}
		uint priority = priorityLevel - 1;
		writer.WriteUInt32Pair(1024u + priorityLevel, priority);
		authorLineSet.GetPosition(priorityLevel, out var position2);
		authorLineSet.GetPosition(priority, out var priorityLevelPosition);
		Vector3F posDifference = position2 - priorityLevelPosition;
		ConvertToColors(posDifference, out var signPos2, out var posX2, out var posY2, out var posZ2);
		writer.WriteUInt32Byte(20u, signPos2);
		writer.WriteUInt32Pair(21u, posX2);
		writer.WriteUInt32Pair(22u, posY2);
		writer.WriteUInt32Pair(23u, posZ2);
		List<uint> indexList = new List<uint>();
		List<uint> revIndexList = new List<uint>();
		authorLineSetDescriptionProcessor.GetVertexNeighbors(priorityLevel, out var lineIndices, out var revLineIndices);
		int count = lineIndices.Count;
		num = 0u;
		// Only lines to lower-numbered vertices are sent here; a line to a higher vertex is
		// written when that vertex is encoded, so each line is emitted once.
		for (int i = 0; i < count; i++)
		{
			if (revLineIndices[i] < priorityLevel)
			{
				indexList.Add(lineIndices[i]);
				revIndexList.Add(revLineIndices[i]);
				num++;
			}
		}
		if (description.NumNormals > 0)
		{
			GetLodNormalsForPriority(priorityLevel, priority, out var normal);
			uint normalSize = num * 2;
			// Two normals are sent per line, one per endpoint, so the decoder's count is num*2.
			writer.WriteUInt32Pair(40u, normalSize);
			for (int l = 0; l < num; l++)
			{
				uint lineIndex = indexList[l];
				authorLineSet.GetPositionLines(lineIndex, out var lineIndexes);
				uint startIndex = lineIndexes.A;
				uint endIndex = lineIndexes.B;
				authorLineSet.GetNormalLines(lineIndex, out lineIndexes);
				Vector3F endPosition;
				Vector3F startPosition;
				// Whichever position endpoint equals this vertex, the earlier endpoint's normal is
				// written first and this vertex's normal second, matching the decoder's endpoint
				// order.
				if (startIndex == priorityLevel)
				{
					startIndex = lineIndexes.A;
					endIndex = lineIndexes.B;
					authorLineSet.GetNormal(startIndex, out startPosition);
					authorLineSet.GetNormal(endIndex, out endPosition);
				}
				else
				{
					endIndex = lineIndexes.B;
					startIndex = lineIndexes.A;
					authorLineSet.GetNormal(endIndex, out startPosition);
					authorLineSet.GetNormal(startIndex, out endPosition);
				}
				// Normals are residuals against the prediction from GetLodNormalsForPriority, and
				// the decoder adds the same prediction back.
				Vector3F dstNormal = endPosition - normal;
				ConvertToNormal(dstNormal, out var cNormal, out posX2, out posY2, out posZ2);
				writer.WriteUInt32Byte(41u, cNormal);
				writer.WriteUInt32Pair(42u, posX2);
				writer.WriteUInt32Pair(43u, posY2);
				writer.WriteUInt32Pair(44u, posZ2);
				dstNormal = startPosition - normal;
				ConvertToNormal(dstNormal, out cNormal, out posX2, out posY2, out posZ2);
				writer.WriteUInt32Byte(41u, cNormal);
				writer.WriteUInt32Pair(42u, posX2);
				writer.WriteUInt32Pair(43u, posY2);
				writer.WriteUInt32Pair(44u, posZ2);
			}
		}
		else
		{
			writer.WriteUInt32Pair(40u, 0u);
		}
		writer.WriteUInt32Pair(1u, num);
		for (int lineIndex2 = 0; lineIndex2 < num; lineIndex2++)
		{
			uint lineNumber = indexList[lineIndex2];
			authorLineSet.GetMaterialLine(lineNumber, out var materialIndex);
			writer.WriteUInt32Pair(1u, materialIndex);
			uint parentIndex = revIndexList[lineIndex2];
			writer.WriteUInt32Pair(1024u + priorityLevel, parentIndex);
			uint diffusionPriorityNumber = 0u;
			uint diffusionLevelNumber = 0u;
			uint specularePriorityNumber = 0u;
			uint speculareLevelNumber = 0u;
			authorLineSet.GetMaterial(materialIndex, out U3dAuthorMaterial authorMaterial);
			if (authorMaterial.HasDiffuseColors)
			{
				// index0 is this vertex's colour and index1 the earlier endpoint's, so i2 == 0
				// below uses diffusionLevelNumber and i2 == 1 uses diffusionPriorityNumber.
				GetLodColorIndices(lineNumber, priorityLevel, LineIndexKind.Diffuse, out diffusionPriorityNumber, out diffusionLevelNumber);
			}
			if (authorMaterial.HasSpecularColors)
			{
				GetLodColorIndices(lineNumber, priorityLevel, LineIndexKind.Specular, out specularePriorityNumber, out speculareLevelNumber);
			}
			for (uint i2 = 0u; i2 < 2; i2++)
			{
				// Local normal index for this endpoint. Example: the third kept line (lineIndex2 =
				// 2) gets indices 4 and 5, the positions of its two normals in the list written
				// above.
				uint lineType = (uint)(2 * lineIndex2 + i2);
				writer.WriteUInt32Pair(45u, lineType);
				byte diffLevel = 0;
				Vector4F parentColor = new Vector4F(0f, 0f, 0f, 0f);
				Vector4F dC = new Vector4F(0f, 0f, 0f, 0f);
				if (authorMaterial.HasDiffuseColors)
				{
					diffLevel = 1;
					if (i2 == 0)
					{
						// If the index equals the one last written, flag 1 tells the decoder to
						// reuse its last colour; otherwise the colour is sent as a residual
						// against the averaged parent colour.
						if (lastDiffusePos != diffusionLevelNumber)
						{
							authorLineSet.GetDiffuseColor(diffusionLevelNumber, out dC);
							GetLodDiffuseColorForPriority(isDiffuse: true, priorityLevel, priority, out parentColor);
							diffLevel = 0;
							lastDiffusePos = diffusionLevelNumber;
						}
					}
					else if (lastDiffusePos != diffusionPriorityNumber)
					{
						authorLineSet.GetDiffuseColor(diffusionPriorityNumber, out dC);
						GetLodDiffuseColorForPriority(isDiffuse: true, priorityLevel, priority, out parentColor);
						diffLevel = 0;
						lastDiffusePos = diffusionPriorityNumber;
					}
					writer.WriteUInt32Byte(56u, diffLevel);
					if (diffLevel == 0)
					{
						Vector4F diff = dC - parentColor;
						ConvertToDiffuse(isDiffuse: true, diff, out var sColor, out var posR, out var posG, out var posB, out var posA);
						writer.WriteUInt32Byte(41u, sColor);
						writer.WriteUInt32Pair(60u, posR);
						writer.WriteUInt32Pair(61u, posG);
						writer.WriteUInt32Pair(62u, posB);
						writer.WriteUInt32Pair(63u, posA);
					}
				}
				if (authorMaterial.HasSpecularColors)
				{
					diffLevel = 1;
					if (i2 == 0)
					{
						if (lastSpecularPos != speculareLevelNumber)
						{
							authorLineSet.GetSpecularColor(speculareLevelNumber, out dC);
							GetLodDiffuseColorForPriority(isDiffuse: false, priorityLevel, priority, out parentColor);
							diffLevel = 0;
							lastSpecularPos = speculareLevelNumber;
						}
					}
					else if (lastSpecularPos != specularePriorityNumber)
					{
						authorLineSet.GetSpecularColor(specularePriorityNumber, out dC);
						GetLodDiffuseColorForPriority(isDiffuse: false, priorityLevel, priority, out parentColor);
						diffLevel = 0;
						lastSpecularPos = specularePriorityNumber;
					}
					writer.WriteUInt32Byte(56u, diffLevel);
					if (diffLevel == 0)
					{
						Vector4F speculare = dC - parentColor;
						ConvertToDiffuse(isDiffuse: false, speculare, out var sColor2, out var posR2, out var posG2, out var posB2, out var posA2);
						writer.WriteUInt32Byte(41u, sColor2);
						writer.WriteUInt32Pair(60u, posR2);
						writer.WriteUInt32Pair(61u, posG2);
						writer.WriteUInt32Pair(62u, posB2);
						writer.WriteUInt32Pair(63u, posA2);
					}
				}
				if (description.NumTexCoords > 0)
				{
					Vector4F texCoord = new Vector4F(0f, 0f, 0f, 0f);
					Vector4F parentTexCoord = new Vector4F(0f, 0f, 0f, 0f);
					// lastTexCoordPos is shared by all layers, so a repeat is only detected when
					// the previous texture coordinate written, from whichever layer, had the same
					// index.
					for (uint layer = 0u; layer < authorMaterial.NumTextureLayers; layer++)
					{
						GetLodTextureCoordinatesForPriority(layer, lineNumber, priorityLevel, out uint texIndex0, out uint texIndex1);
						diffLevel = 1;
						if (i2 == 0)
						{
							if (lastTexCoordPos != texIndex1)
							{
								authorLineSet.GetTexCoord(texIndex1, out texCoord);
								GetLodTextureCoordinatesForPriority(layer, priorityLevel, priority, out parentTexCoord);
								diffLevel = 0;
								lastTexCoordPos = texIndex1;
							}
						}
						else if (lastTexCoordPos != texIndex0)
						{
							authorLineSet.GetTexCoord(texIndex0, out texCoord);
							GetLodTextureCoordinatesForPriority(layer, priorityLevel, priority, out parentTexCoord);
							diffLevel = 0;
							lastTexCoordPos = texIndex0;
						}
						writer.WriteUInt32Byte(39u, diffLevel);
						if (diffLevel == 0)
						{
							Vector4F texDifference = texCoord - parentTexCoord;
							ConvertToTexm(texDifference, out var cTex, out var texX, out var texY, out var texZ, out var texW);
							writer.WriteUInt32Byte(32u, cTex);
							writer.WriteUInt32Pair(33u, texX);
							writer.WriteUInt32Pair(34u, texY);
							writer.WriteUInt32Pair(35u, texZ);
							writer.WriteUInt32Pair(36u, texW);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Packs sign bits for X, Y and Z into bits 0 to 2 and rounds each magnitude to the nearest
	/// integer. Example: with positionQuantization 1000 and X = -0.0123, bit 0 is set and posX =
	/// (uint)(0.5 + 12.3) = 12.
	/// </summary>
	private void ConvertToColors(Vector3F vec, out byte signPos, out uint posX, out uint posY, out uint posZ)
	{
		int signPos2 = 0 | ((vec.X < 0f) ? 1 : 0) | (((vec.Y < 0f) ? 1 : 0) << 1);
		int num = (int)signPos2;
		int num2 = (((vec.Z < 0f) ? 1 : 0) << 2);
		signPos = (byte)(num | num2);
		posX = (uint)(0.5f + scene.positionQuantization * Math.Abs(vec.X));
		posY = (uint)(0.5f + scene.positionQuantization * Math.Abs(vec.Y));
		posZ = (uint)(0.5f + scene.positionQuantization * Math.Abs(vec.Z));
	}

	/// <summary>
	/// Same packing as ConvertToColors, but magnitudes are scaled by scene.minY.
	/// </summary>
	private void ConvertToNormal(Vector3F vec, out byte cNormal, out uint posX, out uint posY, out uint posZ)
	{
		int CNormal = 0 | ((vec.X < 0f) ? 1 : 0);
		int cNormal2 = CNormal | (((vec.Y < 0f) ? 1 : 0) << 1);
		int num = (int)cNormal2;
		int num2 = (((vec.Z < 0f) ? 1 : 0) << 2);
		cNormal = (byte)(num | num2);
		posX = (uint)(0.5f + scene.minY * Math.Abs(vec.X));
		posY = (uint)(0.5f + scene.minY * Math.Abs(vec.Y));
		posZ = (uint)(0.5f + scene.minY * Math.Abs(vec.Z));
	}

	/// <summary>
	/// Four sign bits (R, G, B, A in bits 0 to 3) with rounded magnitudes, scaled by scene.maxY for
	/// diffuse or scene.specularQuantization for specular.
	/// </summary>
	private void ConvertToDiffuse(bool isDiffuse, Vector4F colorVec, out byte diffLevel, out uint colR, out uint colG, out uint colB, out uint colA)
	{
		float quant = (isDiffuse ? scene.maxY : scene.specularQuantization);
		int num = 0 | ((colorVec.R < 0f) ? 1 : 0) | (((colorVec.G < 0f) ? 1 : 0) << 1) | (((colorVec.B < 0f) ? 1 : 0) << 2);
		int num2 = (((colorVec.A < 0f) ? 1 : 0) << 3);
		diffLevel = (byte)(num | num2);
		colR = (uint)(0.5f + quant * Math.Abs(colorVec.R));
		colG = (uint)(0.5f + quant * Math.Abs(colorVec.G));
		colB = (uint)(0.5f + quant * Math.Abs(colorVec.B));
		colA = (uint)(0.5f + quant * Math.Abs(colorVec.A));
	}

	/// <summary>
	/// Same four-bit sign packing and rounding as ConvertToDiffuse, scaled by
	/// scene.texCoordQuantization.
	/// </summary>
	private void ConvertToTexm(Vector4F tcord, out byte cTex, out uint texX, out uint texY, out uint texZ, out uint texW)
	{
		int cTex2 = 0 | ((tcord.R < 0f) ? 1 : 0);
		int num = cTex2 | (((tcord.G < 0f) ? 1 : 0) << 1);
		int cTex3 = (((tcord.B < 0f) ? 1 : 0) << 2);
		cTex = (byte)(num | cTex3 | (((tcord.A < 0f) ? 1 : 0) << 3));
		texX = (uint)(0.5f + scene.texCoordQuantization * Math.Abs(tcord.R));
		texY = (uint)(0.5f + scene.texCoordQuantization * Math.Abs(tcord.G));
		texZ = (uint)(0.5f + scene.texCoordQuantization * Math.Abs(tcord.B));
		texW = (uint)(0.5f + scene.texCoordQuantization * Math.Abs(tcord.A));
	}

	/// <summary>
	/// Returns the attribute indices of a line reordered so that index0 belongs to the endpoint
	/// equal to priority and index1 to the other endpoint. If neither endpoint matches, the swapped
	/// order is returned.
	/// </summary>
	private void GetLodColorIndices(uint line, uint priority, LineIndexKind lineType, out uint index0, out uint index1)
	{
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		U3dLineIndices line2 = default(U3dLineIndices);
		authorLineSet.GetPositionLines(line, out var positionLine);
		uint num = positionLine.A;
		switch (lineType)
		{
		case LineIndexKind.Normal:
			authorLineSet.GetNormalLines(line, out line2);
			break;
		case LineIndexKind.Diffuse:
			authorLineSet.GetDiffuseLines(line, out line2);
			break;
		case LineIndexKind.Specular:
			authorLineSet.GetSpecularLines(line, out line2);
			break;
		}
		if (num == priority)
		{
			index0 = line2.A;
			index1 = line2.B;
		}
		else
		{
			index0 = line2.B;
			index1 = line2.A;
		}
	}

	/// <summary>
	/// Texture-layer counterpart of GetLodColorIndices: index0 is the coordinate at the endpoint
	/// equal to priority. It is separate from the Vector4F overload below, which predicts a value.
	/// </summary>
	private void GetLodTextureCoordinatesForPriority(uint layer, uint line, uint priority, out uint index0, out uint index1)
	{
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		authorLineSet.GetPositionLines(line, out var line2);
		uint num = line2.A;
		authorLineSet.GetTexLayerLine(layer, line, out line2);
		if (num == priority)
		{
			index0 = line2.A;
			index1 = line2.B;
		}
		else
		{
			index0 = line2.B;
			index1 = line2.A;
		}
	}

	/// <summary>
	/// Predicts a normal for a new vertex by summing, over the parent's lines to vertices below
	/// priority, the normal stored at the parent's end of each line, then normalizing. It returns
	/// zero when there is nothing to predict from: no lines, no positions, priority 0 or no
	/// qualifying neighbours.
	/// </summary>
	private void GetLodNormalsForPriority(uint priority, uint parentPriority, out Vector3F normal)
	{
		int index;
		U3dLineIndices lineIndex2;
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		normal = new Vector3F(0f, 0f, 0f);
		U3dAuthorLineSetDescription description = authorLineSet.GetDescriptionCopy();
		if (description.NumLines == 0 || description.NumPositions == 0 || priority == 0)
		{
			return;
		}
		List<uint> indexList = new List<uint>();
		List<uint> revIndexList = new List<uint>();
		authorLineSetDescriptionProcessor.GetVertexNeighbors(parentPriority, out var lineIndices, out var revLineIndices);
		int count = lineIndices.Count;
		if (count == 0)
		{
			return;
		}
		int countRef = 0;
		for (index = 0; index < count; index++)
		{
			// Only lines whose other end is below priority count. These are the lines already
			// known to the decoder when this vertex is read, which keeps the encoder and decoder
			// predictions identical.
			if (revLineIndices[index] < priority)
			{
				indexList.Add(lineIndices[index]);
				revIndexList.Add(revLineIndices[index]);
				countRef++;
			}
		}
		if (countRef == 0)
		{
			return;
		}
		for (index = 0; index < countRef; index++)
		{
			uint lineIndex3 = indexList[index];
			authorLineSet.GetPositionLines(lineIndex3, out lineIndex2);
			uint Value = lineIndex2.A;
			uint num = lineIndex2.B;
			authorLineSet.GetNormalLines(lineIndex3, out lineIndex2);
			Vector3F vector2;
			if (Value == parentPriority)
			{
				Value = lineIndex2.A;
				authorLineSet.GetNormal(Value, out vector2);
			}
			else
			{
				num = lineIndex2.B;
				authorLineSet.GetNormal(num, out vector2);
			}
			normal += vector2;
		}
		normal = normal.Normalized();
	}

	/// <summary>
	/// Predicts a colour as the mean of the diffuse or specular colour at the parent's end of each
	/// qualifying line. It returns zero in the same cases as the normal predictor, and also when no
	/// colour of the requested kind exists yet.
	/// </summary>
	private void GetLodDiffuseColorForPriority(bool isDiffuse, uint priority, uint parentPriority, out Vector4F colors)
	{
		int index;
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		colors = new Vector4F(0f, 0f, 0f, 0f);
		U3dAuthorLineSetDescription description = authorLineSet.GetDescriptionCopy();
		if (description.NumLines == 0 || description.NumPositions == 0 || priority == 0 || (description.NumDiffuseColors == 0 && isDiffuse) || (description.NumSpecularColors == 0 && !isDiffuse))
		{
			return;
		}
		List<uint> indexList = new List<uint>();
		List<uint> revIndexList = new List<uint>();
		authorLineSetDescriptionProcessor.GetVertexNeighbors(parentPriority, out var lineIndices, out var revLineIndices);
		int count = lineIndices.Count;
		if (count == 0)
		{
			return;
		}
		int countRef = 0;
		for (index = 0; index < count; index++)
		{
			if (revLineIndices[index] < priority)
			{
				indexList.Add(lineIndices[index]);
				revIndexList.Add(revLineIndices[index]);
				countRef++;
			}
		}
		if (countRef == 0)
		{
			return;
		}
		for (index = 0; index < countRef; index++)
		{
			authorLineSet.GetPositionLines(indexList[index], out var line);
			uint num = line.A;
			if (isDiffuse)
			{
				authorLineSet.GetDiffuseLines(indexList[index], out line);
			}
			else
			{
				authorLineSet.GetSpecularLines(indexList[index], out line);
			}
			uint Key;
			if (num == parentPriority)
			{
				Key = line.A;
			}
			else
			{
				Key = line.B;
			}
			Vector4F vector;
			if (isDiffuse)
			{
				authorLineSet.GetDiffuseColor(Key, out vector);
			}
			else
			{
				authorLineSet.GetSpecularColor(Key, out vector);
			}
			colors += vector;
		}
		// Mean over the lines that were kept. Example: colours (0.2,0,0,1) and (0.4,0,0,1) sum to
		// (0.6,0,0,2) and scale by 1/2 to (0.3,0,0,1).
		colors *= 1f / (float)countRef;
	}

	/// <summary>
	/// Predicts a texture coordinate for one layer as the mean of the coordinates at the parent's
	/// end of each qualifying line, using the same filtering as the colour predictor.
	/// </summary>
	private void GetLodTextureCoordinatesForPriority(uint layer, uint priority, uint parentPriority, out Vector4F colors)
	{
		int index;
		U3dAuthorLineSet authorLineSet = scene.lineSets[generatorId];
		colors = new Vector4F(0f, 0f, 0f, 0f);
		U3dAuthorLineSetDescription description = authorLineSet.GetDescriptionCopy();
		// The layer number is compared with the count of stored texture coordinates, and the
		// prediction is zero when the layer is not below that count.
		if (description.NumLines == 0 || description.NumPositions == 0 || priority == 0 || layer >= description.NumTexCoords)
		{
			return;
		}
		List<uint> indexList = new List<uint>();
		List<uint> revIndexList = new List<uint>();
		authorLineSetDescriptionProcessor.GetVertexNeighbors(parentPriority, out var lineIndices, out var revLineIndices);
		int count = lineIndices.Count;
		if (count == 0)
		{
			return;
		}
		int countRef = 0;
		for (index = 0; index < count; index++)
		{
			if (revLineIndices[index] < priority)
			{
				indexList.Add(lineIndices[index]);
				revIndexList.Add(revLineIndices[index]);
				countRef++;
			}
		}
		if (countRef == 0)
		{
			return;
		}
		for (index = 0; index < countRef; index++)
		{
			authorLineSet.GetPositionLines(indexList[index], out var line);
			uint num = line.A;
			authorLineSet.GetTexLayerLine(layer, indexList[index], out line);
			uint key2;
			if (num == parentPriority)
			{
				key2 = line.A;
			}
			else
			{
				key2 = line.B;
			}
			Vector4F vector;
			authorLineSet.GetTexCoord(key2, out vector);
			colors += vector;
		}
		colors *= 1f / (float)countRef;
	}
}

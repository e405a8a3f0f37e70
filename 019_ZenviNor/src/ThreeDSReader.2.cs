/*
 * Parses a 3DS stream into a ThreeDSImage by reading chunk headers one after another. A stack of
 * container chunk ids stands in for the nesting: containers listed in a depth table are pushed at
 * fixed depths, and each data chunk's handler checks the top of the stack, or the whole stack, to
 * decide which property it fills. Name chunks create materials and meshes held in locals, so later
 * property chunks apply to the most recently created one. Unknown chunks, and chunks met under an
 * unexpected parent, have their body read and discarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;

/// <summary>
/// 3DS file loader
/// </summary>
internal sealed class ThreeDSReader
{
	private readonly Stream stream;
	private readonly Encoding encoding;

	internal ThreeDSReader(Stream stream, ZenviNor.LoadOptions loadOptions)
	{
		this.stream = stream;
		// Without load options strings decode as ASCII; otherwise TextDecoder chooses the encoding
		// from SpecifiedEncoding and the default code pages.
		this.encoding = ((loadOptions == null) ? Encoding.ASCII : TextDecoder.GetEncoding(ZenviNor.CodePages.Default, ZenviNor.CodePages.Default, loadOptions.SpecifiedEncoding, ZenviNor.MifCodePages.Default));
	}

	/// <summary>
	/// Determines whether the specified stream is 3ds.
	/// </summary>
	/// <returns>true if the specified stream is 3ds; otherwise, false.</returns>
	public bool IsValidHeader()
	{
		bool flag;
		using (ThreeDsReader reader = new ThreeDsReader(this.stream, this.encoding))
		{
			PackedRecord3 chunk = default(PackedRecord3);
			reader.ReadChunkHeader(ref chunk);
			// Valid only when the first tag is 0x4D4D and its declared length equals the whole
			// stream length, so a truncated or padded stream fails.
			flag = chunk.Tag == 0x4D4D && (long)chunk.Length == stream.Length;
		}

		return flag;
	}

	/// <summary>
	/// Loads the image.
	/// </summary>
	/// <returns>
	///    <see cref="ThreeDSImage" />.
	/// </returns>
	public ThreeDSImage ReadImage()
	{
		var image = new ThreeDSImage();
		PackedRecord3 chunk = default(PackedRecord3);
		ThreeDSMaterial material = null;
		ThreeDSMesh mesh = null;
		// Set from the 0x4D4D chunk; while it is still 0 the loop condition places no bound on
		// reading.
		long streamLength = 0;
		long currentPosition = 0;
		// Container ids from outermost (bottom) to innermost (top); handlers read it to choose
		// where a value goes.
		var chunkStack = new Stack<ushort>();
		var fullSupportedChunkIds = new HashSet<ushort>();
		// Unboxing each value to ushort requires ChunkType to have ushort as its underlying type,
		// otherwise an InvalidCastException is thrown.
		foreach (ushort enumItem in Enum.GetValues(typeof(ChunkType)))
		{
			fullSupportedChunkIds.Add(enumItem);
		}

		// Container tags mapped to their stack depth. Pushing one first pops the stack down to
		// that depth, so siblings replace each other: with [0x4D4D,0x3D3D,0xAFFF,0xA010], reading
		// 0xA020 pops 0xA010 and pushes 0xA020.
		var simplePathChunkIds = new Dictionary<ushort, ushort>
		{
			{ 0x4D4D, 0 },
			{ 0x3D3D, 1 },
			{ 0xAFFF, 2 },
			{ 0x2100, 2 },
			{ 0x1200, 2 },
			{ 0x4100, 2 },
			{ 0xA200, 3 },
			{ 0xA010, 3 },
			{ 0xA020, 3 },
			{ 0xA030, 3 },
			{ 0xA040, 3 },
			{ 0xA041, 3 },
			{ 0xA050, 3 },
			{ 0xA052, 3 },
			{ 0xA053, 3 },
			{ 0xB000, 1 },
			{ 0xB002, 2 }
		};

		using (var reader = new ThreeDsReader(new BufferedStream(this.stream), this.encoding))
		{
			// Position is compared directly with the declared length, which treats that length as
			// an absolute end offset in the stream.
			while (streamLength <= 0 || reader.BaseStream.Position < streamLength)
			{
				reader.ReadChunkHeader(ref chunk, ref currentPosition);

				// Tags outside ChunkType have their body read so the next header starts at the
				// following chunk.
				if (!fullSupportedChunkIds.Contains(chunk.Tag))
				{
					reader.ReadChunkBody(chunk);

					continue;
				}

				// Data chunks are dispatched by tag; each handler clears supported, reading
				// nothing, when the current parent does not fit.
				if (!simplePathChunkIds.ContainsKey(chunk.Tag))
				{
					bool supported = true;

					switch (chunk.Tag)
					{
						case 0x0002:
							LoadVersion(reader, chunkStack, image, ref supported);
							break;
						case 0x3D3E:
							LoadVersion(reader, chunkStack, image, ref supported);
							break;
						case 0x0011:
							LoadColor(new Func<ZenviNor.Vector3F>(reader.ReadColorRgb), chunkStack, image, material, ref supported);
							break;
						case 0x0010:
							LoadColor(new Func<ZenviNor.Vector3F>(reader.ReadVector3), chunkStack, image, material, ref supported);
							break;
						case 0x0030:
							LoadPercentage(reader, chunkStack, material, ref supported);
							break;
						case 0xA100:
							LoadShading(reader, chunkStack, material, ref supported);
							break;
						case 0xA000:
							LoadMaterialName(reader, chunkStack, image, ref material, ref supported);
							break;
						case 0xA300:
							LoadTextureFileName(reader, chunkStack, ref material, ref supported);
							break;
						case 0xA354:
							LoadTextureUScale(reader, chunkStack, ref material, ref supported);
							break;
						case 0xA356:
							LoadTextureVScale(reader, chunkStack, ref material, ref supported);
							break;
						case 0xA358:
							LoadTextureUOffset(reader, chunkStack, ref material, ref supported);
							break;
						case 0xA35A:
							LoadTextureVOffset(reader, chunkStack, ref material, ref supported);
							break;
						case 0xA351:
							LoadTextureTiling(reader, chunkStack, ref material, ref supported);
							break;
						// 0x4000 is never pushed; its children are matched against 0x4100, which
						// the depth table places at depth 2.
						case 0x4000:
							LoadMesh(reader, image, ref mesh);
							break;
						case 0x4110:
							LoadVertices(reader, chunkStack, ref mesh, ref supported);
							break;
						case 0x4160:
							LoadCoordinateSystem(reader, chunkStack, ref mesh, ref supported);
							break;
						case 0x4140:
							LoadMappingCoordinates(reader, chunkStack, ref mesh, ref supported);
							break;
						case 0x4120:
							LoadFaces(reader, chunkStack, ref mesh, ref supported);
							break;
						case 0x4130:
							LoadFaceMaterialGroups(reader, chunkStack, ref mesh, ref supported);
							break;
						case 0x4165:
							LoadVisibility(reader, chunkStack, ref mesh, ref supported);
							break;

						default:
							supported = false;
							break;
					}

					// A declining handler consumed nothing, so the body is read here to stay
					// aligned with the next header.
					if (!supported)
					{
						reader.ReadChunkBody(chunk);
					}
				}
				else
				{
					if (chunk.Tag == 0x4D4D)
					{
						streamLength = chunk.Length;
					}

					// No body is read for containers, so the next header read is their first
					// child.
					SetChunkPath(chunkStack, chunk.Tag, simplePathChunkIds[chunk.Tag]);
				}
			}
		}

		// Called once, after every chunk has been read.
		image.UpdateImage();
		return image;
	}

	/// <summary>
	/// The reader function is invoked only in an accepted branch. Material values land on the
	/// material from the latest 0xA000 chunk, which is null if none came first.
	/// </summary>
	private void LoadColor(Func<ZenviNor.Vector3F> colorLoadMethod, Stack<ushort> chunkPathStack, ThreeDSImage image, ThreeDSMaterial material, ref bool supported)
	{
		ushort objectState = chunkPathStack.Peek();
		switch (objectState)
		{
			case 0x2100:
				image.AmbientLight = colorLoadMethod();
				break;
			case 0xA010:
				material.AmbientColor = colorLoadMethod();
				break;
			case 0xA020:
				material.DiffuseColor = colorLoadMethod();
				break;
			case 0xA030:
				material.SpecularColor = colorLoadMethod();
				break;
			default:
				supported = false;
				break;
		}
	}

	/// <summary>
	/// Reached for tags 0x0002 and 0x3D3E; the parent decides whether the DWORD is the mesh version
	/// (0x3D3D) or the file version (0x4D4D).
	/// </summary>
	private void LoadVersion(ThreeDsReader reader, Stack<ushort> chunkPathStack, ThreeDSImage image, ref bool supported)
	{
		switch (chunkPathStack.Peek())
		{
			case 0x3D3D:
				image.SetMeshVersion(reader.ReadDWord());
				break;
			case 0x4D4D:
				image.SetThreeDSVersion(reader.ReadDWord());
				break;
			default:
				supported = false;
				break;
		}
	}

	private void LoadPercentage(ThreeDsReader reader, Stack<ushort> chunkPathStack, ThreeDSMaterial material, ref bool supported)
	{
		switch (chunkPathStack.Peek())
		{
			case 0xA040:
				material.ShininessPercent = reader.ReadWord();
				break;
			case 0xA041:
				material.Shininess2Percent = reader.ReadWord();
				break;
			case 0xA050:
				material.TransparencyPercent = reader.ReadWord();
				break;
			case 0xA052:
				material.TransparencyFallofPercent = reader.ReadWord();
				break;
			case 0xA053:
				material.ReflectionBlurPercent = reader.ReadWord();
				break;
			case 0xA200:
				material.Texture.Percent = reader.ReadWord();
				break;
			default:
				supported = false;
				break;
		}
	}

	/// <summary>
	/// Uses Contains, not Peek, so shading is accepted anywhere under 0xAFFF, for example with
	/// 0xA050 on top.
	/// </summary>
	private void LoadShading(ThreeDsReader reader, Stack<ushort> chunkPathStack, ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Contains(0xAFFF))
		{
			material.Shading = reader.ReadWord();
		}
		else
		{
			supported = false;
		}
	}

	/// <summary>
	/// Each name directly under 0xAFFF starts a new material that receives the following property
	/// chunks.
	/// </summary>
	private void LoadMaterialName(ThreeDsReader reader, Stack<ushort> chunkPathStack, ThreeDSImage image, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xAFFF)
		{
			material = new ThreeDSMaterial(reader.ReadZeroTerminatedString());
			image.Materials.Add(material);
		}
		else
		{
			supported = false;
		}
	}

	/// <summary>
	/// The texture handlers below accept values only while 0xA200 is the top container, writing to
	/// the current material's Texture.
	/// </summary>
	private void LoadTextureFileName(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.FileName = reader.ReadZeroTerminatedString();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadTextureUScale(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.UScale = reader.ReadFloat();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadTextureVScale(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.VScale = reader.ReadFloat();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadTextureUOffset(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.UOffset = reader.ReadFloat();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadTextureVOffset(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.VOffset = reader.ReadFloat();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadTextureTiling(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMaterial material, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0xA200)
		{
			material.Texture.Tiling = reader.ReadWord();
		}
		else
		{
			supported = false;
		}
	}

	/// <summary>
	/// Only the name is read, so the next header is the mesh's first child; this handler never
	/// declines.
	/// </summary>
	private void LoadMesh(ThreeDsReader reader, ThreeDSImage image, ref ThreeDSMesh mesh)
	{
		mesh = new ThreeDSMesh(reader.ReadZeroTerminatedString());
		image.Meshes.Add(mesh);
	}

	/// <summary>
	/// The mesh handlers below require 0x4100 on top and fill the mesh from the latest 0x4000
	/// chunk.
	/// </summary>
	private void LoadVertices(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			reader.ReadVertexList(mesh.Vertices);
		}
		else
		{
			supported = false;
		}
	}

	private void LoadCoordinateSystem(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			mesh.LocalCoordinateSystem = reader.ReadCoordinateSystem();
		}
		else
		{
			supported = false;
		}
	}

	private void LoadMappingCoordinates(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			reader.ReadUvList(mesh.MappingCoordinates);
		}
		else
		{
			supported = false;
		}
	}

	private void LoadFaces(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			reader.ReadFaceList(mesh.Faces);
		}
		else
		{
			supported = false;
		}
	}

	private void LoadFaceMaterialGroups(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			reader.ReadFaceMaterialGroups(mesh.FaceMaterialGroups);
		}
		else
		{
			supported = false;
		}
	}

	private void LoadVisibility(ThreeDsReader reader, Stack<ushort> chunkPathStack, ref ThreeDSMesh mesh, ref bool supported)
	{
		if (chunkPathStack.Peek() == 0x4100)
		{
			byte flags = reader.ReadByte();
			// Any non-zero byte counts as visible.
			mesh.Visible = flags != 0;
		}
		else
		{
			supported = false;
		}
	}

	/// <summary>
	/// Pops until at most maxDepth entries remain, then pushes. Pushing 0xAFFF (depth 2) onto
	/// [0x4D4D] pops nothing and gives [0x4D4D,0xAFFF].
	/// </summary>
	private void SetChunkPath(Stack<ushort> stack, ushort chunkId, int maxDepth)
	{
		while (stack.Count >= maxDepth + 1)
		{
			stack.Pop();
		}

		stack.Push(chunkId);
	}
}

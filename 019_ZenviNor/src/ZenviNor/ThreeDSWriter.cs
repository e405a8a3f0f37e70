/*
 * Serializes a ThreeDSImage to a stream as nested binary chunks. Each Write method builds its
 * chunk's payload in a fresh MemoryStream through its own ThreeDsBinaryWriter. It then hands that
 * buffer to the parent writer's WriteChunk under a chunk type, so a child's bytes are complete
 * before its parent writes it. Save starts at the main chunk, which holds the version and the
 * editor chunk; the editor holds the mesh version, the materials, the ambient light and the
 * meshes. The order of calls inside each method fixes the order of sub-chunks in the output.
 */
using ZenviNor.FileFormats.ThreeDS;
using ZenviNor.FileFormats.ThreeDS.Elements;
using System.Collections.Generic;
using System.IO;

namespace ZenviNor
{
	internal sealed class ThreeDSWriter
	{
		/// <summary>
		/// Destination supplied by the caller; only Save writes to it.
		/// </summary>
		private readonly Stream stream;

		internal ThreeDSWriter(Stream stream)
		{
			this.stream = stream;
		}

		private void WriteMainChunk(ThreeDsBinaryWriter parent, ThreeDSImage image)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The version chunk is written before the editor chunk, so it precedes it
					// inside the main chunk.
					WriteUIntChunk(writer, ChunkType.VERSION, image.ThreeDSVersion);
					WriteEditorChunk(writer, image);
					parent.WriteChunk(ChunkType.MAIN_CHUNK, memoryStream, writer);
				}
			}
		}

		private void WriteEditorChunk(ThreeDsBinaryWriter parent, ThreeDSImage image)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					WriteUIntChunk(writer, ChunkType.MESH_VERSION, image.MeshVersion);
					// Materials come before the ambient light and the meshes, in list order; an
					// empty list simply omits material chunks.
					foreach (ThreeDSMaterial material in image.Materials)
					{
						WriteMaterial(writer, material);
					}

					WriteColorChunk(writer, image.AmbientLight, ChunkType.AMBIENT_LIGHT);
					foreach (ThreeDSMesh mesh in image.Meshes)
					{
						WriteMesh(writer, mesh);
					}

					parent.WriteChunk(ChunkType.EDITOR_CHUNK, memoryStream, writer);
				}
			}
		}

		private void WriteMaterial(ThreeDsBinaryWriter parent, ThreeDSMaterial material)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The name chunk comes first in the material block, followed by three colors,
					// five percentages and the shading value.
					WriteMaterialName(writer, material);
					WriteColorChunk(writer, material.AmbientColor, ChunkType.AMBIENT_COLOR);
					WriteColorChunk(writer, material.DiffuseColor, ChunkType.DIFFUSE_COLOR);
					WriteColorChunk(writer, material.SpecularColor, ChunkType.SPECULAR_COLOR);
					WritePercentageChunk(writer, material.ShininessPercent, ChunkType.SHININESS_PERCENT);
					WritePercentageChunk(writer, material.Shininess2Percent, ChunkType.SHIN2PCT_PERCENT);
					WritePercentageChunk(writer, material.TransparencyPercent, ChunkType.TRANSPARENCY_PERCENT);
					WritePercentageChunk(writer, material.TransparencyFallofPercent, ChunkType.TRANSP_FALLOF_PERCENT);
					WritePercentageChunk(writer, material.ReflectionBlurPercent, ChunkType.REFLECTION_BLUR_PERCENT);
					// The shading enum is written as its numeric value narrowed to ushort.
					WriteShading(writer, (ushort)material.Shading);
					parent.WriteChunk(ChunkType.MATERIAL_BLOCK, memoryStream, writer);
				}
			}
		}

		private void WriteMaterialName(ThreeDsBinaryWriter parent, ThreeDSMaterial material)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteAsciiZ(material.Name);
					parent.WriteChunk(ChunkType.MATERIAL_NAME, memoryStream, writer);
				}
			}
		}

		/// <summary>
		/// Nests a COLOR_24 sub-chunk inside a chunk of the given type, so a diffuse color becomes
		/// DIFFUSE_COLOR containing COLOR_24, which holds three bytes.
		/// </summary>
		private void WriteColorChunk(ThreeDsBinaryWriter parent, Vector3F color, ChunkType chunkType)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					WriteByteColor(writer, color);
					parent.WriteChunk(chunkType, memoryStream, writer);
				}
			}
		}

		/// <summary>
		/// Same nesting as colors: the given chunk type contains an INT_PERCENTAGE sub-chunk that
		/// holds the ushort.
		/// </summary>
		private void WritePercentageChunk(ThreeDsBinaryWriter parent, ushort percent, ChunkType chunkType)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					WriteIntPercentage(writer, percent);
					parent.WriteChunk(chunkType, memoryStream, writer);
				}
			}
		}

		private void WriteUIntChunk(ThreeDsBinaryWriter parent, ChunkType chunkType, uint value)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteUInt(value);
					parent.WriteChunk(chunkType, memoryStream, writer);
				}
			}
		}

		/// <summary>
		/// Writes the three float components through WriteVector3 as a COLOR_F chunk, without the
		/// byte scaling that WriteByteColor applies.
		/// </summary>
		private void WriteFloatColor(ThreeDsBinaryWriter parent, Vector3F color)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteVector3(color);
					parent.WriteChunk(ChunkType.COLOR_F, memoryStream, writer);
				}
			}
		}

		/// <summary>
		/// Components are expected in 0 to 1; each is multiplied by 255 and truncated by the byte
		/// cast, so 1.0 becomes 255 and 0.5 (127.5) becomes 127.
		/// </summary>
		private void WriteByteColor(ThreeDsBinaryWriter parent, Vector3F color)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteOctet((byte)(color.R * 255f));
					writer.WriteOctet((byte)(color.G * 255f));
					writer.WriteOctet((byte)(color.B * 255f));
					parent.WriteChunk(ChunkType.COLOR_24, memoryStream, writer);
				}
			}
		}

		private void WriteIntPercentage(ThreeDsBinaryWriter parent, ushort percent)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteUShort(percent);
					parent.WriteChunk(ChunkType.INT_PERCENTAGE, memoryStream, writer);
				}
			}
		}

		private void WriteShading(ThreeDsBinaryWriter parent, ushort shading)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					writer.WriteUShort(shading);
					parent.WriteChunk(ChunkType.SHADING, memoryStream, writer);
				}
			}
		}

		private void WriteMesh(ThreeDsBinaryWriter parent, ThreeDSMesh mesh)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The name goes as a zero-terminated string straight into the MESH payload,
					// ahead of the MESH_DATA sub-chunk, not in a chunk of its own.
					writer.WriteAsciiZ(mesh.Name);
					WriteMeshData(writer, mesh);
					parent.WriteChunk(ChunkType.MESH, memoryStream, writer);
				}
			}
		}

		private void WriteMeshData(ThreeDsBinaryWriter parent, ThreeDSMesh mesh)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// Sub-chunk order is vertices, local coordinate system, mesh color, then
					// faces.
					WriteVertices(writer, mesh.Vertices);
					WriteLocalCoordinateSystem(writer, mesh.LocalCoordinateSystem);
					WriteMeshColor(writer);
					WriteFaces(writer, mesh);
					parent.WriteChunk(ChunkType.MESH_DATA, memoryStream, writer);
				}
			}
		}

		private void WriteVertices(ThreeDsBinaryWriter parent, List<Vector3F> vertices)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The count is narrowed to ushort; in an unchecked context, 70000 vertices
					// write 4464 as the count while all 70000 vectors still follow.
					writer.WriteUShort((ushort)vertices.Count);
					foreach (Vector3F item in vertices)
					{
						writer.WriteVector3(item);
					}

					parent.WriteChunk(ChunkType.VERTICES_LIST, memoryStream, writer);
				}
			}
		}

		private void WriteLocalCoordinateSystem(ThreeDsBinaryWriter parent, ThreeDSCoordinateSystem coordinateSystem)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// Three axes, then the center, each written as a Vector3F.
					writer.WriteVector3(coordinateSystem.AxisX);
					writer.WriteVector3(coordinateSystem.AxisY);
					writer.WriteVector3(coordinateSystem.AxisZ);
					writer.WriteVector3(coordinateSystem.Center);
					parent.WriteChunk(ChunkType.LOCAL_COORDINATES_SYSTEM, memoryStream, writer);
				}
			}
		}

		private void WriteMeshColor(ThreeDsBinaryWriter parent)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The payload is a single zero byte, whatever the mesh contains.
					writer.WriteOctet(0);
					parent.WriteChunk(ChunkType.MESH_COLOR_VISIBLE, memoryStream, writer);
				}
			}
		}

		private void WriteFaces(ThreeDsBinaryWriter parent, ThreeDSMesh mesh)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// The face count and face records come first, then the material group
					// sub-chunks, all inside FACES_LIST.
					writer.WriteUShort((ushort)mesh.Faces.Count);
					foreach (ThreeDSFace face in mesh.Faces)
					{
						writer.WriteFace(face);
					}

					foreach (ThreeDSFaceMaterialGroup faceMaterialGroup in mesh.FaceMaterialGroups)
					{
						WriteFaceMaterialGroup(writer, faceMaterialGroup);
					}

					parent.WriteChunk(ChunkType.FACES_LIST, memoryStream, writer);
				}
			}
		}

		private void WriteFaceMaterialGroup(ThreeDsBinaryWriter parent, ThreeDSFaceMaterialGroup group)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
				using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(memoryStream))
				{
					// Payload is the group name, the number of face entries, then each entry as a
					// ushort.
					writer.WriteAsciiZ(group.Name);
					writer.WriteUShort((ushort)group.Faces.Count);
					foreach (ushort face in group.Faces)
					{
						writer.WriteUShort(face);
					}

					parent.WriteChunk(ChunkType.MESH_MATERIAL_GROUP, memoryStream, writer);
				}
			}
		}

		/// <summary>
		/// Wraps the caller's stream, writes the whole chunk tree starting at the main chunk and
		/// flushes before the writer is disposed.
		/// </summary>
		internal void Save(ThreeDSImage image)
		{
			using (ThreeDsBinaryWriter writer = new ThreeDsBinaryWriter(stream))
			{
				WriteMainChunk(writer, image);
				writer.Flush();
			}
		}
	}
}

/*
 * Holds a mesh whose active size can be raised or lowered. The description gives the full element
 * counts and sizes the arrays, while currentDescription starts at zero and counts what is active
 * now. ResizePositions moves that level one position at a time through vertexUpdates, adjusting
 * the counts and rewriting face corners from each update's records. maximumPositions starts at
 * zero, so SetMaximumPositions has to run before ResizePositions can add positions and before
 * SetMinimumPositions, which clamps against it.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public class U3dAuthorMesh : U3dModel
    {
        /// <summary>
        /// Counts for the active level. Each count starts at zero, and ResizePositions adds or
        /// removes each vertex update's contributions.
        /// </summary>
        private U3dAuthorMeshDescription currentDescription;
		/// <summary>
		/// Full counts supplied by the caller. GetDescription returns this same instance.
		/// </summary>
		private U3dAuthorMeshDescription description;
        private uint minimumPositions;
		private uint totalPositions;
        private uint maximumPositions;
        private U3dAuthorFace[] normalFaces;
		private U3dAuthorFace[] diffuseFaces;
        private U3dAuthorFace[] specularFaces;
        /// <summary>
        /// One list per texture coordinate layer, eight in all, indexed by an update's mode minus
        /// TexCoord0.
        /// </summary>
        private List<U3dAuthorFace>[] texCoordFaces;
        private uint[] faceMaterials;
		private uint[] baseVertices;
		private Vector3F[] normals;
		private Vector4F[] diffuseColors;
        private Vector4F[] specularColors;
        private Vector4F[] texCoords;
		/// <summary>
		/// One entry per position. Entry i describes what is added when the active position count
		/// goes from i to i+1.
		/// </summary>
		private U3dAuthorVertexUpdate[] vertexUpdates;
		private U3dAuthorMaterial[] materials;
        internal string name;
        internal Vector3F[] positions;
        internal U3dAuthorFace[] faces;
		internal U3dAuthorMesh(U3dAuthorMeshDescription meshDescription)
		{
			description = meshDescription;
			currentDescription = new U3dAuthorMeshDescription
			{
				NumFaces = 0,
				NumPositions = 0,
				NumNormals = 0,
				NumDiffuseColors = 0,
				NumSpecularColors = 0,
				NumTexCoords = 0,
				NumBaseVertices = 0
			};
			totalPositions = description.NumPositions;
			maximumPositions = 0;
			minimumPositions = 0;
			// Each face array is allocated only when its matching count is non-zero, so the array
			// for an absent attribute stays null.
			if (description.NumPositions > 0)
			{
				faces = new U3dAuthorFace[description.NumFaces];
			}
			if (description.NumNormals > 0)
			{
				normalFaces = new U3dAuthorFace[description.NumFaces];
			}
			if (description.NumDiffuseColors > 0)
			{
				diffuseFaces = new U3dAuthorFace[description.NumFaces];
			}
			if (description.NumSpecularColors > 0)
			{
				specularFaces = new U3dAuthorFace[description.NumFaces];
			}
			faceMaterials = new uint[description.NumFaces];
			texCoordFaces = new List<U3dAuthorFace>[8];
			for (int i = 0; i < 8; i++)
			{
				texCoordFaces[i] = new List<U3dAuthorFace>();
			}
			if (description.NumBaseVertices > 0)
			{
				baseVertices = new uint[description.NumBaseVertices];
			}
			if (description.NumPositions > 0)
			{
				positions = new Vector3F[description.NumPositions];
				vertexUpdates = new U3dAuthorVertexUpdate[description.NumPositions];
			}
			if (description.NumNormals > 0)
			{
				normals = new Vector3F[description.NumNormals];
			}
			if (description.NumDiffuseColors > 0)
			{
				diffuseColors = new Vector4F[description.NumDiffuseColors];
			}
			if (description.NumSpecularColors > 0)
			{
				specularColors = new Vector4F[description.NumSpecularColors];
			}
			if (description.NumTexCoords > 0)
			{
				texCoords = new Vector4F[description.NumTexCoords];
			}
			if (description.NumMaterials > 0)
			{
				materials = new U3dAuthorMaterial[description.NumMaterials];
			}
		}
		internal override DisplayMode ModelType
		{
			get
			{
				return DisplayMode.AuthorMesh;
			}
		}
		internal U3dAuthorMeshDescription GetCurrentDescription()
		{
			return currentDescription;
		}
		internal U3dAuthorMeshDescription GetDescription()
		{
			return description;
		}
		internal uint GetMinimumPositions()
		{
			return minimumPositions;
		}
		/// <summary>
		/// Clamps count to the minimum and then to the maximum, so a maximum below the minimum
		/// wins, and returns the clamped value. Without vertex updates it returns the current
		/// position count unchanged. Example: with limits 0 to 10 and current 4, a request of 6
		/// applies vertexUpdates[4] and [5] and returns 6; a later request of 5 undoes
		/// vertexUpdates[5].
		/// </summary>
		internal uint ResizePositions(uint count)
		{
			if (count < minimumPositions)
			{
				count = minimumPositions;
			}
			if (count > maximumPositions)
			{
				count = maximumPositions;
			}
			if (vertexUpdates == null || vertexUpdates.Length == 0)
			{
				return currentDescription.NumPositions;
			}
			uint result = count;
			U3dAuthorVertexUpdate vertexUpdate;
			uint updateIndex;
			// Growing applies the update for the next position, adds its new element counts and
			// writes OffsetX into the corner selected by Width (the face) and Height (the corner).
			while (count > currentDescription.NumPositions)
			{
				vertexUpdate = vertexUpdates[currentDescription.NumPositions];
				currentDescription.NumPositions += 1u;
				currentDescription.NumFaces += vertexUpdate.NumNewFaces;
				currentDescription.NumNormals += vertexUpdate.NumNewNormals;
				currentDescription.NumDiffuseColors += vertexUpdate.NumNewDiffuseColors;
				currentDescription.NumSpecularColors += vertexUpdate.NumNewSpecularColors;
				currentDescription.NumTexCoords += vertexUpdate.NumNewTexCoords;
				updateIndex = vertexUpdate.NumFaceUpdates;
				// The post-decrement visits indexes NumFaceUpdates-1 down to 0. The final wrap of
				// updateIndex is never used, because it is reset before the next loop.
				while (updateIndex-- > 0u)
				{
					TileHeader update = vertexUpdate.FaceUpdates[(int)updateIndex];
					if (update.Mode >= TileHeader.FaceUpdateKind.TexCoord0 && update.Mode <= TileHeader.FaceUpdateKind.TexCoord7)
					{
						List<U3dAuthorFace> layerFaces = texCoordFaces[update.Mode - TileHeader.FaceUpdateKind.TexCoord0];
						U3dAuthorFace face = layerFaces[(int)update.Width];
						face[(int)update.Height] = update.OffsetX;
						layerFaces[(int)update.Width] = face;
						continue;
					}
					switch (update.Mode)
					{
					case TileHeader.FaceUpdateKind.Position:
						faces[update.Width][(int)update.Height] = update.OffsetX;
						break;
					case TileHeader.FaceUpdateKind.Normal:
						normalFaces[update.Width][(int)update.Height] = update.OffsetX;
						break;
					case TileHeader.FaceUpdateKind.DiffuseColor:
						diffuseFaces[update.Width][(int)update.Height] = update.OffsetX;
						break;
					case TileHeader.FaceUpdateKind.SpecularColor:
						specularFaces[update.Width][(int)update.Height] = update.OffsetX;
						break;
					}
				}
			}
			// Shrinking mirrors growth. The count drops first so that it indexes the update being
			// undone, the counts are subtracted, and OffsetY is written into the same corners.
			while (count < currentDescription.NumPositions)
			{
				currentDescription.NumPositions -= 1u;
				vertexUpdate = vertexUpdates[currentDescription.NumPositions];
				currentDescription.NumFaces -= vertexUpdate.NumNewFaces;
				currentDescription.NumNormals -= vertexUpdate.NumNewNormals;
				currentDescription.NumDiffuseColors -= vertexUpdate.NumNewDiffuseColors;
				currentDescription.NumSpecularColors -= vertexUpdate.NumNewSpecularColors;
				currentDescription.NumTexCoords -= vertexUpdate.NumNewTexCoords;
				updateIndex = vertexUpdate.NumFaceUpdates;
				while (updateIndex-- > 0u)
				{
					TileHeader update = vertexUpdate.FaceUpdates[(int)updateIndex];
					if (update.Mode >= TileHeader.FaceUpdateKind.TexCoord0 && update.Mode <= TileHeader.FaceUpdateKind.TexCoord7)
					{
						List<U3dAuthorFace> layerFaces = texCoordFaces[update.Mode - TileHeader.FaceUpdateKind.TexCoord0];
						U3dAuthorFace face = layerFaces[(int)update.Width];
						face[(int)update.Height] = update.OffsetY;
						layerFaces[(int)update.Width] = face;
						continue;
					}
					switch (update.Mode)
					{
					case TileHeader.FaceUpdateKind.Position:
						faces[update.Width][(int)update.Height] = update.OffsetY;
						break;
					case TileHeader.FaceUpdateKind.Normal:
						normalFaces[update.Width][(int)update.Height] = update.OffsetY;
						break;
					case TileHeader.FaceUpdateKind.DiffuseColor:
						diffuseFaces[update.Width][(int)update.Height] = update.OffsetY;
						break;
					case TileHeader.FaceUpdateKind.SpecularColor:
						specularFaces[update.Width][(int)update.Height] = update.OffsetY;
						break;
					}
				}
			}
			return result;
		}
		internal uint GetTotalPositions()
		{
			return totalPositions;
		}
		internal void SetFace(uint index, U3dAuthorFace face)
		{
			faces[index] = face;
		}
		internal void SetVertexUpdate(uint index, U3dAuthorVertexUpdate vertexUpdate)
		{
			vertexUpdates[index] = vertexUpdate;
		}
		internal void GetFace(uint index, out U3dAuthorFace face)
		{
			face = faces[index];
		}
		internal void GetPosition(uint index, out Vector3F position)
		{
			position = positions[index];
		}
		internal void SetPosition(uint index, Vector3F position)
		{
			positions[index] = position;
		}
		internal void SetMaximumPositions(uint value)
		{
			maximumPositions = value;
		}
		internal uint GetMaximumPositions()
		{
			return maximumPositions;
		}
		internal void SetTotalPositions(uint value)
		{
			totalPositions = value;
		}
		/// <summary>
		/// Values below 3 become 0, and anything above the maximum is capped: with a maximum of 4,
		/// an input of 2 gives 0 and an input of 5 gives 4.
		/// </summary>
		internal void SetMinimumPositions(uint value)
		{
			if (value < 3u)
			{
				value = 0u;
			}
			if (value > maximumPositions)
			{
				value = maximumPositions;
			}
			minimumPositions = value;
		}
	}
}

/*
 * Holds the authoring data of a line set: attribute pools for positions, normals, diffuse and
 * specular colors and texture coordinates, and, for each line, index records into those pools plus
 * a material index. The constructor sizes every pool and per-line table once from a
 * U3dAuthorLineSetDescription. It creates a pool and its line table only when the matching count
 * is above zero, so unused attributes stay null. Indexed get and set pairs then read and write
 * single entries, which hold default values until set. A shallow snapshot of the description is
 * kept beside the live one, and NormalizeNormals walks the normals by the snapshot's count.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
    /// <summary>
    /// Represents author line set.
    /// </summary>
    [ComVisible(false)]
    public class U3dAuthorLineSet : U3dModel
    {
        /// <summary>
        /// Positions.
        /// </summary>
        public Vector3F[] Positions;

        /// <summary>
        /// Position lines.
        /// </summary>
        public U3dLineIndices[] PositionLines;

        /// <summary>
        /// Material of each line.
        /// </summary>
        public readonly uint[] MaterialsLines;

        /// <summary>
        /// Shallow snapshot of the description taken at construction. Its counts keep their values
        /// even if the caller later edits the live description, and it shares the same Shaders list
        /// object with it.
        /// </summary>
        private readonly U3dAuthorLineSetDescription descriptionCopy;
        /// <summary>
        /// Live description passed in by the caller and returned as-is by GetDescription, so edits
        /// made through either reference are seen by both.
        /// </summary>
        private readonly U3dAuthorLineSetDescription description;
        private readonly U3dLineIndices[] normalLines;
        private readonly U3dLineIndices[] diffuseLines;
        private readonly U3dLineIndices[] specularLines;
        private readonly List<U3dLineIndices>[] texLayerLines;
        private readonly Vector3F[] normals;
        private readonly Vector4F[] diffuseColors;
        private readonly Vector4F[] specularColors;
        private readonly Vector4F[] texCoords;
        private readonly U3dAuthorMaterial[] materials;

        /// <summary>
        /// Every array is sized once here from the description counts, and changing those counts
        /// afterwards resizes nothing. Example: NumLines 3, NumPositions 4 and NumNormals 0 give
        /// Positions of length 4, PositionLines and MaterialsLines of length 3, and normals and
        /// normalLines left null.
        /// </summary>
        internal U3dAuthorLineSet(U3dAuthorLineSetDescription description)
        {
            this.description = description;
            descriptionCopy = description.Copy();
            // Each per-line index table exists only when its attribute pool does. With a zero
            // count the table stays null, and its get and set methods throw
            // NullReferenceException.
            if (this.description.NumPositions > 0)
            {
                PositionLines = new U3dLineIndices[this.description.NumLines];
            }
            if (this.description.NumNormals > 0)
            {
                normalLines = new U3dLineIndices[this.description.NumLines];
            }
            if (this.description.NumDiffuseColors > 0)
            {
                diffuseLines = new U3dLineIndices[this.description.NumLines];
            }
            if (this.description.NumSpecularColors > 0)
            {
                specularLines = new U3dLineIndices[this.description.NumLines];
            }

            // Unlike the other per-line tables, this one is allocated whatever the attribute
            // counts are, with length NumLines, or zero when NumLines is 0.
            MaterialsLines = new uint[this.description.NumLines];

            // Eight texture layers are always created. With texture coordinates each list holds
            // one entry per line; otherwise it stays empty and SetTexLayerLine throws.
            texLayerLines = new List<U3dLineIndices>[8];
            for (int i = 0;i < 8; ++i)
            {
                texLayerLines[i] = new List<U3dLineIndices>();
                if (this.description.NumTexCoords > 0)
                {
                    texLayerLines[i].AddRange(new U3dLineIndices[this.description.NumLines]);
                }
            }

            if (this.description.NumPositions > 0)
            {
                Positions = new Vector3F[this.description.NumPositions];
            }

            if (this.description.NumNormals > 0)
            {
                normals = new Vector3F[this.description.NumNormals];
            }

            if (this.description.NumDiffuseColors > 0)
            {
                diffuseColors = new Vector4F[this.description.NumDiffuseColors];
            }

            if (this.description.NumSpecularColors > 0)
            {
                specularColors = new Vector4F[this.description.NumSpecularColors];
            }

            if (this.description.NumTexCoords > 0)
            {
                texCoords = new Vector4F[this.description.NumTexCoords];
            }

            // Materials are taken by position from the description's Shaders list, so Shaders must
            // hold at least NumMaterials entries or the list indexer throws
            // ArgumentOutOfRangeException.
            if (this.description.NumMaterials > 0)
            {
                materials = new U3dAuthorMaterial[this.description.NumMaterials];
                for (int i = 0; i < this.description.NumMaterials; ++i)
                {
                    materials[i] = this.description.Shaders[(int)i];
                }
            }
        }

        /// <summary>
        /// Identifies this model to the U3dModel hierarchy as a line element.
        /// </summary>
        internal override DisplayMode ElementTypeId()
        {
            return DisplayMode.Lines;
        }

        /// <summary>
        /// Returns the construction-time snapshot, not the live description.
        /// </summary>
        internal U3dAuthorLineSetDescription GetDescriptionCopy()
        {
            return this.descriptionCopy;
        }

        internal U3dAuthorLineSetDescription GetDescription()
        {
            return this.description;
        }

        /// <summary>
        /// Replaces each stored normal with its normalized form in place. The loop bound comes from
        /// the snapshot, whose NumNormals equals the length of normals because both were read from
        /// the same description in the constructor. With zero normals the loop does not run, so the
        /// null array is never touched.
        /// </summary>
        internal void NormalizeNormals()
        {
            for (int i = 0; i < descriptionCopy.NumNormals; ++i)
            {
                normals[i] = normals[i].Normalized();
            }
        }

        /// <summary>
        /// The accessors index directly, with no bounds or null check, so an index at or past the
        /// pool length throws IndexOutOfRangeException.
        /// </summary>
        internal void GetPosition(uint index, out Vector3F result)
        {
            result = Positions[index];
        }

        internal void SetPosition(uint index, Vector3F data)
        {
            Positions[index] = data;
        }

        internal void GetNormal(uint index, out Vector3F result)
        {
            result = normals[index];
        }

        internal void SetNormal(uint index, Vector3F data)
        {
            normals[index] = data;
        }

        internal void GetDiffuseColor(uint index, out Vector4F result)
        {
            result = diffuseColors[index];
        }

        internal void SetDiffuseColor(uint index, Vector4F data)
        {
            diffuseColors[index] = data;
        }

        internal void GetSpecularColor(uint index, out Vector4F result)
        {
            result = specularColors[index];
        }

        internal void SetSpecularColor(uint index, Vector4F data)
        {
            specularColors[index] = data;
        }

        internal void GetTexCoord(uint index, out Vector4F result)
        {
            result = texCoords[index];
        }

        internal void SetTexCoord(uint index, Vector4F data)
        {
            texCoords[index] = data;
        }

        /// <summary>
        /// Returns the stored record for that line. A record that was never set comes back as the
        /// default value of U3dLineIndices.
        /// </summary>
        internal void GetPositionLines(uint index, out U3dLineIndices result)
        {
            result = PositionLines[index];
        }

        internal void SetPositionLines(uint index, U3dLineIndices data)
        {
            PositionLines[index] = data;
        }

        internal void GetNormalLines(uint index, out U3dLineIndices result)
        {
            result = normalLines[index];
        }

        internal void SetNormalLines(uint index, U3dLineIndices data)
        {
            normalLines[index] = data;
        }

        internal void GetDiffuseLines(uint index, out U3dLineIndices result)
        {
            result = diffuseLines[index];
        }

        internal void SetDiffuseLines(uint index, U3dLineIndices data)
        {
            diffuseLines[index] = data;
        }

        internal void GetSpecularLines(uint index, out U3dLineIndices result)
        {
            result = specularLines[index];
        }

        internal void SetSpecularLines(uint index, U3dLineIndices data)
        {
            specularLines[index] = data;
        }

        /// <summary>
        /// Layer picks one of the eight lists, so a layer of 8 or more throws
        /// IndexOutOfRangeException. Index is cast to int for the list indexer and must be below
        /// NumLines.
        /// </summary>
        internal void GetTexLayerLine(uint layer, uint index, out U3dLineIndices result)
        {
            result = texLayerLines[layer][(int)index];
        }

        internal void SetTexLayerLine(uint layer, uint index, U3dLineIndices data)
        {
            // Assigns through the list indexer, which replaces an existing entry and cannot grow
            // the list.
            texLayerLines[layer][(int)index] = data;
        }

        internal void GetMaterialLine(uint index, out uint result)
        {
            result = MaterialsLines[index];
        }

        internal void SetMaterialLine(uint index, uint data)
        {
            MaterialsLines[index] = data;
        }

        /// <summary>
        /// The index refers to the materials array copied in the constructor, which is null when
        /// NumMaterials was zero.
        /// </summary>
        internal void GetMaterial(uint index, out U3dAuthorMaterial result)
        {
            result = materials[index];
        }
    }
}

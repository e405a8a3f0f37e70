using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
    /// <summary>
    /// Represents author line set description.
    /// </summary>
    [ComVisible(false)]
    public class U3dAuthorLineSetDescription
    {
        /// <summary>
        /// Number of lines.
        /// </summary>
        public uint NumLines;
        /// <summary>
        /// Number of positions.
        /// </summary>
        public uint NumPositions;
        /// <summary>
        /// Number of normals.
        /// </summary>
        public uint NumNormals;
        /// <summary>
        /// Number of diffuse colors.
        /// </summary>
        public uint NumDiffuseColors;
        /// <summary>
        /// Number of specular colors.
        /// </summary>
        public uint NumSpecularColors;
        /// <summary>
        /// Number of texture coordinates.
        /// </summary>
        public uint NumTexCoords;
        /// <summary>
        /// Number of materials.
        /// </summary>
        public uint NumMaterials;
        /// <summary>
        /// Inverse quantization of positions.
        /// </summary>
        public float InverseQuantPosition;
        /// <summary>
        /// Inverse quantization of normals.
        /// </summary>
        public float InverseQuantNormal;
        /// <summary>
        /// Inverse quantization of texture coordinates.
        /// </summary>
        public float InverseQuantTexCoord;
        /// <summary>
        /// Inverse quantization of diffuse colors.
        /// </summary>
        public float InverseQuantDiffuseColor;
        /// <summary>
        /// Inverse quantization of specular colors.
        /// </summary>
        public float InverseQuantSpecularColor;

        /// <summary>
        /// Created lazily, so the getter never returns null unless a caller assigns null; the next
        /// get then replaces it with a new empty list.
        /// </summary>
        private List<U3dAuthorMaterial> shaders;

        /// <summary>
        /// Shaders.
        /// </summary>
        public List<U3dAuthorMaterial> Shaders
        {
            get
            {
                if (shaders == null)
                {
                    shaders = new List<U3dAuthorMaterial>();
                }
                return shaders;
            }
            // Assigning a list stores the reference itself, so later edits to that list show
            // through this description and any copies made after assignment.
            set
            {
                shaders = value;
            }
        }

        /// <summary>
        /// Creates a shallow copy.
        /// </summary>
        /// <returns></returns>
        public U3dAuthorLineSetDescription Copy()
        {
            // MemberwiseClone copies the counts and quantisation values, but the clone shares the
            // same shaders list reference; adding to one list is seen by both.
            var result = (U3dAuthorLineSetDescription)MemberwiseClone();
            return result;
        }
    }
}

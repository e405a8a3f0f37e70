/*
 * Carries the element counts, quantization factors and material list that size and describe an
 * author mesh. U3dAuthorMesh also uses this type as its running count record.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public class U3dAuthorMeshDescription
    {
        public uint NumFaces;
		public uint NumPositions;
		public uint NumNormals;
		public uint NumDiffuseColors;
        public uint NumSpecularColors;
        public uint NumTexCoords;
        public uint NumMaterials;
        public uint NumBaseVertices;
		public bool ExcludeNormals;
		public float InverseQuantPosition;
		public float InverseQuantNormal;
		public float InverseQuantTexCoord;
        public float InverseQuantDiffuseColor;
        public float InverseQuantSpecularColor;
        private List<U3dAuthorMaterial> shaders;
        /// <summary>
        /// The getter creates an empty list when none is held, so it never returns null, even after
        /// null is assigned.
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
			set
			{
				shaders = value;
			}
		}
	}
}

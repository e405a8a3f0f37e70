/*
 * Holds a plain mesh as a name plus lists of positions, normals, diffuse and specular colors,
 * texture coordinates and faces. Each list is created once in the constructor and handed out
 * directly by its getter, so callers fill and read it in place. The Has methods report whether a
 * list is non-empty, and ModelType reports DisplayMode.Mesh rather than the author-mesh kind.
 */
namespace ZenviNor.FileFormats.U3d.Elements {
using System.Runtime.InteropServices;
using System.Collections.Generic;

    [ComVisible(false)]
    public class U3dBaseMesh : U3dModel
    {
        internal string name;
        /// <summary>
        /// readonly fixes which list instance is held, not its contents. The getters return these
        /// same lists.
        /// </summary>
        private readonly List<Vector3F> positions;
        private readonly List<Vector3F> normals;
        private readonly List<Vector4F> diffuseColors;
        private readonly List<Vector4F> specularColors;
        private readonly List<Vector4F> texCoords;
        private readonly List<U3dFace> faces;
        internal U3dBaseMesh(string meshName)
        {
            name = meshName;
            positions = new List<Vector3F>();
            normals = new List<Vector3F>();
            diffuseColors = new List<Vector4F>();
            specularColors = new List<Vector4F>();
            texCoords = new List<Vector4F>();
            faces = new List<U3dFace>();
        }
        /// <summary>
        /// True when the positions list holds at least one entry. The other Has methods test their
        /// own lists the same way.
        /// </summary>
        internal bool HasPositions()
        {
            return GetPositions().Count > 0;
        }
        internal List<Vector3F> GetPositions()
        {
            return positions;
        }
        internal bool HasNormals()
        {
            return GetNormals().Count > 0;
        }
        internal List<Vector3F> GetNormals()
        {
            return normals;
        }
        internal bool HasDiffuseColors()
        {
            return GetDiffuseColors().Count > 0;
        }
        internal List<Vector4F> GetDiffuseColors()
        {
            return diffuseColors;
        }
        internal bool HasSpecularColors()
        {
            return GetSpecularColors().Count > 0;
        }
        internal List<Vector4F> GetSpecularColors()
        {
            return specularColors;
        }
        internal List<Vector4F> GetTexCoords()
        {
            return texCoords;
        }
        internal List<U3dFace> GetFaces()
        {
            return faces;
        }
        internal override DisplayMode ModelType
        {
            get
            {
                return DisplayMode.Mesh;
            }
        }

    }
}

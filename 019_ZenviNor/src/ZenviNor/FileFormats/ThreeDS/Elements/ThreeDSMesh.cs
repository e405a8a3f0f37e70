using System;
using System.Collections.Generic;

namespace ZenviNor.FileFormats.ThreeDS.Elements
{
    /// <summary>
    /// Contains vertices, faces, and mapping coordinates.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ThreeDSMesh
    {
        /// <summary>
        /// Mesh name.
        /// </summary>
        private String name;
        /// <summary>
        /// Whether this mesh should be shown initially.
        /// </summary>
        private Boolean visible;
        /// <summary>
        /// Origin on local coordinate system (OLE).
        /// </summary>
        private ThreeDSCoordinateSystem localCoordinateSystem;
        /// <summary>
        /// Mesh vertices.
        /// </summary>
        private readonly List<Vector3F> vertices;
        /// <summary>
        /// Mesh faces.
        /// </summary>
        private readonly List<ThreeDSFace> faces;
        /// <summary>
        /// Facemat face groups.
        /// </summary>
        private readonly List<ThreeDSFaceMaterialGroup> faceMaterialGroups;
        /// <summary>
        /// Mapping coordinates.
        /// </summary>
        private readonly List<ThreeDSVectorUV> mappingCoordinates;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDSMesh"/> class.
        /// </summary>
        /// <param name="name">Mesh name.</param>
        public ThreeDSMesh(String name)
        {
            // A new mesh starts with an identity local coordinate system, axes along X, Y and Z
            // and centred on the origin, so a mesh with no coordinate data still has a usable
            // frame.
            this.Name = name;
            // The four lists are created here and only exposed through getters, so callers fill
            // them in place and the Has* checks never see null.
            this.vertices = new List<Vector3F>();
            this.faces = new List<ThreeDSFace>();
            this.faceMaterialGroups = new List<ThreeDSFaceMaterialGroup>();
            this.mappingCoordinates = new List<ThreeDSVectorUV>();
            this.LocalCoordinateSystem = new ThreeDSCoordinateSystem()
            {
                AxisX = new Vector3F(1, 0, 0),
                AxisY = new Vector3F(0, 1, 0),
                AxisZ = new Vector3F(0, 0, 1),
                Center = new Vector3F(0, 0, 0)
            };
        }

        /// <summary>
        /// Mesh name.
        /// </summary>
        public String Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Whether this mesh should be shown initially.
        /// </summary>
        public Boolean Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                this.visible = value;
            }
        }

        /// <summary>
        /// Origin on local coordinate system (OLE).
        /// </summary>
        public ThreeDSCoordinateSystem LocalCoordinateSystem
        {
            get
            {
                return this.localCoordinateSystem;
            }

            set
            {
                this.localCoordinateSystem = value;
            }
        }

        /// <summary>
        /// Whether this mesh has any vertices.
        /// </summary>
        public Boolean HasVertices
        {
            get
            {
                // True as soon as one vertex exists, whether or not any face refers to it.
                return this.Vertices.Count > 0;
            }
        }

        /// <summary>
        /// Mesh vertices.
        /// </summary>
        public List<Vector3F> Vertices
        {
            get
            {
                return this.vertices;
            }
        }

        /// <summary>
        /// Whether this mesh has any faces.
        /// </summary>
        public Boolean HasFaces
        {
            get
            {
                return this.Faces.Count > 0;
            }
        }

        /// <summary>
        /// Mesh faces.
        /// </summary>
        public List<ThreeDSFace> Faces
        {
            get
            {
                return this.faces;
            }
        }

        /// <summary>
        /// Whether this mesh has any facemat face groups.
        /// </summary>
        public Boolean HasFaceMaterialGroups
        {
            get
            {
                return this.FaceMaterialGroups.Count > 0;
            }
        }

        /// <summary>
        /// Facemat face groups.
        /// </summary>
        public List<ThreeDSFaceMaterialGroup> FaceMaterialGroups
        {
            get
            {
                return this.faceMaterialGroups;
            }
        }

        /// <summary>
        /// Whether this mesh has any mapping coordinates.
        /// </summary>
        public Boolean HasMappingCoordinates
        {
            get
            {
                // Mapping coordinates are held as a plain list beside Vertices; nothing here keeps
                // the two lists the same length.
                return this.MappingCoordinates.Count > 0;
            }
        }

        /// <summary>
        /// Mapping coordinates.
        /// </summary>
        public List<ThreeDSVectorUV> MappingCoordinates
        {
            get
            {
                return this.mappingCoordinates;
            }
        }

        /// <summary>
        /// Creates a face.
        /// </summary>
        /// <param name="faceInfo">The given face info.</param>
        /// <param name="a">Vertex number.</param>
        /// <param name="b">Vertex number.</param>
        /// <param name="c">Vertex number.</param>
        /// <param name="index">Face number.</param>
        internal void AddFace(ushort faceInfo, ushort a, ushort b, ushort c, out ushort index)
        {
            // The returned index is the face count before any add, so a degenerate triangle gets
            // the index the next real face will also use; callers can map several input faces to
            // one stored index.
            index = (ushort)this.Faces.Count;
            // Triangles with a repeated vertex enclose no area and are dropped, so Faces may end
            // up shorter than the number of faces read. For example, (4, 4, 7) is skipped.
            if (b != c && c != a && b != a)
            {
                List<ThreeDSFace> list = this.Faces;
                var face = new ThreeDSFace();
                face.FaceInfo = faceInfo;
                // The vertex numbers are stored as given and are not checked against Vertices; an
                // index past the vertex count only shows up when the face is used.
                face.Poly = new ThreeDSPoly(a, b, c);
                list.Add(face);
            }
        }

        /// <summary>
        /// Find the group face with the given name.
        /// </summary>
        /// <param name="name">The material name.</param>
        internal ThreeDSFaceMaterialGroup FindFaceMaterialGroup(string name)
        {
            // Name matching is an ordinal, case-sensitive string comparison; the first group with
            // that name wins, and null comes back when none matches.
            var found = default(ThreeDSFaceMaterialGroup);
            foreach (ThreeDSFaceMaterialGroup faceGroup in this.FaceMaterialGroups)
            {
                if (faceGroup.Name == name)
                {
                    found = faceGroup;
                    break;
                }
            }

            return found;
        }
    }

    /// <summary>
    /// Contains reference to three vertices, between which a visible 
    /// surface is defined. See ZenviNor.FileFormats.ThreeDS.Elements.ThreeDSFace.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct ThreeDSPoly
    {
        /// <summary>
        /// Vertex A in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        private ushort a;
        /// <summary>
        /// Vertex B in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        private ushort b;
        /// <summary>
		/// Vertex C in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        private ushort c;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDSPoly"/> structure.
        /// </summary>
        /// <param name="a">The vertex with index A.</param>
        /// <param name="b">The vertex with index B.</param>
        /// <param name="c">The vertex with index C.</param>
        public ThreeDSPoly(ushort a, ushort b, ushort c)
        {
            this.A = a;
            this.B = b;
            this.C = c;
        }

        /// <summary>
        /// Vertex A in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        public ushort A
        {
            get
            {
                return this.a;
            }

            set
            {
                this.a = value;
            }
        }

        /// <summary>
        /// Vertex B in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        public ushort B
        {
            get
            {
                return this.b;
            }

            set
            {
                this.b = value;
            }
        }

        /// <summary>
        /// Vertex C in the vertices collection of a <see cref="ThreeDSMesh"/>.
        /// </summary>
        public ushort C
        {
            get
            {
                return this.c;
            }

            set
            {
                this.c = value;
            }
        }

        /// <summary>
        /// Returns the Polygon in a A, B, C format.
        /// </summary>
        /// <returns>The polygon in A, B, C format.</returns>
        public override String ToString()
        {
            // Uses the current culture, although ushort values print the same in every culture.
            return String.Format("{0}, {1}, {2}", this.A, this.B, this.C);
        }
    }

    /// <summary>
    /// Contains the data of a single texture.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct ThreeDSTexture
    {
        /// <summary>
        /// Strength. This is usually 100%, but to facilitate using a material with multiple textures, 
        /// materials can have a reduced-strength texture.
        /// </summary>
        private ushort percent;
        /// <summary>
        /// Name of the texture.
        /// </summary>
        private String fileName;
        /// <summary>
        /// U-direction scale.
        /// </summary>
        private float uScale;
        /// <summary>
        /// V-direction scale.
        /// </summary>
        private float vScale;
        /// <summary>
        /// U-direction offset.
        /// </summary>
        private float uOffset;
        /// <summary>
        /// V-direction offset.
        /// </summary>
        private float vOffset;
        /// <summary>
        /// Tiling flags.
        /// </summary>
        private ushort tiling;

        /// <summary>
        /// Strength. This is usually 100%, but to facilitate using a material with multiple textures, 
        /// materials can have a reduced-strength texture.
        /// </summary>
        public ushort Percent
        {
            get
            {
                return this.percent;
            }

            set
            {
                this.percent = value;
            }
        }

        /// <summary>
        /// Name of the texture.
        /// </summary>
        public String FileName
        {
            get
            {
                return this.fileName;
            }

            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// U-direction scale.
        /// </summary>
        public float UScale
        {
            get
            {
                return this.uScale;
            }

            set
            {
                this.uScale = value;
            }
        }

        /// <summary>
        /// V-direction scale.
        /// </summary>
        public float VScale
        {
            get
            {
                return this.vScale;
            }

            set
            {
                this.vScale = value;
            }
        }

        /// <summary>
        /// U-direction offset.
        /// </summary>
        public float UOffset
        {
            get
            {
                return this.uOffset;
            }

            set
            {
                this.uOffset = value;
            }
        }

        /// <summary>
        /// V-direction offset.
        /// </summary>
        public float VOffset
        {
            get
            {
                return this.vOffset;
            }

            set
            {
                this.vOffset = value;
            }
        }

        /// <summary>
        /// Tiling flags.
        /// </summary>
        public ushort Tiling
        {
            get
            {
                return this.tiling;
            }

            set
            {
                this.tiling = value;
            }
        }
    }

    /// <summary>
    /// Structure with U and V coordinates.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct ThreeDSVectorUV
    {
        /// <summary>
        /// U coordinate.
        /// </summary>
        private float u;
        /// <summary>
        /// V coordinate.
        /// </summary>
        private float v;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThreeDSVectorUV"/> structure.
        /// </summary>
        /// <param name="u">U Coordinate.</param>
        /// <param name="v">V Coordinate.</param>
        public ThreeDSVectorUV(float u, float v)
        {
            this.U = u;
            this.V = v;
        }

        /// <summary>
        /// U coordinate.
        /// </summary>
        public float U
        {
            get
            {
                return this.u;
            }

            set
            {
                this.u = value;
            }
        }

        /// <summary>
        /// V coordinate.
        /// </summary>
        public float V
        {
            get
            {
                return this.v;
            }

            set
            {
                this.v = value;
            }
        }

        /// <summary>
        /// Returns UV in a U, V format.
        /// </summary>
        /// <returns>The UV in U, V format.</returns>
        public override String ToString()
        {
            // Float formatting follows the current culture, so the decimal separator may be a
            // comma. For example, 0.5 may print as "0,5".
            return String.Format("{0}, {1}", this.U, this.V);
        }
    }
}

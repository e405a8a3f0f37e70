using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.ThreeDS.Elements;

namespace ZenviNor.FileFormats.ThreeDS
{
    /// <summary>
    /// Describes a 3DS image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ThreeDSImage : Image
    {
        /// <summary>
        /// The width.
        /// </summary>
        private int width;
        /// <summary>
        /// The height.
        /// </summary>
        private int height;
        /// <summary>
        /// The depth.
        /// </summary>
        private int depth;
        /// <summary>
        /// Materials of faces groups.
        /// </summary>
        private Dictionary<ThreeDSFaceMaterialGroup, ColorRgba> faceMaterialMaterials;
        /// <summary>
        /// The image you are working with.
        /// </summary>
        private ThreeDsImageExporter bitmap;
        /// <summary>
        /// Rendered data of the 3d image.
        /// </summary>
        private DrawingGroup points;

        /// <summary>
        /// Version of 3ds.
        /// </summary>
        private uint threeDSVersion;
        /// <summary>
        /// Version of mesh.
        /// </summary>
        private uint meshVersion;
        /// <summary>
        /// Ambient light color.
        /// </summary>
        private Vector3F ambientLight;

        /// <summary>
        /// Materials list.
        /// </summary>
        private readonly List<ThreeDSMaterial> materials;
        /// <summary>
        /// 3d Meshes list.
        /// </summary>
        private readonly List<ThreeDSMesh> meshes;

        /// <summary>
        /// Creates a new instance of <see cref="ThreeDSImage"/> class.
        /// </summary>
        public ThreeDSImage()
            : base()
        {
            // A new image reports version 3 for both the file and the mesh until the reader sets
            // them from the file.
            this.SetThreeDSVersion(3);
            this.SetMeshVersion(3);
            this.materials = new List<ThreeDSMaterial>();
            this.meshes = new List<ThreeDSMesh>();
            // The exporter is created once and keeps this image, so later changes to Meshes and
            // Materials are seen the next time UpdateImage runs.
            this.SetImage(new ThreeDsImageExporter(this, new ObserverPoint()));
        }

        /// <summary>
        /// Gets the width of the image.
        /// </summary>
        /// <value>The width of the image.</value>
        public override int Width
        {
            get
            {
                return this.width;
            }
        }

        /// <summary>
        /// Gets the height of the image.
        /// </summary>
        /// <value>The height of the image.</value>
        public override int Height
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Gets the depth of the image.
        /// </summary>
        /// <value>The depth of the image.</value>
        public override int Depth
        {
            get
            {
                return this.depth;
            }
        }

        /// <summary>
        /// Gets the scene object.
        /// </summary>
        /// <returns>Scene object.</returns>
        internal ThreeDsImageExporter GetScene()
        {
            return this.bitmap;
        }

        /// <summary>
        /// Sets the scene object.
        /// </summary>
        /// <param name="image">Scene object.</param>
        private void SetImage(ThreeDsImageExporter image)
        {
            this.bitmap
                = image;
        }

        /// <summary>
        /// Gets a value indicating whether object is cached.
        /// </summary>
        /// <returns>If the object is cached returns <c>true</c>, otherwise <c>false</c>.</returns>
        public override bool IsCached
        {
            // Always true: the image data is held in memory, not loaded on demand.
            get { return true; }
        }

        /// <summary>
        /// Gets the image data.
        /// </summary>
        /// <returns>Image data.</returns>
        internal DrawingGroup GetImageData()
        {
            return this.points;
        }

        /// <summary>
        /// Sets the image data.
        /// </summary>
        /// <param name="point">Image data.</param>
        internal void SetImageData(DrawingGroup point)
        {
            this.points = point;
        }

        /// <summary>
        /// Gets a value indicating whether is 3d image.
        /// </summary>
        internal override bool Is3D
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the color of the material used by the given face group.
        /// Returns the default color if no such material exists.
        /// </summary>
        /// <param name="group">The face material group.</param>
        /// <returns>Material color.</returns>
        internal ColorRgba GetMaterialColor(ThreeDSFaceMaterialGroup group)
        {
            // The cache is created on first use, so a lookup on an image that is never rendered
            // allocates nothing.
            if (this.faceMaterialMaterials == null)
            {
                this.faceMaterialMaterials = new Dictionary<ThreeDSFaceMaterialGroup, ColorRgba>(); 
            }

            // Results are cached per group object until the next UpdateImage call, which clears
            // the cache so edited materials are read again.
            if (this.faceMaterialMaterials.ContainsKey(group))
            {
                return this.faceMaterialMaterials[group];
            }

            // The default color is all zeros and is used, and cached, for a group with no faces or
            // with no material of the same name.
            var colorTransparency = default(ColorRgba);
            if (group.HasFaces)
            {
                // The first material whose name equals the group name exactly is used; later
                // duplicates are ignored.
                for (int floorIndex = 0; floorIndex < this.Materials.Count; floorIndex++)
                {
                    if (this.Materials[floorIndex].Name == group.Name)
                    {
                        Vector3F color = this.Materials[floorIndex].DiffuseColor;
                        // Transparency percent is turned into alpha, where 100 means opaque. For
                        // example, 25 percent transparency gives (100 - 25) / 100 = 0.75.
                        float transparency = (100 - this.Materials[floorIndex].TransparencyPercent) / 100f;
                        colorTransparency = new ColorRgba(color.R, color.G, color.B, transparency);
                        break;
                    }
                }
            }

            // Add is safe here because the key was checked just above and this method is the only
            // one that writes to the cache.
            this.faceMaterialMaterials.Add(group, colorTransparency);
            return colorTransparency;
        }

        /// <summary>
        /// Gets face material color by face index.
        /// </summary>
        /// <param name="mesh">Selected 3d mesh.</param>
        /// <param name="faceIndex">Face index.</param>
        /// <param name="material">Material.</param>
        internal bool TryGetFaceColor(ThreeDSMesh mesh, ushort faceIndex, out ColorRgba material)
        {
            // With no materials or no groups, no lookup is done and the caller gets false with a
            // default color.
            if (this.HasMaterials && mesh.HasFaceMaterialGroups)
            {
                var faceMaterialGroup = default(ThreeDSFaceMaterialGroup);
                foreach (ThreeDSFaceMaterialGroup groupFace in mesh.FaceMaterialGroups)
                {
                    // A face that belongs to several groups takes the color of the first group
                    // listed that contains it.
                    if (groupFace.Faces.Contains(faceIndex))
                    {
                        faceMaterialGroup = groupFace;
                        material = this.GetMaterialColor(faceMaterialGroup);
                        return true;
                    }
                }
            }

            material = default(ColorRgba);
            return false;
        }

        /// <summary>
        /// Update image data.
        /// </summary>
        public void UpdateImage()
        {
            // Calculate must run first, because the extents read next come from its result.
            this.GetScene().Calculate();
            // The extents are cut to whole numbers by the casts, so an extent of 2.9 is stored as
            // 2.
            this.width = (int)this.GetScene().GetWidth();
            this.height = (int)this.GetScene().GetHeight();
            this.depth = (int)this.GetScene().GetDepth();

            // Cached group colors are dropped so material changes made since the last render are used.
            this.faceMaterialMaterials = null;

            // The drawing data is rebuilt after the extents are set, and it replaces any earlier
            // result completely.
            this.SetImageData(new ThreeDsDrawingRenderer(this, default(FillMode)).CreateRasterResult(false));
        }

        /// <summary>
        /// Gets the 3DS version.
        /// </summary>
        public uint ThreeDSVersion
        {
            get
            {
                return this.threeDSVersion;
            }
        }

        /// <summary>
        /// Sets the 3DS version.
        /// </summary>
        /// <param name="value">3DS version value.</param>
        internal void SetThreeDSVersion(uint value)
        {
            this.threeDSVersion = value;
        }

        /// <summary>
        /// Gets the mesh version.
        /// </summary>
        public uint MeshVersion
        {
            get
            {
                return this.meshVersion;
            }
        }

        /// <summary>
        /// Sets 3Ds mesh version.
        /// </summary>
        /// <param name="value">Version.</param>
        internal void SetMeshVersion(uint value)
        {
            this.meshVersion = value;
        }

        /// <summary>
        /// Gets the ambient light color. This value applies to all materials with isAmbientLight == true.
        /// </summary>
        public Vector3F AmbientLight
        {
            get
            {
                return this.ambientLight;
            }

            set
            {
                this.ambientLight = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether materials exists
        /// </summary>
        public bool HasMaterials
        {
            get
            {
                return this.Materials.Count > 0;
            }
        }

        /// <summary>
        /// Gets the materials used by this image.
        /// </summary>
        public List<ThreeDSMaterial> Materials
        {
            get
            {
                return this.materials;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the image has any mesh.
        /// </summary>
        public bool HasMeshes
        {
            get
            {
                return this.Meshes.Count > 0;
            }
        }

        /// <summary>
        /// 3D meshes.
        /// </summary>
        public List<ThreeDSMesh> Meshes
        {
            get
            {
                return this.meshes;
            }
        }
    }
}

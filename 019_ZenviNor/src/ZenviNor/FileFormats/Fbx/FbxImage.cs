/*
 * Presents an FBX scene as a 3D Image. It keeps the file version and format information and takes
 * its dimensions from the scene's bounding box when constructed.
 */
using ZenviNor.Cad3DObjects.Entities;
using ZenviNor.Cad3DObjects.Layouts;
using ZenviNor.FileFormats.FbxService.Versions;
using ZenviNor.ImageOptions;

namespace ZenviNor.FileFormats.Fbx
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class FbxImage : Image, ISceneHost, IHasEntities<DrawingEntity3D>, IHasLayouts<IDrawingLayout<DrawingEntity3D>, DrawingEntity3D>
    {
        private readonly float sizeX;

        private readonly float sizeY;

        private readonly float sizeZ;

        private readonly DrawingGroup scene;

        private FbxFormat documentInfo;

        private FbxVersion version;

        /// <summary>
        /// The size is computed once here as bounds Max minus Min. Later changes to the scene do
        /// not update Width, Height or Depth.
        /// </summary>
        internal FbxImage(FbxVersion version, FbxFormat documentInfo, DrawingGroup scene)
        {
            unitType = UnitType.Unitless;
            Version = version;
            SetDocumentInfo(documentInfo);
            this.scene = scene;

            Vector33 size = scene.GetBounds().Max - scene.GetBounds().Min;
            sizeX = size.X;
            sizeY = size.Y;
            sizeZ = size.Z;
        }

        public DrawingGroup Scene { get => scene; }

        internal FbxFormat GetDocumentInfo()
        {
            return documentInfo;
        }

        private void SetDocumentInfo(FbxFormat value)
        {
            documentInfo = value;
        }

        public FbxVersion Version { get => version; private set => version = value; }

        /// <summary>
        /// Each dimension truncates the float extent toward zero: an extent of 12.9 gives 12, and
        /// 0.4 gives 0.
        /// </summary>
        public override int Height { get => (int)sizeY; }

        public override int Width { get => (int)sizeX; }

        public override int Depth { get => (int)sizeZ; }

        /// <inheritdoc />
        public override bool IsCached => true;

        internal override bool Is3D => true;
    }
}

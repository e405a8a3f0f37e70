using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcVertexBasedTextureMap2X3 : IfcEntityBase
    {
        #region Fields

        private IfcCollection<IfcTextureVertex2X3> fzlh;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcTextureVertex2X3))]
        public IfcCollection<IfcTextureVertex2X3> TextureVertices { get => fzlh; set => fzlh = value; }

        private IfcCollection<IfcCartesianPoint2X3> fzli;
        [EntityAttribute]
        [TypeReference(TargetType = typeof(IfcCartesianPoint2X3))]
        public IfcCollection<IfcCartesianPoint2X3> TexturePoints { get => fzli; set => fzli = value; }

        #endregion
    }
}

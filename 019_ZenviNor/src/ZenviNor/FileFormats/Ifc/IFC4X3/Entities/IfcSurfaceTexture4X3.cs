using System;
using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisible(false)]
public abstract class IfcSurfaceTexture4X3 : IfcPresentationItem4X3
{

        //explicit attr
        private IfcBoolean4X3 gezp = null;
        private IfcBoolean4X3 gezq = null;
        private IfcIdentifier4X3 gezr = null;
        private IfcCartesianTransformationOperator2D4X3 gezs = null;
        private IfcCollection<IfcIdentifier4X3> gezt;

		[EntityAttribute]
        public IfcBoolean4X3 RepeatS 
		{
			get { return gezp; }
			set { gezp = value; }
		}
		[EntityAttribute]
        public IfcBoolean4X3 RepeatT 
		{
			get { return gezq; }
			set { gezq = value; }
		}
		[EntityAttribute]
        public IfcIdentifier4X3 Mode 
		{
			get { return gezr; }
			set { gezr = value; }
		}
		[EntityAttribute]
        public IfcCartesianTransformationOperator2D4X3 TextureTransform 
		{
			get { return gezs; }
			set { gezs = value; }
		}
		[EntityAttribute]
		[TypeReference(TargetType = typeof(IfcIdentifier4X3))]
        public IfcCollection<IfcIdentifier4X3> Parameter 
		{
			get { return gezt; }
			set { gezt = value; }
		}
        private bool IsMappedBy(IfcTextureCoordinate4X3 coordinate) {
            if ((coordinate.Maps != null) && coordinate.Maps.Contains(this))
                return true;
            else
                return false;
        }
        private bool IsUsedBy(IfcSurfaceStyleWithTextures4X3 style) {
            if ((style.Textures != null) && style.Textures.Contains(this))
                return true;
            else
                return false;
        }
}

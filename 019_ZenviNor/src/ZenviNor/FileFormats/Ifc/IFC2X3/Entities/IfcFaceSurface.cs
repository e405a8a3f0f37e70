using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A IfcFaceSurface is a face bounded by a set of closed wires and underlain by a surface that the face lies within.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcFaceSurface;' 'ENTITY IfcFaceSurface SUBTYPE OF (IfcFace);  FaceSurface :   IfcSurface;  SameSense :   BOOLEAN; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFaceSurface : IfcFace
    {
        #region Explicit attribute fields
        private IfcSurface mFaceSurface;
        private bool mSameSense;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        public IfcSurface FaceSurface {
            get { return mFaceSurface; }
            set { mFaceSurface = value; }
        }
        
        [PropertyAttribute]
        public bool SameSense {
            get { return mSameSense; }
            set { mSameSense = value; }
        }
        #endregion
    }
}

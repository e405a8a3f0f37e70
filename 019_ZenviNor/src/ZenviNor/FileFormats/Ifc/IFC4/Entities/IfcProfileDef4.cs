using System;
using System.Linq;
using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProfileDef</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcProfileDef4 : IfcEntityBase, IProfileDefinition, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcProfileTypeEnum4? _profileType;
        private IfcLabel4 _profileName;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcProfileTypeEnum4? ProfileType { get { return this._profileType; } set { this._profileType = value; } }
        [EntityAttribute]
        public IfcLabel4 ProfileName { get { return this._profileName; } set { this._profileName = value; } }
        #endregion


        private bool _ReferencedSource(IfcExternalReferenceRelationship4 e)
        {
            return  e.RelatedResourceObjects != null && e.RelatedResourceObjects.Select(item => item.Value).Contains(this);
        }

        private bool _HasProperties(IfcProfileProperties4 e)
        {
            return (e.ProfileDefinition != null) && e.ProfileDefinition.Equals(this);
        }
    }
}

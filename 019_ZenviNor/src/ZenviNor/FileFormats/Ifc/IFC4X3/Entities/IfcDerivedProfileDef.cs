using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDerivedProfileDef : IfcProfileDef, IIfcDerivedProfileDef, IIfcProfileDef, IIfcEntity, IDrawingEntity
    {

        #region Interface Implementations

        #region IfcDerivedProfileDef

        IIfcProfileDef IIfcDerivedProfileDef.GetParentProfile() { return this.ParentProfile; }
        IIfcCartesianTransformationOperator2D IIfcDerivedProfileDef.GetOperator() { return this.Operator; }

        #endregion

        #endregion

        #region Explicit IfcDerivedProfileDef Attributes
        /// <summary>
        /// Definition from IFC: ParentProfile is the profile which is used as the base for the derived profile.
        /// </summary>
        [InversePropertyAttribute]
        public IfcProfileDef ParentProfile { get; set; }

        /// <summary>
        /// Definition from IFC: Operator is the mapping operator which describes the one step transformation of the ParentProfile into a 2D space.  
        /// </summary>
        [InversePropertyAttribute]
        public IfcCartesianTransformationOperator2D Operator { get; set; }

        /// <summary>
        /// Definition from IFC: Label provides a name for the DerivedProfileDef.  It is specified in addition to the ProfileName of the supertype.
        /// </summary>
        [InversePropertyAttribute]
        public IfcLabel Label { get; set; }
        #endregion
    }
}

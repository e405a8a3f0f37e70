using System;
using System.Linq;
using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProperty</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProperty4 : IfcPropertyAbstraction4
    {
        #region Fields
        private IfcIdentifier4 _name;
        private IfcText4 _description;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcIdentifier4 Name { get { return this._name; } set { this._name = value; } }
        [EntityAttribute]
        public IfcText4 Description { get { return this._description; } set { this._description = value; } }
        #endregion

        private bool _isDefinedBy(IfcPropertySet4 e)
        {
            return (e.HasProperties != null) && e.HasProperties.Contains(this);
        }

        private bool _PropertyForDependance(IfcPropertyDependencyRelationship4 e)
        {
            return (e.DependingProperty != null) && e.DependingProperty.Equals(this);
        }

        private bool _PropertyDependsOn(IfcPropertyDependencyRelationship4 e)
        {
            return (e.DependantProperty != null) && e.DependantProperty.Equals(this);
        }

        private bool _This(IfcComplexProperty4 e)
        {
            return (e.HasProperties != null) && e.HasProperties.Contains(this);
        }

        private bool _ReferencedSource(IfcResourceConstraintRelationship4 e)
        {
            return  e.RelatedResourceObjects != null && e.RelatedResourceObjects.Select(item => item.Value).Contains(this);
        }

        private bool _ReferencedBy(IfcResourceApprovalRelationship4 e)
        {
            return  e.RelatedResourceObjects != null && e.RelatedResourceObjects.Select(item => item.Value).Contains(this);
        }
    }
}

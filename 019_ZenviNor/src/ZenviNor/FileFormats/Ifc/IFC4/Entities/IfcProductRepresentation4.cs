using System.Linq;
using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcProductRepresentation</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcProductRepresentation4 : IfcEntityBase, IIfcItemHolder, IIfcEntity, IDrawingEntity
    {
        #region Fields
        private IfcLabel4 _name;
        private IfcText4 _description;
        private IfcCollection<IfcRepresentation4> _representations;
        #endregion

        #region Properties
        [EntityAttribute]
        public IfcLabel4 Name { get { return this._name; } set { this._name = value; } }
        [EntityAttribute]
        public IfcText4 Description { get { return this._description; } set { this._description = value; } }
        [TypeReference(TargetType = typeof(IfcRepresentation4))]
        [EntityAttribute]
        public IfcCollection<IfcRepresentation4> Representations { get { return this._representations; } set { this._representations = value; } }
        #endregion

        IfcCollection<ILinkedItems> IIfcItemHolder.GetItems() { return this.Representations.Select<ILinkedItems>(item => item); }
    }
}

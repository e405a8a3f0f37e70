using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.Linq;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
///Supertype: <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfile" />
///</summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcMaterialProfileWithOffsets : IfcMaterialProfile
    {
        private IfcCollection<IfcLengthMeasure> offsetValues;

        /// <summary>
///<para>
///The list of offset values of the profile, measured from the cardinal point of the containing <see cref = "T:ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSetUsage" />.
///</para>
///</summary>
        [IfcAttribute]
        [IfcCollectionItem(ItemType = typeof(IfcLengthMeasure))]
        public IfcCollection<IfcLengthMeasure> OffsetValues
        {
            get => this.offsetValues;
            set => this.offsetValues = value;
        }
    }
}

using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// This identifies the set of areas fill styles that may be applied and shows their possible combinations. The fill style may be defined using constituent fill styles, using hatch line styles or fill colours, or it may be defined to use tiles to construct a repetitive pattern within the area to be filled.
    /// </summary>
    /// <remarks>
    /// IFC definition: 'IfcFillAreaStyle;' 'ENTITY IfcFillAreaStyle   SUBTYPE OF IfcPresentationStyle; FillStyles : SET [1 : ?] OF IfcFillStyleSelect; END_ENTITY;'
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcFillAreaStyle : IfcPresentationStyle
    {
        #region Explicit attribute fields
        private IfcCollection<IfcFillStyleSelect> mFillStyles;
        #endregion
        
       #region Explicit attribute properties
        [PropertyAttribute]
        [CollectionItemType(ItemType = typeof(IfcFillStyleSelect))]
        public IfcCollection<IfcFillStyleSelect> FillStyles {
            get { return mFillStyles; }
            set { mFillStyles = value; }
        }
        #endregion
    }
}

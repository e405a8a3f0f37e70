using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Sweeps a cross section along an axis (ExtrudedDirection) with a given depth and a transitional profile from
    /// SweptArea to EndSweptArea, which means, that both areas must be of the same profile definition.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
    {
        #region Metadata

        #endregion

        #region Attributes

        private IfcProfileDef endSweptArea;

        /// <summary>
        /// For attribute description, see <see cref="IfcSweptAreaSolid"/>.<see cref="SweptArea"/>. The same profile
        /// definition type of SweptArea is valid, and will be used for the morphing between EndSweptArea and SweptArea.
        /// </summary>
        [EntityAttribute]
        public IfcProfileDef EndSweptArea { get => endSweptArea; set => endSweptArea = value; }

        #endregion
    }
}

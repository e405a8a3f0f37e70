using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A building storey is a single level occurrence within a building. IfcBuildingStorey is derived from the IfcSpatialStructureElement. 
    /// 
    /// It has an explicit local placement relative to its next containing IfcBuilding spatial structure element. And its elevation attribute reflects the height level of the storey.
    /// 
    /// Storey definitions usually parallel the division of the physical structure into tiers or levels (ignoring mezzanines, etc.) to provide an intuitive way to organize high buildings. Building storeys are usually uniquely named within each building, typically containing numbers within their names, and often having specialized names (such as "Penthouse"). Storeys are customarily listed in sequence from lowest to highest, and cover the entire height of the building.
    /// 
    /// Decompositions of buildings storeys are strongly encouraged in order to provide an evolutionary hierarchy. In general, when detail is added to a storey it does not change; that is, data added to an IfcStorey instance of one IfcBuildingStoreyTypeEnum type can be safely propagated to subsequent IfcBuildingStorey instances of the same type because in general, additional detail is being added.
    /// 
    /// NOTE: When IfcBuildingStorey represents a construction stage, the LongName attribute holds the translation of "Construction", whereas the Name attribute may hold the name of the individual stage.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBuildingStorey : IfcSpatialStructureElement
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure elevation;

        // Elevation
        /// <summary>
        /// The elevation of the storey, i.e., the height level in the local reference (placement) relative to the next higher container (normally the building) to which the storey is assigned (given as -  3.5 for -3500.). It allows, e.g. that the building has several ground floors, which is suitable for landscaped buildings as well as basement floors of different depth. The elevation also enables in-project coordinate reasoning of a spatial structure element instance absent absolute (grid) coordinates.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure Elevation
        {
            get
            {
                return elevation;
            }

            set
            {
                elevation = value; }
        }
    }

}

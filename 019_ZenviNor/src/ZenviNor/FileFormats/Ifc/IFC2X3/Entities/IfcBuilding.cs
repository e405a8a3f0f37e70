using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// The IfcBuilding spatial structure element is used to provide the spatial root container for a building. The building contains spatial sub-elements (such as IfcSite, IfcBuildingStorey, IfcSpace) and elements if the hierarchy is exhaustive.
    /// 
    /// The global placement of the building is usually defined relative to the site local placement. Not more than one IfcBuilding should be defined per site as the project is only capable of handling a single site.
    /// 
    /// Decompositions of types of buildings (design, design construction, construction, as-built, and so on) are strongly encouraged in order to provide an evolutionary hierarchy. In general, data added to an IfcBuilding instance of one IfcBuildingTypeEnum type can be safely propagated to subsequent IfcBuilding instances of the same type because additional detail is typically being added to them.
    /// 
    /// The attributes IfcBuilding.ElevationOfRefHeight and ElevationOfTerrain are defined in the IfcBuilding's local coordinate system by the IfcBuilding.ObjectPlacement, and not that of the spatial structure hierarchy containing the building. The attributes provide the elevations of the RefHeight, and the Terrain of the IfcBuilding in the real world, i.e., as given by the geodata engineer.
    /// 
    /// NOTE: When IfcBuilding represents a construction stage, the LongName attribute of IfcRoot will hold the translation of "Construction", whereas the Name attribute may hold the name of the individual stage.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBuilding : IfcSpatialStructureElement
    {
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure elevationOfRefHeight;

        // ElevationOfRefHeight
        /// <summary>
        /// The elevation of the RefHeight used in the building (given as -  3.5 for -3500) in the world coordinate system. It defaults to zero, if not given.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure ElevationOfRefHeight
        {
            get
            {
                return elevationOfRefHeight;
            }

            set
            {
                elevationOfRefHeight = value; }
        }
        private ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure elevationOfTerrain;

        // ElevationOfTerrain
        /// <summary>
        /// The elevation of natural terrain, at the underside of the building (given as -  3.5 for -3500) in the world coordinate system. It defaults to zero, if not given.
        /// </summary>		
        [zkb]
        public ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcLengthMeasure ElevationOfTerrain
        {
            get
            {
                return elevationOfTerrain;
            }

            set
            {
                elevationOfTerrain = value; }
        }
        private IfcPostalAddress buildingAddress;

        // BuildingAddress
        /// <summary>
        /// The postal address of the building.
        /// </summary>		
        [zkb]
        public IfcPostalAddress BuildingAddress
        {
            get
            {
                return buildingAddress;
            }

            set
            {
                buildingAddress = value; }
        }
    }

}

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Runtime.InteropServices;

    /// <summary>
    /// An IfcDoor is an entry to a building or space, usually fitted within an IfcWall or an IfcWallStandardCase. An in DoorStyle can be assigned as type definition. DoorStyles can be referenced within building libraries. Prepared In-DoorStyles are not considered here but should be added in the future versions of the specification.
    /// NOTE - Doors are not used to realize very large openings for truck or aircraft docking at a warehouse or airport. There is a more open concept, that is considered during the development of the IfcBuildingSystem entity.
    /// Definition from ISO/CD 16739: An opening structure usually fitted in an opening of a wall entering a building to provide closure for such purposes as security, privacy, or the separation of internal building spaces.
    /// Definition from IAI: Portal or opening used for entry and exit.  The door consists of a panel of wood, glass, steel, or plastic mounted with hinges on one side so that it can swing outward and inward or sideways and other forms.
    /// HISTORY New entity in IFC2x4.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcDoor4 : IfcBuildingElement4
    {

        /// <summary>
        /// OverallHeight: The overall height of the door, i.e. height of the door leaf by IFC conventions. In combination with the actual height of the door lining this attribute can be used to determine whether a door comes with an over-panel.
        /// </summary>
        /// <value>
        /// The <see cref="OverallHeight"/>.
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 OverallHeight
        {
            get;

            set;
        }
        /// <summary>
        /// OverallWidth: The width of the door, i.e. width of the door leaf by IFC conventions. In combination with the actual width of the door lining this value can be used to determine if a door is coming with side-panels (transom), and how many openable leafs do exist.
        /// </summary>
        /// <value>
        /// The <see cref="OverallWidth"/>.
        /// </value>
        [EntityAttribute]
        public IfcPositiveLengthMeasure4 OverallWidth
        {
            get;

            set;
        }
        /// <summary>
        /// PredefinedType: Identifies the predefined types of a window element from which the type required may be set.
        /// </summary>
        /// <value>
        /// The <see cref="PredefinedType"/>.
        /// </value>
        [EntityAttribute]
        public IfcDoorTypeEnum4? PredefinedType
        {
            get;

            set;
        }
        /// <summary>
        /// OperationType: The operation type of the door, PredefinedType value is used partially here.
        /// </summary>
        /// <value>
        /// The <see cref="OperationType"/>.
        /// </value>
        [EntityAttribute]
        public IfcDoorTypeOperationEnum4? OperationType
        {
            get;

            set;
        }
        /// <summary>
        /// UserDefinedOperationType: User-defined general operation type of a particular door. It is used when no appropriate value for OperationType is available and OperationType = USERDEFINED (property set value).
        /// </summary>
        /// <value>
        /// The <see cref="UserDefinedOperationType"/>.
        /// </value>
        [EntityAttribute]
        public IfcLabel4 UserDefinedOperationType
        {
            get;

            set;
        }
    } // Class
} // Namespace

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Types
{
    /// <summary>
    /// Definition from IFC2X3: Indicates the actual discipline or business role of the associated party. If USERFINED is assigned then a business role value for the actor is not available in the enumerated list.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public enum IfcRoleEnum
    {
        
        /// <summary>
        /// Default (0) is SUPPLIER, so an unset role reads as a real role.
        /// </summary>
        SUPPLIER = 0,
        
        MANUFACTURER = 1,
        
        CONTRACTOR = 2,
        
        SUBCONTRACTOR = 3,
        
        ARCHITECT = 4,
        
        STRUCTURALENGINEER = 5,
        
        COSTENGINEER = 6,
        
        CLIENT = 7,
        
        BUILDINGOWNER = 8,
        
        BUILDINGOPERATOR = 9,
        
        MECHANICALENGINEER = 10,
        
        ELECTRICALENGINEER = 11,
        
        PROJECTMANAGER = 12,
        
        FACILITIESMANAGER = 13,
        
        CIVILENGINEER = 14,
        
        COMISSIONINGENGINEER = 15,
        
        /// <summary>
        /// ENGINEER (16) and OWNER (17) are general roles, separate from the specific engineer
        /// roles and BUILDINGOWNER (8).
        /// </summary>
        ENGINEER = 16,
        
        OWNER = 17,
        
        CONSULTANT = 18,
        
        CONSTRUCTIONMANAGER = 19,
        
        FIELDCONSTRUCTIONMANAGER = 20,

        /// <summary>
        /// RESELLER (21) comes after the construction-manager roles, so USERDEFINED ends up at 22.
        /// </summary>
        RESELLER = 21,
        
        /// <summary>
        /// USERDEFINED is the last value; this list has no NOTDEFINED member.
        /// </summary>
        USERDEFINED = 22,
    }

}

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>3001.3.2.4  IfcHumidifier v4.0.2.1</para>
    /// <para>This element is used to represent the generating part of a humidity distribution system. It is the physical equipment that produces humidity (HUMIDIFIER) that is to be distributed through physical distribution elements of an HVAC distribution system.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcHumidifier
    ///   SUBTYPE OF (IfcEnergyConversionDevice);
    ///   PredefinedType : OPTIONAL IfcHumidifierTypeEnum;
    /// WHERE
    ///   CorrectPredefinedType : NOT(EXISTS(SELF\IfcObject.ObjectType)) OR 
    ///         (PredefinedType <> IfcHumidifierTypeEnum.USERDEFINED);
    ///   CorrectTypeAssigned : (SIZEOF(IsTypedBy) = 0) OR 
    ///              (SIZEOF(IsTypedBy) = 1 AND SIZEOF (TYPEOF(SELF) * TYPEOF(IsTypedBy[1].RelatingType)) = 1);
    /// END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcHumidifier4 : IfcEnergyConversionDevice4
    {
        #region Private Fields


        private System.Nullable<IfcHumidifierTypeEnum4> predefinedType;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the PredefinedType attribute.
        /// </summary>
        /// <value>
        /// <para>Identifies the predefined types of a humidifier element from which the type required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<IfcHumidifierTypeEnum4> PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }





        #endregion
    }
}

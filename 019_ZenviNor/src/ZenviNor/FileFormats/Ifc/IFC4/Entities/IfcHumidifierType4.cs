namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>3001.3.2.5  IfcHumidifierType v4.0.2.1</para>
    /// <para>The IfcHumidifierType is a type specification that defines commonly shared information for occurrences of humidifiers.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcHumidifierType
    ///   SUBTYPE OF (IfcEnergyConversionDeviceType);
    ///   PredefinedType : IfcHumidifierTypeEnum;
    /// WHERE
    ///   CorrectPredefinedType : NOT(PredefinedType = IfcHumidifierTypeEnum.USERDEFINED) OR
    ///   ((PredefinedType = IfcHumidifierTypeEnum.USERDEFINED) AND EXISTS (SELF\IfcElementType.ElementType));
    /// END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcHumidifierType4 : IfcEnergyConversionDeviceType4
    {
        #region Private Fields


        private System.Nullable<IfcHumidifierTypeEnum4> predefinedType;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the PredefinedType attribute.
        /// </summary>
        /// <value>
        /// <para>Identifies the predefined type of the humidifier type from which the type required is to be set.</para>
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

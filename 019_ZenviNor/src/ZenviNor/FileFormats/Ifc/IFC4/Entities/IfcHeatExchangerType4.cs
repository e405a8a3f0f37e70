namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>3001.3.2.3  IfcHeatExchangerType v4.0.2.1</para>
    /// <para>The IfcHeatExchangerType is a type specification that defines commonly shared information for occurrences of heat exchangers.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcHeatExchangerType
    ///   SUBTYPE OF (IfcEnergyConversionDeviceType);
    ///   PredefinedType : IfcHeatExchangerTypeEnum;
    /// WHERE
    ///   CorrectPredefinedType : NOT(PredefinedType = IfcHeatExchangerTypeEnum.USERDEFINED) OR
    ///         ((PredefinedType = IfcHeatExchangerTypeEnum.USERDEFINED) AND EXISTS (SELF\IfcElementType.ElementType) AND 
    ///           (SELF\IfcElementType.ElementType <> ''));
    /// END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcHeatExchangerType4 : IfcEnergyConversionDeviceType4
    {
        #region Private Fields


        private System.Nullable<IfcHeatExchangerTypeEnum4> predefinedType;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the PredefinedType attribute.
        /// </summary>
        /// <value>
        /// <para>Identifies the predefined type of the heat exchanger type from which the type that is required may be set.</para>
        /// </value>
        [EntityAttribute]
        public System.Nullable<IfcHeatExchangerTypeEnum4> PredefinedType
        {
            get { return predefinedType; }
            set { predefinedType = value; }
        }





        #endregion
    }
}

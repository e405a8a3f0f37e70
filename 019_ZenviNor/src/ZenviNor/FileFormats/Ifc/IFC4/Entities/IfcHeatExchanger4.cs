namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    using ZenviNor.FileFormats.Ifc;
    using ZenviNor.FileFormats.Ifc.IFC4.Types;
    using System.Linq;
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// <para>3001.3.2.2  IfcHeatExchanger v4.0.2.1</para>
    /// <para>This element is used to represent the generating part of a heat transfer distribution system. It is the physical equipment that produces heat (HEATPRODUCER) that is to be distributed through physical distribution elements of a heat distribution system.</para>
    /// </summary>
    /// <remarks>
    /// ENTITY IfcHeatExchanger
    ///   SUBTYPE OF (IfcEnergyConversionDevice);
    ///   PredefinedType : OPTIONAL IfcHeatExchangerTypeEnum;
    /// WHERE
    ///   CorrectPredefinedType : NOT(EXISTS(SELF\IfcObject.ObjectType)) OR (PredefinedType <> IfcHeatExchangerTypeEnum.USERDEFINED);
    ///   CorrectTypeAssigned : (SIZEOF(IsTypedBy) = 0) OR 
    ///          (SIZEOF(IsTypedBy) = 1 AND SIZEOF (TYPEOF(SELF) * TYPEOF(IsTypedBy[1].RelatingType)) = 1);
    /// END_ENTITY;
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public class IfcHeatExchanger4 : IfcEnergyConversionDevice4
    {
        #region Private Fields


        private System.Nullable<IfcHeatExchangerTypeEnum4> predefinedType;


        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the PredefinedType attribute.
        /// </summary>
        /// <value>
        /// <para>Identifies the predefined types of a heat exchanger element from which the type required may be set.</para>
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

using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcProductsOfCombustionProperties entity.
    /// </summary>
    /// <remarks>
    /// This entity provides the general properties of the products of combustion
    /// of a material.
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcProductsOfCombustionProperties2X3 : IfcMaterialProperties2X3
	{
private IfcSpecificHeatCapacityMeasure2X3 m_specificHeatCapacity;
private IfcPositiveRatioMeasure2X3 m_n20Content;
private IfcPositiveRatioMeasure2X3 m_cOContent;
private IfcPositiveRatioMeasure2X3 m_cO2Content;
		/// <summary>
        /// The specific heat constant indicating the change in temperature as a change in heat when acted on by a unit force through a unit displacement (J/kg*k)
        /// </summary>
        /// <value>
        /// The attribute value is of <see cref="IfcSpecificHeatCapacityMeasure2X3">IfcSpecificHeatCapacityMeasure</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>SpecificHeatCapacity</b>.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE SpecificHeatCapacity : IfcSpecificHeatCapacityMeasure;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcSpecificHeatCapacityMeasure2X3 SpecificHeatCapacity
		{
			get 
			{
				return this.m_specificHeatCapacity;
			}
			set 
			{
				this.m_specificHeatCapacity = value;
			}
		}
		/// <summary>
        /// The number of nitrogen atoms in a molecule of the material per moles of material
        /// </summary>
        /// <value>
        /// The attribute value is of <see cref="IfcPositiveRatioMeasure2X3">IfcPositiveRatioMeasure</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>N20Content</b>.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE N20Content          : IfcPositiveRatioMeasure;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcPositiveRatioMeasure2X3 N20Content
		{
			get 
			{
				return this.m_n20Content;
			}
			set 
			{
				this.m_n20Content = value;
			}
		}
		/// <summary>
        /// The number of carbon monoxide atoms in a molecule of the material per moles of material
        /// </summary>
        /// <value>
        /// The attribute value is of <see cref="IfcPositiveRatioMeasure2X3">IfcPositiveRatioMeasure</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>COContent</b>.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE COContent           : IfcPositiveRatioMeasure;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcPositiveRatioMeasure2X3 COContent
		{
			get 
			{
				return this.m_cOContent;
			}
			set 
			{
				this.m_cOContent = value;
			}
		}
		/// <summary>
        /// The number of carbon dioxide atoms in a molecule of the material per moles of material
        /// </summary>
        /// <value>
        /// The attribute value is of <see cref="IfcPositiveRatioMeasure2X3">IfcPositiveRatioMeasure</see>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>CO2Content</b>.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///  ATTRIBUTE CO2Content          : IfcPositiveRatioMeasure;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcPositiveRatioMeasure2X3 CO2Content
		{
			get 
			{
				return this.m_cO2Content;
			}
			set 
			{
				this.m_cO2Content = value;
			}
		}
		
	}

} 

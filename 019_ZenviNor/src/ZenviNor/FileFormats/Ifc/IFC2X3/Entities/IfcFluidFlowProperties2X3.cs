using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// An IfcFluidFlowProperties is a set of flow-specific properties for a piping systems, ducting systems, 
	/// or other fluid flow systems. It provides additional information for applications that use piping systems 
	/// or ducting systems for calculating fluid flows related to fluid resources, fluid conditions, 
	/// and flow resistance.For most piping systems and ducting systems this information is not required to define the system.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// IfcFluidFlowProperty may be used by other structural analysis or network analysis software to derive or check structural requirements and provide more information about piping or ducting.
	/// For each subtype of IfcDistributionFlowElement and its predefined types one IfcFluidFlowProperty can be attached, which provides the specific physics properties, such as the flowrate, the pressure or the flow condition.
	/// However actual values to be entered, differ between planned values and actual values. For a plan they are design values, while for an actual situation they are the observed or measured values.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcFluidFlowProperties2X3 : IfcPropertySetDefinition2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// The attribute PropertySource, (push-down), enumerates possible data sources for the properties contained in the property set; here taken to be design properties (value DESIGN), or actual properties (value MEASURED). User defined property sources applicable to this property instances are given by the attribute UserDefinedPropertySource. 
		/// </para>
		/// <para>Example： The properties of a particular element, may be taken as design properties, or actual properties; and this is indicated by this attribute. However properties which are authored for a family of objects (e.g. within an object definition), would probably not be given for PropertySource.</para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute PropertySource, (push-down), enumerates possible data sources for the properties 
		/// contained in the property set; here taken to be design properties (value DESIGN), or actual properties (value MEASURED). User defined property sources applicable to this property instances are given by the attribute 
		/// UserDefinedPropertySource. 
		/// </para>
		/// <para>Example： The properties of a particular element, may be taken as design properties, 
		/// or actual properties; and this is indicated by this attribute. However properties which are authored for a family of objects (e.g.within an object definition), 
		/// would probably not be given for PropertySource.</para>
		/// </value>
		[EntityAttribute]
		public System.Nullable<IfcPropertySourceEnum2X3> PropertySource
		{
			get
			{
				return this.propertySource;
			}

			set
			{
				this.propertySource = value;
			}
		}
		/// <summary>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  For a flow, usually only the design pipe velocity or the design flow rate is 
		/// known, but not both. 
		/// </para>
		/// <para>
		/// The FlowConditionTimeSeries attribute optionally provides time series information about the flow condition 
		/// along the piping system over a period of time. 
		/// 
		/// Local effects for the flow are addressed by the Resistance property in the IfcFlowSegmentType or 
		/// the IfcFlowFittingType. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  For a flow, usually only the design pipe velocity or the design flow rate is 
		/// known, but not both. 
		/// </para>
		/// <para>
		/// The FlowConditionTimeSeries attribute optionally provides time series information about the flow condition 
		/// along the piping system over a period of time. 
		/// 
		/// Local effects for the flow are addressed by the Resistance property in the IfcFlowSegmentType or 
		/// the IfcFlowFittingType. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 FlowConditionTimeSeries
		{
			get
			{
				return this.flowConditionTimeSeries;
			}

			set
			{
				this.flowConditionTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute VelocityTimeSeries optionally provides time series information about the pipe flow velocity 
		/// in the piping over a period of time. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute VelocityTimeSeries optionally provides time series information about the pipe flow velocity 
		/// in the piping over a period of time. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 VelocityTimeSeries
		{
			get
			{
				return this.velocityTimeSeries;
			}

			set
			{
				this.velocityTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  For a flow, usually only the design pipe velocity or the design flow rate is 
		/// known, but not both. 
		/// </para>
		/// <para>
		/// The FlowrateTimeSeries attribute optionally provides time series information about the flowrate along the 
		/// piping over a period of time. 
		/// </para>
		/// <para>
		/// The attribute VelocityTimeSeries optionally provides time series information about the pipe flow velocity 
		/// in the piping over a period of time. 
		/// 
		/// Either FlowrateTimeSeries and/or (not both at the same time) VelocityTimeSeries has to be given when using 
		/// IfcFluidFlowProperties. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  For a flow, usually only the design pipe velocity or the design flow rate is 
		/// known, but not both. 
		/// </para>
		/// <para>
		/// The FlowrateTimeSeries attribute optionally provides time series information about the flowrate along the 
		/// piping over a period of time. 
		/// </para>
		/// <para>
		/// The attribute VelocityTimeSeries optionally provides time series information about the pipe flow velocity 
		/// in the piping over a period of time. 
		/// 
		/// Either FlowrateTimeSeries and/or (not both at the same time) VelocityTimeSeries has to be given when using 
		/// IfcFluidFlowProperties. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 FlowrateTimeSeries
		{
			get
			{
				return this.flowrateTimeSeries;
			}

			set
			{
				this.flowrateTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute Fluid identifies the material that is flowing through the flow element.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute Fluid identifies the material that is flowing through the flow element.
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcMaterial2X3 Fluid
		{
			get
			{
				return this.fluid;
			}

			set
			{
				this.fluid = value;
			}
		}
		/// <summary>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time. 
		/// </para>
		/// <para>
		/// The attribute PressureTimeSeries optionally provides time series information about the pressure of the 
		/// flow over a period of time. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time. 
		/// </para>
		/// <para>
		/// The attribute PressureTimeSeries optionally provides time series information about the pressure of the 
		/// flow over a period of time. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 PressureTimeSeries
		{
			get
			{
				return this.pressureTimeSeries;
			}

			set
			{
				this.pressureTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute UserDefinedPropertySource is a text string to define a user defined data source value for
		/// properties contained in the property set, and is used when the enumerated item of PropertySource is set to USERDEFINED.
		/// </para>
		/// <para>Example： The properties of a particular element, may be taken as experimentally predicted properties, or results from a simulation, for example from a building energy modelling tool; and this is indicated by this attribute.</para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute UserDefinedPropertySource is a text string to define a user defined data source value for 
		/// properties contained in the property set, and is used when the enumerated item of PropertySource is set 
		/// to USERDEFINED. 
		/// </para>
		/// <para>Example： The properties of a particular element, may be taken as experimentally predicted 
		/// properties, or results from a simulation, for example from a building energy modelling tool; and this is indicated by this attribute.</para>
		/// </value>
		[EntityAttribute]
		public Types.IfcLabel2X3 UserDefinedPropertySource
		{
			get
			{
				return this.userDefinedPropertySource;
			}

			set
			{
				this.userDefinedPropertySource = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute TemperatureSingleValue optionally provides information about the temperature of the 
		/// flow. 
		/// The temperature is a single value. Properties defined by time series are temporal properties 
		/// which may be used to represent changes in the property sets over time, which is not the case here. 
		/// </para>
		/// <para>
		/// This Value is required together with the attribute WetBulbTemperatureSingleValue only for Humidifier. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute TemperatureSingleValue optionally provides information about the temperature of the 
		/// flow. 
		/// The temperature is a single value. Properties defined by time series are temporal properties 
		/// which may be used to represent changes in the property sets over time, which is not the case here. 
		/// </para>
		/// <para>
		/// This Value is required together with the attribute WetBulbTemperatureSingleValue only for Humidifier. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcThermodynamicTemperatureMeasure2X3 TemperatureSingleValue
		{
			get
			{
				return this.temperatureSingleValue;
			}

			set
			{
				this.temperatureSingleValue = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute WetBulbTemperatureSingleValue optionally provides information about the wet bulb temperature 
		/// of th flow. 
		/// The temperature is a single value. Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time, which is not the case here. 
		/// </para>
		/// <para>
		/// This Value is required together with the attribute AirTempSingleValue only for Humidifier. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute WetBulbTemperatureSingleValue optionally provides information about the wet bulb temperature 
		/// of th flow. 
		/// The temperature is a single value. Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time, which is not the case here. 
		/// </para>
		/// <para>
		/// This Value is required together with the attribute AirTempSingleValue only for Humidifier. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcThermodynamicTemperatureMeasure2X3 WetBulbTemperatureSingleValue
		{
			get
			{
				return this.wetBulbTemperatureSingleValue;
			}

			set
			{
				this.wetBulbTemperatureSingleValue = value;
			}
		}
		/// <summary>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  
		/// </para>
		/// <para>
		/// The attribute WetBulbTemperatureTimeSeries optionally provides time series information about the wet bulb 
		/// temperature of the flow over a period of time.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  
		/// </para>
		/// <para>
		/// The attribute WetBulbTemperatureTimeSeries optionally provides time series information about the wet bulb 
		/// temperature of the flow over a period of time.
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 WetBulbTemperatureTimeSeries
		{
			get
			{
				return this.wetBulbTemperatureTimeSeries;
			}

			set
			{
				this.wetBulbTemperatureTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  
		/// </para>
		/// <para>
		/// The attribute TemperatureTimeSeries optionally provides time series information about the temperature of the flow over a period of time.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// Properties defined by time series are temporal properties which may be used to represent changes in the 
		/// property sets over time.  
		/// </para>
		/// <para>
		/// The attribute TemperatureTimeSeries optionally provides time series information about the temperature of the flow over a period of time.
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcTimeSeries2X3 TemperatureTimeSeries
		{
			get
			{
				return this.temperatureTimeSeries;
			}

			set
			{
				this.temperatureTimeSeries = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute FlowrateSingleValue optionally provides information about the volume flow rate through the 
		/// flow element. 
		/// The flow is measured in cubic meter per second. 
		/// Properties defined by time series are temporal properties which may be used to represent 
		/// changes in the property sets over time, which is not the case here. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute FlowrateSingleValue optionally provides information about the volume flow rate through the 
		/// flow element. 
		/// The flow is measured in cubic meter per second. 
		/// Properties defined by time series are temporal properties which may be used to represent 
		/// changes in the property sets over time, which is not the case here. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcDerivedMeasureValue2X3 FlowrateSingleValue
		{
			get
			{
				return this.flowrateSingleValue;
			}

			set
			{
				this.flowrateSingleValue = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute FlowConditionSingleValue optionally provides the indication how much the supply is filled 
		/// with fluid, given as a ratio. Eg. for a pipe for which this value is 0.5 means that the pipe is filled 
		/// with 50 percent liquid, and 50 percent air.
		/// The FlowCondition is a single value. Properties defined by time series are temporal properties which 
		/// may be used to represent changes in the property sets over time, which is not the case here. 
		/// Local effects for the flow are addressed by the IfcFlowSegmentType or IfcFlowFittingType. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute FlowConditionSingleValue optionally provides the indication how much the supply is filled 
		/// with fluid, given as a ratio. Eg. for a pipe for which this value is 0.5 means that the pipe is filled 
		/// with 50 percent liquid, and 50 percent air.
		/// The FlowCondition is a single value. Properties defined by time series are temporal properties which 
		/// may be used to represent changes in the property sets over time, which is not the case here. 
		/// Local effects for the flow are addressed by the IfcFlowSegmentType or IfcFlowFittingType. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcPositiveRatioMeasure2X3 FlowConditionSingleValue
		{
			get
			{
				return this.flowConditionSingleValue;
			}

			set
			{
				this.flowConditionSingleValue = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute VelocitySingleValue optionally provides information about the flow velocity of the fluid. 
		/// The velocity must be measured for pipes in meters per second. 
		/// The velocity is a single value. Properties defined by time series are temporal properties which may be 
		/// used to represent changes in the property sets over time, which is not the case here. 
		/// Local effects for the flow are addressed by the Velocity in the IfcFlowSegmentType or the IfcFlowFittingType. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute VelocitySingleValue optionally provides information about the flow velocity of the fluid. 
		/// The velocity must be measured for pipes in meters per second. 
		/// The velocity is a single value. Properties defined by time series are temporal properties which may be 
		/// used to represent changes in the property sets over time, which is not the case here. 
		/// Local effects for the flow are addressed by the Velocity in the IfcFlowSegmentType or the IfcFlowFittingType. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcLinearVelocityMeasure2X3 VelocitySingleValue
		{
			get
			{
				return this.velocitySingleValue;
			}

			set
			{
				this.velocitySingleValue = value;
			}
		}
		/// <summary>
		/// <para>
		/// The attribute PressureSingleValue optionally provides information about the pressure value of the flow.
		/// The pressure is a single value. Properties defined by time series are temporal properties which may 
		/// be used to represent changes in the property sets over time, which is not the case here. 
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The attribute PressureSingleValue optionally provides information about the pressure value of the flow.
		/// The pressure is a single value. Properties defined by time series are temporal properties which may 
		/// be used to represent changes in the property sets over time, which is not the case here. 
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcPressureMeasure2X3 PressureSingleValue
		{
			get
			{
				return this.pressureSingleValue;
			}

			set
			{
				this.pressureSingleValue = value;
			}
		}
		#endregion

		private System.Nullable<IfcPropertySourceEnum2X3> propertySource;
		private IfcTimeSeries2X3 flowConditionTimeSeries;
		private IfcTimeSeries2X3 velocityTimeSeries;
		private IfcTimeSeries2X3 flowrateTimeSeries;
		private IfcMaterial2X3 fluid;
		private IfcTimeSeries2X3 pressureTimeSeries;
		private Types.IfcLabel2X3 userDefinedPropertySource;
		private Types.IfcThermodynamicTemperatureMeasure2X3 temperatureSingleValue;
		private Types.IfcThermodynamicTemperatureMeasure2X3 wetBulbTemperatureSingleValue;
		private IfcTimeSeries2X3 wetBulbTemperatureTimeSeries;
		private IfcTimeSeries2X3 temperatureTimeSeries;
		private Types.IfcDerivedMeasureValue2X3 flowrateSingleValue;
		private Types.IfcPositiveRatioMeasure2X3 flowConditionSingleValue;
		private Types.IfcLinearVelocityMeasure2X3 velocitySingleValue;
		private Types.IfcPressureMeasure2X3 pressureSingleValue;
	}
}

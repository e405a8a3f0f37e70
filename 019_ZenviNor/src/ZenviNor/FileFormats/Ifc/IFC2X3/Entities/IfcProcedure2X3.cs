using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.Xml.Schema;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
    /// Represents the IfcProcedure entity.
    /// </summary>
    /// <remarks>
    /// The <b>IfcProcedure</b> is the generic subtype of the abstract supertype<br />
    /// <b>IfcProcess</b>, which defines the method of execution for a labour intensive<br />
    /// construction operation.<br />
    /// see also <b>IfcProcedureTypeEnum</b><br />
    /// </remarks>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[ComVisible(false)]
	public class IfcProcedure2X3 : IfcProcess2X3
	{
private IfcIdentifier2X3 m_procedureID;
private IfcProcedureTypeEnum2X3? m_procedureType;
private IfcLabel2X3 m_userDefinedProcedureType;
		/// <summary>
        /// A user-defined human-readable identifier for the procedure.
        /// </summary>
        /// <value>
        /// An <b>IfcIdentifier</b> identifying a procedure.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>ProcedureID</b>. This designates the identifier that<br />
        /// may be used for referencing purposes, such as in the object<br />
        /// take off and cost estimating process or other tabular<br />
        /// presentations on construction documentation.<br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///* ATTRIBUTE ProcedureID     : IfcIdentifier;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcIdentifier2X3 ProcedureID
		{
			get 
			{
				return this.m_procedureID;
			}
			set 
			{
				this.m_procedureID = value;
			}
		}
		/// <summary>
        /// The procedure's component type.
        /// </summary>
        /// <value>
        /// An enumerated value of type <see cref="IfcProcedureTypeEnum2X3">IfcProcedureTypeEnum</see>, or a user-defined subtype.
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>ProcedureType</b>.
        /// Note: the type &#39;NOTDEFINED&#39; indicates that the process designates
        /// either an element type for which no enumeration value is currently available,
        /// or that the element is not used. In either case, optional attribute <b>UserDefinedProcedureType</b> may be supplied. <br />
        /// EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///* ATTRIBUTE ProcedureType   : OPTIONAL IfcProcedureTypeEnum;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcProcedureTypeEnum2X3? ProcedureType
		{
			get 
			{
				return this.m_procedureType;
			}
			set 
			{
				this.m_procedureType = value;
			}
		}
		/// <summary>
        /// User-defined identifier indicating the type of a procedure.
        /// </summary>
        /// <value>
        /// The procedure type is defined by a character string of type <b>IfcLabel</b>
        /// </value>
        /// <remarks>
        /// Use this property to get or set the value of the attribute
        /// <b>UserDefinedProcedureType</b>.
        /// The preferred usage is to utilize IfcProcedureTypeEnum, with optional UserDefinedProcedureType value assigned.
        /// However, if a more explicit indication of procedure type is available for this instance<br />
        /// (but not yet available for IfcProcedureTypeEnum), then simply utilize a value of &#39;USERDEFINED&#39; for IfcProcedureTypeEnum, and then assign the
        /// string value of UserDefinedProcedureType.
        ///  EXPRESS
        /// Specification:
        /// <code>
        ///* 
        ///* ATTRIBUTE UserDefinedProcedureType : OPTIONAL IfcLabel;
        ///*
        /// </code>
        /// </remarks>
		[EntityAttribute]
		public IfcLabel2X3 UserDefinedProcedureType
		{
			get 
			{
				return this.m_userDefinedProcedureType;
			}
			set 
			{
				this.m_userDefinedProcedureType = value;
			}
		}
		
	}

} 

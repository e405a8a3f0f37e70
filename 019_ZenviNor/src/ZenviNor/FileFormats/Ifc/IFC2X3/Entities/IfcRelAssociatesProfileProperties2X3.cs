namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	using System;
	using System.CodeDom.Compiler;
	using System.Runtime.InteropServices;
	using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
	
	/// <summary>
	/// 4.6.3.11 IfcRelAssociatesProfileProperties
	/// 
	/// One application of classification is the association of internal and external standardized, or user defined properties and materials with Ifc objects (class IfcObject). Classification by properties intends to allow for the association of standardized and non-standardized properties and materials sets with Ifc objects, either directly by assigning ownership of the corresponding property sets to the Ifc object, or by indirect association, by assigning a property definition instance.
	/// 
	/// The association of property set definitions to Ifc objects is then established through the IfcrelAssociatesProfileProperties relationship. Properties and property sets can be used to specify shape and section profile properties for member parts. It also allows specification of non-structural properties such as colour and surface finish, which may be useful for visualisation.
	/// 4.6.3.11.1 Formal Representation
	/// 
	/// In STEP physical file encoding it is represented by an instance of the STEP entity type IfcRelAssociatesProfileProperties that is defined in ISO/DIS 10303-44 as follows:
	/// ENTITY IfcRelAssociatesProfileProperties
	/// 	 SUBTYPE OF (IfcRelAssociates);
	/// 		 RelatingProfileProperties : IfcProfileProperties;
	/// 	   	 ProfileSectionLocation :OPTIONAL IfcShapeAspect;
	/// 	 	 ProfileOrientation : OPTIONAL IfcOrientationSelect;
	/// END_ENTITY;
	/// 4.6.3.11.2 Attribute Definitions
	/// 
	/// RelatingProfileProperties : references the profile properties, that are applicable to the elements (through the IfcRelAssociatesProfileProperties relationship) .
	/// 
	/// ProfileSectionLocation : Indicates the location of the profile section represented by the The ProfileSectionLocation attribute.
	/// 
	/// ProfileOrientation : Indicates the orientation of the profile. This is defined in terms of an reference axis plus an angle, or a cartesian point for planar profiles. If no reference axis and angle are specified it remains with an optional attribute. For such cases (either the axis or the angle is not given), the default for the setting of the rotation angle uses the positive x and y axes of the profile , and the angle is 0. For polar profiles the position of the profile is given as the vector that points from the shape aspect perimeter locators to the section center (e.g. the center of gravity of the section). The direction of that vector is taken from the direction of the IfcPolarProfileDef.LocationLine 4.6.3.20. The orientation vector, as well as that vector is located at the IfcCartesianPoint of the IfcPolarProfileDef. Relocation of the section by transformation of the IfcRelAssociatesProfileProperties.ProfileOrientation vector does not mean, that the profile has to be relocated to keep that vector in the original position.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class IfcRelAssociatesProfileProperties2X3	:	IfcRelAssociates2X3	
	{
		#region Fields
		private IfcProfileProperties2X3 relatingProfileProperties;
 		private IfcShapeAspect2X3 profileSectionLocation;
 		private IfcOrientationSelect2X3 profileOrientation;
		#endregion
		
		#region Public Properties
		/// <summary>
		/// References the profile properties, that are applicable to the elements (through the IfcRelAssociatesProfileProperties relationship) 
		/// </summary>
		[EntityAttribute]
		public IfcProfileProperties2X3 RelatingProfileProperties
		{
			get { return this.relatingProfileProperties; }
			set { this.relatingProfileProperties = value;}
		}
		
		/// <summary>
		/// Indicates the location of the profile section represented by the The ProfileSectionLocation attribute.
		/// </summary>
		[EntityAttribute]
		public IfcShapeAspect2X3 ProfileSectionLocation
		{
			get { return this.profileSectionLocation; }
			set { this.profileSectionLocation = value;}
		}
		
		/// <summary>
		/// Indicates the orientation of the profile. This is defined in terms of an reference axis plus an angle, or a cartesian point for planar profiles. If no reference axis and angle are specified it remains with an optional attribute. For such cases (either the axis or the angle is not given), the default for the setting of the rotation angle uses the positive x and y axes of the profile , and the angle is 0. For polar profiles the position of the profile is given as the vector that points from the shape aspect perimeter locators to the section center (e.g. the center of gravity of the section). The direction of that vector is taken from the direction of the IfcPolarProfileDef.LocationLine 4.6.3.20. The orientation vector, as well as that vector is located at the IfcCartesianPoint of the IfcPolarProfileDef. Relocation of the section by transformation of the IfcRelAssociatesProfileProperties.ProfileOrientation vector does not mean, that the profile has to be relocated to keep that vector in the original position.
		/// </summary>
		[EntityAttribute]
		public IfcOrientationSelect2X3 ProfileOrientation
		{
			get { return this.profileOrientation; }
			set { this.profileOrientation = value;}
		}
		#endregion
	}
}

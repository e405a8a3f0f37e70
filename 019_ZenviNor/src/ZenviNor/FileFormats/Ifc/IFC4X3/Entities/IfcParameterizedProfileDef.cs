using System.CodeDom.Compiler;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
	/// <summary>
	/// IfcParameterizedProfileDef is the definition of a profile whose shape and size is defined by a set of one or 
	/// more parameters. The subtypes of this abstract entity introduce the explicit parameters. 
	/// <para>
	/// The position of this profile parameterization entity, its Position value, is defined within the object, in which the profile is used. 
	/// </para>
	/// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public abstract class IfcParameterizedProfileDef : IfcProfileDef, IProfileOrigin, IProfileDefinition, IIfcEntity, IDrawingEntity													
	{
		private IfcAxis2Placement2D position;
		double IProfileOrigin.GetOriginX()
		{
			if (Position == null) return 0.0;
			return ((IfcCartesianPoint)Position.Location).Coordinates[0].Value;
		}
		double IProfileOrigin.GetOriginY()
		{
			if (Position == null) return 0.0;
			return ((IfcCartesianPoint)Position.Location).Coordinates[1].Value;
		}
		/// <summary>By default, the parameterized profile is positioned by its origin and the xy plane coincides with the xy plane of the underlying geometric coordinate system. 
		/// </summary>
		[IfcProperty]
		public IfcAxis2Placement2D Position
		{
			get { return this.position; }
			set { this.position = value; }
		}
	}
}

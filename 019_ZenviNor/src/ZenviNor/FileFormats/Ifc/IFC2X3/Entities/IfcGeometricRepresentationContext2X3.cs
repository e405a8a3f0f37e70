using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
	/// <summary>
	/// <para>
	/// A geometric representation context defines a 2D or 3D geometric context for geometric representations occurring inside an IFC model. 
	/// This entity defines a context for all geometric representations, shown in plan views or elevation views.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>
	/// IfcGeometricRepresentationContext determines the default coordinate transformations that are applied when geometric representations are mapped into the project.
	/// The coordinate transformations are defined by:
	/// ▪ WorldCoordinateSystem—a coordinate system that is applied to 2D and 3D representations. 
	/// ▪ TrueNorth—an optional direction specification that denotes the direction of the true north.
	/// </para>
	/// </remarks>
	[ComVisible(false)]
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	public class IfcGeometricRepresentationContext2X3 : IfcRepresentationContext2X3
	{

		#region Attributes
		/// <summary>
		/// <para>
		/// The CoordinateSpaceDimension states the dimension count for all geometric representations which use the context.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The CoordinateSpaceDimension states the dimension count for all geometric representations which use the context.
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcDimensionCount2X3 CoordinateSpaceDimension
		{
			get
			{
				return this.coordinateSpaceDimension;
			}

			set
			{
				this.coordinateSpaceDimension = value;
			}
		}
		/// <summary>
		/// <para>
		/// An identifier for the precision of the model representation. It relates to the number of digits to the right of the decimal point (e.g., 1.E-05)
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// An identifier for the precision of the model representation. It relates to the number of digits to the right of the decimal point (e.g., 1.E-05)
		/// </para>
		/// </value>
		[EntityAttribute]
		public double Precision
		{
			get
			{
				return this.precision;
			}

			set
			{
				this.precision = value;
			}
		}
		/// <summary>
		/// <para>
		/// The WorldCoordinateSystem specifies the placement of the project's world coordinate system. If the attribute is not given, then the default position and rotation of the coordinate system is used (i.e. coincident with the model coordinate system).
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The WorldCoordinateSystem specifies the placement of the project's world coordinate system. If the attribute is not given, then the default position and rotation of the coordinate system is used (i.e. coincident with the model coordinate system).
		/// </para>
		/// </value>
		[EntityAttribute]
		public Types.IfcAxis2Placement2X3 WorldCoordinateSystem
		{
			get
			{
				return this.worldCoordinateSystem;
			}

			set
			{
				this.worldCoordinateSystem = value;
			}
		}
		/// <summary>
		/// <para>
		/// The direction of the true north relative to the underlying coordinate system.
		/// </para>
		/// </summary>
		/// <value>
		/// <para>
		/// The direction of the true north relative to the underlying coordinate system.
		/// </para>
		/// </value>
		[EntityAttribute]
		public IfcDirection2X3 TrueNorth
		{
			get
			{
				return this.trueNorth;
			}

			set
			{
				this.trueNorth = value;
			}
		}
		#endregion

		/// <summary>
		/// <para>
		/// Tests, whether the given geometric representation sub-context is a child of this geometric representation context.
		/// </para>
		/// </summary>
		/// <param name="child">The geometric representation sub-context to be verified.</param>
		/// <returns>Returns <c>true</c> if <paramref name="child"/> is a child of this geometric representation context; otherwise <c>false</c>.</returns>
		private bool IsChildContext(IfcGeometricRepresentationSubContext2X3 child)
		{
			if (child.ParentContext != null)
			{
				return child.ParentContext.Equals(this);
			}

			return false;
		}

		private Types.IfcDimensionCount2X3 coordinateSpaceDimension;
		private double precision;
		private Types.IfcAxis2Placement2X3 worldCoordinateSystem;
		private IfcDirection2X3 trueNorth;
	}
}

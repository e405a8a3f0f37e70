using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSweptDiskSolid.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSweptDiskSolid2X3 : IfcSolidModel2X3, IPositionedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
		
		
		private IfcCurve2X3 _directrix;
		private IfcPositiveLengthMeasure2X3 _radius;
		private IfcPositiveLengthMeasure2X3 _innerRadius;
		private IfcParameterValue2X3 _startParam;
		private IfcParameterValue2X3 _endParam;
		
		ICurve IPositionedLink.GetEntity()
		{
		    return this.Directrix;
		}
		
		double IPositionedLink.GetOriginX()
		{
		    return this.Radius.Value.Value;
		}
		
		double IPositionedLink.GetOriginY()
		{
		    if (this.InnerRadius == null)
		    {
		        return 0d;
		    }
		    return this.InnerRadius.Value.Value;
		}
		
		/// <summary>
		/// The directrix is the path curve along which the profile is swept.
		/// </summary>
		
        [EntityAttribute]
		public IfcCurve2X3 Directrix
		{
            get
			{
			    return this._directrix; 
			}
            set
			{
			    this._directrix = value; 
			}
		}
		
		/// <summary>
		/// The radius measured along a perpendicular plane giving the outer profile of the solid.
		/// </summary>
		
        [EntityAttribute]
		public IfcPositiveLengthMeasure2X3 Radius
		{
            get
			{
			    return this._radius; 
			}
            set
			{
			    this._radius = value; 
			}
		}
		
		/// <summary>
		/// The inner radius measured along a perpendicular plane giving the inner profile of the solid.
		/// </summary>
		
        [EntityAttribute]
		public IfcPositiveLengthMeasure2X3 InnerRadius
		{
            get
			{
			    return this._innerRadius; 
			}
            set
			{
			    this._innerRadius = value; 
			}
		}
		
		/// <summary>
		/// The starting parameter of the Directrix for the application of the disk profile.
		/// </summary>
		
        [EntityAttribute]
		public IfcParameterValue2X3 StartParam
		{
            get
			{
			    return this._startParam; 
			}
            set
			{
			    this._startParam = value; 
			}
		}
		
		/// <summary>
		/// The end parameter of the Directrix for the application of the disk profile.
		/// </summary>
		
        [EntityAttribute]
		public IfcParameterValue2X3 EndParam
		{
            get
			{
			    return this._endParam; 
			}
            set
			{
			    this._endParam = value; 
			}
		}
	}
}

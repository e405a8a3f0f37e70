using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceCurveSweptAreaSolid.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceCurveSweptAreaSolid2X3 : IfcSweptAreaSolid2X3
    {
		
		
		private IfcCurve2X3 _directrix;
		private IfcParameterValue2X3 _startParam;
		private IfcParameterValue2X3 _endParam;
		private IfcSurface2X3 _referenceSurface;
		
		/// <summary>
		/// The curve used to define the sweeping operation.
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
		/// The starting parameter of the Directrix for the application of the profile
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
		/// The end parameter of the Directrix for the application of the profile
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
		
		/// <summary>
		/// The surface the directrix may be aligned to (directly or indirectly). This surface may also be set incase the directrix contains parameter which require a surface to be determined unambiguously
		/// </summary>
		
        [EntityAttribute]
		public IfcSurface2X3 ReferenceSurface
		{
            get
			{
			    return this._referenceSurface; 
			}
            set
			{
			    this._referenceSurface = value; 
			}
		}
	}
}

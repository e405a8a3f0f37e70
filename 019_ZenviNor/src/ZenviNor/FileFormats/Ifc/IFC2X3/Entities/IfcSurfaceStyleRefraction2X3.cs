using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines an IfcSurfaceStyleRefraction.  NOTE The refraction for air (standard atmosphere at 15°C) is assumed by default to be 1, water 1.33, crown glass 1.52, and diamond 2.4).
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcSurfaceStyleRefraction2X3 : IfcEntityBase
    {
		
		
		private IfcReal2X3 _refractionIndex;
		private IfcReal2X3 _dispersionFactor;
		
		/// <summary>
		/// Refraction Index, typical index of refraction.
		/// </summary>
		
        [EntityAttribute]
		public IfcReal2X3 RefractionIndex
		{
            get
			{
			    return this._refractionIndex; 
			}
            set
			{
			    this._refractionIndex = value; 
			}
		}
		
		/// <summary>
		/// Dispersion Factor, Cauchy dispersion factor. Cauchy’s formula relating chromatic dispersion to wavelength.
		/// </summary>
		
        [EntityAttribute]
		public IfcReal2X3 DispersionFactor
		{
            get
			{
			    return this._dispersionFactor; 
			}
            set
			{
			    this._dispersionFactor = value; 
			}
		}
	}
}

using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Defines a base class for all swept solids which have a planar area.
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public abstract class IfcSweptAreaSolid2X3 : IfcSolidModel2X3, IOwnedLink, IGeometricItem2, IGeometricItem, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
    {
		
		
		private IfcProfileDef2X3 _sweptArea;
		private IfcAxis2Placement3D2X3 _position;
		
		IProfileDefinition IOwnedLink.GetPrimary()
		{
		    return this.SweptArea;
		}
		
		IIfcLinkedEntity IOwnedLink.GetSecondary()
		{
		    return this.Position;
		}
		
		/// <summary>
		/// The planar area which is to be swept along a path to define the solid.
		/// </summary>
		
        [EntityAttribute]
		public IfcProfileDef2X3 SweptArea
		{
            get
			{
			    return this._sweptArea; 
			}
            set
			{
			    this._sweptArea = value; 
			}
		}
		
		/// <summary>
		/// The position at which the profile is placed into space prior to the sweeping operation.
		/// </summary>
		
        [EntityAttribute]
		public IfcAxis2Placement3D2X3 Position
		{
            get
			{
			    return this._position; 
			}
            set
			{
			    this._position = value; 
			}
		}
	}
}

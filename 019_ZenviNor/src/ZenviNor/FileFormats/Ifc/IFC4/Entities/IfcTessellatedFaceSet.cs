using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.IFC.EntityFactory;
using ZenviNor.FileFormats.Ifc.IFCCommon;
namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //HEADER-SETTINGS
    // PRIVATE
    //ENDHEADER
    /// <summary>
    /// Entity IfcTessellatedFaceSet definition.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator","1.0.0.0")]
    public abstract class IfcTessellatedFaceSet : IfcTessellatedItem
    {
        private IfcCartesianPointList3D _coordinates;
        /// <summary>
        /// Attribute Coordinates. 
        /// Specifies the 3D point coordinate list.
        /// </summary>
        [zkb]
        public IfcCartesianPointList3D Coordinates
        {
            get 
   {
    return _coordinates;
   }
            set 
   {
    _coordinates = value;
   }
        }
    }
}

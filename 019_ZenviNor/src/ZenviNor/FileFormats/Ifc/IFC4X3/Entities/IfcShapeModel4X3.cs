using System;
using System.Linq;
using System.Linq.Expressions;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.IFC4X3.DocObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Measures;
using ZenviNor.FileFormats.Ifc.IFC4X3.Enums;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    ///  The IfcShapeModel defines the root for all shape representations. They define the context of the properties (length, area, volume) obtained of a geometric representation item in the shape model supertype. 
    ///  
    ///  NOTE  Window bounds in an IfcShapeAspect of a wall (void area), the boundary representation of an IfcShell as representation item of an IfcShape are all examples of shape models. 
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcShapeModel4X3 : IfcRepresentation4X3
    {
        #region Inverse implementations                
        /// <summary>
        /// Inverse check: true only when the given aspect lists this model among its shape
        /// representations. A null list gives false, but a null aspect argument would throw.
        /// </summary>
        bool IsRepresentationOf(IfcShapeAspect4X3 shapeAspect)
        {
            if (shapeAspect.ShapeRepresentations != null)
            {
                // Membership is tested on the aspect's own collection, so a model counts as
                // belonging only after it has been added there.
                return shapeAspect.ShapeRepresentations.Contains(this);
            }
            return false;
        }
        #endregion
    }
}

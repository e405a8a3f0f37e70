namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// <para>
    /// A clothoid is a spiral curve in which the rate of change of curvature with respect to arc length is uniform. A clothoid is a transition curve used in the design of railways and roads.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class IfcClothoid4X3 : IfcSpiral4X3
    {
        private Types.IfcLengthMeasure4X3 _ClothoidConstant;

        [EntityAttribute]
        public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure4X3 ClothoidConstant { get { return this._ClothoidConstant; } set { this._ClothoidConstant = value; } }
    }
}

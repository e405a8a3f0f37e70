using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    #region Entities

    /// <summary>
    /// <para>The&#160;IfcDoor defines a general occurrence of a passage into or out of a space.</para>
    /// </summary>
    /// <remarks>
    /// IFC2x Edition 3<br />
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class IfcDoor2X3 : IfcBuildingElement2X3
    {
        #region Constructors

        #endregion

        #region Attributes

        private IfcPositiveLengthMeasure2X3 overallHeight;
        /// <summary>
        /// <para>Overall height of the door.</para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 OverallHeight { get { return this.overallHeight; } set { this.overallHeight = value; } }
        private IfcPositiveLengthMeasure2X3 overallWidth;
        /// <summary>
        /// <para>Overall width of the door.</para>
        /// </summary>
        [EntityAttribute]
        public IfcPositiveLengthMeasure2X3 OverallWidth { get { return this.overallWidth; } set { this.overallWidth = value; } }

        #endregion

        #region Methods

        #endregion
    }
    #endregion
}

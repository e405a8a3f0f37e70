using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.DataSource;
using ZenviNor.FileFormats.Ifc.RendererIfc;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Entity IfcRightCircularCone
    /// <para>
    /// The circular cone is given by its height, which is measured along the z axis of
    /// the  local placement
    /// of the <see cref="IfcCsgPrimitive3D"/>, and the radius of the base circle. The  position of the
    /// base circle is given by the x-y-coordinates of the cone
    /// local placement. The cone spreads from this circle into positive direction of the z-axis.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRightCircularCone : IfcCsgPrimitive3D, // [DELPHI PART START]  IfcRightCircularCone = CLASS(IfcCsgPrimitive3D) [DELPHI PART END]
        INmIfcRightCircularCone, INmIfcDrawable, INmIfcPoint, INmIfcEntity, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure HeightField;

        private IfcPositiveLengthMeasure BottomRadiusField;

        double INmIfcRightCircularCone.GetBottomRadius() // Compine get BottomRadius from WRAPPER -  [DELPHI PART START]  Result := FBottomRadius.Value.Value [DELPHI PART END]
        {
            return this.BottomRadius.Value.Value;
        }

        double INmIfcRightCircularCone.GetHeight() // Compine get Height from WRAPPER -  [DELPHI PART START]  Result := FHeight.Value.Value [DELPHI PART END]
        {
            return this.Height.Value.Value;
        }

        /// <summary>
        /// Height
        /// <para>
        /// The height of the cone, measured along the z axis of the local placement.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveLengthMeasure Height
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Height - GET 
                // [DELPHI PART START]  Result := FHeight
                return this.HeightField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Height - SET
                // [DELPHI PART START]  FHeight := Value
                this.HeightField = value;
                #endregion
            }
        }

        /// <summary>
        /// BottomRadius
        /// <para>
        /// The radius of the base circle of the cone.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveLengthMeasure BottomRadius
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:BottomRadius - GET 
                // [DELPHI PART START]  Result := FBottomRadius
                return this.BottomRadiusField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:BottomRadius - SET
                // [DELPHI PART START]  FBottomRadius := Value
                this.BottomRadiusField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]

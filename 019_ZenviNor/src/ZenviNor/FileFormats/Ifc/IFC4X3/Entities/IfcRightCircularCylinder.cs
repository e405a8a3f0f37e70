using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Interfaces;
using ZenviNor.FileFormats.Ifc.DataSource;
using ZenviNor.FileFormats.Ifc.RendererIfc;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// Entity IfcRightCircularCylinder
    /// <para>
    /// A geometric <see cref="IfcCsgPrimitive3D"/> that defines a circular cylinder.
    /// 
    ///  NOTE An application may choose to define a cylinder in an orientation that is
    /// different from the one that is found in the spatial structure element in which the
    /// cylinder will be placed. This may simplify the definition  of the <see cref="IfcCsgPrimitive3D"/>
    /// form shape. The extrusion direction depth of the cylinder may for
    /// example be defined along the x axis, whereas in the actual model the 3rd
    /// dimension may be in the y-axis. In order to maintain this indirect orientation  the <see cref="IfcMappedItem"/>
    /// in combination with the IfcRepresentationtype is
    /// taken  as the "carrier" of the orientation information. This way the
    /// cylinder remains in the natural position as defined by its local
    /// placement  in the given direction of the depth.
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRightCircularCylinder : IfcCsgPrimitive3D, // [DELPHI PART START]  IfcRightCircularCylinder = CLASS(IfcCsgPrimitive3D) [DELPHI PART END]
        INmIfcPlaneDimensions, INmIfcDrawable, INmIfcPoint, INmIfcEntity, IIfcEntity, IDrawingEntity
    {
        private IfcPositiveLengthMeasure HeightField;

        private IfcPositiveLengthMeasure RadiusField;

        double INmIfcPlaneDimensions.GetRadius() // Compine get Radius from WRAPPER -  [DELPHI PART START]  Result := FRadius.Value.Value [DELPHI PART END]
        {
            return this.Radius.Value.Value;
        }

        double INmIfcPlaneDimensions.GetHeight() // Compine get Height from WRAPPER -  [DELPHI PART START]  Result := FHeight.Value.Value [DELPHI PART END]
        {
            return this.Height.Value.Value;
        }

        /// <summary>
        /// Height
        /// <para>
        /// The height of the cylinder.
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
        /// Radius
        /// <para>
        /// The radius of the cylinder.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcPositiveLengthMeasure Radius
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:Radius - GET 
                // [DELPHI PART START]  Result := FRadius
                return this.RadiusField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:Radius - SET
                // [DELPHI PART START]  FRadius := Value
                this.RadiusField = value;
                #endregion
            }
        }
    }
} // [DELPHI PART START] end [DELPHI PART END]

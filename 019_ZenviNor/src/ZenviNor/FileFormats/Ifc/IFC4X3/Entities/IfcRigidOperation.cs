using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.DataSource;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>
    /// COORDINATE OPERATIONS
    /// <para>
    /// IfcRigidOperation
    /// </para>
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcRigidOperation : IfcCoordinateOperation // [DELPHI PART START] IfcRigidOperation = CLASS(IfcCoordinateOperation) [DELPHI PART END]
    {
        private IfcMeasureValue FirstCoordinateField;
        private IfcMeasureValue SecondCoordinateField;
        private IfcLengthMeasure HeightField;

        /// <summary>
        /// FirstCoordinate
        /// <para>
        /// USAGE: First coordinate of source Coordinate Reference System specified as IfcLengthMeasure or IfcPlaneAngleMeasure.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcMeasureValue FirstCoordinate
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:FirstCoordinate - GET 
                // [DELPHI PART START]  Result := FFirstCoordinate
                return this.FirstCoordinateField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:FirstCoordinate - SET
                // [DELPHI PART START]  FFirstCoordinate := Value
                this.FirstCoordinateField = value;
                #endregion
            }
        }

        /// <summary>
        /// SecondCoordinate
        /// <para>
        /// USAGE: Second coordinate of source Coordinate Reference System specified as IfcLengthMeasure or IfcPlaneAngleMeasure.
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcMeasureValue SecondCoordinate
        {
            get
            {
                #region [DELPHI PART START] WRAPPER:SecondCoordinate - GET 
                // [DELPHI PART START]  Result := FSecondCoordinate
                return this.SecondCoordinateField;
                #endregion
            }

            set
            {
                #region [DELPHI PART START] WRAPPER:SecondCoordinate - SET
                // [DELPHI PART START]  FSecondCoordinate := Value
                this.SecondCoordinateField = value;
                #endregion
            }
        }

        /// <summary>
        /// Height
        /// <para>
        /// USAGE: Ellipsoidal height of target Coordinate Reference System
        /// </para>
        /// </summary>
        [IfcDataMember]
        public IfcLengthMeasure Height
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
    }
} // [DELPHI PART START] end [DELPHI PART END]

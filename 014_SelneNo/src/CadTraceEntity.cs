/*
 * Models a TRACE entity with four 3D points (start, middle, end and normal), a thickness and a
 * fill point, and writes them through a CadDxfWriter. The constructor sets the entity type and
 * creates each point bound to its X, Y and Z attribute codes. It registers each point through
 * SaveTo and creates the thickness property from the attribute factory. WriteEntityData writes the
 * common entity part first, then a record type, then each coordinate under its attribute code, and
 * finally the extended data from GetHeader.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class CadTraceEntity : CadEntity7
{
        /// <summary>
        /// Bound by the constructor to attributes Cad010, Cad020 and Cad030.
        /// </summary>
        private CadPoint _startPoint;
        /// <summary>
        /// Bound to Cad013, Cad023 and Cad033.
        /// </summary>
        private CadPoint _middlePoint;
        /// <summary>
        /// Bound to Cad011, Cad021 and Cad031.
        /// </summary>
        private CadPoint _endPoint;
        /// <summary>
        /// Bound to Cad012, Cad022 and Cad032.
        /// </summary>
        private CadPoint _normal;

        public CadTraceEntity()
        {
                SetEntityType(CadEntityTypeName.TRACE);
                // The fill point from the base class is registered first, before the points this
                // class owns.
                GetFill().SaveTo(StringTable.GetString(1522674325), this);
                // Each CadPoint takes the attribute codes for its X, Y and Z components in that
                // order. The point is assigned through its setter before SaveTo is called on the
                // field, so the setter must run first or the field would still be null.
                SetStartPoint(new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030));
                _startPoint.SaveTo(StringTable.GetString(1522674325), this);
                SetEndPoint(new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031));
                _endPoint.SaveTo(StringTable.GetString(1522674325), this);
                SetNormal(new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032));
                _normal.SaveTo(StringTable.GetString(1522674325), this);
                SetMiddlePoint(new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033));
                _middlePoint.SaveTo(StringTable.GetString(1522674325), this);
                // _thickness is declared outside this file and is created here as a double
                // property bound to Cad039. GetThickness2 and SetThickness both go through it, so
                // neither works until this line has run.
                _thickness = (CadDoubleProperty)CadAttributeFactory.CreateDouble(CadEntityAttribute.Cad039, this, StringTable.GetString(1522674325));
        }

        public CadPoint GetStartPoint()
        {
                return _startPoint;
        }

        public void SetStartPoint(CadPoint value)
        {
                _startPoint = value;
        }

        public CadPoint GetMiddlePoint()
        {
                return _middlePoint;
        }

        public void SetMiddlePoint(CadPoint value)
        {
                _middlePoint = value;
        }

        public CadPoint GetEndPoint()
        {
                return _endPoint;
        }

        public void SetEndPoint(CadPoint value)
        {
                _endPoint = value;
        }

        ///<summary>
        ///Thickness (optional; default = 0) Acad:<see cref="CadEntityAttribute.Cad039"/>
        /// </summary>
        public double GetThickness2()
        {
                return (double)_thickness.GetValue52();
        }

        public void SetThickness(double value)
        {
                // The value goes into the factory-created property, which is the value
                // WriteEntityData later writes under Cad039.
                _thickness.SetValue(value);
        }

        public CadPoint GetNormal()
        {
                return _normal;
        }

        public void SetNormal(CadPoint value)
        {
                _normal = value;
        }

        internal override void WriteEntityData(CadDxfWriter obj, StreamContainer streamContainer)
        {
                // The shared entity fields go out first, with an empty string and false, and the
                // TRACE-specific record type follows.
                WriteEntity(obj, streamContainer, string.Empty, false);
                // Writes the record type without a handle. The second string-table entry passed
                // here is the same entry that every attribute write in this method uses.
                obj.WriteRecordTypeWithoutHandle(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522674325), CadAcadVersion.NONE, 3, 1);
                // Each point is written as three attributes, X then Y then Z, under the codes it
                // was bound to in the constructor. For example, a start point (1, 2, 0) gives
                // Cad010=1, Cad020=2 and Cad030=0.
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad010, GetStartPoint().GetX(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad020, GetStartPoint().GetY(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad030, GetStartPoint().GetZ(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad011, GetEndPoint().GetX(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad021, GetEndPoint().GetY(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad031, GetEndPoint().GetZ(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad012, GetNormal().GetX(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad022, GetNormal().GetY(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad032, GetNormal().GetZ(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad013, GetMiddlePoint().GetX(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad023, GetMiddlePoint().GetY(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad033, GetMiddlePoint().GetZ(), StringTable.GetString(1522674325));
                // Thickness is written on every call, including when it still holds its default.
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad039, GetThickness2(), StringTable.GetString(1522674325));
                // The fill point comes after all other coordinates and the thickness, under
                // Cad210, Cad220 and Cad230.
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522674325));
                obj.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522674325));
                // The extended data closes the entity and comes after every attribute.
                obj.WriteExtendedData(streamContainer, GetHeader());
        }
}

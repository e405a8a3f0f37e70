/*
 * Models a helix CAD entity. The constructor creates a typed attribute for each scalar value and
 * registers it under one looked-up group name, and the getters and setters read and write those
 * attributes. The axis base point, axis vector, start point and spline are held as objects.
 * WriteEntityData emits the base data, then the spline, then every value in a fixed order, and
 * ends with extended data.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed partial class HelixEntity : CadEntity5
{
    private CadPoint axisBasePoint;

    /// <summary>
    /// The constructor does not set this, so GetPoints returns null until SetPoints is called.
    /// </summary>
    private List<PointF> points;

    private CadPoint axisVector;

    private SplineEntity spline;

    private CadPoint startPoint;

    /// <summary>
    /// Values are registered in this order: versions, axis base point, axis vector, start point,
    /// radius, turns, turn height, handedness, constraint type. WriteEntityData writes the start
    /// point before the axis vector, so the written order differs from this one.
    /// </summary>
    public HelixEntity()
		{
			SetEntityType(CadEntityTypeName.HELIX);

			this.cttd = ((CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090));
			base.AddEntity(StringTable.GetString(1522673921), this.cttd);
			this.ctte = ((CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091));
			base.AddEntity(StringTable.GetString(1522673921), this.ctte);

			// The three codes given to each CadPoint match the ones WriteEntityData uses for that
			// point's GetX, GetY and GetZ.
			this.axisBasePoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
			this.axisBasePoint.SaveTo(StringTable.GetString(1522673921), this);

			this.axisVector = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
			this.axisVector.SaveTo(StringTable.GetString(1522673921), this);
			// The start point is not saved through SaveTo; instead its three coordinate attributes
			// are added one at a time below.
			this.startPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);

			base.AddEntity(StringTable.GetString(1522673921), this.startPoint.GetXSource());
			base.AddEntity(StringTable.GetString(1522673921), this.startPoint.GetYSource());
			base.AddEntity(StringTable.GetString(1522673921), this.startPoint.GetZAttribute());

			this.ctsy = ((CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040));
			base.AddEntity(StringTable.GetString(1522673921), this.ctsy);

			this.cttc = ((CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041));
			base.AddEntity(StringTable.GetString(1522673921), this.cttc);
			this.cttb = ((CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042));
			base.AddEntity(StringTable.GetString(1522673921), this.cttb);

			this.ctsx = ((CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290));
			base.AddEntity(StringTable.GetString(1522673921), this.ctsx);
			this.ctsw = ((CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad280));
			base.AddEntity(StringTable.GetString(1522673921), this.ctsw);

			// A new SplineEntity is created here, so GetSpline returns a non-null spline until
			// SetSpline stores another.
			this.spline = new SplineEntity();
        }

        public List<PointF> GetPoints()
		{
			return this.points;
		}

		public void SetPoints(List<PointF> value)
		{
			this.points = value;
		}

		public CadPoint GetAxisVector()
		{
			return this.axisVector;
		}

		public void SetAxisVector(CadPoint value)
		{
			this.axisVector = value;
		}

		public evw GetConstraintType()
		{
			// The stored short is cast straight to evw, with no check that it is a defined member.
			return (evw)this.ctsw.GetValue52();
		}

		public void SetConstraintType(evw value)
		{
			this.ctsw.SetValue((short)value);
		}

		/// <summary>
		/// False in the Cad290 boolean means Left, and true means Right.
		/// </summary>
		public gqa GetHandedness()
		{
			if (!this.ctsx.GetValue52())
			{
				return gqa.Left;
			}
			return gqa.Right;
		}

		public void SetHandedness(gqa value)
		{
			// Only Left stores false; any other value, including one outside the named members,
			// stores true.
			if (value == gqa.Left)
			{
				this.ctsx.SetValue(false);
				return;
			}
			this.ctsx.SetValue(true);
		}

		public double GetRadius()
		{
			return (double)this.ctsy.GetValue52();
		}

		public void SetRadius(double value)
		{
			this.ctsy.SetValue(value);
		}

		public SplineEntity GetSpline()
		{
			return this.spline;
		}

		public void SetSpline(SplineEntity value)
		{
			this.spline = value;
		}

		public CadPoint GetStartPoint()
		{
			return this.startPoint;
		}

		public void SetStartPoint(CadPoint value)
		{
			this.startPoint = value;
		}

		/// <summary>
		/// Radius, turns and turn height are the Cad040, Cad041 and Cad042 doubles registered in
		/// the constructor.
		/// </summary>
		public double GetTurnHeight()
		{
			return (double)this.cttb.GetValue52();
		}

		public void SetTurnHeight(double value)
		{
			this.cttb.SetValue(value);
		}

		public double GetTurns()
		{
			return (double)this.cttc.GetValue52();
		}

		public void SetTurns(double value)
		{
			this.cttc.SetValue(value);
		}

		public int GetMaintenanceVersion()
		{
			return (int)this.ctte.GetValue52();
		}

		public void SetMaintenanceVersion(int value)
		{
			this.ctte.SetValue(value);
		}

		public int GetMajorVersion()
		{
			return (int)this.cttd.GetValue52();
		}

		public void SetMajorVersion(int value)
		{
			this.cttd.SetValue(value);
		}

		public CadPoint GetAxisBasePoint()
		{
			return this.axisBasePoint;
		}

		public void SetAxisBasePoint(CadPoint value)
		{
			this.axisBasePoint = value;
		}

		/// <summary>
		/// Dispatches to the visitor's VisitEntity51 overload.
		/// </summary>
		internal override void AcceptPrimary(CadEntityVisitor visitor)
		{
			visitor.VisitEntity51(this);
		}

		/// <summary>
		/// Output order is fixed: base entity data, the spline's own data, the cmfj call, the
		/// attributes, then extended data from base.GetHeader().
		/// </summary>
		internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
		{
			base.WriteEntity(writer, stream, string.Empty, false);
			this.GetSpline().WriteEntityData2(writer, stream);
			writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673921), CadAcadVersion.NONE, 3, 1);
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad090, this.GetMajorVersion(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad091, this.GetMaintenanceVersion(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad010, this.GetAxisBasePoint().GetX(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad020, this.GetAxisBasePoint().GetY(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad030, this.GetAxisBasePoint().GetZ(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad011, this.GetStartPoint().GetX(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad021, this.GetStartPoint().GetY(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad031, this.GetStartPoint().GetZ(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad012, this.GetAxisVector().GetX(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad022, this.GetAxisVector().GetY(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad032, this.GetAxisVector().GetZ(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad040, this.GetRadius(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad041, this.GetTurns(), StringTable.GetString(1522673921));
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad042, this.GetTurnHeight(), StringTable.GetString(1522673921));
			// Handedness is written as true for Right, which is how GetHandedness reads it back.
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad290, this.GetHandedness() == gqa.Right, StringTable.GetString(1522673921));
			// The constraint type is written as the short it was stored from.
			writer.WriteAttribute(base.EntityTable, stream, CadEntityAttribute.Cad280, (short)this.GetConstraintType(), StringTable.GetString(1522673921));
			writer.WriteExtendedData(stream, base.GetHeader());
		}
    }

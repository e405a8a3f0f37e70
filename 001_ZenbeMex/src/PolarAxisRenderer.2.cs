/*
 * Plots values on polar axes. Each category becomes an angle of 360 divided by ciq.AK().lHiFz()
 * degrees, and each ordinate value becomes a distance from the plot centre. GetPolarPoint does
 * this mapping for data points, spokes and label positions, while DrawGridlineRings and
 * DrawTickMarks get their points from VdiFn. UpdateMargins sets the offsets cim, cin, cio and cip
 * from label sizes or defaults, and CenterPlot then evens them out so the circle sits centred in
 * ciu. The Z-dimension members throw NotSupportedException.
 */
using ZenbeMex.Drawing.Charts;
using System;
using System.Drawing;

internal sealed class PolarAxisRenderer : Ud
{
	internal PolarAxisRenderer(AH coord, Ld rounding, RectangleF plotArea, bool is3D)
		: base(coord.AHiFc(), coord.AHiFt(), rounding, plotArea, is3D)
	{
	}

	public override void UpdateLayout()
	{
		this.I();
	}

	public override PointF ConvertToPoint(double ordinateValue, double categoryValue, bool a)
	{
		// cis decides which argument is treated as the category and which as the ordinate. A NaN
		// in either is replaced by 0 before mapping.
		double num = (cis ? ordinateValue : categoryValue);
		double num2 = (cis ? categoryValue : ordinateValue);
		if (double.IsNaN(num))
		{
			num = 0.0;
		}
		if (double.IsNaN(num2))
		{
			num2 = 0.0;
		}
		return this.GetPolarPoint(num, num2);
	}

	private PointF GetPolarPoint(double category, double ordinateValue)
	{
		// Both values are shifted by their axis's AK().x() first. When YJ.e or id.F3 accepts the
		// ordinate, the centre is returned.
		category -= (double)ciq.AK().x();
		ordinateValue -= (double)cir.AK().x();
		if (YJ.e(ordinateValue))
		{
			return this.GetCenterPoint();
		}
		if (id.F3(cir, ordinateValue))
		{
			return this.GetCenterPoint();
		}
		// The angle is category times GetAngleStep, and the radius comes from Ud.y. Xy takes the
		// point on that circle, starting from -90. With 6 categories, category 2 lies 120 from
		// that start.
		float num = (float)category * this.GetAngleStep();
		float num2 = Ud.y(ordinateValue, this.GetRadiusUnit(), cir);
		PointF pointF = this.GetCenterPoint();
		RectangleF rectangle = new RectangleF(pointF.X - num2, pointF.Y - num2, num2 * 2f, num2 * 2f);
		return new Xy(rectangle, -90.0, num).m();
	}

	public override PointF GetCenterPoint()
	{
		return new PointF(cim + this.VdiFK() / 2f, cio + this.VdiFI() / 2f);
	}

	public override float GetSeriesWidth(int c, int o, int t)
	{
		throw new NotSupportedException("This plot does not have the Z dimension.");
	}

	protected override u0 BuildCategoryGridlines()
	{
		// Calls s(sX, false) once per category point, then returns cit's PolarPlaneAxes group.
		SX[] array = ciq.AK().p();
		foreach (SX sX in array)
		{
			this.s(sX, false);
		}
		return cit.I(Jd.PolarPlaneAxes);
	}

	protected override u0 BuildTickGridlines()
	{
		u0 u = cit.I(Jd.PolarPlaneAxes);
		PointF viewPoint = this.GetCenterPoint();
		double num = cir.AK().l();
		SX[] array = ciq.AK().p();
		// Draws one spoke per category, from the centre to the point at cir.AK().l() on that
		// category's angle.
		foreach (SX s in array)
		{
			PointF pointF = this.GetPolarPoint(s.SXiFI(), num);
			this.L(viewPoint, pointF, cir.iK(), u, cir.A3());
		}
		// Tick marks are drawn here only when no gridline object exists for that kind.
		// DrawGridlines handles the other case.
		if (cir.MajorTickMark != AxisTickMark.None && cir.j3() == null)
		{
			this.DrawTickMarks(isMajor: true);
		}
		if (cir.MinorTickMark != AxisTickMark.None && cir.p3() == null)
		{
			this.DrawTickMarks(isMajor: false);
		}
		for (int i = 0; i < cir.AK().p().Length; i++)
		{
			// Labels every GetLabelInterval()-th ordinate point, so an interval of 2 over 5 points
			// labels indices 0, 2 and 4.
			if (i % this.GetLabelInterval() == 0)
			{
				this.s(cir.AK().p()[i], true);
			}
		}
		return u;
	}

	protected override void DrawDataLabel(SX see, bool o)
	{
		// Points whose SXiFT() text is "Empty" get no label. o picks cir, otherwise ciq is used.
		if (!(see.SXiFT() == "Empty"))
		{
			ZenbeMex.Drawing.Charts.ChartAxis axis = (o ? cir : ciq);
			ld ld = this.CreateLabel(axis, see);
			PointF location = this.GetLabelLocation(see, o, ld);
			ld.s().m0iFd().D(location.X, location.Y, default(CFm));
			cit.I(Jd.SeriesDataLabels).n(ld.s());
		}
	}

	private PointF GetLabelLocation(SX b, bool o, ld l)
	{
		// An ordinate label sits at its value on the category angle ciq.AK().l(), and a category
		// label sits at cir.AK().l() on its own angle.
		double num = (o ? ciq.AK().l() : b.SXiFI());
		double num2 = (o ? b.SXiFI() : cir.AK().l());
		PointF pointF = this.GetPolarPoint(num, num2);
		PointF result = pointF;
		if (o)
		{
			// Ordinate labels go to the left of the point, separated by width plus sK(), and are
			// vertically centred.
			float x = pointF.X;
			RectangleF size = l.A();
			float x2 = x - (size.Width + cir.sK());
			float y = pointF.Y;
			size = l.A();
			result = new PointF(x2, y - size.Height / 2f);
		}
		else
		{
			// Category labels are placed by angle. The YJ.L case is centred above. Angles strictly
			// between 0 and 180 go right, the YJ.k 180 case is centred below, and angles strictly
			// between 180 and 360 go left. Any other angle keeps the raw point.
			float num3 = (float)(b.SXiFI() - (double)ciq.AK().x()) * this.GetAngleStep();
			if (YJ.L(num3))
			{
				float x3 = pointF.X;
				RectangleF size = l.A();
				float x4 = x3 - size.Width / 2f;
				float y2 = pointF.Y;
				size = l.A();
				result = new PointF(x4, y2 - (size.Height + ciq.sK()));
			}
			else if ((double)num3 > 0.0 && (double)num3 < 180.0)
			{
				float x5 = pointF.X + ciq.sK();
				float y3 = pointF.Y;
				RectangleF size = l.A();
				result = new PointF(x5, y3 - size.Height / 2f);
			}
			else if (YJ.k(num3, 180f))
			{
				float x6 = pointF.X;
				RectangleF size = l.A();
				result = new PointF(x6 - size.Width / 2f, pointF.Y + ciq.sK());
			}
			else if ((double)num3 > 180.0 && (double)num3 < 360.0)
			{
				float x7 = pointF.X;
				RectangleF size = l.A();
				float x8 = x7 - size.Width - ciq.sK();
				float y4 = pointF.Y;
				size = l.A();
				result = new PointF(x8, y4 - size.Height / 2f);
			}
		}
		return result;
	}

	private ld CreateLabel(ZenbeMex.Drawing.Charts.ChartAxis a, SX s)
	{
		// With VdiFL(), num is the distance from the plot's left edge to its centre minus the
		// radius, plus cit.j().d, and kd.c builds the label. Otherwise kd.d uses cit.i().
		float num = (this.VdiFL() ? (this.VdiFe().Left + this.VdiFe().Width / 2f - this.GetRadius() + cit.j().d) : cit.i());
		if (!this.VdiFL())
		{
			return kd.d(s, num, a.l3(), a.A3(), cit);
		}
		return kd.c(s, num, 0f, 22, a.l3(), a.A3(), cit, true);
	}

	protected override void ResetOverlay()
	{
	}

	protected override void DrawGridlines()
	{
		// p3() adds rings at the y() points and j3() adds rings at the p() points.
		if (cir.p3() != null)
		{
			this.DrawGridlineRings(o: false);
		}
		if (cir.j3() != null)
		{
			this.DrawGridlineRings(o: true);
		}
	}

	private void DrawGridlineRings(bool o)
	{
		SX[] array = (o ? cir.AK().p() : cir.AK().y());
		K6 ki = (o ? cir.j3().c() : cir.p3().c());
		SX[] array2 = array;
		foreach (SX s in array2)
		{
			// Each ring is a polygon with one VdiFn vertex per category, so its edges are straight
			// rather than circular.
			PointF[] array3 = new PointF[ciq.AK().p().Length];
			for (int j = 0; j < ciq.AK().p().Length; j++)
			{
				SX sX = ciq.AK().p()[j];
				PointF pointF = this.VdiFn(sX.SXiFI(), s.SXiFI());
				array3[j] = pointF;
			}
			this.f(array3, ki, o);
		}
	}

	private void DrawTickMarks(bool isMajor)
	{
		SX[] array = (isMajor ? cir.AK().p() : cir.AK().y());
		AxisTickMark axisTickMark = (isMajor ? cir.MajorTickMark : cir.MinorTickMark);
		float lineWidthPoints = cir.yK();
		u0 uo = cit.I(Jd.Ordinate);
		PointF viewPoint = this.GetCenterPoint();
		SX[] array2 = array;
		foreach (SX b in array2)
		{
			for (int j = 0; j < ciq.AK().p().Length; j++)
			{
				SX sX = ciq.AK().p()[j];
				PointF pointF = this.VdiFn(sX.SXiFI(), b.SXiFI());
				PointF pointF2 = pointF;
				PointF pointF3 = pointF;
				float num2 = viewPoint.X - pointF.X;
				float num3 = viewPoint.Y - pointF.Y;
				// A point at the centre is skipped, so the length below is never zero.
				if (YJ.L(num2) && YJ.L(num3))
				{
					continue;
				}
				// The tick runs perpendicular to the spoke along (dy,-dx)/length scaled by yK().
				// Inside keeps only the + end and Outside only the - end. For example, centre
				// (100,100), point (100,60) and width 5 give ends (95,60) and (105,60).
				float num4 = (float)Math.Sqrt(num2 * num2 + num3 * num3);
				float num5 = num3 / num4;
				float num6 = num2 / num4;
				float num7 = num5 * lineWidthPoints;
				float num8 = num6 * lineWidthPoints;
				if (axisTickMark != AxisTickMark.Inside)
				{
					pointF2 = new PointF(pointF2.X - num7, pointF2.Y + num8);
				}
				if (axisTickMark != AxisTickMark.Outside)
				{
					pointF3 = new PointF(pointF3.X + num7, pointF3.Y - num8);
				}
				this.L(pointF2, pointF3, cir.iK(), uo, cir.A3());
			}
		}
	}

	protected override void UpdateMargins()
	{
		// With VdiFL(), only cin is adjusted, and only when cit.s() is narrower than the plot's
		// right edge.
		if (this.VdiFL())
		{
			if (cit.s().Width < this.VdiFe().Right)
			{
				cin = cit.s().Width / 2f - this.GetRadius();
			}
			return;
		}
		if (ciq.Hidden)
		{
			this.SetDefaultMargins();
		}
		else
		{
			this.FitCategoryLabels();
		}
		this.CenterPlot();
	}

	private void SetDefaultMargins()
	{
		// The same qu.q(6.5) is used for all four offsets.
		float num = qu.q(6.5);
		cim = num;
		cin = num;
		cio = num;
		cip = num;
	}

	private void FitCategoryLabels()
	{
		// cio reserves the label height pK() plus the gap sK().
		float num = ciq.pK() + ciq.sK();
		cio = num;
		foreach (SX o in ciq.AK().p())
		{
			float n = (float)(o.SXiFI() - (double)ciq.AK().x()) * this.GetAngleStep();
			double num2 = YJ.n(n);
			ld ld = kd.d(o, cit.i(), ciq.l3(), ciq.A3(), cit);
			float num3 = ld.A().Width + ciq.sK();
			// Labels at 0 or 180 overhang both sides by half their width minus the radius.
			if (YJ.L(n) || YJ.k(n, 180f))
			{
				cim = Math.Max(cim, num3 / 2f - this.GetRadius());
				cin = Math.Max(cin, num3 / 2f - this.GetRadius());
			}
			// Side labels grow cin or cim by width minus radius*(1-|sin|). With a |sin| of 1, a
			// 40-wide label adds 40.
			float num4 = num3 - (this.GetRadius() - (float)Math.Abs(Math.Sin(num2)) * this.GetRadius());
			if (n > 0f && n < 180f)
			{
				cin = Math.Max(cin, num4);
			}
			else if ((double)n > 180.0 && (double)n < 360.0)
			{
				cim = Math.Max(cim, num4);
			}
			// cip grows by num minus radius*(1+cos) for the converted angle.
			float num5 = num - (this.GetRadius() + (float)Math.Cos(num2) * this.GetRadius());
			cip = Math.Max(cip, num5);
		}
	}

	private void CenterPlot()
	{
		if (YJ.S(this.GetRadius(), 0f))
		{
			cim = 0f;
			cin = 0f;
			cio = 0f;
			cip = 0f;
		}
		// Each side's slack is half of ciu's extent minus the diameter. For example, a width of
		// 300 with radius 100 gives 50. When both offsets on an axis are below that slack, both
		// are raised to it, which centres the circle.
		RectangleF rectangleF = ciu;
		float num = (rectangleF.Width - this.GetRadius() * 2f) / 2f;
		rectangleF = ciu;
		float num2 = (rectangleF.Height - this.GetRadius() * 2f) / 2f;
		if (cim < num && cin < num)
		{
			cim = num;
			cin = num;
		}
		if (cio < num2 && cip < num2)
		{
			cio = num2;
			cip = num2;
		}
	}

	public override sd GetPlotKind()
	{
		return sd.Radar;
	}

	public override cX GetScaling()
	{
		return cir.Scaling.Y();
	}

	public override cX GetCategoryScaling()
	{
		throw new NotSupportedException("This plot does not have the Z dimension.");
	}

	public override SX[] AxisPoints => cir.AK().p();

	public override float GetMinimumSpan()
	{
		throw new NotSupportedException("This plot does not have the Z dimension.");
	}

	public override float GetMaximumSpan()
	{
		throw new NotSupportedException("This plot does not have the Z dimension.");
	}

	internal float GetRadius()
	{
		// The radius is half the smaller of VdiFK() and VdiFI(), so the circle fits both ways.
		if (!(this.VdiFK() > this.VdiFI()))
		{
			return this.VdiFK() / 2f;
		}
		return this.VdiFI() / 2f;
	}

	private float GetTickSpacing()
	{
		// Spacing is the radius divided by the gaps between ordinate points. For example, radius
		// 100 with 5 points gives 25.
		return this.GetRadius() / (float)(cir.AK().p().Length - 1);
	}

	private int GetLabelInterval()
	{
		return id.D(this.GetTickSpacing(), cir.l3(), cit);
	}

	private float GetRadiusUnit()
	{
		return this.GetRadius() / (float)cir.AK().lHiFz();
	}

	private float GetAngleStep()
	{
		// For example, 8 categories give 45 per step.
		return 360f / (float)ciq.AK().lHiFz();
	}
}

internal sealed class PolarAxisRenderer : ChartPlotLayout
{
    internal PolarAxisRenderer(IChartAxisPair axes, ChartContext4 chartContext, System.Drawing.RectangleF bounds, bool horizontal) : base(axes.GetCategoryAxis(), axes.GetValueAxis(), chartContext, bounds, horizontal)
    {
    }

    public override void Reset()
    {
        ApplyLayout();
    }

    public override System.Drawing.PointF GetPointChecked(double first, double second, bool check)
    {
        double category = isHorizontal ? first : second;
        double value = isHorizontal ? second : first;

        // A missing coordinate is treated as zero rather than passed on, so gaps in the data still
        // map to a drawable point.
        if (double.IsNaN(category))
        {
            category = 0;
        }

        if (double.IsNaN(value))
        {
            value = 0;
        }

        return ToPolarPoint(category, value);
    }

    private System.Drawing.PointF ToPolarPoint(double category, double value)
    {
        // Both coordinates are shifted so that the axis minimum becomes zero; a value equal to the
        // minimum therefore sits at the centre.
        category -= primaryAxis.fdhy().eueo(); //переводим в систему координат основной оси
        value -= secondaryAxis.fdhy().eueo(); //переводим в систему координат побочной оси

        System.Drawing.PointF origin = GetOrigin();

        // A value at the minimum, or one the helper rejects for the value axis, collapses to the
        // centre point, so no radius or angle is computed for it.
        if (MathUtil.efpr(value) || AxisLayoutHelper.cehm(secondaryAxis, value))
        {
            return origin;
        }

        float radius = ScaleToAxis(value, GetStepSize(), secondaryAxis);
        float angle = GetAngle(category);

        // The radius is the value's distance from the axis minimum in steps, and the angle is
        // measured clockwise from the top.
        return GetPointOnCircle(origin, radius, angle);
    }

    private float GetAngle(double category)
    {
        // Categories are spaced evenly round the full circle; with 4 categories each step is 90
        // degrees, so category 1 lies at 90 degrees, which is the right side.
        float angle = (float)category * GetDegreesPerCategory();
        // A reversed category axis mirrors the angle, so categories run anticlockwise instead.
        return primaryAxis.ReverseOrder ? -angle : angle;
    }

    /// <summary>
    /// Возвращает координаты точки пересечения отрезка, проходящего через заданную точку
    /// под углом <paramref name="angle"/>, с окружностью.
    /// </summary>
    /// <param name="center">координаты точки.</param>
    /// <param name="radius">радиус окружности.</param>
    /// <param name="angle">угол.</param>
    private static System.Drawing.PointF GetPointOnCircle(System.Drawing.PointF center, float radius, float angle)
    {
        // The arc starts at -90 degrees, the top of the circle, so an angle of zero puts the point
        // straight above the centre.
        ArcGeometry arc = new ArcGeometry(new System.Drawing.RectangleF(center.X - radius, center.Y - radius, radius * 2f, radius * 2f), -90d, angle);
        return arc.dubi();
    }

    /// <summary>
    /// Центр диаграммы.
    /// </summary>
    public override System.Drawing.PointF GetOrigin()
    {
        // The centre is the middle of the area left after the left and top margins, so changes to
        // the margins move the whole chart.
        return new System.Drawing.PointF(marginLeft + GetWidth() / 2, marginTop + GetHeight() / 2);
    }

    public override float GetDistance(int d, int e, int x)
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076766107));
    }

    protected override ShapeGroup DrawPrimaryAxis()
    {
        foreach (DataPoint tick in primaryAxis.fdhy().euej())
        {
            this.DrawGridlineIfVisible(tick, false);
        }

        return context.donx(AxisPart.PolarPlaneAxes);
    }

    /// <summary>
    /// Создает основные деления полярной оси.
    /// </summary>
    protected override ShapeGroup DrawSecondaryAxis()
    {
        ShapeGroup group = context.donx(AxisPart.PolarPlaneAxes);
        System.Drawing.PointF origin = GetOrigin();
        double maximum = secondaryAxis.fdhy().euen();

        foreach (DataPoint tick in primaryAxis.fdhy().euej())
        {
            // Each spoke runs from the centre to the axis maximum at that category's angle.
            System.Drawing.PointF end = ToPolarPoint(tick.arbw(), maximum);
            this.DrawLine(origin, end, secondaryAxis.fdin(), group, secondaryAxis.fdgk());
        }

        // Tick marks are drawn only when the axis has no gridlines of that kind, so ticks and ring
        // gridlines never both appear for the same level.
        if (secondaryAxis.MajorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None && secondaryAxis.fdgh() == null)
        {
            DrawTickMarks(true);
        }

        if (secondaryAxis.MinorTickMark != ZenbeMex.Drawing.Charts.AxisTickMark.None && secondaryAxis.fdgi() == null)
        {
            DrawTickMarks(false);
        }

        for (int i = 0; i < secondaryAxis.fdhy().euej().Length; i++)
        {
            // Only every n-th value label is drawn, where n is chosen from the tick spacing so
            // neighbouring labels do not crowd each other.
            if (i % GetLabelSkip() == 0)
            {
                this.DrawGridlineIfVisible(secondaryAxis.fdhy().euej()[i], true);

            }
        }
        return group;
    }

    /// <summary>
    /// Создает подписи для деления хоть основной оси, хоть вспомагательной оси.
    /// </summary>
    /// <param name="tick">значение деления для которого создается подпись.</param>
    /// <param name="secondary">для основной или вспомагательной оси создается подпись.</param>
    protected override void DrawGridlineAt(DataPoint tick, bool secondary)
    {
        if (tick.arbu() == StringTable2.Lookup(-2076762826))
        {
            return;
        }

        ZenbeMex.Drawing.Charts.ChartAxis axis = secondary ? secondaryAxis : primaryAxis;
        TextLabel label = CreateLabel(axis, tick);

        System.Drawing.PointF position = GetLabelPosition(tick, secondary, label);
        label.cgbr().bcgj().elfp(position.X, position.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);

        context.donx(AxisPart.SeriesDataLabels).ahsr((Drawable)label.cgbr());
    }

    /// <summary>
    /// Возвращает позицию подписи деления.
    /// </summary>
    private System.Drawing.PointF GetLabelPosition(DataPoint tick, bool secondary, TextLabel label)
    {
        // Value labels sit along the spoke of the last category; category labels sit on the outer
        // ring at the axis maximum.
        double category = secondary ? primaryAxis.fdhy().euen() : tick.arbw();
        double value = secondary ? tick.arbw() : secondaryAxis.fdhy().euen();

        System.Drawing.PointF anchor = ToPolarPoint(category, value);
        System.Drawing.PointF position = anchor;

        if (secondary)
        {
            //Для вспомагательной оси.
            position.X = anchor.X - (label.cgbs().Width + secondaryAxis.fdim());
            position.Y = anchor.Y - (label.cgbs().Height / 2f);
        }
        else
        {
            //Для основной оси.
            float angle = GetAngle(tick.arbw() - primaryAxis.fdhy().eueo());
            if (angle < 0f) angle += 360f;
            // Category labels are placed by quadrant: above the point at 0 degrees, to its right
            // between 0 and 180, below at 180, and to its left between 180 and 360, each kept away
            // from the point by the axis offset.
            if (MathUtil.efpi(angle))
            {
                position.X = anchor.X - label.cgbs().Width / 2;
                position.Y = anchor.Y - (label.cgbs().Height + primaryAxis.fdim());
            }
            else if (angle > 0f && angle < 180f)
            {
                position.X = anchor.X + primaryAxis.fdim();
                position.Y = anchor.Y - label.cgbs().Height / 2;
            }
            else if (MathUtil.efpg(angle, 180f))
            {
                position.X = anchor.X - label.cgbs().Width / 2;
                position.Y = anchor.Y + primaryAxis.fdim();
            }
            else if (angle > 180 && angle < 360)
            {
                position.X = anchor.X - label.cgbs().Width - primaryAxis.fdim();
                position.Y = anchor.Y - label.cgbs().Height / 2;
            }
        }

        return position;
    }

    /// <summary>
    /// Возвращает подпись для деления.
    /// </summary>
    private TextLabel CreateLabel(ZenbeMex.Drawing.Charts.ChartAxis axis, DataPoint tick)
    {
        //Находим позицию подписи по горизонтали.
        float left = 0;
        if (!IsVisible())
        {
            left = context.doog();
        }
        else
        {
            left = GetBounds().Left + GetBounds().Width / 2 - GetRadius() + context.dooa().efqh;
        }

        //Создаем подпись.
        return IsVisible() ? LabelFactory.bjux(tick, left, 0f, 22, axis.fdgq(), axis.fdgk(), context, true) : LabelFactory.bjuw(tick, left, axis.fdgq(), axis.fdgk(), context);
    }

    protected override void ComputeAxes()
    {
    }

    protected override void ComputeSeries()
    {
        //если есть вторичные линии деления.
        if (secondaryAxis.fdgi() != null)
        {
            this.DrawCircularGridlines(false);
        }
        //если есть основные линии деления.
        if (secondaryAxis.fdgh() != null)
        {
            this.DrawCircularGridlines(true);
        }
    }

    /// <summary>
    /// Создает линии деления.
    /// </summary>
    /// <param name="major">создать для основных либо для вторичных линий деления.</param>
    private void DrawCircularGridlines(bool major)
    {
        //Получаем метки делений нужной оси.
        DataPoint[] ticks = major ? secondaryAxis.fdhy().euej() : secondaryAxis.fdhy().euek();

        //Получаем свойства форматирования "Линии деления".
        AttributeValue format = major ? secondaryAxis.fdgh().evde() : secondaryAxis.fdgi().evde();

        foreach (DataPoint tick in ticks)
        {
            // Each ring is a polygon through every spoke at one value, so rings have straight
            // edges rather than being true circles.
            System.Drawing.PointF[] points = new System.Drawing.PointF[primaryAxis.fdhy().euej().Length];
            //Находим позиции всех точек в текущем ряду.
            for (int i = 0; i < primaryAxis.fdhy().euej().Length; i++)
            {
                DataPoint category = primaryAxis.fdhy().euej()[i];
                System.Drawing.PointF point = GetPoint(category.arbw(), tick.arbw());
                points[i] = point;
            }

            this.DrawPolyline(points, format, major);
        }
    }

    /// <summary>
    /// Создает метки делений.
    /// </summary>
    /// <param name="major">создать для основных либо для вторичных меток делений.</param>
    private void DrawTickMarks(bool major)
    {
        //Получаем метки делений нужной оси.
        DataPoint[] ticks = major ? secondaryAxis.fdhy().euej() : secondaryAxis.fdhy().euek();
        ZenbeMex.Drawing.Charts.AxisTickMark tickMark = major ? secondaryAxis.MajorTickMark : secondaryAxis.MinorTickMark;
        float length = secondaryAxis.fdil();

        System.Drawing.PointF origin = GetOrigin();
        ShapeGroup group = context.donx(AxisPart.Ordinate);

        foreach (DataPoint tick in ticks)
        {
            if (primaryAxis.fdhy().euej().Length > 0)
            {
                for (int i = 0; i < primaryAxis.fdhy().euej().Length; i++)
                {
                    DataPoint category = primaryAxis.fdhy().euej()[i];
                    System.Drawing.PointF point = GetPoint(category.arbw(), tick.arbw());
                    System.Drawing.PointF start = point;
                    System.Drawing.PointF end = point;

                    // The tick is drawn across the spoke: the offset is the spoke's direction
                    // turned by 90 degrees and scaled to the tick length.
                    float dx = (origin.X - point.X);
                    float dy = (origin.Y - point.Y);

                    // A point at the centre has no direction, so no tick is drawn for it and the
                    // division by zero is avoided.
                    if (MathUtil.efpi(dx) && (MathUtil.efpi(dy)))
                    {
                        continue;
                    }

                    float distance = (float)System.Math.Sqrt(dx * dx + dy * dy);
                    float sin = dy / distance;
                    float cos = dx / distance;
                    float offsetX = (sin * length);
                    float offsetY = (cos * length);

                    //находим позиции точек где будет рисоваться линия деления.
                    if (tickMark != ZenbeMex.Drawing.Charts.AxisTickMark.Inside)
                    {
                        start = new System.Drawing.PointF(start.X - offsetX, start.Y + offsetY);
                    }

                    if (tickMark != ZenbeMex.Drawing.Charts.AxisTickMark.Outside)
                    {
                        end = new System.Drawing.PointF(end.X + offsetX, end.Y - offsetY);
                    }

                    this.DrawLine(start, end, secondaryAxis.fdin(), group, secondaryAxis.fdgk());
                }
            }
        }
    }

    /// <summary>
    /// Расчет размеров.
    /// </summary>
    protected override void ComputeLabels()
    {
        if (IsVisible())
        {
            // In the visible layout only the right margin is adjusted; the remaining margin steps
            // are skipped.
            if (context.dood().Width < GetBounds().Right)
            {
                marginRight = context.dood().Width / 2 - GetRadius();
            }
            return;
        }

        if (primaryAxis.Hidden)
        {
            ReserveHiddenAxisMargins();
        }
        else
        {
            ComputeVisibleAxisMargins();
        }

        // Label margins are computed first; fitting then widens them to centre the circle when the
        // plot area leaves more room than they need.
        FitToPlotArea();
    }

    /// <summary>
    /// Расчет размеров для диаграммы, если её основная ось невидимая.
    /// </summary>
    private void ReserveHiddenAxisMargins()
    {
        //если ось невидима, то резервируем место с краев.
        float margin = UnitConverter.dprz(6.5);
        marginLeft = margin;
        marginRight = margin;
        marginTop = margin;
        marginBottom = margin;
    }

    /// <summary>
    /// Расчет размеров для диаграммы, если её основная ось видимая.
    /// </summary>
    private void ComputeVisibleAxisMargins()
    {
        // The top margin covers the label height plus its offset, because the category at 0
        // degrees is labelled above the circle.
        float offset = primaryAxis.fdik() + primaryAxis.fdim(); //отступ для подписей, чтобы они не выходили за пределы диаграммы.
        marginTop = offset;

        foreach (DataPoint tick in primaryAxis.fdhy().euej())
        {
            float angle = GetAngle(tick.arbw() - primaryAxis.fdhy().eueo());
            if (angle < 0f) angle += 360f;

            //Размер подписи для текущей оси.
            float labelWidth = this.GetLabelWidth(tick);

            this.UpdateSideMargins(angle, labelWidth);
            this.UpdateBottomMargin(angle, offset);
        }
    }

    /// <summary>
    /// Размер подписей категории.
    /// </summary>
    private float GetLabelWidth(DataPoint tick)
    {
        TextLabel label = LabelFactory.bjuw(tick, context.doog(), primaryAxis.fdgq(), primaryAxis.fdgk(), context);
        return primaryAxis.fdim() + label.cgbs().Width;
    }

    /// <summary>
    /// Расчет размеров, для отступа подписей, в зависимости от их местоположения.
    /// </summary>
    private void UpdateSideMargins(float angle, float size)
    {
        //если точка находится в вертикальном положении.
        if (MathUtil.efpi(angle) || MathUtil.efpg(angle, 180f))
        {
            // A label at the top or bottom is centred on its spoke, so each side needs only the
            // half-width that sticks out past the radius.
            float half = size / 2 - GetRadius();

            marginLeft = System.Math.Max(marginLeft, half);
            marginRight = System.Math.Max(marginRight, half);
            return;
        }

        float sine = (float)System.Math.Abs(System.Math.Sin(MathUtil.efph((double)angle)));
        // A side label needs its width minus the gap between its spoke point and the circle's
        // edge; at 90 degrees the sine is 1, so the whole width is needed.
        float margin = size - (1f - sine) * GetRadius();

        //Хранение размеров для каждой стороны, чтобы в конце найти самую большую из них.
        if (angle < 180f)
        {
            marginRight = System.Math.Max(marginRight, margin); //правый.
        }
        else
        {
            marginLeft = System.Math.Max(marginLeft, margin); //левый.
        }
    }

    /// <summary>
    /// Расчет размеров, для отступа подписей, в зависимости от их местоположения.
    /// </summary>
    private void UpdateBottomMargin(float angle, float offset)
    {
        double radians = MathUtil.efph((double)angle);
        // Labels low on the circle need the most room below; at 180 degrees the cosine is -1, so
        // the margin is the full offset.
        float margin = offset - (1 + (float)System.Math.Cos(radians)) * GetRadius();
        marginBottom = System.Math.Max(marginBottom, margin); //нижний отступ.
    }

    /// <summary>
    /// Расчет размеров, для дальнейшего формирования диаграммы.
    /// </summary>
    private void FitToPlotArea()
    {
        // When the radius is zero, the label margins are cleared before fitting.
        if (MathUtil.efph(GetRadius(), 0f))
        {
            marginLeft = 0f;
            marginRight = 0f;
            marginTop = 0f;
            marginBottom = 0f;
        }

        float horizontal = (plotArea.Width - GetRadius() * 2) / 2;
        float vertical = (plotArea.Height - GetRadius() * 2) / 2;

        // Both sides are set to the same value only when both are smaller, so the circle stays
        // centred without cutting into room needed by labels.
        if (marginLeft < horizontal && marginRight < horizontal)
        {
            marginLeft = horizontal;
            marginRight = horizontal;
        }

        if (marginTop < vertical && marginBottom < vertical)
        {
            marginTop = vertical;
            marginBottom = vertical;
        }
    }

    public override AxisKind2 GetSize()
    {
        return AxisKind2.PieChart;
    }

    public override DaeKind GetPadding()
    {
        return secondaryAxis.Scaling.fddf();
    }

    public override DaeKind ScaleY()
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076765230));
    }

    /// <summary>
    /// Получить метки категории.
    /// </summary>
    public override DataPoint[] Ticks
    {
        get
        {
            return secondaryAxis.fdhy().euej();
        }
    }

    public override float GetMinimum()
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076765230));
    }

    public override float GetMaximum()
    {
        throw new System.NotSupportedException(StringTable2.Lookup(-2076765230));
    }

    /// <summary>
    /// Радиус круга.
    /// </summary>
    internal float GetRadius()
    {
        // The radius is half of the smaller side, so the circle always fits inside the plot area.
        return GetWidth() > GetHeight() ? GetHeight() / 2 : GetWidth() / 2;
    }

    /// <summary>
    /// Расстояние между делениями.
    /// </summary>
    private float GetTickSpacing()
    {
        // This is the distance between value ticks along the radius; with 5 ticks and radius 100
        // it is 25.
        return GetRadius() / (secondaryAxis.fdhy().euej().Length - 1);
    }

    /// <summary>
    /// Пропуск меток.
    /// </summary>
    private int GetLabelSkip()
    {
        return AxisLayoutHelper.cehm(GetTickSpacing(), secondaryAxis.fdgq(), context);
    }

    /// <summary>
    /// Размер одной метки на окружности.
    /// </summary>
    private float GetStepSize()
    {
        // One unit of value in pixels along the radius.
        return GetRadius() / (float)secondaryAxis.fdhy().cjny();
    }

    /// <summary>
    /// Возвращает размер в градусах для одного деления.
    /// </summary>
    private float GetDegreesPerCategory()
    {
        return 360f / (float)primaryAxis.fdhy().cjny();
    }
}

/*
 * Draws tick marks and category labels for a chart axis set against the box that CalloutLayout
 * returns. Both tick routines turn the major and minor TickMode into inside and outside flags,
 * place start and end GetLabelSpacing() apart at the box's first corner, walk a Y position from
 * start to end, and draw each tick with ShapeDrawing2.FillRegion using axis.bnul(). A positive
 * offset shifts that corner's X and repeats the pass once, because offset is then zeroed.
 * DrawLabels draws the axis line, fills axis.aaus with label text, places labels by the line's
 * slope and then calls DrawTickGrid.
 */
using System;
using System.Drawing;

internal partial struct AxisPainter {
    /// <summary>
    /// Ticks are spaced by count: step is the start-to-end distance divided by divisions, and
    /// majors advance aayf() steps per pass. Each pass also places a minor tick half an interval
    /// back toward start. Example: spacing 100, divisions 10 and aayf() 2 give step -10 when aaxo()
    /// is false, majors every 20 units, and minors 10 units behind each major.
    /// </summary>
    private static void DrawVerticalTickMarks(Canvas canvas,Axis2 axis,int offset,int divisions){
        float majorY,x,minorY,lastMinorY;
        PointF[] corners;
        bool minorInside,minorOutside;
        float step;
        bool majorInside,majorOutside;
        TickMode mode;

        ChartContext context=axis.bnuk();ChartLayout layout=context.axnw();

        // Nothing is drawn when both tick modes are None or when the line format's aedk() check
        // fails.
        if(axis.aaxt()==TickMode.None && axis.aaxx()==TickMode.None || !axis.bnul().aedk()){return;}

        corners=CalloutLayout.GetBoxCorners(context);

        while(true)
        {
        majorInside=false;majorOutside=false;
        mode=axis.aaxt();
        switch(mode)
        {
        case TickMode.Inside:majorInside=true;break;
        case TickMode.Outside:majorOutside=true;break;
        case TickMode.Cross:majorInside=true;majorOutside=true;break;
        }

        minorInside=false;minorOutside=false;
        mode=axis.aaxx();
        switch(mode)
        {
        case TickMode.Inside: minorInside=true;break;
        case TickMode.Outside: minorOutside=true;break;
        case TickMode.Cross: minorInside=true;minorOutside=true;break;
        }

        PointF start,end;
        // When aaxo() is true start has the smaller Y, otherwise end does, so step can have either
        // sign and every range test below accepts both orders.
        if(axis.aaxo())
        {
            start=new PointF(corners[0].X, corners[0].Y - layout.GetLabelSpacing());
            end=new PointF(corners[0].X, corners[0].Y);
        }
        else
        {
            start=new PointF(corners[0].X, corners[0].Y);
            end=new PointF(corners[0].X, corners[0].Y - layout.GetLabelSpacing());
        }

        step=(end.Y-start.Y)/(float)divisions;

        x=start.X;
        majorY=start.Y;

        // A position is on the axis when it lies between start and end in either order, or when it
        // rounds to the same whole number as either end; the rounding keeps float drift from
        // dropping the final tick.
        while((start.Y<=majorY && majorY<=end.Y) || (start.Y>=majorY && majorY>=end.Y) || Math.Round(majorY)==Math.Round(start.Y) || Math.Round(majorY)==Math.Round(end.Y) )
        {
        if((start.Y<=majorY && majorY<=end.Y) || (start.Y>=majorY && majorY>=end.Y) || Math.Round(majorY)==Math.Round(start.Y) || Math.Round(majorY)==Math.Round(end.Y)){if(majorInside){ShapeDrawing2.FillRegion(canvas,x,majorY,x+axis.aayt(),majorY,axis.bnul());}if(majorOutside){ShapeDrawing2.FillRegion(canvas,x-axis.aayt(),majorY,x,majorY,axis.bnul());}}

        // The first minor lands half an interval beyond start, so it fails the range test; later
        // minors fall midway between majors.
        minorY=(float)(majorY-axis.aayf()*step/2);
        if((start.Y<=minorY && minorY<=end.Y) || (start.Y>=minorY && minorY>=end.Y) || Math.Round(minorY)==Math.Round(start.Y) || Math.Round(minorY)==Math.Round(end.Y)){if(minorInside){ShapeDrawing2.FillRegion(canvas,x,minorY,x+axis.aayt(),minorY,axis.bnul());}if(minorOutside){ShapeDrawing2.FillRegion(canvas,x-axis.aayt(),minorY,x,minorY,axis.bnul());}}

        majorY+=axis.aayf()*step;
        }

        // The loop exits one interval past end, so the minor half an interval back from that point
        // is tried here. Example: an interval of 40 on a 100-unit axis gives majors at 0, 40 and
        // 80, an exit at 120, and this minor at 100.
        if(Math.Abs(axis.aayf()*step)<Math.Abs(end.Y-start.Y))
        {
            lastMinorY=(float)(majorY-axis.aayf()*step/2);

            if((start.Y<=lastMinorY && lastMinorY<=end.Y) || (start.Y>=lastMinorY && lastMinorY>=end.Y) || Math.Round(lastMinorY)==Math.Round(start.Y) || Math.Round(lastMinorY)==Math.Round(end.Y)){if(minorInside){ShapeDrawing2.FillRegion(canvas,x,lastMinorY,x+axis.aayt(),lastMinorY,axis.bnul());}if(minorOutside){ShapeDrawing2.FillRegion(canvas,x-axis.aayt(),lastMinorY,x,lastMinorY,axis.bnul());}}
        }

        // The second pass runs at the shifted X; offset is cleared, so that pass ends at break.
        if(offset>0){corners[0].X+=offset;offset=0;continue;}

        break;
        }
    }
    /// <summary>
    /// Date-axis variant: the axis holds periodCount date units, and each tick advances unitHeight
    /// times the DateDifference of one AddPeriods step from aaya(). Majors and minors are walked
    /// separately from start. Majors use length aayt() and step with aaxv() and aaxu(); minors use
    /// length aayu() and step with aaxz() and aaxy().
    /// </summary>
    private static void DrawVerticalDateTickMarks(Canvas canvas,int offset,Axis2 axis){
        float y;
        PointF[] corners;
        float x;
        bool majorInside,majorOutside;
        TickMode mode;
        DateUnit baseUnit;
        bool minorInside,minorOutside;

        ChartContext context = axis.bnuk();ChartLayout layout=context.axnw();
        if(axis.aaxt()==TickMode.None && axis.aaxx()==TickMode.None || !axis.bnul().aedk()){return;}

        corners=CalloutLayout.GetBoxCorners(context);

        while(true)
        {
        majorInside=false;majorOutside=false;
        mode=axis.aaxt();
        switch(mode)
        {
        case TickMode.Inside:majorInside=true;break;
        case TickMode.Outside:majorOutside=true;break;
        case TickMode.Cross:majorInside=true;majorOutside=true;break;
        }

        double periodCount;float unitHeight;
        PointF start,end;
        if(axis.aaxo())
        {
            start=new PointF(corners[0].X,corners[0].Y-layout.GetLabelSpacing());
            end=new PointF(corners[0].X,corners[0].Y);
        }
        else
        {
            start=new PointF(corners[0].X,corners[0].Y);
            end=new PointF(corners[0].X,corners[0].Y-layout.GetLabelSpacing());
        }

        baseUnit=axis.aaxg();

        // When aaxf() is zero on a TimeScale axis, the span is the DateDifference in baseUnit
        // between aaxw() and aaya(), plus one so both end dates get a unit. A difference of 4
        // gives 5 units, each a fifth of the spacing. Otherwise the span is aaxw() minus aaya().
        if((int)axis.aaxf()==0 && axis.aaxh()==AxisKind3.TimeScale){periodCount=DateDifference(baseUnit,(int)axis.aaxw(),(int)axis.aaya(),axis.bnuk().aded())+1;}else{periodCount=axis.aaxw()-axis.aaya();}

        unitHeight=(float)((end.Y-start.Y)/periodCount);

        x=start.X;
        y=start.Y;

        while((start.Y<=y && y<=end.Y) || (start.Y>=y && y>=end.Y) || Math.Round(y)==Math.Round(start.Y) || Math.Round(y)==Math.Round(end.Y))
        {
        if(majorInside){ShapeDrawing2.FillRegion(canvas,x,y,x+axis.aayt(),y,axis.bnul());}
        if(majorOutside){ShapeDrawing2.FillRegion(canvas,x-axis.aayt(),y,x,y,axis.bnul());}
        // The step's arguments do not change between iterations, so majors sit at equal intervals.
        y+=unitHeight*DateDifference(baseUnit,AddPeriods(axis.aaxg(),axis.aaxv(),(int)axis.aaxu(),(int)axis.aaya(),axis.bnuk().aded()),(int)axis.aaya(),axis.bnuk().aded());
        }

        minorInside=false;minorOutside=false;
        mode=axis.aaxx();
        switch(mode)
        {
        case TickMode.Inside: minorInside=true;break;
        case TickMode.Outside: minorOutside=true;break;
        case TickMode.Cross: minorInside=true;minorOutside=true;break;
        }

        x=start.X;
        y=start.Y;
        while((start.Y<=y && y<=end.Y) || (start.Y>=y && y>=end.Y) || Math.Round(y)==Math.Round(start.Y) || Math.Round(y)==Math.Round(end.Y))
        {
        if(minorInside){ShapeDrawing2.FillRegion(canvas,x,y,x+axis.aayu(),y,axis.bnul());}
        if(minorOutside){ShapeDrawing2.FillRegion(canvas,x-axis.aayu(),y,x,y,axis.bnul());}
        y+=unitHeight*DateDifference(baseUnit,AddPeriods(axis.aaxg(),axis.aaxz(),(int)axis.aaxy(),(int)axis.aaya(),axis.bnuk().aded()),(int)axis.aaya(),axis.bnuk().aded());
        }

        if(offset>0){corners[0].X+=offset;offset=0;continue;}

        break;
        }
    }
    /// <summary>
    /// Skipped entirely when axnr().becc() is true. The two endpoints from GetLeaderEndpoints are
    /// split into one equal segment per aaur entry.
    /// </summary>
    internal static void DrawLabels(Canvas canvas,Axis2 axis) {
        if (axis.bnuk().axnr().becc()) {return;}

        PointF[] points; float stepX; int i; float stepY; TextAlignment2 horizontalAlignment;

        ChartContext context = axis.bnuk();context.axnw();points = CalloutLayout.GetLeaderEndpoints(context);

        float labelOffset;
        Axis2 valueAxis = context.axns(); int crossOffset; TextAlignment2 verticalAlignment; double crossValue, angle; float shiftDown, shiftUp;LabelStyle2 labelStyle; bool isShallow; int index; string text;
        double maxValue = valueAxis.bnut();
        double minValue = valueAxis.bnuu();
        crossValue = valueAxis.bnuv();

        bool crossesAtMinimum = false;
        if(valueAxis.aaya() == valueAxis.aaxi())crossesAtMinimum = true;

        // The cross value is measured from the value axis minimum, or from its maximum when that
        // axis is reversed, then scaled to pixels and truncated. Example: min 0, max 100, cross 25
        // and spacing 200 give 50, or 150 when reversed.
        if (valueAxis.aaxo()) {
            crossValue = maxValue - crossValue;
        }
        else {crossValue -= minValue;
        }

        crossOffset = (int)((crossValue / (maxValue - minValue)) * context.axnw().GetLabelSpacing());

        // A nonzero offset draws a copy of the line moved by -crossOffset in Y. The unshifted line
        // is drawn only when adcw() is non-negative.
        if (crossOffset != 0) {
            ShapeDrawing2.FillRegion(canvas, points[0].X, points[0].Y - crossOffset, points[1].X, points[1].Y - crossOffset, axis.bnul());
        }
        if (context.adcw() >= 0) {
            ShapeDrawing2.FillRegion(canvas, points[0].X, points[0].Y, points[1].X, points[1].Y, axis.bnul());
        }
        if (axis.aayb() == AxisKind2.NextToAxis) {
            points[0].Y -= crossOffset;
            points[1].Y -= crossOffset;
        }

        context.axnq();labelStyle=axis.bnup();context.axnq().azfl();labelOffset=axis.bnup().oml();
        // The angle is measured from horizontal, between 0 and pi/2. A vertical line gets pi/2
        // directly to avoid dividing by zero. Lines at or under ljx degrees count as shallow, and
        // their labels stack under or over the line instead of beside it.
        angle=points[1].X==points[0].X?1.5707963267948966:Math.Atan(Math.Abs((points[0].Y-points[1].Y)/(points[1].X-points[0].X)));
        int degrees=ExportHelper.RoundToInt(180*angle/Math.PI);
        isShallow=false;if(degrees<=ljx){isShallow=true;}
        // Labels centre on segment midpoints at i*step + step/2. A line from X 0 to 300 with three
        // entries gives centres at 50, 150 and 250.
        stepX=(float)(points[1].X-points[0].X)/axis.aaur.Count;
        stepY=(float)(points[1].Y-points[0].Y)/axis.aaur.Count;
        horizontalAlignment=TextAlignment2.Center;verticalAlignment=TextAlignment2.Center;
        axis.aawz(axis.aaur.Count);
        for(i=0;i<axis.aaur.Count;i++){
            index=i;
            // On a reversed axis, position i shows the entry from the far end, while aaus is still
            // filled by position.
            if(axis.aaxo()){index=axis.aaur.Count-1-i;}
            text=String.Empty;
            text=FormatLabelText(axis,axis.aaur[index]);
            axis.aaus[i]=text;
            // Only indexes divisible by aayd() are drawn, for example 0, 2 and 4 when it is 2, yet
            // the text for every position is stored above.
            if(axis.aayb()!=AxisKind2.None && index%axis.aayd()==0){
                RectangleF bounds=RectangleF.Empty;
                horizontalAlignment=TextAlignment2.Center;verticalAlignment=TextAlignment2.Center;
                if(context.adcw()>=0){
                    // On a horizontal line, labels sit labelOffset below it and are top-aligned.
                    // When stepX is zero the endpoints coincide, and the single label sits
                    // labelOffset to the right.
                    if(points[0].Y==points[1].Y){
                        if(stepX==0){bounds.X=points[0].X+labelOffset;bounds.Y=points[0].Y-axis.aauw/2f;verticalAlignment=TextAlignment2.Top;}
                        else{bounds.X=points[0].X+i*stepX+stepX/2-axis.aauv/2f;bounds.Y=points[0].Y+labelOffset;verticalAlignment=TextAlignment2.Top;}
                        bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                    else if(isShallow){
                        bounds.X=points[0].X+i*stepX+stepX/2-axis.aauv/2f;bounds.Y=points[0].Y+i*stepY+stepY/2;bounds.Y+=labelOffset;verticalAlignment=TextAlignment2.Top;bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                    else{
                        // shiftDown moves the box sideways so its vertical middle clears the line
                        // by labelOffset. At 90 degrees the tangent term is near zero and the
                        // shift is just labelOffset. The signs of the steps pick the side and the
                        // alignment.
                        shiftDown=(float)(axis.aauw/2f/Math.Tan(angle)+labelOffset/Math.Sin(angle));
                        if(stepX>0 && stepY>0){bounds.X=(float)(points[0].X+i*stepX+stepX/2-shiftDown-axis.aauv);horizontalAlignment=TextAlignment2.Right;}
                        else if(stepX<0&&stepY>0){bounds.X=(float)(points[0].X+i*stepX+stepX/2+shiftDown);horizontalAlignment=TextAlignment2.Left;}
                        else if(stepX<0&&stepY<0){bounds.X=(float)(points[0].X+i*stepX+stepX/2-shiftDown-axis.aauv);horizontalAlignment=TextAlignment2.Right;}
                        else{bounds.X=(float)(points[0].X+i*stepX+stepX/2+shiftDown);horizontalAlignment=TextAlignment2.Left;}
                        bounds.Y=points[0].Y+i*stepY+stepY/2-axis.aauw/2f;bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                }
                else if(context.adcw()<0 && !crossesAtMinimum && axis.aayb()==AxisKind2.NextToAxis){
                    // With negative adcw(), labels go over the line and the sides above are
                    // mirrored. This happens only for NextToAxis when the value axis does not
                    // cross at its minimum; otherwise bounds stays empty and nothing is drawn.
                    if(points[0].Y==points[1].Y){
                        bounds.X=points[0].X+i*stepX+stepX/2-axis.aauv/2f;bounds.Y=points[0].Y-axis.aauw-labelOffset;bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                    else if(isShallow){
                        bounds.X=points[0].X+i*stepX+stepX/2-axis.aauv/2f;bounds.Y=points[0].Y+i*stepY+stepY/2;bounds.Y-=labelOffset;bounds.Y-=axis.aauw;verticalAlignment=TextAlignment2.Bottom;bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                    else{
                        shiftUp=(float)(axis.aauw/2f/Math.Tan(angle)+labelOffset/Math.Sin(angle));
                        if(stepX>0&&stepY<0){bounds.X=points[0].X+i*stepX+stepX/2-shiftUp-axis.aauv;horizontalAlignment=TextAlignment2.Right;}
                        else if(stepX<0&&stepY<0){bounds.X=(float)(points[0].X+i*stepX+stepX/2+shiftUp);horizontalAlignment=TextAlignment2.Left;}
                        else if(stepX<0&&stepY>0){bounds.X=(float)(points[0].X+i*stepX+stepX/2-axis.aauv-shiftUp);horizontalAlignment=TextAlignment2.Right;}
                        else{bounds.X=(float)(points[0].X+i*stepX+stepX/2+shiftUp);horizontalAlignment=TextAlignment2.Left;}
                        bounds.Y=points[0].Y+i*stepY+stepY/2-axis.aauw/2f;bounds.Width=axis.aauv;bounds.Height=axis.aauw;
                    }
                }
                if(!bounds.IsEmpty && bounds.Width>0 && bounds.Height>0){DrawRotatedText(canvas,Rectangle.Round(bounds),text,labelStyle.cbvi(),labelStyle.omi(),labelStyle.omk(),horizontalAlignment,verticalAlignment);}
            }
        }
        // Tick marks come last and get the same crossOffset and entry count.
        DrawTickGrid(canvas,axis,crossOffset,axis.aaur.Count);
    }
}

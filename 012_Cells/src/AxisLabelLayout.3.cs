/*
 * Lays out a chart area's axes and the boxes beside them, and adjusts one color's channels.
 * Numeric helpers turn a crossing value into a pixel offset along the axis. UpdateDockState writes
 * the dock code aauu to an axis, and ApplyStackedLayout and LayoutItem read it back to choose a
 * side. Those two reserve space in one of two ways: they either shrink a plot rectangle passed by
 * ref, or grow the area extents adbf/adbg/adbh/adbi that ClampRectangle later pulls back inside
 * cdem and cden. The box placers all move the same rectangle, bxsa().yzo().auwq.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisLabelLayout {
    /// <summary>
    /// Wraps the R, G and B values in ColorChannel objects. A value changes only when all three
    /// channels read non-zero through ayeh(). In that case the channels are sorted, and each is
    /// reset to the first sorted channel's value minus its own. f is the rounded sum divided by 42,
    /// and it is used only when the sum exceeds 30. Example: a sum of 84 gives f=2; if the third
    /// channel's ayei() is 0, each channel is lowered by ceil(2/3)=1. The result is opaque.
    /// </summary>
    private static Color BalanceColor(Color r){var t=new ColorChannel(StringPool.Lookup(-187705481),r.R);var y=new ColorChannel(StringPool.Lookup(-187799918),r.G);var s=new ColorChannel(StringPool.Lookup(-187720321),r.B);if(t.ayeh()!=0){if(y.ayeh()!=0&&s.ayeh()!=0){var w=new ArrayList{t,y,s};w.Sort();var n=(ColorChannel)w[0];var b=(ColorChannel)w[1];var e=(ColorChannel)w[2];var o=n.ayeh();foreach(ColorChannel z in w){z.ayeh(o - z.ayeh());}var i=n.ayeh()+b.ayeh()+e.ayeh();var h=n.ayei()+b.ayei()+e.ayei();int c;var f=ExportHelper.RoundToInt(i/42.0f);if(i>30){if(e.ayei()==0){var a=ExportHelper.CeilingToInt(f/3f);n.ayeg(n.ayeh()-a);b.ayeg(b.ayeh()-a);e.ayeg(e.ayeh()-a);}else{n.ayeg(n.ayeh()-1);f--;if(b.ayei()==0){b.ayeg(b.ayeh()-1);f--;if(f>0){e.ayeg(e.ayeh()-f);}else{e.ayeg(e.ayeh()-1);}}else{c=ExportHelper.CeilingToInt(b.ayei()/(float)h*f);b.ayeg(b.ayeh()-c);f-=c;if(f>0){e.ayeg(e.ayeh()-f);}else{e.ayeg(e.ayeh()-1);}}}}}}return Color.FromArgb(t.ayeh(),y.ayeh(),s.ayeh());}
    /// <summary>
    /// Runs ComputeDivisions on the five axes returned by adcl, addo, adcn, addq and adds.
    /// </summary>
    internal static void BalanceAllColors(ChartArea a){ComputeDivisions(a.adcl());ComputeDivisions(a.addo());ComputeDivisions(a.adcn());ComputeDivisions(a.addq());ComputeDivisions(a.adds());}
    /// <summary>
    /// A font size of 12 gives aawx((12-1)/3+1)=4. Below 6 points, the second formula overrides the
    /// first: size 5 gives 5/2+1=3. aawy becomes 70% of aayt(), rounded half up, so 10 gives 7. It
    /// then drops by one if aayu() equals aayt(), and is raised to 1 if aayu() is below 1.
    /// </summary>
    private static void ComputeDivisions(ValueAxis a){var r=a.bxrz();a.aawx(((int)r.GetFont().Size-1)/3+1);if(r.GetFont().Size<6){a.aawx((int)r.GetFont().Size/2+1);}a.aawy((int)(a.aayt()*0.7f+0.5f));if(a.aayu()==a.aayt()){a.aawy(a.aayt()-1);}if(a.aayu()<1){a.aawy(1);}}
    /// <summary>
    /// Tests the enum's integer value against fixed ranges: 6–11, 24–26, 31–33, 53–55, or exactly
    /// 74.
    /// </summary>
    internal static bool IsSpecialKey(ChartType2 a){var k=(int)a;return (k>=6&&k<=11)||(k>=24&&k<=26)||(k>=31&&k<=33)||(k>=53&&k<=55)||k==74;}
    /// <summary>
    /// The flag is inverted for arum and arup axes. Afterwards, a true flag together with
    /// bxsa().aiwy sets aixk to 90.
    /// </summary>
    private static void RotateLabel(ValueAxis a,bool e){a.bxru();if(a.aaxf()==AxisKind.arum||a.aaxf()==AxisKind.arup){e=!e;}if(e&&a.bxsa().aiwy){a.bxsa().aixk(90);}}
    /// <summary>
    /// Same flag inversion as RotateLabel, but it checks and sets the object from bxsb() through
    /// bonv() and abnz(90).
    /// </summary>
    private static void RotateLabelAlt(ValueAxis a,bool e){a.bxru();if(a.aaxf()==AxisKind.arum||a.aaxf()==AxisKind.arup){e=!e;}if(e&&a.bxsb().bonv()){a.bxsb().abnz(90);}}
    /// <summary>
    /// Docks the box inside b with a 4-pixel margin and removes width+8 or height+8 from b. The
    /// flag is inverted for arum/arup. Example: b.X=0, b.Width=200 and box width 50 on an aaut axis
    /// give box X=4, b.X=58 and b.Width=142.
    /// </summary>
    private static void DockBeside(ValueAxis a,ref Rectangle b,bool e,Size g){var s=new Size(g.Width,g.Height);a.bxru();if(a.aaxf()==AxisKind.arum||a.aaxf()==AxisKind.arup){e=!e;}if(e){if(a.aaut){a.bxsa().yzo().auwq.X=b.X+4;b.X+=s.Width+8;b.Width-=s.Width+8;}else{a.bxsa().yzo().auwq.X=b.Right-s.Width-4;b.Width-=s.Width+8;}}else{if(a.aaut){a.bxsa().yzo().auwq.Y=b.Bottom-s.Height-4;b.Height-=s.Height+8;}else{a.bxsa().yzo().auwq.Y=b.Y+4;b.Y+=s.Height+8;b.Height-=s.Height+8;}}a.bxsa().yzo().auwq.Size=s;}
    /// <summary>
    /// Puts the box just outside r: left or right when the flag is set, below or above otherwise,
    /// with aaut choosing the side. It then clamps the box to 0..cdem horizontally and 0..cden
    /// vertically. The last clamp repairs any side that the first step did not bound.
    /// </summary>
    private static void ClampToBounds(ValueAxis a,Rectangle r,bool t){var y=a.bxsa().yzo().auwq.Size;var s=new Size(y.Width,y.Height);var w=a.bxru();if(a.aaxf()==AxisKind.arum||a.aaxf()==AxisKind.arup){t=!t;}if(t){if(a.aaut){a.bxsa().yzo().auwq.X=r.X-s.Width;if(a.bxsa().yzo().auwq.X<0){a.bxsa().yzo().auwq.X=0;}}else{a.bxsa().yzo().auwq.X=r.Right;if(a.bxsa().yzo().auwq.X>w.cdem-s.Width){a.bxsa().yzo().auwq.X=w.cdem-s.Width;}}}else{if(a.aaut){a.bxsa().yzo().auwq.Y=r.Bottom;if(a.bxsa().yzo().auwq.Y>w.cden-s.Height){a.bxsa().yzo().auwq.Y=w.cden-s.Height;}}else{a.bxsa().yzo().auwq.Y=r.Y-s.Height;if(a.bxsa().yzo().auwq.Y<0){a.bxsa().yzo().auwq.Y=0;}}}if(a.bxsa().yzo().auwq.X<0){a.bxsa().yzo().auwq.X=0;}else{if(a.bxsa().yzo().auwq.Right>w.cdem){a.bxsa().yzo().akvv(w.cdem-a.bxsa().yzo().auwq.Width);}}if(a.bxsa().yzo().auwq.Y<0){a.bxsa().yzo().auwq.Y=0;}else{if(a.bxsa().yzo().auwq.Bottom>w.cden){a.bxsa().yzo().auwq.Y=w.cden-a.bxsa().yzo().auwq.Height;}}}
    /// <summary>
    /// Centers the box across the axis within t, never starting before t's edge. Example: t.Y=10,
    /// t.Height=100 and box height 30 give Y=45. A box taller than t is pinned to t.Y.
    /// </summary>
    private static void CenterAlongAxis(ValueAxis a,bool r,Rectangle t){a.bxru();if(a.aaxf()==AxisKind.arum||a.aaxf()==AxisKind.arup){r=!r;}if(r){a.bxsa().yzo().auwq.Y=t.Y+(t.Height-a.bxsa().yzo().auwq.Height)/2;if(a.bxsa().yzo().auwq.Y<t.Y){a.bxsa().yzo().auwq.Y=t.Y;}}else{a.bxsa().yzo().auwq.X=t.X+(t.Width-a.bxsa().yzo().auwq.Width)/2;if(a.bxsa().yzo().auwq.X<t.X){a.bxsa().yzo().auwq.X=t.X;}}}
    /// <summary>
    /// Covers four axes; the adds axis used by BalanceAllColors is not updated here.
    /// </summary>
    private static void ResetAlignments(ChartArea a){UpdateAlignment(a.adcl());UpdateAlignment(a.adcn());UpdateAlignment(a.addo());UpdateAlignment(a.addq());}
    /// <summary>
    /// Placements arfu and areu map to aroh when aaut is set and to arop otherwise; areb and aref
    /// map to arok and arom. Any other placement leaves aaww untouched.
    /// </summary>
    private static void UpdateAlignment(ValueAxis a){if(a.aawv()==LabelPlacement.arfu){if(a.aaut){a.aaww(Side.aroh);}else{a.aaww(Side.arop);}}if(a.aawv()==LabelPlacement.areu){if(a.aaut){a.aaww(Side.aroh);}else{a.aaww(Side.arop);}}if(a.aawv()==LabelPlacement.areb){if(a.aaut){a.aaww(Side.arok);}else{a.aaww(Side.arom);}}if(a.aawv()==LabelPlacement.aref){if(a.aaut){a.aaww(Side.arok);}else{a.aaww(Side.arom);}}}
    /// <summary>
    /// Converts the integer start and length, then delegates.
    /// </summary>
    internal static float ComputeOffset(ValueAxis a,int r,int y,bool t,SeriesCollection s){return ComputeOffset(a,(float)r,(float)y,t,s);}
    /// <summary>
    /// The direction flag is r XOR aaxo(). All values pass through aaxq when aaxl() holds, and the
    /// clamped value is stored back through the inverse aaxp. A zero range returns 0. The arki/arup
    /// case swaps the values forced by aree and aret. Example: range 0..100, value 25, y=10, s=200
    /// gives 60 when counting from the low end and 160 when counting from the high end.
    /// </summary>
    internal static float ComputeOffset(ValueAxis a,float y,float s,bool r,SeriesCollection w){double i,h,n;bool e;float b=0f;if(r){if(a.aaxo()){e=false;}else{e=true;}}else{if(a.aaxo()){e=true;}else{e=false;}}i=a.aaxl()?a.aaxq(a.aaxi()):a.aaxi();h=a.aaxl()?a.aaxq(a.aaxw()):a.aaxw();n=a.aaxl()?a.aaxq(a.aaya()):a.aaya();if(h-n==0){return 0f;}bool o=w!=null&&w.aeyn(0).knr()==ChartType2.arki&&a.aaxf()==AxisKind.arup&&!a.aaxp();if(a.aaxj()==ScaleMode.aree){i=o?n:h;}else{if(a.aaxj()==ScaleMode.aret){i=o?h:n;}else{if(i>h){i=h;}if(i<n){i=n;}}}a.aaww(a.aaxl()?a.aaxp(i):(double)i);if(!e){b=(float)(y+(h-i)/(h-n)*s);}else{b=(float)(y+(i-n)/(h-n)*s);}return b;}
    /// <summary>
    /// The int arguments are widened to float and passed to ComputeSliderPosition.
    /// </summary>
    internal static float ComputeScaledOffset(ValueAxis a,int r,int s,bool y,SeriesCollection t){return ComputeSliderPosition(a,r,s,y,t);}
    /// <summary>
    /// An empty collection returns 0. Without the aqfd kind, the range is 1..e, where e is the
    /// largest point count. e gains one when aaxb() or addc() holds and is never below 2. Example:
    /// e=5, value 3, b=0, s=100 gives (3-1)/4*100=50. A first series with kpr() uses the numeric
    /// path from ComputeOffset instead. The aqfd path measures in date units via AxisGridPainter,
    /// forcing a zero span to 1 when no padding unit is added.
    /// </summary>
    internal static float ComputeSliderPosition(ValueAxis a,float b,float s,bool y,SeriesCollection r){if(r.Count == 0){return 0f;}double i,h,n;int e,w,t;float d=0f;DateUnit o;int l,k;bool p;if(y){if(a.aaxo()){p=false;}else{p=true;}}else{if(a.aaxo()){p=true;}else{p=false;}}int g;ChartArea f=a.bxru();if(a.aaxh()!=AxisKind3.aqfd){e=MaxPointCount(r.aeyu());if(a.aaxb()||f.addc()){e++;}w=1;if(e<=w){e=2;}i=a.aaxi();if(a.aaxj()==ScaleMode.aree){i=e;}else{if(a.aaxj()==ScaleMode.aret){i=w;}else{if(i>e){i=e;}if(i<w){i=w;}}}if(r.aeyn(0).kpr()){i=a.aaxl()?a.aaxq(a.aaxi()):a.aaxi();h=a.aaxl()?a.aaxq(a.aaxw()):a.aaxw();n=a.aaxl()?a.aaxq(a.aaya()):a.aaya();if(h-n==0){return 0f;}if(a.aaxj()==ScaleMode.aree){i=h;}else{if(a.aaxj()==ScaleMode.aret){i=n;}else{if(i>h){i=h;}if(i<n){i=n;}}}a.aaww(a.aaxl()?a.aaxp(i):(double)i);if(p){d=(float)(b+(h-i)/(h-n)*s);}else{d=(float)(b+(i-n)/(h-n)*s);}}else{if(e-w==0){return 0f;}a.aaww(i);if(p){d=(float)(b+(e-i)/(e-w)*s);}else{d=(float)(b+(i-w)/(e-w)*s);}}}else{o=a.aaxg();l=(int)a.aaxw();g=(int)a.aaya();k=0;if(a.aaxb()||f.addc()){l=AxisGridPainter.AddUnits(o,o,1,l,f.aded());k=AxisGridPainter.DiffUnits(o,l,g,a.bxru().aded());}else{k=AxisGridPainter.DiffUnits(o,l,g,a.bxru().aded());if(k==0){k=1;}}if(k==0){return 0f;}t=AxisGridPainter.StartOf(o,(int)a.aaxi(),f.aded());if(a.aaxj()==ScaleMode.aree){t=l;}if(t>l){t=l;}else{if(t<g){t=g;}}a.aaww(t);if(p){d=b+s-(float)AxisGridPainter.DiffUnits(o,t,g,a.bxru().aded())/k*s;}else{d=b+(float)AxisGridPainter.DiffUnits(o,t,g,a.bxru().aded())/k*s;}}return d;}
    /// <summary>
    /// Maps a's kind to a dock code in aauu: 0, 1, 2 or 3, with 1 and 2 swapped when t.aaxo()
    /// holds. For arvf, the category branch breaks early, skipping the final check. That check
    /// docks to 1 or 2 when t.aaxi() is at or below t.aaya(); for chart type vm, a negative aaya()
    /// counts as 0.
    /// </summary>
    internal static void UpdateDockState(ValueAxis a,ValueAxis t,SeriesCollection r,ChartArea e){ChartType2 y;double n;int s,b;y=r.aeyn(0).kpb();switch(a.aayb()){case AxisKind2.arvl:a.aauu=0;break;case AxisKind2.arvc:a.aauu=1;if(t.aaxo()){a.aauu=2;}break;case AxisKind2.arvb:a.aauu=2;if(t.aaxo()){a.aauu=1;}break;case AxisKind2.arvf:a.aauu=3;if(t.aaxj()==ScaleMode.aree){if(!t.aaxo()){a.aauu=2;}else{a.aauu=1;}}else if(t.aaxj()==0){if(t.aaxf()==AxisKind.arum||t.aaxf()==AxisKind.arup){t.aaww(0d);}else if(t.aaxf()==AxisKind.arul||t.aaxf()==AxisKind.arun){if(y==ChartType2.arng||y==ChartType2.arji){t.aaww(0d);}else{t.aaww(t.aaya());}}}if(t.aaxj()==ScaleMode.aref||t.aaxj()==ScaleMode.aret){if(t.aaxh()!=AxisKind3.aqfd){if(t.aaxf()==AxisKind.arul||t.aaxf()==AxisKind.arun){if(r.aeyn(0).kpb()!=ChartType2.arji&&r.aeyn(0).kpb()!=ChartType2.arng){s=MaxPointCount(r.aeyu());if(t.aaxb()||e.addc()){s++;}b=1;if(s<=b){s=2;}n=t.aaxi();if(t.aaxj()==ScaleMode.aree){n=s;}else{if(t.aaxj()==ScaleMode.aret){n=b;}else{if(n>s){n=s;}else{if(n<b){n=b;}}}}if(!t.aaxo()){if(n==b){a.aauu=1;}}else{if(n==b){a.aauu=2;}}break;}}}var d=t.aaya();if(d<0&&y==ChartType2.vm){d=0;}if(t.aaxi()<=d){if(!t.aaxo()){a.aauu=1;}else{a.aauu=2;}}}break;}}
    /// <summary>
    /// When addl().bebw() holds, or when neither addm().bebw() nor addn() does, space is cut from
    /// t. Otherwise the area extents grow. r's size joins the extents only when akwa() or akwb() is
    /// 0. In the horizontal branch with addc(), only the excess over zus() is taken: widths 30+20
    /// against 40 shift by 10. bxrp records the reserved size.
    /// </summary>
    private static void ApplyStackedLayout(ChartArea a,Canvas n,ValueAxis b,Size e,Size r,ref Rectangle t,bool g){if(g){switch(b.aauu){case 1:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){t.Height-=e.Height;t.Height-=r.Height;if(t.Height==0){t.Height+=1;}}else{a.adcr().ztw.Y+=e.Height+r.Height;a.adbi+=e.Height;if(b.bxsb().bonw().akwa()==0||b.bxsb().bonw().akwb()==0){a.adbi+=r.Height;}}break;case 2:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){t.Y+=e.Height;t.Height-=e.Height;t.Y+=r.Height;t.Height-=r.Height;}else{a.adbg-=e.Height;a.adbi+=e.Height;a.adbg-=r.Height;if(b.bxsb().bonw().akwa()==0||b.bxsb().bonw().akwb()==0){a.adbi+=r.Height;}}break;case 3:if(a.addl().bebw()){if(a.addc()){t.Height-=5;}}break;case 0:break;}b.bxrp=new Size(t.Width,e.Height+r.Height);}else{switch(b.aauu){case 1:if((a.addl().bebw()||(!a.addm().bebw()&&!a.addn()))){if(!a.addc()){t.X+=e.Width;t.Width-=e.Width;t.X+=r.Width;t.Width-=r.Width;}else{var d=a.adcr().zus();if(e.Width+r.Width>d.Width){t.X+=e.Width+r.Width-d.Width;t.Width-=e.Width+r.Width-d.Width;}}}else{if(!a.addc()){a.adbf-=e.Width;a.adbh+=e.Width;if(b.bxsb().bonw().akwa()==0||b.bxsb().bonw().akwb()==0){a.adbf-=r.Width;a.adbh+=r.Width;}}else{var c=a.adcr().zus();if(b.bxsb().bonw().akwa()==0||b.bxsb().bonw().akwb()==0){if(e.Width+r.Width>c.Width){a.adbf-=e.Width+r.Width-c.Width;a.adbh+=e.Width+r.Width-c.Width;}}else{if(e.Width>c.Width){a.adbf-=e.Width-c.Width;a.adbh+=e.Width-c.Width;}}}}break;case 2:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){t.Width-=e.Width;t.Width-=r.Width;}else{a.adbh+=e.Width;if(b.bxsb().bonw().akwa()==0||b.bxsb().bonw().akwb()==0){a.adbh+=r.Width;}}break;case 0:break;case 3:break;}b.bxrp=new Size(e.Width+r.Width,t.Height);}}
    /// <summary>
    /// Example: cdem=100, adbf=10, adbh=120 overflow by 30. Since 30 is not below adbf, adbf
    /// becomes 0 and r.X moves left 10. The remaining 20 is then trimmed from adbh and r.Width.
    /// Vertical handling mirrors this with adbg, adbi and cden.
    /// </summary>
    private static void ClampRectangle(ChartArea a,ref Rectangle r){if(a.addm().bebw()){return;}int t,y;if(a.adbf<0){var s=r.X-a.adbf;a.adbf=0;r.X=s;}if(a.adbf+a.adbh>a.cdem){t=a.adbf+a.adbh-a.cdem;if(t<a.adbf){a.adbf-=t;r.X-=t;}else{var w=r.X-a.adbf;a.adbf=0;r.X=w;t=a.adbf+a.adbh-a.cdem;a.adbh-=t;r.Width-=t;}}if(a.adbg<0){var n=r.Y-a.adbg;a.adbg=0;r.Y=n;}if(a.adbg+a.adbi>a.cden){y=a.adbg+a.adbi-a.cden;if(y<a.adbg){a.adbg-=y;r.Y-=y;}else{var m=r.Y-a.adbg;a.adbg=0;r.Y=m;y=a.adbg+a.adbi-a.cden;a.adbi-=y;r.Height-=y;}}}
    /// <summary>
    /// Reserves g plus gap b on the side given by aauu. After reserving, the rectangle is never
    /// left below 25% of its original length along the reserved side: 200 gives 50. With addc() and
    /// a non-aqfd kind, the horizontal branch forces dock 0 and b=0. In that branch, the addw()==rh
    /// case with aawx() counts as dock 1. Dock 3 defers to ResizeToFit.
    /// </summary>
    private static void LayoutItem(ChartArea a,Canvas n,ValueAxis c,Size g,int b,ref Rectangle r,bool t,bool y){var o=new Rectangle(r.X,r.Y,r.Width,r.Height);float s=0.25f;if(t){switch(c.aauu){case 1:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){if(!a.addc()){r.X+=g.Width+b;r.Width-=g.Width+b;}else{var l=a.adcr().zus();if(g.Width+b>l.Width){r.X+=g.Width+b-l.Width;r.Width-=g.Width+b-l.Width;}}}else{if(!a.addc()){a.adbf-=g.Width+b;a.adbh+=g.Width+b;}else{var w=a.adcr().zus();if(g.Width+b>w.Width){a.adbf-=g.Width+b-w.Width;a.adbh+=g.Width+b-w.Width;}}}break;case 2:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){r.Width-=g.Width+b;}else{a.adbh+=g.Width+b;}break;case 3:ResizeToFit(AxisGridPainter.SelectAxis(c),ref r,t,g,b);break;case 0:break;}c.bxrp=new Size(g.Width+b,r.Height);if(r.Width<(int)(o.Width*s)){r.Width=(int)(o.Width*s);}}else{if(a.addc()&&c.aaxh()!=AxisKind3.aqfd){c.aauu=0;c.aaww(TickMode.arie);c.aawv(TickMode.arie);b=0;}int e=c.aauu;if(a.addw()==ChartType2.rh&&c.aawx()){e=1;}switch(e){case 1:if((a.addl().bebw()||(!a.addm().bebw()&&!a.addn())||a.adap)){r.Height-=g.Height+b;}else{a.adbi+=g.Height+b;if(a.addc()){var q=a.cden-a.adbg-a.adbi;if(q>=g.Height+b){a.adcr().ztw.Y+=g.Height+b;}else{a.adcr().ztw.Y+=g.Height+b-q;}}}break;case 2:if((a.addl().bebw()||(!a.addm().bebw()&&!a.addn()))){if(a.addc()&&c.aaxh()==AxisKind3.aqfd){r.Y+=g.Height+b;r.Height-=(g.Height+b)+8;}else{r.Y+=g.Height+b;r.Height-=g.Height+b;if(c.bxrq!=null){r.Height-=c.aayt()*10;}}}else{if(a.addc()&&c.aaxh()==AxisKind3.aqfd){a.adbg-=g.Height+b;a.adbi+=(g.Height+b)+8;}else{a.adbg-=g.Height+b;a.adbi+=g.Height+b;}}break;case 3:if(a.addl().bebw()||(!a.addm().bebw()&&!a.addn())){if(a.addc()&&c.aaxh()==AxisKind3.aqfd){r.Height-=8;}else{ResizeToFit(AxisGridPainter.SelectAxis(c),ref r,t,g,b);}}else{if(a.addc()&&c.aaxh()==AxisKind3.aqfd){a.adbi+=8;}else{ResizeToFit(AxisGridPainter.SelectAxis(c),ref r,t,g,b);}}break;case 0:break;}c.bxrp=new Size(r.Width,g.Height+b);if(r.Height<(int)(o.Height*s)){r.Height=(int)(o.Height*s);}}}
    /// <summary>
    /// v is the crossing value's distance from the start in pixels. Two passes restart from the
    /// saved rectangle and rescale v by the new length. Example: needed 40 and v=20 on width 200
    /// cut 20, giving 180; v becomes 18, so the second pass cuts 22, giving 178.
    /// </summary>
    internal static void ResizeToFit(ValueAxis a,ref Rectangle b,bool e,Size g,int r){var t=ImageTextHelper.CopySize(g);var f=a.bxru();t.Width+=r;t.Height+=r;var x=(float)b.Height;if(e){x=(float)b.Width;}var y=a.aaxl()?a.aaxq(a.aaxi()):a.aaxi();var w=a.aaxl()?a.aaxq(a.aaxw()):a.aaxw();var u=a.aaxl()?a.aaxq(a.aaya()):a.aaya();if(a.aaxj()==ScaleMode.aree){y=w;}else{if(a.aaxj()==ScaleMode.aret){y=u;}else{if(y>w){y=w;}if(y<u){y=u;}}}var v=(float)((y-u)/(w-u)*x);Rectangle q;if (e){var s=2;q=ImageTextHelper.CopyRectangle(b);for (;s>0;s--){b=new Rectangle(q.X, q.Y, q.Width,q.Height);var j=(int)(t.Width-v);if (j > 0){if (f.addl().bebw()){if (a.aaxo()){b.Width -= j;}else{b.X += j;b.Width -= j;}}else{if (a.aaxo()){f.adbh += j;}else{f.adbf -= j;f.adbh += j;}}}v=v*b.Width/q.Width;}}else{var i=2;var n=ImageTextHelper.CopyRectangle(b);for (;i>0;i--){b=new Rectangle(n.X, n.Y, n.Width,n.Height);var m=(int)(t.Height-v);if (m > 0){if (f.addl().bebw()){if (a.aaxo()){b.Y += m;b.Height -= m;}else{b.Height -= m;}}else{if (a.aaxo()){f.adbg -= m;f.adbi += m;}else{f.adbi += m;}}}v=v*b.Height/n.Height;}}}
}

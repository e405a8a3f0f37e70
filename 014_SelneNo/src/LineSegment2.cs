/*
 * Straight 2D segment between two public, JSON-serialized points, parameterized so that t=0 is
 * PointFirst and t=1 is PointSecond. PointAt interpolates linearly, and CreateSegment, TrimStart,
 * TrimEnd and Split build new segments from it. The SplitInto overloads instead overwrite the
 * points of segments the caller supplies. Bounds, extents and Length come straight from the two
 * points.
 */
using System;
using System.Drawing;
using Newtonsoft.Json;

internal sealed class LineSegment2 : SegmentNode
{
[JsonProperty]
public PointF PointFirst;
[JsonProperty]
public PointF PointSecond;
public LineSegment2(float a,float b,float c,float g){
PointFirst=new PointF(a,b);
PointSecond=new PointF(c,g);
}
public LineSegment2(PointF a,PointF b){
PointFirst=a;
PointSecond=b;
}
public SegmentNode Mirror(){
return new LineSegment2(new PointF(PointSecond.X,PointSecond.Y),new PointF(PointFirst.X,PointFirst.Y));
}
public float MinX(){
if (PointFirst.X<PointSecond.X){return PointFirst.X;}
return PointSecond.X;
}
public float MaxX(){
if (PointFirst.X>PointSecond.X){return PointFirst.X;}
return PointSecond.X;
}
public float MinY(){
if (PointFirst.Y<PointSecond.Y){return PointFirst.Y;}
return PointSecond.Y;
}
public float MaxY(){
if (PointFirst.Y>PointSecond.Y){return PointFirst.Y;}
return PointSecond.Y;
}
/// <summary>
/// The argument is ignored because the direction is the same everywhere on a line: PointSecond
/// minus PointFirst.
/// </summary>
public PointF Delta(float a){
float x=PointSecond.X-PointFirst.X;
float y=PointSecond.Y-PointFirst.Y;
return new PointF(x,y);
}
/// <summary>
/// For (0,0)-(10,4), a=0.25 gives (2.5,1); values outside 0..1 extrapolate past the ends.
/// </summary>
public PointF PointAt(float a){
float x=PointFirst.X+a*(PointSecond.X-PointFirst.X);
float y=PointFirst.Y+a*(PointSecond.Y-PointFirst.Y);
return new PointF(x,y);
}
public float MeasureLength(float a){
return Length;
}
public override SegmentNode.SplitResult Split(float a){
// Returns null unless a lies strictly between the two endpoint Ys, so a horizontal segment never
// reaches the division below.
if(a==PointFirst.Y||a==PointSecond.Y){return null;}if(a<=PointFirst.Y&&a<=PointSecond.Y){return null;}if(a>=PointFirst.Y&&a>=PointSecond.Y){return null;}
// Crossing parameter: for Ys 0 and 10 and a=4, b=0.4.
float b=(a-PointFirst.Y)/(PointSecond.Y-PointFirst.Y);
SegmentNode[] c=new SegmentNode[]{CreateSegment(0f,b)};
SegmentNode[] g=new SegmentNode[]{CreateSegment(b,1f)};
// The piece lying at Y greater than a is always passed first, whichever endpoint it contains.
if(PointSecond.Y<a){return new SegmentNode.SplitResult(c[0],g[0]);}return new SegmentNode.SplitResult(g[0],c[0]);
}
public SegmentNode CreateSegment(float a,float b){
PointF start=PointAt(a);
PointF end=PointAt(b);
return new LineSegment2(start,end);
}
public SegmentNode TrimEnd(float a){
return new LineSegment2(PointFirst,PointAt(a));
}
public SegmentNode TrimStart(float a){
return new LineSegment2(PointAt(a),PointSecond);
}
/// <summary>
/// The as casts turn a segment of another type into null, and the half meant for it is then
/// skipped.
/// </summary>
public void SplitInto(SegmentNode a,SegmentNode b){
SplitInto(a as LineSegment2,b as LineSegment2);
}
public void SplitInto(float a,SegmentNode b,SegmentNode c){
SplitInto(a,b as LineSegment2,c as LineSegment2);
}
public void SplitInto(LineSegment2 a,LineSegment2 b){
if (a==null&&b==null){return;}
// Both halves meet at the midpoint; either target may be null.
float c=(PointFirst.X+PointSecond.X)*0.5f;
float g=(PointFirst.Y+PointSecond.Y)*0.5f;
if (a!=null){
a.PointFirst.X=PointFirst.X;
a.PointFirst.Y=PointFirst.Y;
a.PointSecond.X=c;
a.PointSecond.Y=g;
}
if (b!=null){
b.PointFirst.X=c;
b.PointFirst.Y=g;
b.PointSecond.X=PointSecond.X;
b.PointSecond.Y=PointSecond.Y;
}
}
public void SplitInto(float a,LineSegment2 b,LineSegment2 c){
if (b == null && c == null)
{
return;
}
// Same interpolation as PointAt, so a=0.5 gives the same halves as the two-argument overload.
float x = this.PointFirst.X + a * (this.PointSecond.X - this.PointFirst.X);
float y = this.PointFirst.Y + a * (this.PointSecond.Y - this.PointFirst.Y);
if (b != null)
{
b.PointFirst.X = this.PointFirst.X;
b.PointFirst.Y = this.PointFirst.Y;
b.PointSecond.X = x;
b.PointSecond.Y = y;
}
if (c != null)
{
c.PointFirst.X = x;
c.PointFirst.Y = y;
c.PointSecond.X = this.PointSecond.X;
c.PointSecond.Y = this.PointSecond.Y;
}
}


/// <summary>
/// Width and height are absolute differences, so the rectangle is non-negative whatever the point
/// order.
/// </summary>
public RectangleF AreaBounds
{
get
{
float left;
float wid;
if (PointFirst.X < PointSecond.X)
{
left = PointFirst.X;
wid = PointSecond.X - PointFirst.X;
}
else
{
left = PointSecond.X;
wid = PointFirst.X - PointSecond.X;
}
float top;
float hei;
if (PointFirst.Y < PointSecond.Y)
{
top = PointFirst.Y;
hei = PointSecond.Y - PointFirst.Y;
}
else
{
top = PointSecond.Y;
hei = PointFirst.Y - PointSecond.Y;
}
return new RectangleF(left, top, wid, hei);
}
}


public float Length
{
get
{
float x=PointSecond.X-PointFirst.X;
float y=PointSecond.Y-PointFirst.Y;
return (float)Math.Sqrt(x*x+y*y);
}
}

}

using System.Drawing;
internal sealed class Margins {
private double bottom;
private double left;
private double right;
private double top;
internal Margins() {
}
internal Margins(double leftValue,double topValue,double rightValue,double bottomValue) {
left=leftValue;
top=topValue;
right=rightValue;
bottom=bottomValue;
}
internal Margins(Margins d) : this (d.GetLeft(),d.GetTop(),d.GetRight(),d.GetBottom()) {
}
public bool IsEqualTo(Margins d) {
if(ReferenceEquals(this,d))
return true;
return MathUtil.adye(left,d.GetLeft())&&MathUtil.adye(top,d.GetTop())&&MathUtil.adye(right,d.GetRight())&&MathUtil.adye(bottom,d.GetBottom());
}
public override bool Equals(object d) {
if(d==null)
return false;
if(ReferenceEquals(this,d))
return true;
// Requires the exact type, so an instance of any other type is never equal.
if(d.GetType()!=typeof(Margins))
return false;
return IsEqualTo((Margins)d);
}
public override int GetHashCode() {
return (((bottom.GetHashCode()*397^left.GetHashCode())*397^right.GetHashCode())*397^top.GetHashCode());
}
public Margins Clone() {
var d=new Margins();
d.SetTop(GetTop());
d.SetBottom(GetBottom());
d.SetLeft(GetLeft());
d.SetRight(GetRight());
return d;
}
/// <summary>
/// Margins are fractions of the rectangle's size. For example, left 0.1 on a width of 200 moves the
/// left edge in by 20. When all four margins count as zero, the rectangle is returned unchanged.
/// </summary>
internal RectangleF ApplyTo(RectangleF d) {
if(IsZero())
return d;
var width=d.Width;
var height=d.Height;
var newLeft=(float)(d.Left+width*GetLeft());
var newRight=(float)(d.Right-width*GetRight());
var newTop=(float)(d.Top+height*GetTop());
var newBottom=(float)(d.Bottom-height*GetBottom());
return RectangleF.FromLTRB(newLeft,newTop,newRight,newBottom);
}
internal double GetBottom() {
return bottom;
}
internal void SetBottom(double d) {
bottom=d;
}
internal double GetTop() {
return top;
}
internal void SetTop(double d) {
top=d;
}
internal double GetLeft() {
return left;
}
internal void SetLeft(double d) {
left=d;
}
internal double GetRight() {
return right;
}
internal void SetRight(double d) {
right=d;
}
internal bool IsZero() {
return MathUtil.adyp(GetBottom())&&MathUtil.adyp(GetTop())&&MathUtil.adyp(GetLeft())&&MathUtil.adyp(GetRight());
}
}

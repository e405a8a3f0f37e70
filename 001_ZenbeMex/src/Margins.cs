/*
 * Stores four margins as doubles that ApplyTo reads as fractions of a rectangle's width and
 * height, moving each side inward by its share. Equality compares the four values pairwise through
 * MathUtil.adye, and IsZero tests each one with MathUtil.adyp. The hash mixes the exact doubles
 * with the multiplier 397. A margin can be built empty, from four values, or copied from another
 * instance, and every value stays settable later.
 */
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
/// <summary>
/// Copies values, not the reference, so later setters on either instance leave the other unchanged.
/// </summary>
internal Margins(Margins other) : this (other.GetLeft(),other.GetTop(),other.GetRight(),other.GetBottom()) {
}
public bool IsEqualTo(Margins other) {
if(ReferenceEquals(this,other))
return true;
return MathUtil.adye(left,other.GetLeft())&&MathUtil.adye(top,other.GetTop())&&MathUtil.adye(right,other.GetRight())&&MathUtil.adye(bottom,other.GetBottom());
}
public override bool Equals(object obj) {
if(obj==null)
return false;
if(ReferenceEquals(this,obj))
return true;
if(obj.GetType()!=typeof(Margins))
return false;
return IsEqualTo((Margins)obj);
}
public override int GetHashCode() {
return (((bottom.GetHashCode()*397^left.GetHashCode())*397^right.GetHashCode())*397^top.GetHashCode());
}
public Margins Clone() {
var copy=new Margins();
copy.SetTop(GetTop());
copy.SetBottom(GetBottom());
copy.SetLeft(GetLeft());
copy.SetRight(GetRight());
return copy;
}
internal RectangleF ApplyTo(RectangleF rect) {
// When IsZero holds, the input comes back untouched, with no round trip through double and float.
if(IsZero())
return rect;
var width=rect.Width;
var height=rect.Height;
var newLeft=(float)(rect.Left+width*GetLeft());
var newRight=(float)(rect.Right-width*GetRight());
var newTop=(float)(rect.Top+height*GetTop());
var newBottom=(float)(rect.Bottom-height*GetBottom());
return RectangleF.FromLTRB(newLeft,newTop,newRight,newBottom);
}
internal double GetBottom() {
return bottom;
}
internal void SetBottom(double value) {
bottom=value;
}
internal double GetTop() {
return top;
}
internal void SetTop(double value) {
top=value;
}
internal double GetLeft() {
return left;
}
internal void SetLeft(double value) {
left=value;
}
internal double GetRight() {
return right;
}
internal void SetRight(double value) {
right=value;
}
internal bool IsZero() {
return MathUtil.adyp(GetBottom())&&MathUtil.adyp(GetTop())&&MathUtil.adyp(GetLeft())&&MathUtil.adyp(GetRight());
}
}

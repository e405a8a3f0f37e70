/*
 * Base for laid-out elements with a location, size and padding. Moves go through the virtual
 * MoveTo, and ArrangeChildren places the element before passing its child nodes to the paper
 * settings.
 */
using System.Drawing;

internal abstract class PositionedElement : ElementBase
{
private FloatQuad2 padding;
public abstract SceneNode[] GetChildNodes();
private PointF location=PointF.Empty;
private SizeF size=SizeF.Empty;
protected PositionedElement(){
}
public virtual PointF Location(){
return location;
}
public virtual void Location(PointF a){
location=a;
}
public virtual SizeF Size(){
return size;
}
public virtual FloatQuad2 Padding(){
return padding;
}
public virtual void Padding(FloatQuad2 a){
padding=a;
}
public virtual RectangleF Bounds(){
// Padding Y insets the left, X the top, Z the right and W the bottom. With location (10,20), size
// 100x50 and padding X=2, Y=3, Z=4, W=5, the bounds are (13,22,93,43).
float left=Location().X+Padding().GetY();
float top=Location().Y+Padding().GetX();
float width=Size().Width-Padding().GetY()-Padding().GetZ();
float height=Size().Height-Padding().GetX()-Padding().GetW();
return new RectangleF(left,top,width,height);
}
public virtual void MoveTo(PointF a){
location=a;
}
public void MoveTo(float a,float b){
MoveTo(new PointF(a,b));
}
public void OffsetY(float a){
float x=Location().X;
float y=Location().Y+a;
MoveTo(x,y);
}
public void OffsetX(float a){
float x=Location().X+a;
float y=Location().Y;
MoveTo(x,y);
}
public virtual void ArrangeChildren(PaperSettings a,PointF b){
MoveTo(b);
a.AddChildren(GetChildNodes());
}
public void ArrangeChildren(PaperSettings a,float b,float c){
ArrangeChildren(a,new PointF(b,c));
}
}

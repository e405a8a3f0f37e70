/*
 * Base for painters that draw with an imaging brush: each render converts the stored brush to a
 * GDI+ brush, passes it to the subclass's DrawTo, and disposes it when drawing returns. Equality
 * and hashing combine the base class's result with the brush.
 */
using RasterImage=SelneNo.RasterImage;
using BrushExtensions=SelneNo.Extensions.BrushExtensions;
using ImagingBrush=SelneNo.Brush;
using Bitmap=System.Drawing.Bitmap;
using Graphics=System.Drawing.Graphics;
using GdiBrush=System.Drawing.Brush;

internal abstract class BrushPainter : RenderSurfaceBase
{
private ImagingBrush brush;
protected abstract void DrawTo(RasterImage a,Bitmap b,Graphics c,GdiBrush d);
public ImagingBrush GetBrush(){
return brush;
}
public void SetBrush(ImagingBrush a){
brush=a;
}
public override bool Equals(object a){
if(a==null){return false;}
if(ReferenceEquals(this,a)){return true;}
// The exact runtime type must match, so two different painter subclasses holding the same brush
// are never equal.
if(a.GetType()!=GetType()){return false;}return EqualsCore((BrushPainter)a);
}
public override int GetHashCode(){
int c=base.GetHashCode()*397;
int o=brush!=null?brush.GetHashCode():0;
return c^o;
}
protected sealed override void RenderCore(RasterImage a,Bitmap b,Graphics c){
using(GdiBrush d=BrushExtensions.ToGdiBrush(brush)){DrawTo(a,b,c,d); }}
private bool EqualsCore(BrushPainter a){
if(!base.Equals((object)a)){return false;}
return object.Equals((object)brush,(object)a.brush);
}
}

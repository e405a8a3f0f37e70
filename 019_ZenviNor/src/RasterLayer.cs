/// <summary>
/// Pairs a source canvas with a wrap mode, an optional graphics state and an accumulating affine
/// matrix. A null image throws ArgumentNullException. Constructors that take bounds crop a
/// RasterImage3, or a MetafileImage's GetBounds result, to a 32bpp premultiplied copy; any other
/// canvas throws NotImplementedException. Transform calls default to Prepend order. GetCommands
/// returns a clone, and SetCommands disposes the old matrix before storing a clone. GetValue copies
/// the source state, wrap mode and matrix, but not the options.
/// </summary>
internal sealed class RasterLayer:DisposableResource
{
private Canvas2 source;
private WrapMode2 tile;
private GraphicsState2 options;
private AffineMatrix8 commands=new AffineMatrix8();
public RasterLayer(Canvas2 image,WrapMode2 wrapMode)
{
if(image is null)throw new System.ArgumentNullException(ResourceStrings2.GetString(-923558222));
this.source=image;
this.tile=wrapMode;
}
public RasterLayer(Canvas2 image,WrapMode2 wrapMode,FloatRect bounds)
{
if(image is null)throw new System.ArgumentNullException(ResourceStrings2.GetString(-923558265));
this.source=RasterLayer.CloneSource(image,bounds);
this.tile=wrapMode;
}
public RasterLayer(Canvas2 image,FloatRect bounds,GraphicsState2 state)
{
if(image is null)throw new System.ArgumentNullException(ResourceStrings2.GetString(-923558260));
this.source=RasterLayer.CloneSource(image,bounds);
this.tile=WrapMode2.Tile;
this.SetOptions(state);
}
public Canvas2 GetSource()
=>this.source;
public AffineMatrix8 GetCommands()
=>this.commands.Clone();
public void SetCommands(AffineMatrix8 matrix)
{
this.commands.Dispose();
this.commands=matrix.Clone();
}
public WrapMode2 GetTile()
=>this.tile;
public void SetTile(WrapMode2 wrapMode)
{
this.tile=wrapMode;
}
internal GraphicsState2 GetOptions()
=>this.options;
internal void SetOptions(GraphicsState2 state)
{
this.options=state;
}
public override object GetValue()
{
var state=(Canvas2)this.source.GetState();
var clone=new RasterLayer(state,this.tile);
clone.SetCommands(this.commands);
return clone;
}
public void Clear()
{
this.commands.Reset();
}
public void AddCommands(AffineMatrix8 matrix)
{
this.AddCommands(matrix,MatrixOrder.Prepend);
}
public void AddCommands(AffineMatrix8 matrix,MatrixOrder order)
{
this.commands.Multiply(matrix,order);
}
public void Translate(float dx,float dy)
{
this.Translate(dx,dy,MatrixOrder.Prepend);
}
public void Translate(float dx,float dy,MatrixOrder order)
{
this.commands.Translate(dx,dy,order);
}
public void Scale(float sx,float sy)
{
this.Scale(sx,sy,MatrixOrder.Prepend);
}
public void Scale(float sx,float sy,MatrixOrder order)
{
this.commands.Scale(sx,sy,order);
}
public void Rotate(float angle)
{
this.Rotate(angle,MatrixOrder.Prepend);
}
public void Rotate(float angle,MatrixOrder order)
{
this.commands.Rotate(angle,order);
}
private static Canvas2 CloneSource(Canvas2 image,FloatRect bounds)
{
if(image is RasterImage3)return (image as RasterImage3).CloneRegionFromBounds(bounds,PixelFormat3.Format32bppPArgb);
if(image is MetafileImage)return (image as MetafileImage).GetBounds().CloneRegionFromBounds(bounds,PixelFormat3.Format32bppPArgb);
throw new System.NotImplementedException(ErrorReporter.CreateMessage(ResourceStrings2.GetString(-923558255)));
}
}

/*
 * Wraps a GDI+ bitmap locked for reading as a pixel buffer, and implements a convolution filter
 * over packed ARGB ints. The filter derives a radius from its kernel and splits a region into edge
 * strips of that thickness. It convolves only the pixels inside those strips, mirroring neighbours
 * that fall outside the region. Helpers turn packed pixels into premultiplied samples and keep a
 * sliding window of rows, reusing the array of a row that leaves the window for the row that
 * enters it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
internal sealed class LockedBitmap:PixelBuffer4,IDisposable{
private Bitmap bitmap;
private bool ownsBitmap;
private bool disposed;
/// <summary>
/// The whole bitmap is locked read-only in its own pixel format before the base constructor runs,
/// and it stays locked until Dispose.
/// </summary>
public LockedBitmap(Bitmap bitmap,bool ownsBitmap):base(bitmap.LockBits(new Rectangle(0,0,bitmap.Width,bitmap.Height),ImageLockMode.ReadOnly,bitmap.PixelFormat)){
this.bitmap=bitmap;
this.ownsBitmap=ownsBitmap;
}
public void Dispose(){
// The flag makes repeated calls do nothing; the bitmap itself is disposed only when this wrapper
// owns it.
if(!this.disposed){
this.bitmap.UnlockBits(fcw);
if(this.ownsBitmap){
this.bitmap.Dispose();
}
this.disposed=true;
}
}
/// <summary>
/// Runs the same cleanup as Dispose when the object is collected without having been disposed.
/// </summary>
~LockedBitmap(){
if(!this.disposed){
Dispose();
}
}
}
internal sealed partial class ConvolutionFilter:TileSource,IKernelFilter,IMatrixProvider<double[,]>{
public ConvolutionFilter(ProviderBase source):base(source){
}
[System.Runtime.CompilerServices.SpecialName]
public double[,] Kernel(){
return(GetSource() as IMutable).Kernel();
}
/// <summary>
/// An even dimension is reduced by one before halving. A kernel of 5 rows by 4 columns gives X = 1
/// from the columns and Y = 2 from the rows.
/// </summary>
public static GridPoint ComputeRadius(double[,] kernel){
int h=kernel.GetLength(0);
h-=(h&1)==0?1:0;
int br=kernel.GetLength(1);
return new GridPoint((br-((br&1)==0?1:0))/2,h/2);
}
/// <summary>
/// Builds top, bottom, left and right strips, with the side strips lying between the top and bottom
/// ones. Each strip is intersected with the region, and strips whose left or top is negative are
/// dropped.
/// </summary>
public static ImageRegion[]GetBorderRegions(ImageRegion region,double[,] kernel){
RegionTarget h=new RegionTarget();
h.Target=region;
int left=h.Target.GetLeft();
int top=h.Target.GetTop();
int width=h.Target.c();
int height=h.Target.t();
GridPoint overlap=ComputeRadius(kernel);
int overlapWidth=overlap.GetX();
int overlapHeight=overlap.GetY();
ImageRegion topRectangle=new ImageRegion(left,top,width,overlapHeight);
ImageRegion bottomRectangle=new ImageRegion(left,h.Target.m()-overlapHeight,width,overlapHeight);
ImageRegion leftRectangle=new ImageRegion(left,top+overlapHeight,overlapWidth,height-overlapHeight*2) ;
ImageRegion rightRectangle=new ImageRegion(h.Target.b()-overlapWidth,top+overlapHeight,overlapWidth,height-overlapHeight*2);
List<ImageRegion> result=new List<ImageRegion>{topRectangle,bottomRectangle,leftRectangle,rightRectangle};
result=result.ConvertAll(new System.Converter<ImageRegion,ImageRegion>(h.ApplyTo));
return result.FindAll(InBoundsChecker.CachedPredicate??(InBoundsChecker.CachedPredicate=new System.Predicate<ImageRegion>(InBoundsChecker.Instance.IsInBounds))).ToArray();
}
[System.Serializable]
private sealed class InBoundsChecker
{
public static System.Predicate<ImageRegion> CachedPredicate;
public static readonly InBoundsChecker Instance=new InBoundsChecker();
public InBoundsChecker()
{
}
internal bool IsInBounds(ImageRegion region)
{
return region.GetLeft()>=0&& !(region.GetTop()<0);
}
}
private sealed class RegionTarget
{
public ImageRegion Target;
public RegionTarget()
{
}
internal ImageRegion ApplyTo(ImageRegion region)
{
region.Intersect(Target);
return region;
}
}
protected override void FillBuffer(System.Collections.Generic.IList<int> source,System.Collections.Generic.IList<int> target){
this.d(source,target);
}
private void Convolve(System.Collections.Generic.IList<int> source,System.Collections.Generic.IList<int> target,ImageRegion region,double scale,int offset){
double redSum;
double greenSum;
double blueSum;
int j;
int k;
int dy;
int dx;
int width=region.c();
int l;
int m;
double[,] kernel;
kernel=Kernel();
GridPoint overlap=ComputeRadius(kernel);
// The radius is capped below half the region so that a mirrored offset stays inside it, while the
// kernel is still indexed from its full centre.
int overlapWidth=System.Math.Min(overlap.GetY(),(int)(region.t()/2f)-1);
int overlapHeight=System.Math.Min(overlap.GetX(),(int)(width/2f)-1);
foreach(ImageRegion item in GetBorderRegions(region,kernel)){
for(j=item.GetTop();j<item.m();j++){
for(k=item.GetLeft();k<item.b();k++){
redSum=0d;
greenSum=0d;
blueSum=0d;
for(dy=-overlapWidth;dy<=overlapWidth;dy++){
for(dx=-overlapHeight;dx<=overlapHeight;dx++){
l=j+dy;
// A neighbour outside the region is reflected to the opposite side of the current pixel.
if(l<0||l>=region.t()){
l=j-dy;
}
m=k+dx;
if(m<0||m>=width){
m=k-dx;
}
int currentPixel=source[l*width+m];
int currentR=(currentPixel>>16) & 0xff;
int currentG=(currentPixel>>8) & 0xff;
int currentB=currentPixel & 0xff;
double currentKernel=kernel[overlap.GetY()+dy,overlap.GetX()+dx];
redSum+=currentR*currentKernel;
greenSum+=currentG*currentKernel;
blueSum+=currentB*currentKernel;
}
}
// Each channel is scaled, offset and clamped to 0..255, and the alpha of the source pixel is
// copied unchanged.
redSum=scale*redSum+offset;
greenSum=scale*greenSum+offset;
blueSum=scale*blueSum+offset;
int r=(byte)(redSum>255d?255d:redSum<0d?0d:redSum);
int g=(byte)(greenSum>255d?255d:greenSum<0d?0d:greenSum);
int b=(byte)(blueSum>255d?255d:blueSum<0d?0d:blueSum);
int current=j*width+k;
target[current]=(source[current] & unchecked((int)0xff000000)) | ((r << 16)|(g << 8)|b);
}
}
}
}
/// <summary>
/// Only count rows from startRow are filled, into slots 0 to count-1, so the remaining slots of the
/// rowCount array stay null.
/// </summary>
private PixelSample[][] CreateRows(System.Collections.Generic.IList<int> source,int startRow,int width,int rowCount,int count,bool ignoreAlpha){
PixelSample[][] result=new PixelSample[rowCount][];
int maxRow=startRow+count;
for(int rowIndex=startRow,i = 0;rowIndex<maxRow;rowIndex++,i++){
result[i]=new PixelSample[width];
for(int j = 0,dataStartIndex=rowIndex*width;j<width;j++){
result[i][j]=CreateSample(source[dataStartIndex+j],ignoreAlpha);
}
}
return result;
}
/// <summary>
/// Drops the row that lies radius above the current one and reuses its array for the row radius+1
/// below. When that index is past the end of the array, nothing is refilled.
/// </summary>
private void ShiftRows(System.Collections.Generic.IList<int> source,PixelSample[][] rows,int row,int width,int radius,bool ignoreAlpha){
int firstRowIndex=row-radius;
int nextRow=row+radius;
int dataStartIndex=(nextRow+1)*width;
PixelSample[] firstRow=rows[firstRowIndex];
rows[firstRowIndex]=null;
nextRow++;
if(nextRow>=rows.Length){
return;
}
rows[nextRow]=firstRow;
for(int j = 0;j<width;j++){
rows[nextRow][j]=CreateSample(source[dataStartIndex+j],ignoreAlpha);
}
}
/// <summary>
/// A zero pixel, or a zero alpha unless ignoreAlpha is set, gives an empty sample. Otherwise
/// colours are premultiplied, so alpha 128 with red 200 gives red of about 100.4. With ignoreAlpha,
/// alpha is forced to 255 and the raw colours are kept.
/// </summary>
private static PixelSample CreateSample(int pixel,bool ignoreAlpha){
if(pixel==0){
return new PixelSample{IsEmpty=true};
}
byte alphaValue=(byte)((pixel>>24)&255);
if(!ignoreAlpha&&alphaValue==0){
return new PixelSample{IsEmpty=true};
}
byte red=(byte)((pixel>>16)&255);
byte green=(byte)((pixel>>8)&255);
byte blue=(byte)(pixel&255);
if(ignoreAlpha){
return new PixelSample{Alpha=255,Red=red,Green=green,Blue=blue,IsEmpty=false};
}
double alpha=alphaValue / 255d;
return new PixelSample{Alpha=alphaValue,Red=red*alpha,Green=green*alpha,Blue=blue*alpha,IsEmpty=false};
}private struct PixelSample{
public double Red;
public double Green;
public double Blue;
public byte Alpha;
public bool IsEmpty;
}}

/// <summary>
/// Holds a source bitmap and a row-major boolean mask covering its full width, and applies that
/// mask to a block of pixels copied from the source. The int overload XORs each masked pixel with
/// -16777216 (0xFF000000), flipping its high byte; the byte overload writes one byte per pixel.
/// </summary>
internal sealed class BitmapMask {
private Bitmap3 source;
private bool[] mask;
public BitmapMask() {
}
public Bitmap3 Source() {
return this.source;
}
public void Source(Bitmap3 source) {
this.source=source;
}
public bool[] Mask() {
return this.mask;
}
public void Mask(bool[] mask) {
this.mask=mask;
}
public bool MatchesSource(RasterImage2 image) {
return
image is BmpImage&&
!image.GetFrozen()&&
image.Bounds()==this.Source();
}
public void ApplyMask(int[] pixels,BlockRegion region) {
if(this.Mask()==null){
return;
}
int index=0;
for(int row=region.B();row<region.m();row++){
// The mask index for a pixel is row times the source width plus column, so the mask must span the
// whole source and not just the region.
int rowStart=row*this.Source().GetWidth();
for(int column=region.n();column<region.b();column++){
if(this.Mask()[rowStart+column]){
pixels[index]^=-16777216;
}
index++;
}
}
}
public void ApplyMask(byte[] pixels,BlockRegion region) {
if(this.Mask()==null){
return;
}
// Starting at 3 and stepping by 4 means only byte offset 3 of each four-byte pixel is written: 0
// where masked, 255 elsewhere.
int index=3;
for(int row=region.B();row<region.m();row++){
int rowStart=row*this.Source().GetWidth();
for(int column=region.n();column<region.b();column++){
pixels[index]=(byte)(this.Mask()[rowStart+column]?0:255);
index+=4;
}
}
}
}

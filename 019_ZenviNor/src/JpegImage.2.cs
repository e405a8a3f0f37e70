/*
 * Represents a JPEG raster image whose metadata (Exif, JFIF, XMP, comment, colour profiles) and
 * encoder settings are all held in one JpegCompressionOptions object, which most accessors read
 * and write under SyncExclusiveOperation. Constructors attach a stream or pixel source and call
 * Initialize, which creates fresh options and copies sampling factors, compression mode and
 * metadata from a decoded JPEG source. Saving runs StampExifDateTime and then WriteJpeg. WriteJpeg
 * emits the start marker, metadata segments, an optional thumbnail and colour-profile blocks, then
 * passes the pixels to one of three encoders chosen by compression mode, and finishes with the end
 * marker. Thumbnails that are replaced or detached are collected in disposables and disposed when
 * the image releases its managed resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Exif.Enums;
using ZenviNor.FileFormats.Jpeg;
using ZenviNor.FileFormats.Tiff;
using ZenviNor.Sources;
using ZenviNor.Xmp;
internal sealed partial class JpegImage:RasterImage{
/// <summary>
/// Wraps the path in a StreamImageSource and takes the width and height from the image that
/// container reports. A null path throws before any source is created.
/// </summary>
public JpegImage(string path){
disposables=new List<DisposableResource>();
bool isNull=path==null;
if(isNull){
throw new ArgumentNullException(ResourceStrings.GetString(1778447078));
}
Initialize((ImageContainer)new StreamImageSource(path));
}
/// <summary>
/// Same flow as the path constructor, but starts from an already open stream. The stream is
/// wrapped, not copied here.
/// </summary>
public JpegImage(Stream stream){
disposables=new List<DisposableResource>();
bool isNull=stream==null;
if(isNull){
throw new ArgumentNullException(ResourceStrings.GetString(1778447085));
}
Initialize((ImageContainer)new StreamImageSource(stream));
}
/// <summary>
/// Takes the dimensions from the host itself rather than from a container image, so it uses the
/// three-argument Initialize directly.
/// </summary>
public JpegImage(IPaletteHost host){
disposables=new List<DisposableResource>();
bool isNull=host==null;
if(isNull){
throw new ArgumentNullException(ResourceStrings.GetString(1778447096));
}
Initialize((ImageSourceBase)new StreamImageSource(host),host.GetWidth(),host.GetHeight());
}
/// <summary>
/// Delegates with a freshly constructed JpegCompressionOptions, so the new image starts with that
/// object's default settings and no attached source.
/// </summary>
public JpegImage(int imageWidth,int imageHeight):this(new JpegCompressionOptions(),imageWidth,imageHeight){
}
/// <summary>
/// Creates an image with no attached source and skips Initialize. The given options object is
/// stored by reference, so later metadata setters write into the caller's instance.
/// </summary>
public JpegImage(JpegCompressionOptions jpegOptions,int imageWidth,int imageHeight){
disposables=new List<DisposableResource>();
options=jpegOptions;
width=imageWidth;
height=imageHeight;
}
/// <summary>
/// Initialize must run first because it replaces options with a new JpegCompressionOptions; a
/// colour type set before it would be lost. Bgr is stored as Rgb. Any other colour space throws
/// ArgumentOutOfRangeException after the source has already been attached.
/// </summary>
private JpegImage(int imageWidth,int imageHeight,JpegColorSpace colorSpace,ImageSourceBase source){
disposables=new List<DisposableResource>();
Initialize(source,imageWidth,imageHeight);
JpegColorSpace space=colorSpace;
switch(space){
case JpegColorSpace.Grayscale:
options.SetColorType(JpegCompressionColorMode.Grayscale);
break;
case JpegColorSpace.Bgr:
options.SetColorType(JpegCompressionColorMode.Rgb);
break;
case JpegColorSpace.YCbCr:
options.SetColorType(JpegCompressionColorMode.YCbCr);
break;
case JpegColorSpace.Cmyk:
options.SetColorType(JpegCompressionColorMode.Cmyk);
break;
case JpegColorSpace.Ycck:
options.SetColorType(JpegCompressionColorMode.Ycck);
break;
default:
throw new ArgumentOutOfRangeException(ResourceStrings.GetString(1778447047));
}
}
public override ImageFileFormat GetFileFormat(){
ImageFileFormat result=ImageFileFormat.Jpeg;
return result;
}
public JpegCompressionOptions GetOptions(){
JpegCompressionOptions result=options;
return result;
}
/// <summary>
/// Counts 8 bits per component whatever bitsPerChannel is. For example, YCbCr with 3 components
/// gives 24 and CMYK with 4 gives 32. ResolveComponents throws NotSupportedException when the
/// options hold anything but 8 or 12 bits per channel.
/// </summary>
public override int GetBitsPerPixel(){
int result=8*GetColorComponents().GetComponentCount();
return result;
}
public string GetComment(){
lock(SyncExclusiveOperation){
return options.GetComment();
}
}
public void SetComment(string comment){
lock(SyncExclusiveOperation){
options.SetComment(comment);
}
}
public ExifData GetExif(){
lock(SyncExclusiveOperation){
return options.GetExif();
}
}
/// <summary>
/// The previous Exif thumbnail goes into disposables instead of being disposed here, so it is only
/// released when ReleaseManagedResources runs. When options is null the call does nothing.
/// </summary>
public void SetExif(ExifData exif){
lock(SyncExclusiveOperation){
bool hasThumbnail=options!=null&&options.GetExif() !=null&&options.GetExif().GetThumbnail() !=null;
if(hasThumbnail){
disposables.Add(options.GetExif().GetThumbnail());
}
bool hasOptions=options!=null;
if(hasOptions){
options.SetExif(exif);
}
}
}
public override XmpPacketWrapper GetXmpPacket(){
lock(SyncExclusiveOperation){
return options.GetXmpPacket();
}
}
public override void SetXmpPacket(XmpPacketWrapper packet){
lock(SyncExclusiveOperation){
options.SetXmpPacket(packet);
}
}
public override int GetHeight(){
int result=height;
return result;
}
/// <summary>
/// Exif is used only when both its X and Y resolutions exist. Otherwise the JFIF X density is
/// returned, or 72 when there is no JFIF block. Neither the Exif resolution unit nor the JFIF
/// density unit is read, so the number comes back in whatever unit was stored.
/// </summary>
public override double HorizontalResolution(){
lock(SyncExclusiveOperation){
bool hasExifResolution=GetExif()!=null&&GetExif().GetXResolution()!=null&&GetExif().GetYResolution()!=null;
if(hasExifResolution){
return GetExif().GetXResolution().ValueD;
}
int density;
if(GetJfif()==null){
density=72;
}else {
density=GetJfif().GetXDensity();
}
return density;
}
}
/// <summary>
/// Writes the value into both Exif and JFIF, creating either block when it is missing, and sets
/// both units to inches. The fraction is dropped, so 300.7 is stored as 300 in both blocks. If the
/// image has no Exif Y resolution, the getter still reads JFIF, because it needs both Exif values
/// before it uses Exif.
/// </summary>
public override void SetHorizontalResolution(double value){
lock(SyncExclusiveOperation){
bool noExif=GetExif()==null;
if(noExif){
SetExif(new ExifData());
}
GetExif().SetResolutionUnit(ExifUnit.Inch);
GetExif().SetXResolution(new TiffRational((uint)value));
bool noJfif=GetJfif()==null;
if(noJfif){
SetJfif(new JfifData());
}
GetJfif().SetDensityUnits(JfifDensityUnits.PixelsPerInch);
GetJfif().SetXDensity((short)value);
}
}
public JfifData GetJfif(){
lock(SyncExclusiveOperation){
return options.GetJfif();
}
}
/// <summary>
/// Mirrors SetExif: the old JFIF thumbnail is queued in disposables for release with the image, and
/// a null options makes the call a no-op.
/// </summary>
public void SetJfif(JfifData jfif){
lock(SyncExclusiveOperation){
bool hasThumbnail=options!=null&&options.GetJfif()!=null&&options.GetJfif().GetThumbnail()!=null;
if(hasThumbnail){
disposables.Add(options.GetJfif().GetThumbnail());
}
bool hasOptions=options!=null;
if(hasOptions){
options.SetJfif(jfif);
}
}
}
/// <summary>
/// Derives the components from the colour type and bits per channel held in options. It therefore
/// throws for the same unsupported depths as ResolveComponents.
/// </summary>
public override ColorComponents GetColorComponents(){
lock(SyncExclusiveOperation){
return ResolveComponents(options.GetColorType(),options.GetBitsPerChannel());
}
}
/// <summary>
/// Mirrors HorizontalResolution using Y values. The Exif path still requires both X and Y to be
/// present, and the fallback is the JFIF Y density or 72.
/// </summary>
public override double VerticalResolution(){
lock(SyncExclusiveOperation){
bool hasExifResolution=GetExif()!=null&&GetExif().GetXResolution()!=null&&GetExif().GetYResolution()!=null;
if(hasExifResolution){
return GetExif().GetYResolution().ValueD;
}
int density;
if(GetJfif()==null){
density=72;
}else {
density=GetJfif().GetYDensity();
}
return density;
}
}
/// <summary>
/// Mirrors SetHorizontalResolution for Y. When called after the horizontal setter, Exif then holds
/// both values, so both getters switch to reading Exif.
/// </summary>
public override void SetVerticalResolution(double value){
lock(SyncExclusiveOperation){
bool noExif=GetExif()==null;
if(noExif){
SetExif(new ExifData());
}
GetExif().SetResolutionUnit(ExifUnit.Inch);
GetExif().SetYResolution(new TiffRational((uint)value));
bool noJfif=GetJfif()==null;
if(noJfif){
SetJfif(new JfifData());
}
GetJfif().SetDensityUnits(JfifDensityUnits.PixelsPerInch);
GetJfif().SetYDensity((short)value);
}
}
public override int GetWidth() {
int result=width;
return result;
}
public StreamSource GetPrimarySource(){
lock(SyncExclusiveOperation){
return primarySource;
}
}
public void SetPrimarySource(StreamSource source){
lock(SyncExclusiveOperation){
primarySource=source;
}
}
public StreamSource GetSecondarySource(){
lock(SyncExclusiveOperation){
return secondarySource;
}
}
public void SetSecondarySource(StreamSource source){
lock(SyncExclusiveOperation){
secondarySource=source;
}
}
/// <summary>
/// Returns the RGB colour profile held in options. WriteJpeg fills this with a default profile
/// after writing CMYK or YCCK output when none was set.
/// </summary>
public StreamSource GetDataSource(){
lock(SyncExclusiveOperation){
return options.GetRgbColorProfile();
}
}
public void SetDataSource(StreamSource source){
lock(SyncExclusiveOperation){
options.SetRgbColorProfile(source);
}
}
/// <summary>
/// Returns the CMYK colour profile held in options. WriteJpeg uses it first when choosing the ICC
/// profile for CMYK or YCCK output.
/// </summary>
public StreamSource GetStreamSource(){
lock(SyncExclusiveOperation){
return options.GetCmykColorProfile();
}
}
public void SetStreamSource(StreamSource source){
lock(SyncExclusiveOperation){
options.SetCmykColorProfile(source);
}
}
public bool GetFlag(){
bool result=flag;
return result;
}
public void SetFlag(bool value){
flag=value;
}
/// <summary>
/// SaveData passes these bytes to WriteJpeg as the thumbnail argument. When they are non-null, they
/// are written out through ThumbnailBuffer.
/// </summary>
internal byte[] GetRawData(){
return rawData;
}
internal void SetRawData(byte[] data){
rawData=data;
}
/// <summary>
/// Parses the Exif DateTime text only when useDefault is false and the text is non-empty. The
/// expected form is year:month:day hour:minute:second, split once on a space and then on colons
/// into exactly three fields each. Wrong field counts throw FrameworkException, non-numeric fields
/// throw FormatException from int.Parse, and impossible values throw from the DateTime constructor.
/// </summary>
public override DateTime GetModifyDate(bool useDefault){
bool hasExifDate=!useDefault&&GetExif()!=null&&!string.IsNullOrEmpty(GetExif().GetDateTime());
DateTime result;
if(hasExifDate){
string[] parts=GetExif().GetDateTime().Split(' ');
bool invalidParts=parts.Length!=2;
if(invalidParts){
throw new FrameworkException(string.Format(ResourceStrings.GetString(1778447058),GetExif().GetDateTime()));
}
string[] dateParts=parts[0].Split(':');
bool invalidDate=dateParts.Length!=3;
if(invalidDate){
throw new FrameworkException(string.Format(ResourceStrings.GetString(1778447058),GetExif().GetDateTime()));
}
string[] timeParts=parts[1].Split(':');
bool invalidTime=timeParts.Length!=3;
if(invalidTime){
throw new FrameworkException(string.Format(ResourceStrings.GetString(1778447058),GetExif().GetDateTime()));
}
result=new DateTime(int.Parse(dateParts[0]),int.Parse(dateParts[1]),int.Parse(dateParts[2]),int.Parse(timeParts[0]),int.Parse(timeParts[1]),int.Parse(timeParts[2]));
}else {
result=base.GetModifyDate(useDefault);
}
return result;
}
/// <summary>
/// Sets horizontal first and then vertical. After both calls, Exif holds X and Y, so the resolution
/// getters read Exif rather than JFIF.
/// </summary>
public override void SetResolution(double dpiX, double dpiY)
{
SetHorizontalResolution(dpiX);
SetVerticalResolution(dpiY);
}
/// <summary>
/// Transforms the pixels so the stored orientation becomes TopLeft, then resets the tag so that a
/// second call does nothing. For example, RightTop is undone with a plain 90-degree rotation.
/// Values outside the eight cases throw ArgumentOutOfRangeException before the tag is touched.
/// Images without Exif are left unchanged.
/// </summary>
public void NormalizeOrientation(){
bool hasExif=GetExif()!=null;
if(hasExif){
ExifOrientation orientation=GetExif().GetOrientation();
switch(orientation){
case ExifOrientation.TopLeft:
break;
case ExifOrientation.TopRight:
RotateFlip(RotateFlipType.RotateNoneFlipX);
break;
case ExifOrientation.BottomRight:
RotateFlip(RotateFlipType.RotateNoneFlipXY);
break;
case ExifOrientation.BottomLeft:
RotateFlip(RotateFlipType.RotateNoneFlipY);
break;
case ExifOrientation.LeftTop:
RotateFlip(RotateFlipType.Rotate90FlipX);
break;
case ExifOrientation.RightTop:
RotateFlip(RotateFlipType.Rotate90FlipNone);
break;
case ExifOrientation.RightBottom:
RotateFlip(RotateFlipType.Rotate90FlipY);
break;
case ExifOrientation.LeftBottom:
RotateFlip(RotateFlipType.Rotate90FlipXY);
break;
default:
throw new ArgumentOutOfRangeException();
}
GetExif().SetOrientation(ExifOrientation.TopLeft);
}
}
/// <summary>
/// Export and Save always report direct writability; every other operation kind defers to the base
/// class.
/// </summary>
protected override bool IsDirectWritable(DisposableResource.OperationKind kind){
bool result;
if(kind==DisposableResource.OperationKind.Export||kind==DisposableResource.OperationKind.Save)
{
result=true;
}else {
result=base.IsDirectWritable(kind);
}
return result;
}
/// <summary>
/// Detaches the Exif and JFIF thumbnails, clearing their references so they are not reachable
/// afterwards, and adds them to disposables. It then disposes every non-null entry, including
/// thumbnails queued earlier by SetExif and SetJfif, before the base class releases its own
/// resources.
/// </summary>
protected override void ReleaseManagedResources(){
bool hasExifThumbnail=GetExif()!=null&&GetExif().GetThumbnail()!=null;
if(hasExifThumbnail){
disposables.Add(GetExif().GetThumbnail());
GetExif().SetThumbnail(null);
}
bool hasJfifThumbnail=GetJfif()!=null&&GetJfif().GetThumbnail()!=null;
if(hasJfifThumbnail){
disposables.Add(GetJfif().GetThumbnail());
GetJfif().SetThumbnail(null);
}
foreach(DisposableResource item in disposables){
IDisposable disposable=item;
bool notNull=disposable!=null;
if(notNull){
disposable.Dispose();
}
}
base.ReleaseManagedResources();
}
/// <summary>
/// Runs only when ShouldUpdateModifyDate allows it. It formats the current UTC year, month, day,
/// hour, minute and second through a resource format string, creating an ExifData when none exists
/// and storing it through SetExif. Any exception is swallowed so saving continues, and the base
/// implementation always runs afterwards.
/// </summary>
protected override void StampExifDateTime(){
bool update=ShouldUpdateModifyDate();
if(update){
try{
ExifData exif=GetExif() ?? new ExifData();
DateTime utcNow=DateTime.UtcNow;
string value=string.Format(ResourceStrings.GetString(1778447026),utcNow.Year,utcNow.Month,utcNow.Day,utcNow.Hour,utcNow.Minute,utcNow.Second);
exif.SetDateTime(value);
SetExif(exif);
}
catch(Exception){
// ignored
}
}
base.StampExifDateTime();
}
/// <summary>
/// Builds an APP1 segment (0xFF 0xE1) holding the serialized Exif data. The length field counts
/// itself (2 bytes), the six-byte identifier and the data, hence data length plus 8. The 65527
/// limit keeps that within a ushort: 65527 + 8 = 65535.
/// </summary>
internal static byte[] BuildSegment(ExifData exif)
{
byte[] data=exif.Serialize();
bool tooLarge=data.Length>65527;
if(tooLarge){
throw new JpegException(ResourceStrings.GetString(1778437474));
}
byte[] result;
using(var container = new StreamContainer(new MemoryStream(),true)){
JpegMarkerWriter writer=new JpegMarkerWriter(container);
byte[] marker=new byte[2];
marker[0]=byte.MaxValue;
marker[1]=225;
writer.Write(marker);
writer.WriteUShort((ushort)(data.Length+8));
// This six-byte identifier sits between the length field and the Exif data, and it is included in
// the +8 above.
byte[] header=new byte[6]{
69,
120,
105,
102,
0,
0};
writer.Write(header);
writer.Write(data);
result=container.ToBytes();}
return result;
}
/// <summary>
/// Builds an APP1 segment for the XMP XML, encoded as UTF-8. The length field is the byte count + 2
/// + 29 header bytes, and it must not exceed 65533 − 29 = 65504. That means XML of up to 65473
/// encoded bytes is accepted.
/// </summary>
internal static byte[] BuildSegment(XmpPacketWrapper packet)
{
bool isNull=packet==null;
if(isNull){
throw new ArgumentNullException(ResourceStrings.GetString(1778437617));
}
string xmlValue=packet.GetXmlValue();
byte[] bytes=System.Text.Encoding.UTF8.GetBytes(xmlValue);
int headerLength=29;
int length=bytes.Length+2+headerLength;
int maxLength=65533-headerLength;
bool tooLarge=length>maxLength;
if(tooLarge){
throw new JpegException(string.Format(ResourceStrings.GetString(1778437628),maxLength));
}
ushort segmentLength=(ushort)length;
// The header bytes come from a resource string. The length arithmetic above counts them as 29
// bytes.
string @string=ResourceStrings.GetString(1778437545);
byte[] header=System.Text.Encoding.UTF8.GetBytes(@string);
byte[] result;
using(var container = new StreamContainer(new MemoryStream(),true)){
JpegMarkerWriter writer=new JpegMarkerWriter(container);
byte[] marker=new byte[2];
marker[0]=byte.MaxValue;
marker[1]=225;
writer.Write(marker);
writer.WriteUShort(segmentLength);
writer.Write(header);
writer.Write(bytes);
result=container.ToBytes();
}
return result;
}
/// <summary>
/// Writes a whole JPEG stream in this order: start marker, JFIF, Exif, XMP, comment, thumbnail,
/// colour blocks, scan data, end marker. When resolution settings exist, the passed Exif (or a new
/// one) gets whole-number X and Y resolutions with denominator 1, so 96.5 becomes 96/1, plus the
/// unit from the options. Since the image passes its own Exif, saving updates that object.
/// </summary>
internal static void WriteJpeg(IPaletteHost source,Stream stream,JfifData jfif,ExifData exif,XmpPacketWrapper xmp,byte[] thumbnail,JpegCompressionOptions jpegOptions,Rectangle bounds)
{
JpegOutputStream output= new JpegOutputStream(stream);
WriteStartOfImage(output);
bool hasResolution=jpegOptions.GetResolutionSettings()!=null;
if(hasResolution){
bool noExif=exif==null;
if(noExif){
exif=new ExifData();
}
exif.SetXResolution(new TiffRational((uint)jpegOptions.GetResolutionSettings().HorizontalResolution,1u));
exif.SetYResolution(new TiffRational((uint)jpegOptions.GetResolutionSettings().VerticalResolution,1u));
ResolutionUnit unit=jpegOptions.GetResolutionUnit();
switch(unit){
case ResolutionUnit.None:
exif.SetResolutionUnit(ExifUnit.None);
break;
case ResolutionUnit.Inch:
exif.SetResolutionUnit(ExifUnit.Inch);
break;
case ResolutionUnit.Cm:
exif.SetResolutionUnit(ExifUnit.Cm);
break;
default:
throw new NotSupportedException(string.Concat(ResourceStrings.GetString(1778437517),jpegOptions.GetResolutionUnit().ToString()));
}
}
// A null JFIF is skipped here. WriteExif, WriteXmp and WriteComment skip their own null or empty
// inputs.
if (jfif != null)
	{
	JfifData.Write(jfif, output);
	}
WriteExif(output, exif);
WriteXmp(output, xmp);
if (!string.IsNullOrEmpty(jpegOptions.GetComment()))
	{
	WriteComment(output, jpegOptions.GetComment());
	}
    // Thumbnail bytes are written to stream through ThumbnailBuffer once all metadata segments are
    // out.
    if(thumbnail != null){
        ThumbnailBuffer buffer = new ThumbnailBuffer();
        buffer.SetData(thumbnail);
        buffer.WriteTo(stream);
    }
// CMYK and YCCK output gets an ICC profile followed by an Adobe block. The profile is chosen
// inside the lock: first the options' CMYK profile, otherwise the source image's secondary source
// when the source is a JpegImage, otherwise the default CMYK profile. The pooled SyncStream is
// released in finally, even when writing fails.
if(jpegOptions.GetColorType()==JpegCompressionColorMode.Ycck||jpegOptions.GetColorType()==JpegCompressionColorMode.Cmyk){
Stream profileStream=(jpegOptions.GetCmykColorProfile()!=null)?jpegOptions.GetCmykColorProfile().Stream:DefaultProfiles.GetCmykProfile().Stream;
SyncStream syncStream=ResourcePool.GetInstance().Acquire(profileStream);
try{
lock(syncStream.SyncRoot){
if (jpegOptions.GetCmykColorProfile() != null)
	{
	profileStream = jpegOptions.GetCmykColorProfile().Stream;
	}
	else
	{
		JpegImage image = source as JpegImage;
		profileStream = ((image == null || image.GetSecondarySource() == null) ? DefaultProfiles.GetCmykProfile().Stream : image.GetSecondarySource().Stream);
	}
	MetadataWriter.WriteIccProfile(profileStream,stream);
	JpegEncoder adobe=new JpegEncoder();
	adobe.SetVersion(100);
	adobe.SetFlags0(0);
	adobe.SetFlags1(0);
	// The transform value is 2 for YCCK and 0 for CMYK. Version and both flag fields are fixed at
	// 100, 0 and 0.
	if (jpegOptions.GetColorType() == JpegCompressionColorMode.Ycck)
	{
		adobe.SetTransform(2);
	}
	else
	{
		adobe.SetTransform(0);
	}
	JpegEncoder.Write(stream,adobe);
	// Stores the chosen profile back into the options and fills in a default RGB profile when none
	// is set. A later save with the same options therefore reuses them.
	jpegOptions.SetCmykColorProfile(new StreamSource(profileStream));
	bool noRgbProfile=jpegOptions.GetRgbColorProfile()==null;
		if(noRgbProfile){
		jpegOptions.SetRgbColorProfile(DefaultProfiles.GetRgbProfile());
		}
}
}finally{
ResourcePool.GetInstance().Release(syncStream);
}
}else {
// RGB output gets an Adobe block with transform 0 and no ICC profile. Grayscale and YCbCr get
// neither block.
bool isRgb=jpegOptions.GetColorType() == JpegCompressionColorMode.Rgb;
if(isRgb){
JpegEncoder adobe=new JpegEncoder();
adobe.SetVersion(100);
adobe.SetFlags0(0);
adobe.SetFlags1(0);
adobe.SetTransform(0);
JpegEncoder.Write(stream,adobe);
}
}
// Baseline and Progressive share the DCT path. An unknown mode throws ArgumentException after the
// metadata has already been written to the stream.
JpegCompressionMode mode=jpegOptions.GetCompressionType();
switch(mode){
case JpegCompressionMode.Baseline:
case JpegCompressionMode.Progressive:
EncodeDct(source,jpegOptions,output,bounds);
break;
case JpegCompressionMode.Lossless:
EncodeLossless(source,jpegOptions,output,bounds);
break;
case JpegCompressionMode.JpegLs:
EncodeJpegLs(source,jpegOptions,output,bounds);
break;
default:
throw new ArgumentException();
}
WriteEndOfImage(output);
}
/// <summary>
/// Runs the whole pixel load once per pass, with a new BlockEncoder each time, carrying state,
/// codeBlocks and scanBuffer between passes. With the states the encoder reports, the sequence is
/// Initial, then BuildTables when RequiresOptimization is true, then Write. The loop exits only
/// after a pass that ends in Write.
/// </summary>
private static void EncodeDct(IPaletteHost source,JpegCompressionOptions jpegOptions,JpegOutputStream output,Rectangle bounds)
{
ScanHeader header = new ScanHeader();
IPixelOperation operation;
ColorComponents components = ResolveComponents(jpegOptions.GetColorType(), jpegOptions.GetBitsPerChannel());
// The encoder works in a rectangle at the origin sized to bounds. Pixels are read from the
// intersection of bounds with the source's bounds.
Rectangle targetBounds = new Rectangle(0, 0, bounds.Width, bounds.Height);
List<CodeBlock[]> codeBlocks = null;
ScanBuffer scanBuffer = null;
ScanState state = ScanState.Initial;
bool flag = true;
while (flag)
{
    BlockEncoder blockEncoder = new BlockEncoder(targetBounds, jpegOptions, output, components, state, codeBlocks, source.GetProgressEventHandler());
    try
    {
        ScanEncoder encoder = new ScanEncoder(output, jpegOptions, targetBounds, components, blockEncoder, state, scanBuffer);
        header.SetComponents(components);
        // When the rectangles do not overlap, no pixels are loaded, but the pass still flushes and
        // advances its state.
        Rectangle area = Rectangle.Intersect(source.GetBounds(), bounds);
        bool hasArea = area.Width > 0 && area.Height > 0;
        if (hasArea)
        {
            // Raw data is passed straight through only when the source can supply it in the same
            // pixel format as the target components. YCCK output always takes the filtered pixel
            // path.
            bool direct = source.IsRawDataAvailable() && header.GetComponents().GetPixelFormat() == source.GetColorComponents().GetPixelFormat() && jpegOptions.GetColorType() != JpegCompressionColorMode.Ycck;
            if (direct)
            {
                header.SetPalette(null);
                header.SetChannelBits(source.GetChannelBits());
                header.SetChannelShifts(source.GetChannelShifts());
                header.SetChannelMasks(source.GetChannelMasks());
                // Stride is the bounds width times the component count. For example, 100 pixels of
                // 3-component data gives 300.
                header.SetStride(bounds.Width * header.GetComponents().GetComponentCount());
                DecodeContext context = new DecodeContext(source, header, bounds, encoder);
                try
                {
                    source.LoadRawData(area, area, header, context);
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                // Otherwise pixels pass through a chain of operations: the pixel stream,
                // optionally wrapped by BackgroundFilter and then by OpaqueFilter. LoadPixels
                // receives the outermost wrapper.
                EncoderFactory factory = EncoderFactory.Create(encoder, jpegOptions);
                SourcePixelStream pixelStream = new SourcePixelStream(source, bounds, factory, source.GetPixelLoadOptions());
                try
                {
                    operation = pixelStream;
                    bool hasTransparentColor = source.HasTransparentColor() && source.HasBackgroundColor();
                    Color color;
                    if (hasTransparentColor)
                    {
                        color = source.GetTransparentColor();
                        int transparent = color.ToArgb();
                        color = source.GetBackgroundColor();
                        // This maps the source's transparent colour to its background colour
                        // before encoding, only when the source also reports a background colour.
                        operation = new BackgroundFilter(transparent, color.ToArgb(), operation);
                    }
                    // Alpha is filled with white only when the source has alpha and
                    // FillTransparent is enabled. Otherwise it reaches the encoder unchanged.
                    bool fillAlpha = source.HasAlpha() && jpegOptions.GetFillTransparent();
                    if (fillAlpha)
                    {
                        color = Color.White;
                        operation = new OpaqueFilter(color.ToArgb(), operation);
                    }
                    source.LoadPixels(area, operation);
                }
                finally
                {
                    ((IDisposable)pixelStream).Dispose();
                }
            }
        }
        bool hasEncoder = encoder != null;
        if (hasEncoder)
        {
            encoder.Flush(true);
            state = encoder.GetState();
        }
        // An encoder still in Initial has finished its first pass. Its scan buffer is kept for the
        // next pass, which either builds optimized tables or writes directly. After BuildTables,
        // the gathered code blocks feed the Write pass.
        bool isInitial = state == ScanState.Initial;
        if (isInitial)
        {
            scanBuffer = encoder.GetScanBuffer();
            bool optimize = BlockEncoder.RequiresOptimization(jpegOptions);
            state = (optimize ? ScanState.BuildTables : ScanState.Write);
        }
        else
        {
            bool isBuildTables = state == ScanState.BuildTables;
            if (isBuildTables)
            {
                codeBlocks = blockEncoder.GetCodeBlocks();
                state = ScanState.Write;
            }
            else
            {
                bool isWrite = state == ScanState.Write;
                if (isWrite)
                {
                    flag = false;
                }
            }
        }
    }
    finally
    {
        if (blockEncoder != null)
        {
            ((IDisposable)blockEncoder).Dispose();
        }
    }
}
}
/// <summary>
/// A single pass. BufferedPixelSource is sized to the intersected area at the origin, and
/// ProgressiveEncoder feeds it. The choice between the direct path and the filtered path follows
/// the same rules as EncodeDct. ResolveLosslessComponents limits depth to 2–8 bits.
/// </summary>
private static void EncodeLossless(IPaletteHost source,JpegCompressionOptions jpegOptions,JpegOutputStream output,Rectangle bounds)
{
    ScanHeader header = new ScanHeader();
    ColorComponents components = ResolveLosslessComponents(jpegOptions.GetColorType(), jpegOptions.GetBitsPerChannel());
    Rectangle area = Rectangle.Intersect(source.GetBounds(), bounds);
    BufferedPixelSource pixelSource = new BufferedPixelSource(new Rectangle(Point.Empty, area.Size), jpegOptions, output, source.GetProgressEventHandler());
    try
    {
        ProgressiveEncoder encoder = new ProgressiveEncoder(output, components, pixelSource);
        header.SetComponents(components);
        bool hasArea = area.Width > 0 && area.Height > 0;
        if (hasArea)
        {
            bool direct = source.IsRawDataAvailable() && header.GetComponents().GetPixelFormat() == source.GetColorComponents().GetPixelFormat() && jpegOptions.GetColorType() != JpegCompressionColorMode.Ycck;
            if (direct)
            {
                header.SetPalette(null);
                header.SetChannelBits(source.GetChannelBits());
                header.SetChannelShifts(source.GetChannelShifts());
                header.SetChannelMasks(source.GetChannelMasks());
                header.SetStride(bounds.Width * header.GetComponents().GetComponentCount());
                DecodeContext context = new DecodeContext(source, header, bounds, encoder);
                try
                {
                    source.LoadRawData(area, area, header, context);
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                EncoderFactory factory = EncoderFactory.Create(encoder, jpegOptions);
                SourcePixelStream pixelStream = new SourcePixelStream(source, bounds, factory, source.GetPixelLoadOptions());
                try
                {
                    IPixelOperation operation = pixelStream;
                    Color color;
                    bool replaceBackground = source.HasTransparentColor() && source.HasBackgroundColor();
                    if (replaceBackground)
                    {
                        color = source.GetTransparentColor();
                        int transparent = color.ToArgb();
                        color = source.GetBackgroundColor();
                        operation = new BackgroundFilter(transparent, color.ToArgb(), operation);
                    }
                    bool fillAlpha = source.HasAlpha() && jpegOptions.GetFillTransparent();
                    if (fillAlpha)
                    {
                        color = Color.White;
                        operation = new OpaqueFilter(color.ToArgb(), operation);
                    }
                    source.LoadPixels(area, operation);
                }
                finally
                {
                    ((IDisposable)pixelStream).Dispose();
                }
            }
        }
    }
    finally
    {
        ((IDisposable)pixelSource).Dispose();
    }
}
/// <summary>
/// Fills the JPEG-LS header from the options and the intersected area. Sampling factors default to
/// 1 for each component when the options hold none. When they are set, each array needs at least as
/// many entries as there are components, or indexing throws IndexOutOfRangeException. Validate runs
/// before the encoder is created.
/// </summary>
private static void EncodeJpegLs(IPaletteHost source,JpegCompressionOptions jpegOptions,JpegOutputStream output,Rectangle bounds)
{
    ColorComponents components = ResolveJpegLsComponents(jpegOptions.GetColorType(), jpegOptions.GetBitsPerChannel());
    Rectangle area = Rectangle.Intersect(source.GetBounds(), bounds);
    JpegLsHeader lsHeader = new JpegLsHeader();
    lsHeader.SetWidth(area.Width);
    lsHeader.SetHeight(area.Height);
    lsHeader.SetAllowedLossyError(jpegOptions.GetJpegLsAllowedLossyError());
    lsHeader.SetInterleaveMode(jpegOptions.GetJpegLsInterleaveMode());
    lsHeader.SetPreset(jpegOptions.GetJpegLsPreset());
    lsHeader.SetBitsPerSample(jpegOptions.GetBitsPerChannel());
    lsHeader.SetComponentCount(components.GetComponentCount());
    byte[] horizontal = jpegOptions.GetHorizontalSampling();
    byte[] vertical = jpegOptions.GetVerticalSampling();
    byte[] horizontalSampling = new byte[lsHeader.GetComponentCount()];
    byte[] verticalSampling = new byte[lsHeader.GetComponentCount()];
    for (int i = 0; i < lsHeader.GetComponentCount(); i++)
    {
        horizontalSampling[i] = ((horizontal != null) ? horizontal[i] : (byte)1);
        verticalSampling[i] = ((vertical != null) ? vertical[i] : (byte)1);
    }
    lsHeader.SetHorizontalSampling(horizontalSampling);
    lsHeader.SetVerticalSampling(verticalSampling);
    lsHeader.Validate();
    LosslessJpegEncoder encoder = new LosslessJpegEncoder(output, lsHeader, new Rectangle(Point.Empty, area.Size), source.GetProgressEventHandler());
    try
    {
        ScanHeader header = new ScanHeader();
        header.SetComponents(components);
        bool hasArea = area.Width > 0 && area.Height > 0;
        if (hasArea)
        {
            bool direct = source.IsRawDataAvailable() && header.GetComponents().GetPixelFormat() == source.GetColorComponents().GetPixelFormat() && jpegOptions.GetColorType() != JpegCompressionColorMode.Ycck;
            if (direct)
            {
                header.SetPalette(null);
                header.SetChannelBits(source.GetChannelBits());
                header.SetChannelShifts(source.GetChannelShifts());
                header.SetChannelMasks(source.GetChannelMasks());
                header.SetStride(bounds.Width * header.GetComponents().GetComponentCount());
                DecodeContext context = new DecodeContext(source, header, bounds, encoder);
                try
                {
                    source.LoadRawData(area, area, header, context);
                }
                finally
                {
                    ((IDisposable)context).Dispose();
                }
            }
            else
            {
                EncoderFactory factory = EncoderFactory.Create(encoder, jpegOptions);
                SourcePixelStream pixelStream = new SourcePixelStream(source, bounds, factory, source.GetPixelLoadOptions());
                try
                {
                    IPixelOperation operation = pixelStream;
                    Color color;
                    bool replaceBackground = source.HasTransparentColor() && source.HasBackgroundColor();
                    if (replaceBackground)
                    {
                        color = source.GetTransparentColor();
                        int transparent = color.ToArgb();
                        color = source.GetBackgroundColor();
                        operation = new BackgroundFilter(transparent, color.ToArgb(), operation);
                    }
                    bool fillAlpha = source.HasAlpha() && jpegOptions.GetFillTransparent();
                    if (fillAlpha)
                    {
                        color = Color.White;
                        operation = new OpaqueFilter(color.ToArgb(), operation);
                    }
                    source.LoadPixels(area, operation);
                }
                finally
                {
                    ((IDisposable)pixelStream).Dispose();
                }
            }
        }
    }
    finally
    {
        ((IDisposable)encoder).Dispose();
    }
}
/// <summary>
/// Accepts only 8 or 12 bits per channel, so 16 throws NotSupportedException before the colour type
/// is examined. An unknown colour type throws ArgumentOutOfRangeException.
/// </summary>
private static ColorComponents ResolveComponents(JpegCompressionColorMode colorType,int bitsPerChannel)
{
    bool unsupported = bitsPerChannel != 8 && bitsPerChannel != 12;
    if (unsupported)
    {
        throw new NotSupportedException(ResourceStrings.GetString(1778437232));
    }
    ColorComponents result;
    switch (colorType)
    {
        case JpegCompressionColorMode.Grayscale:
            result = ColorComponents.Grayscale(bitsPerChannel);
            break;
        case JpegCompressionColorMode.YCbCr:
            result = ColorComponents.YCbCr(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Cmyk:
            result = ColorComponents.Cmyk(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Rgb:
            result = ColorComponents.Rgb(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Ycck:
            result = ColorComponents.Ycck(bitsPerChannel);
            break;
        default:
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(1778437163));
    }
    return result;
}
/// <summary>
/// Uses two checks with separate messages. Depths outside 2–16 fail the first; depths 9–16 pass it
/// but fail the second; 12, for example, is rejected by the second. Only 2–8 bits reach the switch.
/// </summary>
private static ColorComponents ResolveLosslessComponents(JpegCompressionColorMode colorType,byte bitsPerChannel)
{
    bool outOfRange = bitsPerChannel < 2 || bitsPerChannel > 16;
    if (outOfRange)
    {
        throw new NotSupportedException(ResourceStrings.GetString(1778437174));
    }
    bool tooDeep = bitsPerChannel > 8;
    if (tooDeep)
    {
        throw new NotSupportedException(ResourceStrings.GetString(1778437356));
    }
    ColorComponents result;
    switch (colorType)
    {
        case JpegCompressionColorMode.Grayscale:
            result = ColorComponents.Grayscale(bitsPerChannel);
            break;
        case JpegCompressionColorMode.YCbCr:
            result = ColorComponents.YCbCr(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Rgb:
            result = ColorComponents.Rgb(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Cmyk:
            result = ColorComponents.Cmyk(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Ycck:
            result = ColorComponents.Ycck(bitsPerChannel);
            break;
        default:
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(1778437285));
    }
    return result;
}
/// <summary>
/// Applies the same two-stage 2–8 bit restriction as ResolveLosslessComponents, with its own
/// resource messages.
/// </summary>
private static ColorComponents ResolveJpegLsComponents(JpegCompressionColorMode colorType,byte bitsPerChannel)
{
    bool outOfRange = bitsPerChannel < 2 || bitsPerChannel > 16;
    if (outOfRange)
    {
        throw new NotSupportedException(ResourceStrings.GetString(1778437296));
    }
    bool tooDeep = bitsPerChannel > 8;
    if (tooDeep)
    {
        throw new NotSupportedException(ResourceStrings.GetString(1778437990));
    }
    ColorComponents result;
    switch (colorType)
    {
        case JpegCompressionColorMode.Grayscale:
            result = ColorComponents.Grayscale(bitsPerChannel);
            break;
        case JpegCompressionColorMode.YCbCr:
            result = ColorComponents.YCbCr(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Rgb:
            result = ColorComponents.Rgb(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Cmyk:
            result = ColorComponents.Cmyk(bitsPerChannel);
            break;
        case JpegCompressionColorMode.Ycck:
            result = ColorComponents.Ycck(bitsPerChannel);
            break;
        default:
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(1778437929));
    }
    return result;
}
/// <summary>
/// The date is stamped before writing so the Exif segment carries it. The raw data goes out as the
/// thumbnail, and the image's full bounds select the pixels.
/// </summary>
protected override void SaveData(Stream stream)
{
    StampExifDateTime();
    WriteJpeg(this,stream,GetJfif(),GetExif(),GetXmpPacket(),GetRawData(),options,GetBounds());
}
/// <summary>
/// Only records the new size. No pixel data is touched here.
/// </summary>
protected override void SetDimensions(int newWidth,int newHeight){
width=newWidth;
height=newHeight;
}
private static void WriteExif(StreamContainer output,ExifData exif)
{
    bool isNull=exif==null;
    if(isNull){
    }else {
        var segment=BuildSegment(exif);
        output.Write(segment,0,segment.Length);
    }
}
private static void WriteXmp(StreamContainer output,XmpPacketWrapper packet)
{
    bool isNull=packet==null;
    if(isNull){
    }else {
        var segment=BuildSegment(packet);
        output.Write(segment,0,segment.Length);
    }
}
/// <summary>
/// Emits the two-byte start-of-image marker 0xFF 0xD8 that every JPEG stream begins with.
/// </summary>
private static void WriteStartOfImage(StreamContainer output)
{
    output.WriteByte(byte.MaxValue);
    output.WriteByte(216);
}
/// <summary>
/// Emits the end-of-image marker 0xFF 0xD9 after the last scan.
/// </summary>
private static void WriteEndOfImage(JpegOutputStream output)
{
    output.WriteByte(byte.MaxValue);
    output.WriteByte(217);
}
/// <summary>
/// A null or empty comment writes nothing. Otherwise a COM segment (0xFF 0xFE) is written whose
/// length field is the UTF-8 byte count + 2. The 65533 limit keeps that within a ushort; for
/// example, "abc" gives length 5.
/// </summary>
private static void WriteComment(StreamContainer output, string comment)
{
    bool isEmpty = string.IsNullOrEmpty(comment);
    if (isEmpty)
    {
    }
    else
    {
        var bytes=System.Text.Encoding.UTF8.GetBytes(comment);
        if(bytes.Length>65533){
        throw new JpegException("The image comment does not fit in one comment segment.");
        }
        byte[] segment;
        using(var container = new StreamContainer(new MemoryStream(),true)){
        JpegMarkerWriter writer=new JpegMarkerWriter(container);
        byte[] marker = new byte[2];
            marker[0] = byte.MaxValue;
            marker[1] = 254;
            writer.Write(marker);
            writer.WriteUShort((ushort)(bytes.Length + 2));
            writer.Write(bytes);
            segment = container.ToBytes();
        }
    output.Write(segment, 0, segment.Length);
    }
}
/// <summary>
/// The dimensions come from the image the container exposes. That image must be non-null here.
/// </summary>
private void Initialize(ImageContainer source)
{
    Initialize((ImageSourceBase)source,source.GetImage().GetWidth(),source.GetImage().GetHeight());
}
/// <summary>
/// Attaches the source, sets the size and always replaces options, discarding any earlier settings.
/// A JpegSource contributes per-component sampling factors, its compression type and, for JPEG-LS
/// only, the lossy error, interleave mode and preset. A container holding a JpegImage contributes
/// its Exif, comment, JFIF and XMP.
/// </summary>
private void Initialize(ImageSourceBase source,int imageWidth,int imageHeight)
{
    AttachSource(source);
    width=imageWidth;
    height=imageHeight;
    options=new JpegCompressionOptions();
    JpegSource jpegSource=source as JpegSource;
    bool isJpeg=jpegSource!=null;
    if(isJpeg){
        bool isJpegLs=jpegSource.GetCompressionType()==JpegCompressionMode.JpegLs;
        if(isJpegLs){
            options.SetJpegLsAllowedLossyError(jpegSource.GetDecoder().GetJpegLsHeader().AllowedLossyError);
            options.SetJpegLsInterleaveMode((HuffmanTable)jpegSource.GetDecoder().GetJpegLsHeader().InterleaveMode);
            options.SetJpegLsPreset(jpegSource.GetDecoder().GetJpegLsPreset());
        }
        ScanTable table=jpegSource.GetDecoder().GetScanTable();
        ComponentData[] components=table.GetComponents();
        byte[] horizontal = new byte[components.Length];
        byte[] vertical = new byte[components.Length];
        for (int i = 0; i < components.Length; i++)
        {
            horizontal[i] = components[i].GetHorizontalSampling();
            vertical[i] = components[i].GetVerticalSampling();
        }
        options.SetHorizontalSampling(horizontal);
        options.SetVerticalSampling(vertical);
        options.SetCompressionType(jpegSource.GetCompressionType());
    }
    ImageContainer container=source as ImageContainer;
    bool hasImage=container!=null && container.GetImage()!=null;
    if(hasImage){
        JpegImage image=container.GetImage() as JpegImage;
        bool isJpegImage=image!=null;
        if(isJpegImage){
            options.SetExif(image.GetExif());
            options.SetComment(image.GetComment());
            options.SetJfif(image.GetJfif());
            options.SetXmpPacket(image.GetXmpPacket());
        }
    }
}
/// <summary>
/// Exposes the private colour-space constructor to callers in the same assembly.
/// </summary>
internal static JpegImage Create(int imageWidth,int imageHeight,JpegColorSpace colorSpace,ImageSourceBase source){
JpegImage result=new JpegImage(imageWidth,imageHeight,colorSpace,source);
return result;
}
}

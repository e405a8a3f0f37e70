/// <summary>
/// Describes the SVG format and creates SvgImageCreator instances for it.
/// </summary>
internal sealed class SvgDescriptor:SelneNo.IImageCreatorDescriptor,SelneNo.IImageDescriptor{public SelneNo.FileFormat SupportedFormat{get{
// Only SvgOptions or derived types qualify, so null gives false.
return SelneNo.FileFormat.Svg;}}public bool CanCreate(SelneNo.ImageOptionsBase options){return options is SelneNo.ImageOptions.SvgOptions;
}public SelneNo.IImageCreator CreateInstance(){return new SvgImageCreator();}}

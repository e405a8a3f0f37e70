/// <summary>
/// Initialize runs a routine read from ResourceProvider.GetCodeStream() through an interpreter,
/// passing this converter as its only argument; ConvertScanlines then hands the whole block to
/// ColorConverter with both formats.
/// </summary>
internal sealed class CustomColorConverter:RowConverterBase
{
    protected override void Initialize()
    {
        ResourceProvider.CreateInterpreter()
            .Invoke(
            ResourceProvider.GetCodeStream(),"]Z%b*`5TaR",new object[]{this});
    }
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
        this.ColorConverter.Convert(this.SourceFormat,source,sourceIndex,sourceLength,width,height,this.TargetFormat,target,targetIndex);
    }
}

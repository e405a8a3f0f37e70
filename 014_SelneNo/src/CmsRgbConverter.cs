internal partial class CmsRgbConverter:RowConverterBase
{
    public CmsRgbConverter()
    {
        floatResult=new float[3];byteResult=new byte[3];}
    /// <summary>
    /// Pairs each given profile stream with the matching default from ProfileProvider; unlike
    /// CmsPixelConverter, no cache or channel counts are set up.
    /// </summary>
    internal void InitializeTransform(SelneNo.StreamContainer sourceProfile,SelneNo.StreamContainer targetProfile,bool sourceFlag,bool targetFlag)
    {
        ColorTransform transform=new ColorTransform(true,sourceFlag,targetFlag);
        transform.AddProfile(new StreamSource(sourceProfile.Stream),new StreamSource(ProfileProvider.GetDefaultSourceProfile().Stream));
        transform.AddProfile(new StreamSource(targetProfile.Stream),new StreamSource(ProfileProvider.GetDefaultTargetProfile().Stream));
        colorTransform=transform;
    }
    public byte[] TransformToBytes(float[] values)
    {
        // Reuses the floatResult and byteResult arrays made in the constructor, so the returned
        // array is overwritten by the next call.
        float[] results=floatResult;
        colorTransform.Transform(values,results);
        // Scales the first three results by 255 and truncates; e.g. 0.5 gives 127.
        byteResult[0]=(byte)(results[0]*255);byteResult[1]=(byte)(results[1]*255);byteResult[2]=(byte)(results[2]*255);
        return byteResult;
    }
    internal void TransformFloats(float[] values,float[] results)
    {
        colorTransform.Transform(values,results);}
    protected override void ConvertScanlines(byte[] source,int sourceIndex,int sourceLength,int width,int height,byte[] target,int targetIndex,int targetStride)
    {
    }
}

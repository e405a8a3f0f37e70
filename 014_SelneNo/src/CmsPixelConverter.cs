/*
 * Converts pixels through a ColorTransform built from two profile streams, each paired with a
 * default profile from ProfileProvider. Each InitializeTransform overload ends with RefreshCache,
 * which, once SourceFormat and TargetFormat are both set, stores the channel counts and creates a
 * PaletteCache; cacheReady keeps it from running twice. ConvertWithCache keys that cache on raw
 * source bytes and calls the transform only on a miss.
 */
using SelneNo;

internal partial class CmsPixelConverter : RowConverterBase
{
    public CmsPixelConverter()
    {
        cacheReady=false;
    }
    public virtual void InitializeTransform(StreamContainer sourceProfile,StreamContainer targetProfile,bool sourceFlag,bool targetFlag)
    {
        // The Stream overload already calls RefreshCache; this call does nothing once cacheReady
        // is true, and retries if the formats were still unset.
        InitializeTransform(sourceProfile.Stream,targetProfile.Stream,sourceFlag,targetFlag);
        RefreshCache();
    }
    public void RefreshCache()
    {
        if(!cacheReady&&SourceFormat!=null&&TargetFormat!=null)
        {
            isBgrTarget=(TargetFormat.PixelFormat==PixelFormat.Bgr);
            int sourceCount=SourceFormat.ChannelsCount,targetCount=TargetFormat.ChannelsCount;
            sourceChannels=sourceCount;targetChannels=targetCount;
            // Cache capacity is SourceStride, or 1000 when SourceStride is 0 or 1.
            pixelCache=new PaletteCache(SourceStride<2?1000:SourceStride,targetCount);
            cacheReady=true;
        }
    }
    public void InitializeTransform(System.IO.Stream sourceProfile,System.IO.Stream targetProfile,bool sourceFlag,bool targetFlag)
    {
        ColorTransform transform=new ColorTransform(true,sourceFlag,targetFlag);
        transform.AddProfile(new StreamSource(sourceProfile),new StreamSource(ProfileProvider.GetDefaultSourceProfile().Stream));
        transform.AddProfile(new StreamSource(targetProfile),new StreamSource(ProfileProvider.GetDefaultTargetProfile().Stream));
        colorTransform=transform;
        RefreshCache();
    }
    protected virtual unsafe void WriteFloatsAsBytes(float[] values,byte* target)
    {
        for (int channel = 0; channel < targetChannels; channel++)
        {
            target[channel] = CmsPixelConverter.ToByte(values[channel] * 255f);
        }
    }
    protected unsafe void ConvertWithCache(byte *source,byte *target,PaletteCache cache)
    {
        // With no cache, every pixel goes through the full transform.
        if(cache==null){ConvertPixel(source,target);}
        else{
            // Packs the first three bytes, and the fourth when there are more than three channels,
            // into the key; e.g. bytes 1,2,3 give 0x030201.
            int key=*source|source[1]<<8|source[2]<<16;if(sourceChannels>3)key|=source[3]<<24;
            int slot=cache.GetSlot(key);
            if(!cache.TryRead(key,slot,target)){ConvertPixel(source,target);cache.Store(key,slot,target);}
        }
    }
    private unsafe void ConvertPixel(byte *source,byte *target)
    {
        float[] input=new float[sourceChannels];
        float[] output=new float[targetChannels];
        ReadBytesAsFloats(input,source);
        // Scales bytes 0..255 to 0..1, since 0.003921569 is 1/255.
        for(int channel=0;channel<sourceChannels;channel++)input[channel]*=0.003921569f;
        colorTransform.Transform(input,output);
        WriteFloatsAsBytes(output,target);
    }
    internal static byte ToByte(float value)
    {
        // Clamps before the cast; e.g. 300f gives 255, -5f gives 0, and 12.7f truncates to 12.
        return (byte)(value<=0?0:value>=255?255:value);
    }
}

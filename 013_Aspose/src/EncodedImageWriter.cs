/*
 * Encodes a region of an image by choosing a processor from IsAlternateMode and running it over
 * the whole region through WorkPartitioner with the profile provider. One Encode overload writes
 * indices through an IIndexWriter, the other writes components through an IBufferEncoder; both
 * hand the chosen processor the payload bytes from GetPayload.
 */
using System;

[Codec(MarkerKind.Serializable)]
internal sealed class EncodedImageWriter : ComponentOptions
{
    public EncodedImageWriter(ImageSource source, int width, int height, ConfigBase config) : base(source, width, height, config)
    {            
    }
    
    [Constructor]
    protected EncodedImageWriter()
    {
    }
    
    public byte[] GetPayload()
    {
        return Payload.ToArray();
    }
    
    public override void Encode(BufferPool pool, BlockRegion region, IIndexWriter writer)
    {
        IProcessor2 processor;
        if (!IsAlternateMode)
        {
            processor = new DirectIndexProcessor(this, pool, writer, GetPayload());
        }
        else
        {
            processor = new AlternateIndexProcessor(this, pool, writer, GetPayload());
        }
        
        // Only processors implementing IHasSource get the image's buffer pool this way; the
        // component overload passes the pool through the constructor instead.
        if (processor is IHasSource sourceHolder)
        {
            sourceHolder.SetSource(Image.GetBufferPool());
        }
        
        WorkPartitioner.RunWhole(region, processor, GetProfileProvider());
    }
    
    public override void Encode(BufferPool pool, BlockRegion region, ComponentList components, IBufferEncoder encoder)
    {
        IProcessor2 processor;
        if (!IsAlternateMode)
        {
            processor = new DirectComponentProcessor(this, pool, GetPayload(), components, encoder, Image.GetBufferPool());
        }
        else
        {
            // Only the alternate component processor also receives the palette.
            processor = new AlternateComponentProcessor(this, pool, GetPayload(), this.Palette, components, encoder, Image.GetBufferPool());
        }
        
        WorkPartitioner.RunWhole(region, processor, GetProfileProvider());
    }
}

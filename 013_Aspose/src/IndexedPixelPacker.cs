	/// <summary>
	/// Reports two channels and packs the int values into a rented buffer requested at twice their
	/// count, so three values ask for six bytes.
	/// </summary>
	internal sealed class IndexedPixelPacker:ByteEncoderBase{public IndexedPixelPacker(IBufferEncoder encoder):base(encoder)            {            }public override int GetChannelCount(){return 2;}protected override byte[] ConvertToBytes(int[] values){int count=values.Length;byte[] bytes=this.pool.Rent(count<<1);PackValues(values,0,bytes,0,count);return bytes;}}

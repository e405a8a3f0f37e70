/// <summary>
/// A SubStream view whose bytes pass through TiffBaseDecoder's fill-order bit reversal on every
/// read and write. That decoder decides from fillOrder whether any reversal happens.
/// </summary>
internal sealed class FillOrderStream:SubStream
{
    private readonly SelneNo.FileFormats.Tiff.Enums.TiffFillOrders fillOrder;
    public FillOrderStream(SelneNo.FileFormats.Tiff.Enums.TiffFillOrders fillOrder,System.IO.Stream stream,long offset=0,long length=-1,bool leaveOpen=false,bool canRead=true,bool canWrite=true,bool canSeek=true):base(stream,offset,length,leaveOpen,canRead,canWrite,canSeek)
    {
        this.fillOrder=fillOrder;
    }
    public override int ReadByte()
    {
        int
        value=base.ReadByte();
        if(value!=-1)
        {
            return TiffBaseDecoder.ReverseBits(fillOrder,(byte)value);
        }
        return
        value;
    }
    public override int Read(byte[] buffer,int offset,int count)
    {
        int
        bytesRead=base.Read(buffer,offset,count);
        // Reverses in place in the caller's buffer, and only over the bytes actually read.
        TiffBaseDecoder.ReverseBitsIfNeeded(fillOrder,buffer,offset,bytesRead);
        return
        bytesRead;
    }
    public override void Write(byte[] buffer,int offset,int count)
    {
        // Reverses a copy so that the caller's buffer is left unchanged.
        byte[] copy=new byte[count];
        System.Array.Copy(buffer,offset,copy,0,count);
        TiffBaseDecoder.ReverseBitsIfNeeded(fillOrder,copy,0,count);
        base.Write(copy,0,count);
    }
}

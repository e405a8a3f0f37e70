/*
 * Reads LSB-first variable-width codes from length-prefixed blocks in a shared stream. ReadBlock
 * seeks to the saved position under the stream's SyncRoot lock and stores the new position
 * afterwards, so others can move the stream between blocks. ReadNextCode moves block bytes into
 * BitBuffer until GetCodeSize bits are held, fetching a block when the buffer runs out.
 */
using System;
using SelneNo;

internal partial class StreamCodeReader : LzwDecoderBase
{
    protected StreamCodeReader(StreamContainer input,int codeSize,LzwOptions options,int blockHeaderSize) : base (codeSize,options)
    {
        streamPosition=0;
        if(input==null)
			throw new ArgumentNullException(ResourceStrings.GetString(-1713824421));
        lock(input.SyncRoot)
        {
            inputStream=input;
            streamPosition=inputStream.Position;
        }
        headerSize=blockHeaderSize;
        // Room for 255 data bytes, the most a one-byte length prefix can give, plus headerSize.
        BlockBuffer=new byte[255+headerSize];
        // blockEnd equal to BufferPosition makes the first ReadNextCode fetch a block.
        blockEnd=headerSize;
        BufferPosition=headerSize;
    }
    protected byte[] GetBuffer()
    {
        return BlockBuffer;
    }
    protected void SetBuffer(byte[] buffer)
    {
        BlockBuffer=buffer;
    }
    protected StreamContainer GetStream()
    {
        return inputStream;
    }
    protected override ReadResult ReadNextCode()
    {
        ReadResult result=new ReadResult();
        result.Success=true;
        int code;
        code=EoiCode;
        while(BitCount<GetCodeSize()){
            if(BufferPosition>=blockEnd){
                ReadResult block=ReadBlock();
                if(!block.Success)return block;blockEnd=block.Value;
                // A zero-length block stops the loop and leaves the result as EoiCode.
                if(blockEnd<=0)break;blockEnd+=headerSize;BufferPosition=headerSize;
            }
            // New bytes go above the held bits; with BitCount 3 the byte is shifted left by 3.
            BitBuffer=BlockBuffer[BufferPosition++]<<BitCount|BitBuffer;BitCount+=8;}
        if(blockEnd>0){code=BitBuffer&GetCodeMask();BitBuffer>>=GetCodeSize();BitCount-=GetCodeSize();}
        result.Value=code;
        return result;
    }
    protected virtual ReadResult ReadBlock()
    {
        ReadResult result=new ReadResult();
        int length;
        result.Success=false;
        lock(inputStream.SyncRoot)
        {
            try{inputStream.Position=streamPosition;
                if(inputStream.Read(BlockBuffer,0,1)!=1){result.ErrorMessage=ResourceStrings.GetString(-1713824434);}
                else{length=BlockBuffer[0];if(inputStream.Read(BlockBuffer,1,length)==length){result.Success=true;result.Value=length;}
                    else result.ErrorMessage=ResourceStrings.GetString(-1713824434);}}
            finally{streamPosition=inputStream.Position;}
        }
        return result;
    }
}

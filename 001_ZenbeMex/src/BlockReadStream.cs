/*
 * Produces derived key bytes in fixed-size blocks from the wrapped ITextStream. WriteHeader must
 * run first: it attaches the key, keeps the iv, sizes the counter, sets the byte limit and resets
 * position. WriteBytes then copies bytes out of keyBlock and calls NextBlock whenever a fresh
 * block is needed. NextBlock advances chainBlock and derives the next keyBlock from it, an
 * optional counter and the iv.
 */
using System;

internal sealed class BlockReadStream : IPlanner, IStreamWriter

{

    private readonly ITextStream stream;

    /// <summary>
    /// Bytes per block, taken from the source's GetPosition value; chainBlock and keyBlock are both
    /// this long.
    /// </summary>
    private readonly int blockSize;

    private byte[] iv = null;



    private int maxLength;

    private byte[] counter;

    private bool useCounter;

    /// <summary>
    /// Bytes handed out since WriteHeader; position % blockSize is how much of the current keyBlock
    /// is already used.
    /// </summary>
    private int position;

    /// <summary>
    /// Chaining value fed back into each new block; keyBlock holds the last output block, whose
    /// unused tail serves the next WriteBytes call.
    /// </summary>
    private byte[] chainBlock;

    private byte[] keyBlock;



    public BlockReadStream(ITextStream source)

    {

        stream = source;

        blockSize = source.GetPosition();

        chainBlock = new byte[blockSize];

        keyBlock = new byte[blockSize];

    }



    public void WriteHeader(CipherParameters3 parameters)

    {

        SymmetricKeyParameters keyParameters = parameters as SymmetricKeyParameters;

        if (keyParameters == null)

        {

            throw new ArgumentException(StringTable2.Lookup(-2077767223));

        }



        stream.Attach(new KeyParameter(keyParameters.GetKey()));

        iv = keyParameters.GetIv();

        int keySize = keyParameters.GetKeySize();

        // One counter byte per 8 bits of key size, e.g. 32 gives 4 bytes; NextBlock rejects any
        // length outside 1..4.
        counter = new byte[keySize / 8];

        if (keyParameters.GetUseIv())

        {

            BigNumber limit = BigNumber.axid.axji(keySize).axjn(BigNumber.axja(blockSize));

            // The limit is derived from key size and block size, and capped at int.MaxValue when
            // axjc reports more than 31.
            maxLength = limit.axjc() > 31 ? int.MaxValue : limit.axjj();

        }

        else

        {

            maxLength = int.MaxValue;

        }



        useCounter = keyParameters.GetUseIv();

        position = 0;

    }



    public ITextStream BaseStream()

    {

        return stream;

    }



    public IByteStream GetWriter()

    {

        // Null unless the wrapped stream is an HmacTransform.
        return (stream as HmacTransform)?.InnerStream();

    }



    public int WriteBytes(byte[] buffer, int offset, int count)

    {

        // Rejects any request that would bring position to or past maxLength: with maxLength 100,
        // position 90 and count 10 it throws.
        if (position >= maxLength - count)

        {

            throw new CipherException(StringTable2.Lookup(-2077767187) + maxLength + StringTable2.Lookup(-2076508982));

        }



        int i = 0;

        // Leftover bytes of the previous block go out first: with blockSize 32 and position 40,
        // bytes 8..31 of keyBlock are used before a new block is made.
        int blockOffset = position % blockSize;

        if (blockOffset > 0)

        {

            int remaining = blockSize - blockOffset;

            int copied = Math.Min(remaining, count - i);

            Array.Copy(keyBlock, blockOffset, buffer, offset + i, copied);

            position += copied;

            i += copied;

        }



        while (i < count)

        {

            // position is a multiple of blockSize here, which the block number in NextBlock relies
            // on.
            NextBlock();

            int left = count - i;

            int chunk = Math.Min(blockSize, left);

            Array.Copy(keyBlock, 0, buffer, offset + i, chunk);

            position += chunk;

            i += chunk;

        }



        return count;

    }



    private void NextBlock()

    {

        // The first block seeds the chain from the iv; every later block feeds the previous chain
        // value back in.
        if (position == 0)

        {

            stream.WriteBytes(iv, 0, iv.Length);

            stream.ReadBytes(chainBlock, 0);

        }

        else

        {

            stream.WriteBytes(chainBlock, 0, chainBlock.Length);

            stream.ReadBytes(chainBlock, 0);

        }



        stream.WriteBytes(chainBlock, 0, chainBlock.Length);

        if (useCounter)

        {

            // Blocks are numbered from 1: with blockSize 32 and position 64 this is block 3.
            int blockNumber = position / blockSize + 1;

            int length = counter.Length;

            if (length < 1 || length > 4)

            {

                throw new InvalidOperationException(StringTable2.Lookup(-2077767622));

            }



            // Writes blockNumber big-endian into the counter, so block 3 in a 2-byte counter
            // becomes 00 03.
            if (length == 4)

            {

                counter[0] = (byte)(blockNumber >> 24);

            }



            if (length >= 3)

            {

                counter[length - 3] = (byte)(blockNumber >> 16);

            }



            if (length >= 2)

            {

                counter[length - 2] = (byte)(blockNumber >> 8);

            }



            counter[length - 1] = (byte)blockNumber;



            stream.WriteBytes(counter, 0, counter.Length);

        }



        stream.WriteBytes(iv, 0, iv.Length);

        stream.ReadBytes(keyBlock, 0);

    }

}

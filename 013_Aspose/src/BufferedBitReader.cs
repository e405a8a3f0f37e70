/*
 * Reads values of varying bit width from bytes that a ChunkSource delivers in chunks, feeding them
 * into a shift register held by the base reader. ReadNextValue adds the requested bit count to the
 * pending count and shifts in one buffered byte at a time. When the buffer is used up, it refills
 * it from the source. If a refill fails, reading stops and the result carries the source's label
 * with Success false. DecodeSymbol returns the base decoding minus one.
 */
using System;

    internal sealed class BufferedBitReader : BitReaderBase
    {
        private readonly ChunkSource source;
        
        public BufferedBitReader(ChunkSource source, int word) : base(word, ReaderMode.Input)
        {
            if (source == null)
                throw new ArgumentNullException("Invalid argument");
            
            this.source = source;
            
            bufferBitsRemaining = 8;
            buffer = new byte[6144];
        }
        
        protected override int DecodeSymbol(int bitsCount)
        {
            return base.DecodeSymbol(bitsCount) - 1;
        }
        
        protected override ReadResult ReadNextValue()
        {
            bufferBitsRemaining += CalculateInputBitsCount();
            
            var state = new ReadResult(){Success = true};
            
            // Bytes are shifted in until at most 8 bit positions remain: for example, 8 plus 5
            // requested gives 13, so one byte is loaded, 5 remain, and the value is bufferRemain
            // shifted right by 3 and then masked.
            while (bufferBitsRemaining > 8)
            {
                if (bufferRemainStart < bufferRemainCount) {
                    bufferRemain = (bufferRemain << 8) | buffer[bufferRemainStart++];
                    bufferBitsRemaining -= 8;
				} else {
					ParseState result = source.ReadBytes(buffer, 0, buffer.Length);					
                    if (result.Context != ReadingResult.Success) {
                        state.Success = false;
                        state.RecieveResult = result.Label;
                        break;
                    }

                    // The source may return a different array, so the buffer is replaced and only
                    // result.Offset bytes of it are read.
                    buffer = result.Buffer;
                    bufferRemainCount = result.Offset;
                    bufferRemainStart = 0;
                }
            }
            
            state.Val = (bufferRemain >> (8 - bufferBitsRemaining)) & TopBitMask();
            
            return state;
		}
    }

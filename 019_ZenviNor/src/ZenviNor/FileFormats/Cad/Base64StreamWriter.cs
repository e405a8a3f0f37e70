/*
 * Encodes bytes as Base64 text to a TextWriter across many Write calls, so the output matches
 * encoding all the bytes in one piece. Between calls, 0 to 2 leftover bytes wait in pendingBytes.
 * Each Write first completes and encodes a waiting triple, then sets aside its own trailing
 * remainder, then encodes the whole triples in between in 57-byte chunks. Flush must run after the
 * last Write, because only Flush encodes the leftover bytes with '=' padding. No line breaks are
 * added between chunks.
 */
namespace ZenviNor.FileFormats.Cad
{
    using System;
    using System.IO;
    
    internal sealed class Base64StreamWriter
    {
        private readonly System.IO.TextWriter writer;
        /// <summary>
        /// Holds up to three bytes. It is allocated on first need and reused afterwards; only the
        /// first pendingCount entries are meaningful, and that count is 0 to 2 between calls.
        /// </summary>
        private byte[] pendingBytes;
        private int pendingCount;
        /// <summary>
        /// 76 chars is the Base64 size of 57 bytes (57 / 3 * 4), the largest chunk Write encodes at
        /// once.
        /// </summary>
        private readonly char[] charBuffer = new char[76];
        
        public Base64StreamWriter(System.IO.TextWriter textWriter)
        {
            ArgumentGuard2.ThrowIfNull(textWriter, ResourceStrings2.GetString(-923351537));
            writer = textWriter;
        }
        
        private void ValidateArguments(byte[] inArray, int offset, int length)
        {
            if (inArray == null)
            {
                throw new System.ArgumentNullException(ResourceStrings2.GetString(-922959181));
            }
            
            if (offset < 0)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959176));
            }
            
            if (length < 0)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959219));
            }
            
            if (length > inArray.Length - offset)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922959214));
            }
        }
        
        public void Write(byte[] inArray, int offset, int length)
        {
            ValidateArguments(inArray, offset, length);
            // Example: a previous call left 2 bytes and this call passes 5. FillPending takes 1
            // byte, the full triple becomes 4 chars, and 4 bytes remain. SavePending then keeps 1
            // of them and the loop encodes the other 3.
            if (pendingCount > 0)
            {
                // When the input runs out before the triple is full, the bytes stay pending and
                // nothing is written.
                if (FillPending(inArray, ref offset, ref length))
                    return;
                int result = System.Convert.ToBase64CharArray(pendingBytes, 0, 3, charBuffer, 0);
                WriteChars(charBuffer, 0, result);
            }
            
            // Shrinks length to a multiple of 3, so every chunk below is whole triples and no
            // padding appears mid-stream. It also overwrites pendingCount, which clears the triple
            // just encoded.
            SavePending(inArray, offset, ref length);
            int num = offset + length;
            int num2 = 57;
            while (offset < num)
            {
                if (offset + num2 > num)
                    num2 = num - offset;
                int result = System.Convert.ToBase64CharArray(inArray, offset, num2, charBuffer, 0);
                WriteChars(charBuffer, 0, result);
                offset += num2;
            }
        }
        
        private void SavePending(byte[] buffer, int offset, ref int length)
        {
            int num = length % 3;
            if (num > 0)
            {
                length = length - num;
                if (pendingBytes == null)
                    pendingBytes = new byte[3];
                for (int i = 0; i < num; i++)
                {
                    pendingBytes[i] = buffer[offset + length + i];
                }
            }
            
            // Set even when the remainder is 0; that is what resets the count after a full triple.
            pendingCount = num;
        }
        
        private bool FillPending(byte[] buffer, ref int offset, ref int length)
        {
            int num = pendingCount;
            while (num < 3 && length > 0)
            {
                pendingBytes[num] = buffer[offset];
                num++;
                offset++;
                length = length - 1;
            }
            
            // Returns false when the triple reached 3 bytes, even if the input is now exhausted,
            // so Write still encodes it.
            if (length == 0 && num < 3)
            {
                pendingCount = num;
                return true;
            }
            
            return false;
        }
        
        public void Flush()
        {
            if (pendingCount > 0)
            {
                // One or two pending bytes always produce 4 chars with '=' padding. Only this
                // writer's state is reset; the TextWriter itself is not flushed.
                int result = System.Convert.ToBase64CharArray(pendingBytes, 0, pendingCount, charBuffer, 0);
                WriteChars(charBuffer, 0, result);
                pendingCount = 0;
            }
        }
        
        private void WriteChars(char[] buffer, int index, int count)
        {
            writer.Write(buffer, index, count);
        }
    }
}

/*
 * Static helpers that all run through one shared ExtraCharset encoder. The array forms write into
 * a MemoryStream and return its bytes, and wrap any IOException in an Exception whose message
 * starts with looked-up text. The stream forms return the encoder's int result and catch nothing.
 */
using System;
using System.IO;

internal sealed class DataCodec
    {
        public DataCodec()
        {
            return;
        }

        /// <summary>
        /// One instance created once and used by every call, from any caller.
        /// </summary>
        static readonly IStreamEncoder encoder = new ExtraCharset();
        public static byte[] Encode(byte[] d)
        {
            MemoryStream x = new MemoryStream();
            try
            {
                encoder.Encode(d, 0, d.Length, x);
            }
            catch (IOException e)
            {
                // The IOException's message is appended after the looked-up prefix, and the
                // exception itself is kept as the inner exception.
                throw new Exception(StringTable2.Lookup(-2077837064) + e.Message, e);
            }
            return x.ToArray();
        }

        /// <summary>
        /// Writes straight to the caller's stream; an IOException reaches the caller unwrapped.
        /// </summary>
        public static int EncodeTo(byte[] d, Stream e)
        {
            return encoder.Encode(d, 0, d.Length, e);
        }
        public static byte[] Decode(byte[] d)
        {
            MemoryStream x = new MemoryStream();
            try
            {
                // Decoding goes through the encoder's EncodeAlternate method rather than Encode.
                encoder.EncodeAlternate(d, 0, d.Length, x);
            }
            catch (IOException e)
            {
                throw new Exception(StringTable2.Lookup(-2077836530) + e.Message, e);
            }
            return x.ToArray();
        }

        public static int DecodeTo(byte[] d, Stream e)
        {
            return encoder.EncodeAlternate(d, 0, d.Length, e);
        }

        public static byte[] EncodeText(string d)
        {
            MemoryStream x = new MemoryStream();
            try
            {
                encoder.EncodeText(d, x);
            }
            catch (IOException e)
            {
                // Uses the same lookup key as Decode for its message prefix.
                throw new Exception(StringTable2.Lookup(-2077836530) + e.Message, e);
            }
            return x.ToArray();
        }

        public static int EncodeTextTo(string d, Stream e)
        {
            return encoder.EncodeText(d, e);
        }
    }

/*
 * Sends decoder error messages to ByteSink2. ThrowError also calls daxj on the decoder's input
 * stream and then throws, while Report only passes the message on and returns.
 */
using System;

namespace ZenbeMex.Internal
{
    internal sealed class ErrorReporter : ErrorLog
    {
        /// <summary>
        /// The owning decoder, used for its yme result and its input stream.
        /// </summary>
        private JpegTiffDecoder decoder;

        public ErrorReporter(JpegTiffDecoder owner)
        {
            decoder = owner;
        }

        public override void ThrowError()
        {
            string message = GetMessage();
            ByteSink2.ybq(decoder.yme(), decoder.yme().yai, StringTable2.Lookup(-2076471521), StringTable2.Lookup(-2076934277), new object[] { message });
            // This runs after the message is handed on and before the throw, so it takes effect
            // whether or not a caller catches the exception.
            decoder.InputStream.daxj();
            throw new Exception(message);
        }

        public override void Report()
        {
            string message = GetMessage();
            ByteSink2.ybr(decoder.yme(), decoder.yme().yai, StringTable2.Lookup(-2076471521), StringTable2.Lookup(-2076934277), new object[] { message });
        }
    }
}

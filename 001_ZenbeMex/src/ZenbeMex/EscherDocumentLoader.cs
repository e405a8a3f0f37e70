/*
 * Turns raw input into a ParseResult by one of two routes. Char and stream input are UTF-8 encoded
 * if needed, run through the optional filter and passed to LoadBytes, which writes them into a
 * memory stream obtained from box. CertificateSource input goes through a DocumentReader instead.
 * Both routes build the result from box's GetValue, a Blob made by provider.bvry over box's
 * GetInfo bytes, and provider.acgw. Failures are rethrown as LoadException, with a StringTable
 * message followed by the inner exception's message.
 */
using System;
using System.IO;

namespace ZenbeMex
{
    internal sealed class EscherDocumentLoader
    {
        private readonly ResourceProvider provider;
        private readonly IExtendedBox box;
        private readonly ByteFilter filter;

        /// <summary>
        /// Chains with a null filter, so ApplyFilter hands every input to LoadBytes unchanged.
        /// </summary>
        public EscherDocumentLoader(ResourceProvider dom, IExtendedBox options)
            : this(dom, options, null)
        {
        }

        public EscherDocumentLoader(ResourceProvider dom, IExtendedBox options, ByteFilter parameters)
        {
            provider = dom;
            box = options;
            filter = parameters;
        }

        /// <summary>
        /// Creates document from raw content
        /// </summary>
        public ParseResult LoadChars(char[] content)
        {
            // The steps run in a fixed order: encode the chars to UTF-8, filter, then load.
            return LoadBytes(ApplyFilter(ByteStringConverter.CharsToUtf8Bytes(content)));
        }

        /// <summary>
        /// Creates document from raw content
        /// </summary>
        public ParseResult LoadStream(ByteSource3 stream)
        {
            try
            {
                // Only an IOException raised while reading, filtering or loading is wrapped here;
                // other exception types propagate as thrown.
                return LoadBytes(ApplyFilter(stream.zma()));
            }
            catch (IOException ex)
            {
                string message = StringTable.cgza(1246064361) + ex.Message;

                throw new LoadException(message, ex);
            }
        }

        /// <summary>
        /// Creates document from content on client
        /// </summary>
        public ParseResult LoadDocument(CertificateSource contentStream)
        {
            DocumentReader markupReader = new DocumentReader(contentStream);
            PairedWrapper contentStreamLocation = contentStream.ctia();
            PairedWrapper contentLocation = (PairedWrapper)((IBox)box).GetValue();

            try
            {
                // The document is parsed before the content Blob is built from box.GetInfo, and
                // this order is kept.
                SerializedDocument dmDocument = markupReader.dndt(box);

                Blob content = new Blob(provider.bvry(((ByteBuffer6)(object)box.GetInfo()).ToArray()).alzp());
                PairedWrapper docStreamLocation = (PairedWrapper)provider.acgw();
                // The last Blob holds the serialized document bytes here, whereas LoadBytes stores
                // the bytes written to its memory stream in that position.
                return new ParseResult(contentStreamLocation, contentLocation, content, docStreamLocation, null, new Blob(dmDocument.GetDocumentBytes()));
            }
            catch (Exception ex)
            {
                string message = StringTable.cgza(1246064335) + ex.Message;

                throw new LoadException(message, ex);
            }
        }

        private ParseResult LoadBytes(byte[] content)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The using block disposes the writer stream before memoryStream.ToArray runs further
            // down, so all written bytes are in place when they are read back.
            IStreamReader reader = ((IBox)box).ReadFrom(memoryStream);

            try
            {
                using (Stream oStm = reader.GetStream())
                    oStm.Write(content, 0, content.Length);
            }
            catch (IOException ex)
            {
                string message = StringTable.cgza(1246064311) + ex.Message;

                throw new LoadException(message, ex);
            }

            // Raw byte input has no content stream location, unlike LoadDocument, which takes one
            // from contentStream.ctia.
            PairedWrapper contentStreamLocation = null;
            PairedWrapper contentLocation = (PairedWrapper)((IBox)box).GetValue();
            Blob contentDoc;

            try
            {
                contentDoc = new Blob(provider.bvry(((ByteBuffer6)(object)box.GetInfo()).ToArray()).alzp());
            }
            catch (Exception ex)
            {
                string message = StringTable.cgza(1246064335) + ex.Message;

                throw new LoadException(message, ex);
            }

            PairedWrapper docStreamLocation = (PairedWrapper)provider.acgw();
            Blob docContent = new Blob(memoryStream.ToArray());

            return new ParseResult(contentStreamLocation, contentLocation, contentDoc, docStreamLocation, null, docContent);
        }

        private byte[] ApplyFilter(byte[] content)
        {
            // A null filter, or a null result from agxb, falls back to the original array.
            return filter?.agxb(content) ?? content;
        }
    }
}

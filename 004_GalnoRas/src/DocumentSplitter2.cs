/*
 * Splits a document stream after checking its arguments. The handler is chosen by the payload
 * format from ShardLayout, and the resulting stream is returned together with that format in a
 * StreamContext.
 */
using System;
using System.IO;

internal sealed class DocumentSplitter2
{
    public StreamContext Split(Stream documentToSplit, ShardLayout options)
    {
        this.ValidateArguments(documentToSplit, options);

        var conversionStream = new FormatHandlerRegistry().GetHandler(options.GetPayload()).SplitDocument(documentToSplit, options);
        StreamUtilities2.ResetPosition(conversionStream);

        return new StreamContext(conversionStream, options.GetPayload());
    }

    private void ValidateArguments(Stream documentToSplit, ShardLayout options)
    {
        if (documentToSplit == null)
        {
            throw new ArgumentNullException("documentToSplit");
        }

        // Reading Length needs a seekable stream; a non-seekable one throws NotSupportedException
        // here, before the handler is reached.
        if (documentToSplit.Length <= 0)
        {
            throw new ArgumentException("documentToSplit length is zero");
        }

        if (options == null)
        {
            throw new ArgumentNullException("options");
        }

        if (options.GetPayload() == DocumentFormat.Undefined)
        {
            throw new ArgumentException("options.FileFormat is undefined");
        }

        OptionsValidator.ValidateOptions(options);
    }
}

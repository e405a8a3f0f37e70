/*
 * Writes the records from the record source to contentStream as ASCII text through a
 * BufferedStream, then flushes. An IOException is rethrown as a plain Exception that keeps its
 * message and holds the original as the inner exception.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;

internal sealed class AsciiStreamWriter : ContentSourceBase
{
    public override void Reset2()
    {
        try
        {
            System.IO.BufferedStream output = new System.IO.BufferedStream(contentStream);
            IBinaryRecord record = recordSource.GetReader().ReadNext();
            do
            {
                byte[] data = System.Text.Encoding.ASCII.GetBytes(record.ToString());
                output.Write(data, 0, data.Length);
            }
            while (!(record = recordSource.GetReader().ReadNext()).IsValid());

            // Without this flush, bytes still held in the BufferedStream would never reach
            // contentStream.
            output.Flush();
        }
        catch (System.IO.IOException g)
        {
            throw new System.Exception(g.Message, (System.Exception)g);
        }
    }
}

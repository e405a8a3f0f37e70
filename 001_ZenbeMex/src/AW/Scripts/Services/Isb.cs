/*
 * Writes an Ssb expression into an in-memory buffer and wraps the resulting bytes, together with
 * an error collector tagged by errorTag, in a chain of hkb objects returned as an Hsb.
 */
using System.IO;
using AW.Scripts;

namespace AW.Scripts.Services
{
    internal sealed class Isb
    {
        public Hsb a(Ssb expression, string errorTag)
        {
            MemoryStream outputStream;
            Vqb writer;
            Qnb errors;
            uib output;
            try
            {
                outputStream = new MemoryStream();
                writer = new Vqb(outputStream, -1);
                expression.Ssb1RIa(writer);
                // The writer is closed before the buffer is read, so the bytes it wrote are in the
                // stream when ToArray copies them.
                writer.Close();

                errors = new Qnb(new Ilb(errorTag));
                output = new Pib(outputStream.ToArray());
            }
            catch (IOException ex)
            {
                // IOException from the buffer writes is rethrown as tsb, keeping the original as
                // the inner exception.
                throw new tsb("Unexpected problem writing to memory buffer.", ex);
            }

            hkb fillValues = new hkb(ekb.a, output);
            // The ekb.a hkb around the output is nested inside an fkb with the errors, and that
            // fkb is wrapped in an ekb.h hkb.
            hkb fillValuesNoLog = new hkb(ekb.h, new fkb(errors, fillValues));
            return new Hsb(fillValuesNoLog);
        }
    }
}

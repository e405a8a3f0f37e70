/*
 * Prints each record read from the file named by the first argument until the reader returns null,
 * and closes the reader even if reading or formatting throws.
 */
using System;
using System.IO;

internal sealed class RecordDumper
{
    public static void DumpFile(string[] args)
    {
        BinaryRecordReader reader = new BinaryRecordReader(File.OpenRead(args[0]));
        try
        {
            Asn1Object record;

            while ((record = reader.bate()) != null)
            {
                Console.WriteLine(ObjectTreeDumper.FormatEntry((SerializableBase)record));
            }
        }
        finally
        {
            StreamUtil.CloseStream(reader);
        }
    }
}

/*
 * Opens the file named by the first argument, reads objects with Asn1InputStream until ReadObject
 * returns null, and prints each one formatted by RecordFormatter.
 */
using System;
using System.IO;

internal sealed class DumpProgram
{
    public static void DumpRecords(string[] args)
    {
        FileStream fileStream = File.OpenRead(args[0]);
        Asn1InputStream input = new Asn1InputStream(fileStream);
        try
        {
            PdfObject record;
            while ((record = input.ReadObject()) != null)
            {
                Console.WriteLine(RecordFormatter.DumpAsString(record));
            }
        }
        finally
        {
            input.Close();
        }
    }
}

internal sealed class RecordDumpProgram
{
    private RecordDumpProgram()
    {
    }

    public static void Dump(string[] args)
    {
        System.IO.FileStream stream = System.IO.File.OpenRead(args[0]);
        qib reader = new qib(stream);
        try
        {
            rib record;
            // Reading stops when the reader returns null, and the reader is closed even when
            // reading throws.
            while ((record = reader.grnYihyGmaJAWH36qQROO2xQoTlzuy()) != null)
            {
                System.Console.WriteLine(Bob.e(record));
            }
        }
        finally
        {
            reader.Close();
        }
    }
}

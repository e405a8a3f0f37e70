/*
 * Writes a value read through WrappedReader. Load rethrows an IOException wrapped in
 * WrapperException as the IOException itself, while LoadWithOptions lets exceptions pass as
 * thrown.
 */
using System.IO;

internal sealed class ExceptionUnwrappingLoader : ConversionTask
{
    public void Load(object value)
    {
        try
        {
            WriteObject((IRecordSource2)new WrappedReader(value));
        }
        catch (WrapperException ex)
        {
            if (ex.InnerException is IOException)
            {
                throw (IOException)ex.InnerException;
            }
            throw ex;
        }
    }

    public void LoadWithOptions(object value, string fileName, char[] parseNumberDots, RandomSource2 randomSource)
    {
        WriteObject((IRecordSource2)new WrappedReader(value, fileName, parseNumberDots, randomSource));
    }
}

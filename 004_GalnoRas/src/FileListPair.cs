/*
 * Pairs two string arrays, stored by reference and fixed once constructed, with a DeleteResult
 * field that callers can set at any time.
 */
using System.Buffers;



using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;






















internal sealed class FileListPair
{
    public readonly string[] FirstList;

    public readonly string[] SecondList;

    public FileListPair(string[] firstList, string[] secondList)
    {
        this.FirstList = firstList;
        this.SecondList = secondList;
    }

    public GalnoRas.Search.Results.DeleteResult DeleteResult;
}

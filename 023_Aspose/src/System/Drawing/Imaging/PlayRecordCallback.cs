using System;

namespace System.Drawing.Imaging
{
    /// <summary>Called to display or play back an enhanced format metafile.</summary>
    /// <param name="recordType">Enumerator that indicates the type of enhanced metafile record to be played back.</param>
    /// <param name="flags">Bit array of metafile-record flags that supplies playback options and indicates whether the <paramref name="recordData" /> is being passed in a compressed format.</param>
    /// <param name="dataSize">Size, in bytes, of the record data.</param>
    /// <param name="recordData">Pointer to an array of global memory that contains the record to be played back.</param>
    public delegate void PlayRecordCallback(EmfPlusRecordType recordType, int flags, int dataSize, IntPtr recordData);
}

/*
 * Contracts for a masking session. A session decomposes an image, either directly or as an
 * IAsyncTask, can refine the result with IMaskingArgs, and can be saved to a stream or a file
 * path. The async task exposes the MaskingResult or an error string. Both types are IDisposable
 * and must be disposed.
 */
using System;
using System.IO;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;

namespace SelneNo.Masking
{
    public interface IMaskingAsyncTask : SelneNo.AsyncTask.IAsyncTask, IAsyncResult, IDisposable
    {
        MaskingResult GetMaskingResult();

        string GetError();
    }

    public interface IMaskingSession : IDisposable
    {
        MaskingResult Decompose();

        IMaskingAsyncTask DecomposeAsync();

        MaskingResult ImproveDecomposition(IMaskingArgs maskingArguments);

        IMaskingAsyncTask ImproveDecompositionAsync(IMaskingArgs maskingArguments);

        void Save(Stream stream);

        void Save(string filePath);
    }
}

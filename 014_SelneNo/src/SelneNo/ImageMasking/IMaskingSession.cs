/*
 * Declares a disposable session, made by ImageMasking.CreateSession from its image and options,
 * that decomposes into MaskingResult objects or refines with new args, each blocking or as
 * IAsyncTask.
 */
using System;
using SelneNo.AsyncTask;
using SelneNo.ImageMasking.Options;
using SelneNo.ImageMasking.Result;

namespace SelneNo.ImageMasking
{
    public interface IMaskingSession : IDisposable
    {
        MaskingResult[] Decompose();

        IAsyncTask DecomposeAsync();

        /// <summary>
        /// Accepts any IMaskingArgs, such as AutoMaskingArgs or ManualMaskingArgs.
        /// </summary>
        MaskingResult[] ImproveDecomposition(IMaskingArgs maskingArguments);

        IAsyncTask ImproveDecompositionAsync(IMaskingArgs maskingArguments);
    }
}

/*
 * Routes each sign option of the context to a singleton handler chosen by its
 * SignatureImplementation: text stamp, text as image, form field text or watermark.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Dispatches text signing of Words documents to the handler of the chosen implementation
/// </summary>
internal sealed class WordsSignTextDispatcher : SingletonBase<WordsSignTextDispatcher>, ISignHandler
{
    public WordsSignTextDispatcher()
    {
    }

    #region Public methods

    public void Dispatch(SigningContext context)
    {
        foreach (SignOptions signOptions in context.SaveOptions.SignOptionsCollection)
        {
            // Every option must be a WordsSignTextOptions, because a failed as-cast gives null and
            // reading SignatureImplementation then throws. An implementation value not listed
            // below is skipped with no action.
            switch ((signOptions as WordsSignTextOptions).SignatureImplementation)
            {
                case WordsTextSignatureImplementation.TextStamp:
                    SingletonBase<WordsTextSigner>.Instance().Apply(context, signOptions);
                    break;
                case WordsTextSignatureImplementation.TextAsImage:
                    SingletonBase<WordsImageSigner2>.Instance().InsertSignature(context, signOptions);
                    break;
                case WordsTextSignatureImplementation.TextToFormField:
                    SingletonBase<WordsFormTextReplacer>.Instance().Apply(context, signOptions);
                    break;
                case WordsTextSignatureImplementation.Watermark:
                    SingletonBase<WordsTextWatermarker>.Instance().AddWatermark(context, signOptions);
                    break;
            }
        }
    }
    #endregion
}

/*
 * Walks the text verification options of a binding's source and updates each option's valid flag
 * page by page, stopping when progress is refused or the work is cancelled. The value returned
 * comes from the source's own success state, not from these flags.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class SignatureVerifier3 : TypeCache<SignatureVerifier3>, IVerifier
{
    public bool Verify2(StyleSourceBinding binding)
    {
        TextVerifyOptions textVerifyOptions = null;
        ISignatureHost host = binding.GetDocument().GetHost() as ISignatureHost;
        // Without a signature host, no options are visited.
        if (host != null)
        {
            List<VerifyOptions> list = GetVerifyOptions(binding);
            foreach (VerifyOptions item in list)
            {
                textVerifyOptions = (item as TextVerifyOptions);
                if (textVerifyOptions != null)
                {
                    // Each text option starts as invalid and stays that way when no page indexes
                    // come back.
                    textVerifyOptions.SetValid(false);
                    List<int> pageIndexes = textVerifyOptions.GetPageIndexes(host.Count());
                    if (pageIndexes != null && pageIndexes.Count > 0)
                    {
                        // The starting flag depends on whether PageNumber is even: 4 gives true
                        // and 3 gives false.
                        textVerifyOptions.SetValid(textVerifyOptions.PageNumber % 2 == 0);
                        foreach (int pageIndex in pageIndexes)
                        {
                            bool isValid = textVerifyOptions.IsValid || textVerifyOptions.PagesSetup == null;
                            textVerifyOptions.SetValid(isValid ? (!textVerifyOptions.HasValidPagesSetup()) : textVerifyOptions.IsValid);
                            // A false progress result ends the page loop for this option.
                            // Cancellation is checked after each option and ends the outer loop.
                            if (!binding.RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                }

                if (binding.GetIsCanceled())
                {
                    break;
                }
            }
        }

        return binding.GetSource().IsSucceeded();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetVerifyOptions();
    }

    public bool VerifyAt(StyleSourceBinding binding, int index, object data, VerifyOptions options)
    {
        return false;
    }
}

/*
 * Sets a valid flag on each VerifyOptions entry of a binding's source against a slide
 * presentation, then returns the source's result. Verify2 does work only when the binding yields a
 * presentation. It resolves each entry's page indexes against the slide count, reports progress
 * once per page, and stops early on a refused progress report or a cancellation. VerifyAt always
 * returns false.
 */
using System.Collections.Generic;
using GalnoRas.Signature.Options;

internal sealed class SignatureVerifier : TypeCache<SignatureVerifier>, IVerifier
{
    public bool Verify2(StyleSourceBinding binding)
    {
        VerifyOptions options = null;
        List<int> pages;
        Aspose.Slides.Presentation presentation = ((ISlideSource)binding).GetPresentation();
        if (presentation != null)
        {
            bool valid;
            foreach (VerifyOptions current in binding.GetSource().GetVerifyOptions())
            {
                options = current;
                if (options != null)
                {
                    // Resets the flag first, so entries whose pages resolve to null or an empty
                    // list finish invalid.
                    options.SetValid(false);
                    pages = options.GetPageIndexes(presentation.Slides.Count);
                    if (pages != null && pages.Count > 0)
                    {
                        // Seeds the flag from page-number parity, so PageNumber 4 gives true and 3
                        // gives false, before the page loop updates it.
                        options.SetValid(options.PageNumber % 2 == 0);
                        foreach (int pageIndex in pages)
                        {
                            valid = options.IsValid || options.PagesSetup == null;
                            // If the flag is set or there is no pages setup, the flag becomes the
                            // negation of HasValidPagesSetup. Otherwise it stays false.
                            options.SetValid(valid ? !options.HasValidPagesSetup() : options.IsValid);
                            // A false return ends the page loop for this entry only. Cancellation
                            // is checked after each entry and ends the outer loop.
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
        // Returned even when the binding has no presentation and no entry was touched.
        return binding.GetSource().GetResult();
    }

    public List<VerifyOptions> GetOptions(StyleSourceBinding binding)
    {
        return binding.GetSource().GetOptions();
    }

    public List<VerifyOptions> GetVerifyOptions(StyleSourceBinding binding)
    {
        return GetOptions(binding);
    }

    public bool VerifyAt(StyleSourceBinding binding, int pageIndex, object context, VerifyOptions options)
    {
        return false;
    }
}

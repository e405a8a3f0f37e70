using System.Collections.Generic;
using GalnoRas.Signature.Options;

/// <summary>
/// Represents the base class for text verifiers.
/// </summary>
internal abstract class HandlerBase2<T> : TypeCache<T>, IVerifier where T : class, new()
{
    /// <summary>
    /// Gets verify options that can be applied to the given context.
    /// </summary>
    /// <param name="context">The operation context.</param>
    /// <returns>Verify options.</returns>
    public abstract List<VerifyOptions> GetVerifyOptions(StyleSourceBinding context);

    /// <inheritdoc/>
    public bool Verify2(StyleSourceBinding context)
    {
        // Only a host that is an ISignatureHost is checked; otherwise the result is whatever the
        // source already holds.
        TextVerifyOptions verification = null;
        ISignatureHost host = context.GetDocument().GetHost() as ISignatureHost;

        if (host != null)
        {
            foreach (VerifyOptions currentOption in this.GetVerifyOptions(context))
            {
                verification = currentOption as TextVerifyOptions;

                if (verification != null)
                {
                    // Each text option starts invalid, so an option with no pages stays invalid.
                    verification.SetValid(false);
                    List<int> pages = verification.GetPageIndexes(host.Count);

                    if (pages != null && pages.Count > 0)
                    {
                        // With a page selection every listed page must match, so checking starts
                        // valid; without one, any single matching page is enough, so it starts
                        // invalid.
                        verification.SetValid(verification.HasPageSelection());
                        foreach (int pageNumber in pages)
                        {
                            // Pages are checked only while the outcome can still change: with a
                            // selection until one fails, without one until one matches.
                            if ((verification.HasPageSelection() && verification.IsValid) || (!verification.HasPageSelection() && !verification.IsValid))
                            {
                                // Page numbers are 1-based and frames are 0-based.
                                IImageFrame frame = host.Frames[pageNumber - 1];
                                verification.SetValid(this.CheckText(verification, frame, pageNumber));
                            }

                            // A false progress result stops the pages of this option only;
                            // cancellation is checked after each option.
                            if (!context.RaiseProcessProgress())
                            {
                                break;
                            }
                        }
                    }
                }

                if (context.GetIsCanceled())
                {
                    break;
                }
            }
        }

        // The result is read from the context source, not from the options.
        return context.GetSource().IsValid();
    }

    /// <inheritdoc/>
    public bool VerifyAt(StyleSourceBinding context, int pageNumber, object textElement, VerifyOptions verifyOptions)
    {
        IImageFrame frame = textElement as IImageFrame;

        if (frame != null)
        {
            return this.CheckText(verifyOptions as TextVerifyOptions, frame, pageNumber);
        }

        // A text element that is not an image frame never matches.
        return false;
    }

    /// <summary>
    /// Checks whether the image data of the frame holds a signature matching the options.
    /// </summary>
    /// <param name="options">TextVerifyOptions.</param>
    /// <param name="frame">Image frame for the page.</param>
    /// <param name="pageNumber">PageNumber.</param>
    /// <returns>True, when a matching signature is found, else this method returns false.</returns>
    protected bool CheckText(TextVerifyOptions options, IImageFrame frame, int pageNumber)
    {
        // Empty search text never matches, and nothing is imported into the options.
        if (string.IsNullOrEmpty(options.Text))
        {
            return false;
        }

        SignatureSettings2 settings = BarcodeVerifier2.VerifyText(frame.Data, options);
        // The page number is stored on the settings before they are imported into the options.
        settings.Rotation(new int?(pageNumber));

        options.ImportSignature(settings);

        return settings.Visible();
    }
}

/*
 * Adapts a Markdown image callback to the loader's resource-loading callback. Non-image resources,
 * and images the callback does not supply, load normally. Images the callback supplies replace the
 * loader's own data.
 */
using System;

using System.Buffers;

using System.Diagnostics;

using System.Drawing;

using System.Drawing.Imaging;




using System.Runtime.Versioning;

using System.Security;






using ZenbeMex.Loading;



using System;

using GalnoRas.Editor.Options;

using System;


using System.ComponentModel;

using System.Diagnostics;

using System.Drawing;

using System.Drawing.Imaging;





using System.Runtime.Versioning;

using System.Security;







using GalnoRas.Editor.Options;

internal sealed class MarkdownImageLoadingCallback : ZenbeMex.Loading.IResourceLoadingCallback
{
    internal MarkdownImageLoadingCallback(IMarkdownImageLoadCallback callback)
    {
        this.callback = callback;
    }

    public ZenbeMex.Loading.ResourceLoadingAction ResourceLoading(ZenbeMex.Loading.ResourceLoadingArgs args)
    {
        if (args.ResourceType != ZenbeMex.Loading.ResourceType.Image)
        {
            return ZenbeMex.Loading.ResourceLoadingAction.Default;
        }
        GalnoRas.Editor.Options.MarkdownImageLoadArgs imageData = new GalnoRas.Editor.Options.MarkdownImageLoadArgs();
        imageData.ImageFileName = args.OriginalUri;
        Uri uri;
        // Only absolute URIs with an http or https scheme count as absolute here; file URIs and
        // relative paths leave IsAbsoluteUri false.
        imageData.IsAbsoluteUri = Uri.TryCreate(args.OriginalUri, UriKind.Absolute, out uri) && (uri.Scheme.Equals("http", StringComparison.OrdinalIgnoreCase) || uri.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase));
        // Any action other than UserProvided, including the callback leaving the image untouched,
        // falls back to default loading.
        if (this.callback.ProcessImage(imageData) != GalnoRas.Editor.Options.MarkdownImageLoadingAction.UserProvided)
        {
            return ZenbeMex.Loading.ResourceLoadingAction.Default;
        }
        // When the callback returns UserProvided it must have filled the args' data, because that
        // data goes straight to the loader.
        args.SetData(imageData.GetData());
        return ZenbeMex.Loading.ResourceLoadingAction.UserProvided;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IMarkdownImageLoadCallback callback;
}

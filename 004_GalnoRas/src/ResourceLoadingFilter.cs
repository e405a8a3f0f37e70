/*
 * Checks resource loads against a list of allowed URIs before handing them to a wrapped callback.
 * ResourceLoading takes the request's Uri, or OriginalUri when Uri is empty. It forwards to the
 * inner callback when SequenceExtensions.AnyMatch finds an allowed entry accepted by
 * UriHolder.IsAllowed. Otherwise it writes a trace line and returns Skip.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Loading;
using GalnoRas.Viewer.Logging;

#nullable disable
internal sealed partial class ResourceLoadingFilter : IResourceLoadingCallback
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly IResourceLoadingCallback innerCallback;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly List<string> allowedUris;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly ILogger logger;

  public ResourceLoadingFilter(IResourceLoadingCallback innerCallback, List<string> allowedUris, ILogger logger)
  {
    this.innerCallback = innerCallback;
    this.allowedUris = allowedUris;
    this.logger = logger;
  }

  public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
  {
    // The holder carries the URI into the IsAllowed predicate, so that predicate can compare it
    // with the allowed entries.
    ResourceLoadingFilter.UriHolder holder = new ResourceLoadingFilter.UriHolder();
    holder.Uri = this.GetUri(args);
    if (SequenceExtensions.AnyMatch<string>((IEnumerable<string>) this.allowedUris, new Func<string, bool>(holder.IsAllowed)))
      return this.innerCallback.ResourceLoading(args);
    this.logger.Trace(string.Format("Skip loading external resource; URI {0}.", (object) args.Uri));
    return ResourceLoadingAction.Skip;
  }

  private string GetUri(ResourceLoadingArgs args)
  {
    if (string.IsNullOrEmpty(args.Uri))
      return args.OriginalUri;
    return args.Uri;
  }

  private sealed partial class UriHolder
  {
    public string Uri;
  }
}

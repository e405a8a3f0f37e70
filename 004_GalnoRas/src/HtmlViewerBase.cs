/*
 * Base for HTML page renderers. It keeps the HTML view options, which must not be null, and looks
 * up messages through a PagePrefixFormatter wrapped around the viewer's localization.
 */
using GalnoRas.Viewer.Options;
using System;

#nullable enable
internal abstract class HtmlViewerBase : PageStreamRendererBase
{
  protected readonly HtmlViewOptions htmlOptions;
  private readonly IMessageLookup messages;

  protected HtmlViewerBase(IDocumentViewer viewer, HtmlViewOptions options)
    : base(viewer)
  {
    this.htmlOptions = options != null ? options : throw new ArgumentNullException(nameof (options));
    this.messages = new PagePrefixFormatter(viewer.GetLocalization());
  }

  protected string GetResourceString(int id) => this.messages.GetMessage(id);
}

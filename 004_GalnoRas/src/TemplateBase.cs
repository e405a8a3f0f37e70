/// <summary>
/// Renders through a template engine, a cell reader and a serializer, taking either element
/// settings with a linked flag or untyped options, and returns a RenderResult.
/// </summary>
internal interface TemplateBase
{
	[MarkerAttribute2(true)]
	RenderResult Render(ITemplateEngine result, ICellReader context, ISerializer request, ElementSettings options, bool isLinkedIn);

	[MarkerAttribute2(true)]
	RenderResult Render(ITemplateEngine result, ICellReader context, ISerializer request, object options);
}

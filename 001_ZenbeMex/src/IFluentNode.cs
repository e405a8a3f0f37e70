/*
 * Chainable node: each clear or resolve step returns an IFluentNode, and GetStyleHolder ends the
 * chain.
 */
#nullable disable
internal interface IFluentNode
{
  IFluentNode ClearValue();

  IFluentNode ResolveFontName();

  IFluentNode ResolveFontStyle();

  IFluentNode ResolveInherited();

  IFluentNode ResolveFontInfo();

  IFluentNode ResolveParagraphFont();

  FluentResult GetStyleHolder();
}

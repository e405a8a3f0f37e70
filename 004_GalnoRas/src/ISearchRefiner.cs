/*
 * Turns one SearchResult into another, guided by a SearchResultWalker.
 */
using GalnoRas.Signature.Domain;

internal interface ISearchRefiner
{
  SearchResult Refine(SearchResult p0, SearchResultWalker p1);
}

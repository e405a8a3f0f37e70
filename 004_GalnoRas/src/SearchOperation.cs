/*
 * Base class for operands in search evaluation, holding a SearchQuery, a startIndex and endIndex
 * pair, and a context. Subclasses supply Describe, IsMatchAt, GetPositions, SearchChunk and Join,
 * and override the combining operations they support. The base versions of the other combining and
 * text-matching methods throw NotSupportedException. Generic Join, Intersect and Union sit beside
 * typed overloads taking LightHitSet, PhraseMatches, CompositeSearchQuery or HeavyMatchSet, so a
 * subclass can handle specific pairings of operand types.
 */
using GalnoRas.Search;
using GalnoRas.Search.Common;
using GalnoRas.Search.Options;
using GalnoRas.Search.Results;
using System;
using System.Collections.Generic;

#nullable disable
internal abstract class SearchOperation
{
  protected SearchQuery query;
  protected readonly int startIndex;
  protected readonly int endIndex;
  protected DebugFlags context;
  protected int matchCount;
  /// <summary>
  /// Set by MergeOptional: a combined operand is optional when either source operand is.
  /// </summary>
  protected bool isOptional;
  /// <summary>
  /// Shared zero-length arrays that subclasses can return instead of allocating new empty ones.
  /// </summary>
  protected static string[] EmptyStrings = new string[0];
  protected static string[][] EmptyStringArrays = new string[0][];
  protected static int[] EmptyInts = new int[0];
  protected static int[][] EmptyIntArrays = new int[0][];

  public SearchOperation(SearchQuery query, int startIndex, int endIndex, DebugFlags context)
  {
    this.query = query;
    this.startIndex = startIndex;
    this.endIndex = endIndex;
    this.context = context;
  }

  public abstract string Describe();

  /// <summary>
  /// Only subclasses that override this can report themselves as empty.
  /// </summary>
  public virtual bool IsEmpty() => false;

  /// <summary>
  /// Clears query and context; any later member that reads them gets null.
  /// </summary>
  public virtual void Release()
  {
    this.query = (SearchQuery) null;
    this.context = (DebugFlags) null;
  }

  /// <summary>
  /// first must not be null, and second is read only when first is not optional; neither operand is
  /// changed.
  /// </summary>
  public void MergeOptional(SearchOperation first, SearchOperation second) => this.isOptional = first.isOptional || second.isOptional;

  public abstract SearchOperation Join(SearchQuery query, SearchOperation other);

  public abstract SearchResult SearchChunk(ReaderWriterLockWrapper indexLock, string text, SearchIndex4 index, SearchOptions options, ChunkSearchToken token, bool flag);

  /// <summary>
  /// The text and position matchers throw unless a subclass overrides them, so callers may use them
  /// only on operand types that do.
  /// </summary>
  public virtual bool TryMatchText(SearchLog log, int start, int end, string text, int position) => throw new NotSupportedException();

  public virtual bool TryMatchTextSpans(SearchLog log, int start, int end, string text, int[] positions) => throw new NotSupportedException();

  public virtual bool TryMatchPositions(int start, int end, TermKey key, int[] positions) => throw new NotSupportedException();

  public abstract bool IsMatchAt(int position);

  public abstract IEnumerator<int> GetPositions();

  /// <summary>
  /// The message names both operand types through Describe, so a null other turns the
  /// NotSupportedException into a NullReferenceException.
  /// </summary>
  public virtual SearchOperation JoinSequential(SearchQuery query, int distance, SearchOperation other) => throw new NotSupportedException("Sequential join operation is not supported for operands of types " + this.Describe() + " and " + other.Describe());

  public virtual SearchOperation JoinSequentialRange(SearchQuery query, int minDistance, int maxDistance, SearchOperation other) => throw new NotSupportedException("Sequential join operation is not supported for operands of types " + this.Describe() + " and " + other.Describe());

  public virtual SearchOperation JoinWithProximity(SearchQuery query, int distance, HeavyMatchSet other) => throw new NotSupportedException();

  public virtual SearchOperation JoinWithProximityRange(SearchQuery query, int minDistance, int maxDistance, HeavyMatchSet other) => throw new NotSupportedException();

  public virtual SearchOperation JoinWithSpan(SearchQuery query, int distance, PhraseMatches other) => throw new NotSupportedException();

  public virtual SearchOperation JoinWithSpanRange(SearchQuery query, int minDistance, int maxDistance, PhraseMatches other) => throw new NotSupportedException();

  public virtual SearchOperation Intersect(SearchQuery query, SearchOperation other) => throw new NotSupportedException("Intersection operation is not supported for operands of types " + this.Describe() + " and " + other.Describe());

  public virtual SearchOperation IntersectWithTerm(SearchQuery query, LightHitSet other) => throw new NotSupportedException();

  public virtual SearchOperation IntersectWithSpan(SearchQuery query, PhraseMatches other) => throw new NotSupportedException();

  public virtual SearchOperation IntersectWithPhrase(SearchQuery query, CompositeSearchQuery other) => throw new NotSupportedException();

  public virtual SearchOperation Union(SearchQuery query, SearchOperation other) => throw new NotSupportedException("Union operation is not supported for operands of types " + this.Describe() + " and " + other.Describe());

  public virtual SearchOperation UnionWithTerm(SearchQuery query, LightHitSet other) => throw new NotSupportedException();

  public virtual SearchOperation UnionWithSpan(SearchQuery query, PhraseMatches other) => throw new NotSupportedException();

  public virtual SearchOperation UnionWithPhrase(SearchQuery query, CompositeSearchQuery other) => throw new NotSupportedException();
}

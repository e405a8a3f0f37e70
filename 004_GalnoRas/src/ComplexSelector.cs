/*
 * Holds one compound selector split by kind: an optional tag, where null stands for the wildcard;
 * lazily created lists of ids, classes, attributes and pseudo-classes; and at most one
 * pseudo-element. ToString writes the parts in a fixed order: the element first, then ids,
 * classes, attributes, pseudo-classes and the pseudo-element. The nested enumerator walks the same
 * order but never yields the pseudo-element. The enumerator snapshots the version counter and the
 * list counts when it is created, and it refuses to continue once the counter differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

#nullable disable
internal sealed partial class ComplexSelector : IEnumerable<IIdentifierItem>, IEnumerable, IEquatableLink, IEquatable<ComplexSelector>, IEquatable<IEquatableLink>
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private StringKey tagSelector;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<FragmentId> ids;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<ClassName> classes;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<PseudoClassSelector> pseudoClasses;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<AttributeSelector3> attributes;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PseudoElement? pseudoElement;
  /// <summary>
  /// Compared against each enumerator's snapshot; a value different from the one captured at
  /// creation makes MoveNext throw.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ulong version;

  /// <summary>
  /// Accepts exactly one simple selector and stores it in its matching slot. The lists for the
  /// other kinds stay null, which ToString and the enumerator both treat as empty. Null input
  /// throws ArgumentNullException.
  /// </summary>
  public ComplexSelector(IIdentifierItem initialSelector)
  {
    if (initialSelector == null)
      throw new ArgumentNullException(nameof (initialSelector));
    if (initialSelector is Wildcard2)
    {
      // A wildcard is recorded as the absence of a tag rather than being stored.
      this.tagSelector = null;
    }
    else
    {
      if (initialSelector is StringKey tag)
      {
        this.tagSelector = tag;
      }
      else
      {
        switch (initialSelector)
        {
          case FragmentId _:
            this.ids = new List<FragmentId>(1)
            {
              initialSelector as FragmentId
            };
            break;
          case ClassName _:
            this.classes = new List<ClassName>(1)
            {
              initialSelector as ClassName
            };
            break;
          case AttributeSelector3 _:
            this.attributes = new List<AttributeSelector3>(1)
            {
              initialSelector as AttributeSelector3
            };
            break;
          case PseudoClassSelector _:
            this.pseudoClasses = new List<PseudoClassSelector>(1)
            {
              initialSelector as PseudoClassSelector
            };
            break;
          default:
            // Any other IIdentifierItem implementation lands here and throws ArgumentException
            // carrying its runtime type name.
            throw new ArgumentException(string.Format("Internal error - Unknown inheritor '{0}' of ISimpleSelector interface", (object) initialSelector.GetType().FullName), nameof (initialSelector));
        }
      }
    }
  }

  public ComplexSelector(IIdentifierItem initialSelector, IIdentifierItem simpleSelector)
  {
    // Each fixed-arity constructor only packs its arguments, in order, into an array and leaves
    // the work to Initialize, the same path the enumerable constructor takes.
    this.Initialize(new IIdentifierItem[2]
    {
      initialSelector,
      simpleSelector
    });
  }

  public ComplexSelector(IIdentifierItem initialSelector, IIdentifierItem simpleSelector, IIdentifierItem simpleSelector2)
  {
    this.Initialize(new IIdentifierItem[3]
    {
      initialSelector,
      simpleSelector,
      simpleSelector2
    });
  }

  public ComplexSelector(IIdentifierItem initialSelector, IIdentifierItem simpleSelector, IIdentifierItem simpleSelector2, IIdentifierItem simpleSelector3)
  {
    this.Initialize(new IIdentifierItem[4]
    {
      initialSelector,
      simpleSelector,
      simpleSelector2,
      simpleSelector3
    });
  }

  public ComplexSelector(IIdentifierItem initialSelector, IIdentifierItem simpleSelector, IIdentifierItem simpleSelector2, IIdentifierItem simpleSelector3, IIdentifierItem simpleSelector4)
  {
    this.Initialize(new IIdentifierItem[5]
    {
      initialSelector,
      simpleSelector,
      simpleSelector2,
      simpleSelector3,
      simpleSelector4
    });
  }

  public ComplexSelector(IEnumerable<IIdentifierItem> input)
  {
    // Unlike the fixed-arity overloads, this one rejects a null sequence itself before calling
    // Initialize.
    if (input == null)
      throw new ArgumentNullException(nameof (input));
    this.Initialize(input);
  }

  /// <summary>
  /// Runs the single-selector constructor first, so its null check and type dispatch apply, then
  /// fills the one pseudo-element slot.
  /// </summary>
  public ComplexSelector(IIdentifierItem initialSelector, PseudoElement postSelector)
    : this(initialSelector)
  {
    this.pseudoElement = new PseudoElement?(postSelector);
  }

  public override string ToString()
  {
    // An empty selector prints as the wildcard's identifier.
    if (this.IsEmpty())
      return default (Wildcard2).Identifier();
    // flag records whether an id, class or attribute was written; pseudo-classes and the
    // pseudo-element never set it.
    bool flag = false;
    StringBuilder builder = StringBuilderPool.Acquire();
    builder.Append(this.GetElementSelector().Identifier());
    if (!SequenceUtilities.IsNullOrEmpty<FragmentId>(this.ids))
    {
      foreach (FragmentId id in this.ids)
        builder.Append(id.ToString());
      flag = true;
    }
    if (!SequenceUtilities.IsNullOrEmpty<ClassName>(this.classes))
    {
      foreach (ClassName className in this.classes)
        builder.Append(className.ToString());
      flag = true;
    }
    if (!SequenceUtilities.IsNullOrEmpty<AttributeSelector3>(this.attributes))
    {
      foreach (AttributeSelector3 attribute in this.attributes)
        builder.Append(attribute.ToString());
      flag = true;
    }
    if (!SequenceUtilities.IsNullOrEmpty<PseudoClassSelector>(this.pseudoClasses))
    {
      foreach (PseudoClassSelector pseudoClass in this.pseudoClasses)
        builder.Append(pseudoClass.ToString());
    }
    if (this.pseudoElement.HasValue)
      builder.Append(this.pseudoElement.Value.ToString());
    // The leading '*' is dropped only when flag is set. A wildcard followed by a class prints the
    // class text alone, whereas a wildcard followed only by a pseudo-class or pseudo-element keeps
    // the '*' in front.
    if (builder[0] == '*' && flag)
      builder.Remove(0, 1);
    return StringBuilderPool.ToStringAndRelease(builder);
  }

  /// <summary>
  /// Cross-type equality goes through a fresh SelectorEqualityComparer on each call, while the
  /// typed overload below uses AreEqual.
  /// </summary>
  public bool Equals(IEquatableLink other) => new SelectorEqualityComparer().Equals(this, other);

  public bool Equals(ComplexSelector other) => ComplexSelector.AreEqual(this, other);

  public IEnumerator<IIdentifierItem> GetEnumerator() => new ComplexSelector.SelectorEnumerator(this);

  private sealed partial class SelectorEnumerator : IEnumerator<IIdentifierItem>, IDisposable, IEnumerator
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ComplexSelector owner;
    /// <summary>
    /// Snapshot of the owner's version, checked at the start of every MoveNext.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ulong version;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ComplexSelector.SelectorEnumerator.EnumeratorState state;
    /// <summary>
    /// -1 means no item of the current list has been returned yet. Every move to a new list resets
    /// it, so each list is walked from its first entry.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int index = -1;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IIdentifierItem current;
    /// <summary>
    /// Counts are captured once in the constructor, with null lists counting as 0, and Reset does
    /// not refresh them.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int idCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int classCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int attributeCount;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int pseudoClassCount;

    public SelectorEnumerator(ComplexSelector parent)
    {
      this.owner = parent;
      this.version = parent.version;
      this.idCount = parent.ids == null ? 0 : parent.ids.Count;
      this.classCount = parent.classes == null ? 0 : parent.classes.Count;
      this.attributeCount = parent.attributes == null ? 0 : parent.attributes.Count;
      this.pseudoClassCount = parent.pseudoClasses == null ? 0 : parent.pseudoClasses.Count;
    }

    /// <summary>
    /// Null before the first MoveNext, after Reset and after the sequence ends.
    /// </summary>
    public IIdentifierItem Current => this.current;

    public void Dispose()
    {
    }

    public bool MoveNext()
    {
      // The check runs even in the End state, so a change to the owner makes later calls throw
      // rather than keep returning false.
      if (this.version != this.owner.version)
        throw new InvalidOperationException("Content of enumerable ComplexSelector was modified");
      switch (this.state)
      {
        // The element selector is always yielded first, even when the tag is null.
        case ComplexSelector.SelectorEnumerator.EnumeratorState.Start:
          this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Tag;
          this.current = this.owner.GetElementSelector();
          return true;
        // Tag and Ids run the same code; the separate Tag state only marks that the element has
        // been returned. When a list is exhausted, index goes back to -1 and goto falls into the
        // next state within the same call. Trace with one id, no classes and one attribute: the
        // calls return the element, ids[0], attributes[0] (passing through the empty Classes
        // case), then false.
        case ComplexSelector.SelectorEnumerator.EnumeratorState.Tag:
          if (this.index + 1 < this.idCount)
          {
            ++this.index;
            this.current = this.owner.ids[this.index];
            this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Ids;
            return true;
          }
          this.index = -1;
          goto case ComplexSelector.SelectorEnumerator.EnumeratorState.Classes;
        case ComplexSelector.SelectorEnumerator.EnumeratorState.Ids:
          if (this.index + 1 < this.idCount)
          {
            ++this.index;
            this.current = this.owner.ids[this.index];
            this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Ids;
            return true;
          }
          this.index = -1;
          goto case ComplexSelector.SelectorEnumerator.EnumeratorState.Classes;
        case ComplexSelector.SelectorEnumerator.EnumeratorState.Classes:
          if (this.index + 1 < this.classCount)
          {
            ++this.index;
            this.current = this.owner.classes[this.index];
            this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Classes;
            return true;
          }
          this.index = -1;
          goto case ComplexSelector.SelectorEnumerator.EnumeratorState.Attributes;
        case ComplexSelector.SelectorEnumerator.EnumeratorState.Attributes:
          if (this.index + 1 < this.attributeCount)
          {
            ++this.index;
            this.current = this.owner.attributes[this.index];
            this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Attributes;
            return true;
          }
          this.index = -1;
          goto case ComplexSelector.SelectorEnumerator.EnumeratorState.PseudoClasses;
        case ComplexSelector.SelectorEnumerator.EnumeratorState.PseudoClasses:
          if (this.index + 1 < this.pseudoClassCount)
          {
            ++this.index;
            this.current = this.owner.pseudoClasses[this.index];
            this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.PseudoClasses;
            return true;
          }
          this.index = -1;
          goto case ComplexSelector.SelectorEnumerator.EnumeratorState.End;
        // Once here, further calls keep returning false with Current null.
        case ComplexSelector.SelectorEnumerator.EnumeratorState.End:
          this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.End;
          this.current = null;
          return false;
        default:
          throw new InvalidOperationException("Internal error - Unexpected value of Position enum");
      }
    }

    /// <summary>
    /// Only rewinds the position; the version snapshot and counts from construction stay, so a
    /// modified owner still makes the next MoveNext throw.
    /// </summary>
    public void Reset()
    {
      this.state = ComplexSelector.SelectorEnumerator.EnumeratorState.Start;
      this.current = null;
      this.index = -1;
    }
  }
}

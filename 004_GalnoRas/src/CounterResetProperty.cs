using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// <para>Represents an Immutable CSS 'counter-reset' property definition.</para>
/// <para>For known instances (i.e. none, inherit, initial and unset), provides also 
/// their singleton instances.</para>
/// </summary>
internal sealed class CounterResetProperty : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CounterResetProperty>
{
    /// <summary>
    /// Name of the CSS property.
    /// </summary>
    public const string Name = "counter-reset";

    #region  FACTORY PROPERTIES

    /// <summary>
    /// _decl encodes the state: 0 is none, 1 is a counter list, 2 is inherit, 3 is initial and 4 is
    /// unset. Only state 1 carries a list; these shared instances hold null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CounterResetProperty None = new CounterResetProperty(0, null);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CounterResetProperty Inherit = new CounterResetProperty(2, null);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CounterResetProperty Initial = new CounterResetProperty(3, null);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly CounterResetProperty Unset = new CounterResetProperty(4, null);
    #endregion  FACTORY PROPERTIES

    #region  PROPERTIES

    public string Version()
    {
        return Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return default(ValueKind);
    }

    /// <summary>
    /// True only for the none state.
    /// </summary>
    public bool HashKey()
    {
        return _decl == 0;
    }

    /// <summary>
    /// True only for the three global keywords, states 2 to 4.
    /// </summary>
    public bool IsStable()
    {
        return _decl >= 2 && _decl <= 4;
    }

    public string Revision()
    {
        switch (_decl)
        {
            case 0:
                return "none";

            // Counters are joined with one space between them and none at the end. This relies on
            // at least one counter, which ForCounter and FromCounters both ensure.
            case 1:
                var sb = new StringBuilder();
                for (int i = 0; i < _counters.Count - 1; i++)
                {
                    var counter = _counters[i];
                    sb.Append(counter + " ");
                }
                sb.Append(_counters[_counters.Count - 1]);

                return sb.ToString();

            case 2:
                return "inherit";

            case 3:
                return "initial";

            case 4:
                return "unset";

            default:
                // The private constructor is the only writer of _decl, so any value outside 0 to 4
                // is an internal error.
                throw new InvalidOperationException($"Unexpected value '{_decl}' has occurred");
        }
    }
    #endregion  PROPERTIES

    #region  PUBLIC METHODS

    /// <summary>
    /// Both overloads write the property name with the text from Revision. For example, None writes
    /// counter-reset with "none".
    /// </summary>
    public string Serialize(FormatOptions delim)
    {
        return CssWriter.WriteKeyValue(Name, Revision(), delim);
    }

    public void Serialize(FormatOptions delim, TextWriter writer)
    {
        CssWriter.WriteKeyValue(Name, Revision(), delim, writer);
    }

    /// <summary>
    /// Gets a <see cref="List{CustomIdent}"/> instance from the current instance.
    /// </summary>
    /// <returns>Instance of type <see cref="List{CustomIdent}"/> if this instance is not in the none, inherit, unset or initial state.
    /// If it is, the exception is thrown.</returns>
    public List<CustomIdent> GetCounters()
    {
        // The keyword states throw instead of returning an empty list. The list returned is this
        // instance's own list.
        if (_counters == null)
        {
            throw new InvalidOperationException("Cannot return a set of counters, because this instance is in specific state");
        }

        return _counters;
    }
    #endregion  PUBLIC METHODS

    #region  FACTORY METHODS

    /// <summary>
    /// Creates a new instance of the <see cref="CounterResetProperty"/> class from one counter.
    /// </summary>
    /// <param name="firstLabel">Invariant CSS 'counter-reset' counter label.</param>
    /// <returns>A newly created <see cref="CounterResetProperty"/> instance.</returns>
    public static CounterResetProperty ForCounter(string firstLabel)
    {
        var entity = new CounterResetProperty(1, new List<CustomIdent>());
        entity._counters.Add(new CustomIdent(firstLabel));
        return entity;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CounterResetProperty"/> class from one counter.
    /// </summary>
    /// <param name="firstLabel">Invariant CSS 'counter-reset' counter label.</param>
    /// <param name="count">Counter value for the label.</param>
    /// <returns>A newly created <see cref="CounterResetProperty"/> instance.</returns>
    public static CounterResetProperty ForCounterWithValue(string firstLabel, int count)
    {
        var entity = new CounterResetProperty(1, new List<CustomIdent>());
        entity._counters.Add(new CustomIdent(firstLabel, count));
        return entity;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CounterResetProperty"/> class from a list of counters.
    /// </summary>
    /// <param name="entities">List of counters.</param>
    /// <returns>A newly created <see cref="CounterResetProperty"/> instance.</returns>
    /// <exception cref="ArgumentException">The list is NULL or empty.</exception>
    public static CounterResetProperty FromCounters(List<CustomIdent> entities)
    {
        if (CollectionExtensions.IsNullOrEmpty(entities))
        {
            throw new ArgumentException("List of entities cannot be NULL or empty", nameof(entities));
        }

        // The caller's list is stored as passed in, not copied.
        var entity = new CounterResetProperty(1, entities);
        return entity;
    }
    #endregion  FACTORY METHODS

    #region  METHODS

    /// <summary>
    /// States must match and the counters must be equal position by position, so the same counters
    /// in another order compare unequal.
    /// </summary>
    private static bool AreEqual(CounterResetProperty a, CounterResetProperty b)
    {
        // If this is a reference to the other object = this same object are the decl. objects
        if (ReferenceEquals(a, b))
        {
            return true;
        }

        // If the other is NULL, they cannot be the same object
        if (ReferenceEquals(b, null))
        {
            return false;
        }

        // If this is NULL (and b is not NULL), they cannot be the same either
        if (ReferenceEquals(a, null))
        {
            return false;
        }

        // Reference types and the corresponding instances are not the same.
        // Let's compare the "non-ref" types.
        if (a._decl != b._decl || a._counters.Count != b._counters.Count)
        {
            return false;
        }

        for (int i = 0; i < a._counters.Count; i++)
        {
            if (!(a._counters[i].Equals(b._counters[i])))
            {
                return false;
            }
        }

        return true;
    }
    #endregion  METHODS

    #region  IEquatable<CounterResetProperty> MEMBERS

    public bool Equals(CounterResetProperty other)
    {
        return AreEqual(this, other);
    }

    /// <summary>
    /// This routes through Equals(object), so any item that is not a CounterResetProperty compares
    /// unequal.
    /// </summary>
    bool IEquatable<IVersionedItem>.Equals(IVersionedItem other)
    {
        return Equals((object)other);
    }

    public override bool Equals(object other)
    {
        if (other == null)
        {
            return false;
        }

        var otherAsCSSType = other as CounterResetProperty;
        return AreEqual(this, otherAsCSSType);
    }

    public override int GetHashCode()
    {
        return _decl.GetHashCode() * 397 ^ (_counters != null ? _counters.Count : 0);
    }

    public static bool operator ==(CounterResetProperty a, CounterResetProperty b)
    {
        return AreEqual(a, b);
    }

    public static bool operator !=(CounterResetProperty a, CounterResetProperty b)
    {
        return !AreEqual(a, b);
    }

    #endregion  IEquatable<CounterResetProperty> MEMBERS




    #region  CONSTRUCTORS

    private CounterResetProperty(byte contentType, List<CustomIdent> counter)
    {
        _decl = contentType;
        _counters = counter;
    }
    #endregion  CONSTRUCTORS

    #region  PRIVATE DATA MEMBERS

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte _decl;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<CustomIdent> _counters;
    #endregion  PRIVATE DATA MEMBERS
}

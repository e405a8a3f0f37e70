using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

#nullable enable
/// <summary>
/// kind holds the state: 0 none, 1 counter list, 2 inherit, 3 initial, 4 unset. counters is
/// non-null only for kind 1.
/// </summary>
internal sealed class CounterIncrement2 : IVersionedItem, ITextSerializer, IEquatable<IVersionedItem>, IEquatable<CounterIncrement2>
{
    /// <summary>
    /// Name of the CSS attribute, which this class describes.
    /// </summary>
    public const string Name = "counter-increment";

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte kind;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly List<CustomIdent>? counters;

    /// <summary>
    /// Private, so kinds other than 1 exist only as the four shared static instances below.
    /// </summary>
    private CounterIncrement2(byte flags, List<CustomIdent>? entities)
    {
        kind = flags;
        counters = entities;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CounterIncrement2 None = new CounterIncrement2(0, null);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CounterIncrement2 Inherit = new CounterIncrement2(2, null);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CounterIncrement2 Initial = new CounterIncrement2(3, null);

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly CounterIncrement2 Unset = new CounterIncrement2(4, null);

    /// <summary>
    /// See the definition in the super-class.
    /// </summary>
    public string Version()
    {
        return CounterIncrement2.Name;
    }

    public bool IsDeprecated()
    {
        return false;
    }

    public ValueKind Origin()
    {
        return ValueKind.None;
    }

    /// <summary>
    /// Test if this property has been initialized to <code>none</code>.
    /// </summary>
    /// <returns> <code>true</code> if this property is initialized to <code>none</code>, false otherwise. </returns>
    public bool HashKey()
    {
        return kind == 0;
    }

    /// <summary>
    /// Test if this property has been initialized to <code>inherit</code>, <code>initial</code> or <code>unset</code>.
    /// </summary>
    /// <returns> <code>true</code> if this property is initialized to <code>inherit</code>, <code>initial</code> or <code>unset</code>. </returns>
    public bool IsStable()
    {
        return kind >= 2 && kind <= 4;
    }

    /// <summary>
    /// See the definition in the super-class.
    /// </summary>
    public string Revision()
    {
        switch(kind)
        {
            case 0:
                return "none";
            case 1:
                StringBuilder sb_ = new StringBuilder();
                // Assumes at least one counter, since no factory builds kind 1 with an empty list.
                // Entries are separated by one space, with none trailing.
                for(int i_ = 0; i_ < counters!.Count - 1; i_++)
                {
                    CustomIdent entity_ = counters[i_];
                    sb_.Append(entity_.ToString() + " ");
                }

                sb_.Append(counters[counters.Count - 1].ToString());
                return sb_.ToString();
            case 2:
                return "inherit";
            case 3:
                return "initial";
            case 4:
                return "unset";
        }

        // Not reachable through the factories, which only set kinds 0 to 4.
        throw new InvalidOperationException(String.Format("Unexpected value '{0}' has occurred", kind));
    }

    /// <summary>
    /// Converts this property to string, using the argument <code>style</code>.
    /// </summary>
    /// <param name="style"> short or long style of the output format. </param>
    /// <returns> newly created string. </returns>
    public string Serialize(FormatOptions style_)
    {
        return CssWriter.Write(CounterIncrement2.Name, this.Revision(), style_);
    }

    /// <summary>
    /// Writes this style object with use of provided TextWriter.
    /// </summary>
    /// <param name="style"> short or long style of the output format. </param>
    /// <param name="buf"> TextWriter instance. </param>
    public void Serialize(FormatOptions style_, System.IO.TextWriter buf_)
    {
        CssWriter.Write(CounterIncrement2.Name, this.Revision(), style_, buf_);
    }

    /// <summary>
    /// Return list of entities, which have described this property.
    /// </summary>
    /// <returns> list of entities. </returns>
    /// <exception cref="System.InvalidOperationException"> if this instance was left in state <code>INITIAL</code>, <code>INHERIT</code>, <code>UNSET</code> or <code>NONE</code>. </exception>
    public List<CustomIdent> GetCounters()
    {
        if(counters == null)
        {
            throw new InvalidOperationException("Cannot return a set of counters, because this instance is in specific state");
        }

        // Returns the stored list itself, so changes made by the caller alter this instance.
        return counters;
    }

    private static bool AreEqual(CounterIncrement2? left_, CounterIncrement2? right_)
    {
        if(object.ReferenceEquals(left_, right_))
        {
            return true;
        }

        if(null == right_)
        {
            return false;
        }

        if(null == left_)
        {
            return false;
        }

        // Kinds other than 1 are the shared statics, so equal kinds of that sort were already
        // caught by ReferenceEquals. When kinds differ, the || stops before counters is read, so
        // the ! operators never meet null.
        if(left_.kind != right_.kind || left_.counters!.Count != right_.counters!.Count)
        {
            return false;
        }

        // Order matters: the same counters in another order compare unequal.
        for(int i = 0; i < left_.counters.Count; i++)
        {
            if(!left_.counters[i].Equals(right_.counters[i]))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Check if the passed object equals this object.
    /// </summary>
    /// <param name="other"> object to check. </param>
    /// <returns> <code>true</code> if passed object is equal to this object, <code>false</code> otherwise. </returns>
    public bool Equals(CounterIncrement2? right_)
    {
        return AreEqual(this, right_);
    }

    bool IEquatable<IVersionedItem>.Equals(IVersionedItem? right_)
    {
        // No Equals overload takes IVersionedItem, so this calls Equals(object), and any other
        // IVersionedItem type compares unequal.
        return this.Equals(right_);
    }

    public override bool Equals(object? that_)
    {
        if(that_ == null)
        {
            return false;
        }

        CounterIncrement2? instance_ = that_ as CounterIncrement2;
        return AreEqual(this, instance_);
    }

    /// <summary>
    /// Check two instances of the value container.
    /// </summary>
    public static bool operator ==(CounterIncrement2? left_, CounterIncrement2? right_)
    {
        return AreEqual(left_, right_);
    }

    /// <summary>
    /// Check two instances of the value container.
    /// </summary>
    public static bool operator !=(CounterIncrement2? left_, CounterIncrement2? right_)
    {
        return !AreEqual(left_, right_);
    }

    /// <summary>
    /// Calculate a hashcode for the object.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = kind.GetHashCode() * 397;
        if(counters != null)
        {
            foreach(CustomIdent counter in counters)
            {
                hash = unchecked(hash * 31 + counter.GetCustomIdent().GetHashCode());
            }
        }
        return hash;
    }

    /// <summary>
    /// Factory method allowing to create a CSS <code>CounterIncrement2</code> object from counter name.
    /// </summary>
    /// <param name="name"> name for the counter </param>
    /// <returns> a new object of the <code>CounterIncrement2</code> class. </returns>
    public static CounterIncrement2 CreateSingle(string name_)
    {
        // Always holds exactly one counter, so Revision never sees an empty list.
        CounterIncrement2 instance_ = new CounterIncrement2(1, new List<CustomIdent>());
        instance_.counters!.Add(new CustomIdent(name_));

        return instance_;
    }

    /// <summary>
    /// Factory method allowing to create a CSS <code>CounterIncrement2</code> object from counter name and counter increment value.
    /// </summary>
    /// <param name="name"> name for the counter </param>
    /// <param name="increment"> increment value for the counter </param>
    /// <returns> a new object of the <code>CounterIncrement2</code> class. </returns>
    public static CounterIncrement2 CreateWithValue(string name_, int increment_)
    {
        CounterIncrement2 instance_ = new CounterIncrement2(1, new List<CustomIdent>());
        // Same single-counter shape as CreateSingle, with the increment passed to the CustomIdent.
        instance_.counters!.Add(new CustomIdent(name_, increment_));

        return instance_;
    }

    /// <summary>
    /// Factory method allowing to create a CSS <code>CounterIncrement2</code> object from a list of <code>CustomIdent</code> objects. The given list of entities should not be empty, otherwise it is considered to be a bug in the program.
    /// </summary>
    /// <param name="entities"> list of counter entities </param>
    /// <returns> a new object of the <code>CounterIncrement2</code> class. </returns>
    /// <exception cref="System.ArgumentException"> if list of counters is <code>null</code> or it is empty. </exception>
    public static CounterIncrement2 CreateFromCounters(List<CustomIdent> entities_)
    {
        if(CollectionExtensions.IsNullOrEmpty(entities_))
        {
            throw new ArgumentException("List of entities cannot be NULL or empty", "entities");
        }

        // The caller's list is stored, not copied, so later changes to it show through this
        // instance.
        return new CounterIncrement2(1, entities_);
    }
}

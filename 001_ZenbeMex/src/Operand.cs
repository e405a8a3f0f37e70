/*
 * Abstract base for a value made of two coordinates, First and Second, plus extra elements whose
 * count follows the arity from the optional CurveContext's aoex. BuildElements fills the extra
 * elements for a new operand. Normalize tests the first extra element with aecv and, when that
 * fails, folds a factor into the coordinates through Rebase and Combine. An operand with both
 * coordinates null is empty: it prints as INF, counts as defined and normalized, and the scaling
 * methods return it unchanged. Subclasses supply encoding, arithmetic and the Next and Multiply
 * steps that Power, Compose and Square build on.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal abstract class Operand
{
    /// <summary>
    /// May be null, in which case GetArity reports 0 and the operand counts as already normalized.
    /// </summary>
    protected internal readonly CurveContext Context;
    protected internal readonly FieldElement First;
    protected internal readonly FieldElement Second;
    /// <summary>
    /// Kept by reference, and when built by BuildElements for arity 0 or 5 this is the shared
    /// EmptyElements array.
    /// </summary>
    protected internal readonly FieldElement[] Elements;
    protected static readonly FieldElement[] EmptyElements = new FieldElement[0];
    protected internal IDictionary<string, kgm> NamedValues;

    protected Operand(CurveContext context, FieldElement first, FieldElement second) : this(context, first, second, BuildElements(context))
    {
    }

    internal Operand(CurveContext context, FieldElement first, FieldElement second, FieldElement[] elements)
    {
        this.Context = context;
        this.First = first;
        this.Second = second;
        this.Elements = elements;
    }

    /// <summary>
    /// Arity 0 (also used with no context) and arity 5 get no elements. Arities 1, 2 and 6 get one
    /// element built from BigNumber.eufq, and arity 3 gets three references to that same element.
    /// Arity 4 gets that element followed by context.aoet(), and any other arity throws
    /// ArgumentException.
    /// </summary>
    protected static FieldElement[] BuildElements(CurveContext context)
    {
        int arity = (context == null) ? 0 : context.aoex();
        if ((arity == 0) || (arity == 5))
        {
            return EmptyElements;
        }
        FieldElement one = context.abhj(BigNumber.eufq);
        switch (arity)
        {
            case 1:
            case 2:
            case 6:
                return new FieldElement[] { one };

            case 3:
                return new FieldElement[] { one, one, one };

            case 4:
                return new FieldElement[] { one, context.aoet() };
        }
        throw new ArgumentException(StringTable.cgza(1246134285));
    }

    protected abstract bool IsTerminal();
    /// <summary>
    /// Returns true without more work when BigNumber.eufq equals aoew() or aoev() is null.
    /// Otherwise the result is whether AlgorithmRegistry2.bqcj over this operand and that order is
    /// empty.
    /// </summary>
    protected virtual bool IsUnit()
    {
        if (!BigNumber.eufq.Equals(this.GetContext().aoew()))
        {
            BigNumber order = this.GetContext().aoev();
            if (order != null)
            {
                return AlgorithmRegistry2.bqcj(this, order).IsEmpty();
            }
            return true;
        }
        return true;
    }

    /// <summary>
    /// Normalize runs before ReduceToBase, so subclasses reduce an operand whose first extra
    /// element already passes aecv.
    /// </summary>
    public Operand GetBase()
    {
        return this.Normalize().ReduceToBase();
    }

    protected abstract Operand ReduceToBase();
    public virtual CurveContext GetContext()
    {
        return this.Context;
    }

    protected virtual int GetArity()
    {
        if (this.Context == null)
        {
            return 0;
        }
        return this.Context.aoex();
    }

    /// <summary>
    /// EnsureDefined throws InvalidOperationException when IsDefined is false, a check the Raw
    /// getters skip.
    /// </summary>
    public virtual FieldElement GetFirstChecked()
    {
        this.EnsureDefined();
        return this.GetFirstRaw();
    }

    public virtual FieldElement GetSecondChecked()
    {
        this.EnsureDefined();
        return this.GetSecondRaw();
    }

    public virtual FieldElement GetFirstRaw()
    {
        return this.First;
    }

    public virtual FieldElement GetSecondRaw()
    {
        return this.Second;
    }

    /// <summary>
    /// Indexes out of range yield null, so an arity-1 operand returns null for index 1.
    /// </summary>
    public virtual FieldElement ElementAt(int index)
    {
        if ((index >= 0) && (index < this.Elements.Length))
        {
            return this.Elements[index];
        }
        return null;
    }

    /// <summary>
    /// The copy is shallow: the array is new but the FieldElement objects are shared. A zero-length
    /// array is returned as it is.
    /// </summary>
    public virtual FieldElement[] CopyElements()
    {
        if (this.Elements.Length == 0)
        {
            return this.Elements;
        }
        FieldElement[] copy = new FieldElement[this.Elements.Length];
        Array.Copy(this.Elements, 0, copy, 0, this.Elements.Length);
        return copy;
    }

    public abstract byte[] Encode(bool compressed);
    public abstract int GetSize(bool compressed);
    public abstract void Decode(bool compressed, byte[] buffer, int offset);
    protected internal abstract bool IsZero();
    protected internal FieldElement PeekFirst()
    {
        return this.First;
    }

    protected internal FieldElement PeekSecond()
    {
        return this.Second;
    }

    protected internal FieldElement[] PeekElements()
    {
        return this.Elements;
    }

    protected virtual void EnsureDefined()
    {
        if (!this.IsDefined())
        {
            throw new InvalidOperationException("Invalid call for uncompressed encoding");
        }
    }

    /// <summary>
    /// Arity 0 or 5 and the empty operand are always defined. Otherwise the result is aecv() of the
    /// first extra element, the same test Normalize uses.
    /// </summary>
    public virtual bool IsDefined()
    {
        switch (this.GetArity())
        {
            case 0:
            case 5:
                return true;
        }
        if (!this.IsEmpty())
        {
            return this.PeekElements()[0].aecv();
        }
        return true;
    }

    /// <summary>
    /// Returns this when empty, for arity 0 or 5, or when the first extra element passes aecv.
    /// Otherwise a context is required: a random value from context.abhm is applied around aedf,
    /// and the resulting factor, named inverse, goes to Rebase to build a new operand.
    /// </summary>
    public virtual Operand Normalize()
    {
        if (this.IsEmpty())
        {
            return this;
        }
        int arity = this.GetArity();
        if ((arity != 0) && (arity != 5))
        {
            FieldElement element = this.PeekElements()[0];
            if (!element.aecv())
            {
                if (this.Context == null)
                {
                    throw new InvalidOperationException("Detected attempt to create uncompressed point without converge");
                }
                FieldElement blinding = this.Context.abhm(RandomSource.bcot);
                FieldElement inverse = element.aeda(blinding).aedf().aeda(blinding);
                return this.Rebase(inverse);
            }
        }
        return this;
    }

    /// <summary>
    /// Arities 1 and 6 scale both coordinates by the factor. Arities 2, 3 and 4 scale First by
    /// factor.aede() and Second by that value times the factor (the locals named squared and
    /// cubed). Every other arity throws.
    /// </summary>
    internal virtual Operand Rebase(FieldElement factor)
    {
        switch (this.GetArity())
        {
            case 1:
            case 6:
                return this.Combine(factor, factor);

            case 2:
            case 3:
            case 4:
            {
                FieldElement squared = factor.aede();
                FieldElement cubed = squared.aeda(factor);
                return this.Combine(squared, cubed);
            }
        }
        throw new InvalidOperationException("unsupported point encoding for point decompression");
    }

    protected virtual Operand Combine(FieldElement firstFactor, FieldElement secondFactor)
    {
        return this.GetContext().abhj(this.PeekFirst().aeda(firstFactor), this.PeekSecond().aeda(secondFactor));
    }

    public bool IsEmpty()
    {
        return ((this.First == null) && (this.Second == null));
    }

    public bool IsRightCanonical()
    {
        return this.CheckEquivalence(false, true);
    }

    internal bool IsNeutral()
    {
        return this.CheckEquivalence(false, false);
    }

    /// <summary>
    /// The empty operand passes without the context. Otherwise an EqualityState with both flags
    /// goes to the context's abhj, and the result passes when dvwv() is false.
    /// </summary>
    internal bool CheckEquivalence(bool strict, bool checkOrder)
    {
        if (this.IsEmpty())
        {
            return true;
        }
        EqualityState state = new EqualityState(this, strict, checkOrder);
        return !((saj)this.GetContext().abhj(this, saj.dvwr, (IShapeTransformer)state)).dvwv();
    }

    /// <summary>
    /// The result reuses the same Elements array, and the Inverse variants also pass the other
    /// coordinate through aedd.
    /// </summary>
    public virtual Operand ScaleFirst(FieldElement factor)
    {
        if (!this.IsEmpty())
        {
            return this.GetContext().abhj(this.PeekFirst().aeda(factor), this.PeekSecond(), this.PeekElements());
        }
        return this;
    }

    public virtual Operand ScaleFirstInverse(FieldElement factor)
    {
        if (!this.IsEmpty())
        {
            return this.GetContext().abhj(this.PeekFirst().aeda(factor), this.PeekSecond().aedd(), this.PeekElements());
        }
        return this;
    }

    public virtual Operand ScaleSecond(FieldElement factor)
    {
        if (!this.IsEmpty())
        {
            return this.GetContext().abhj(this.PeekFirst(), this.PeekSecond().aeda(factor), this.PeekElements());
        }
        return this;
    }

    public virtual Operand ScaleSecondInverse(FieldElement factor)
    {
        if (!this.IsEmpty())
        {
            return this.GetContext().abhj(this.PeekFirst().aedd(), this.PeekSecond().aeda(factor), this.PeekElements());
        }
        return this;
    }

    public override bool Equals(object obj)
    {
        return this.IsEquivalentTo(obj as Operand);
    }

    /// <summary>
    /// Two empty operands match when either lacks a context or the contexts agree through abhj, and
    /// empty never matches non-empty. If only one side has a context, only that side is normalized.
    /// If both do, the contexts must agree, and the pair then passes through the context's
    /// abhj(Operand[]). With no contexts, the raw coordinates are compared directly.
    /// </summary>
    public virtual bool IsEquivalentTo(Operand other)
    {
        if (this == other)
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        Operand right;
        CurveContext context = this.GetContext();
        Operand left;
        CurveContext otherContext = other.GetContext();
        bool noContext = context == null;
        bool noOtherContext = otherContext == null;
        bool empty = this.IsEmpty();
        bool otherEmpty = other.IsEmpty();
        if (empty || otherEmpty)
        {
            return ((empty && otherEmpty) && (noContext || noOtherContext || context.abhj(otherContext)));
        }
        left = this;
        right = other;
        if (!noContext || !noOtherContext)
        {
            if (noContext)
            {
                right = right.Normalize();
            }
            else
            {
                if (noOtherContext)
                {
                    left = left.Normalize();
                }
                else
                {
                    if (!context.abhj(otherContext))
                    {
                        return false;
                    }
                    Operand[] pair = new Operand[] { this, context.abhj(right) };
                    context.abhj(pair);
                    left = pair[0];
                    right = pair[1];
                }
            }
        }
        return (left.GetFirstRaw().aein(right.GetFirstRaw()) && left.GetSecondRaw().aein(right.GetSecondRaw()));
    }

    /// <summary>
    /// Starts from the complement of the context's hash, or 0 without a context, then mixes in the
    /// normalized coordinates' hashes times 17 and 0x101 (257).
    /// </summary>
    public override int GetHashCode()
    {
        CurveContext context = this.GetContext();
        int hash = (context == null) ? 0 : ~context.GetHashCode();
        if (!this.IsEmpty())
        {
            Operand normalized = this.Normalize();
            hash ^= normalized.GetFirstRaw().GetHashCode() * 17;
            hash ^= normalized.GetSecondRaw().GetHashCode() * 0x101;
        }
        return hash;
    }

    /// <summary>
    /// For an operand with one extra element this prints (x,y,z).
    /// </summary>
    public override string ToString()
    {
        if (this.IsEmpty())
        {
            return "INF";
        }
        StringBuilder builder = new StringBuilder();
        builder.Append('(');
        builder.Append(this.PeekFirst());
        builder.Append(',');
        builder.Append(this.PeekSecond());
        for (int i = 0; i < this.Elements.Length; i++)
        {
            builder.Append(',');
            builder.Append(this.Elements[i]);
        }
        builder.Append(')');
        return builder.ToString();
    }

    public virtual byte[] ToBytes()
    {
        return this.Encode(false);
    }

    /// <summary>
    /// Applies Next count times, so 0 returns this and 3 returns Next().Next().Next(). A negative
    /// count throws ArgumentException.
    /// </summary>
    public virtual Operand Power(int count)
    {
        if (count < 0)
        {
            throw new ArgumentException("cannot be negative", "e");
        }
        Operand result = this;
        while (--count >= 0)
        {
            result = result.Next();
        }
        return result;
    }

    /// <summary>
    /// Next is applied to this operand before Multiply, so Square gives Next() multiplied by the
    /// operand as it was before.
    /// </summary>
    public virtual Operand Compose(Operand other)
    {
        return this.Next().Multiply(other);
    }

    public virtual Operand Square()
    {
        return this.Compose(this);
    }
    public abstract Operand Multiply(Operand other);
    public abstract Operand Divide(Operand other);
    public abstract Operand Negate();
    public abstract Operand Next();
    public abstract Operand Apply(BigNumber factor);

    private sealed class EqualityState : IShapeTransformer
    {
        private readonly Operand owner;
        private readonly bool strict;
        private readonly bool checkOrder;

        internal EqualityState(Operand owner, bool strict, bool checkOrder)
        {
            this.owner = owner;
            this.strict = strict;
            this.checkOrder = checkOrder;
        }
    }
}

/*
 * Represents a value below Prime as a fixed array of words and implements the base element's
 * arithmetic by passing word arrays to FieldArithmetic4 and FieldArithmetic5 helpers. Add through
 * Twice each wrap the helper's result array in a new element. Square roots take the longest path.
 * Sqrt screens the value with IsQuadraticResidue, then retries TrySqrt, which drives RunSteps,
 * Step and CombineSteps over scratch arrays handed down by the caller. Finally it compares a value
 * derived from the root against the input.
 */
using System;

/// <summary>
/// An element of a 224-bit prime field, stored as seven 32-bit words.
/// </summary>
internal sealed class Curve224FieldElement : BaseNodeModel
{
    protected internal readonly uint[] Words;

    /// <summary>
    /// Only inputs whose eugz() is not below zero and that are strictly less than Prime are
    /// accepted; null, Prime itself or anything larger throws ArgumentException before any words
    /// are computed.
    /// </summary>
    public Curve224FieldElement(BigNumber value)
    {
        if (value == null || value.eugz() < 0 || value.CompareTo(Prime) >= 0)
        {
            throw new ArgumentException(StringTable.cgza(1246138275), StringTable.cgza(1246138237));
        }

        this.Words = FieldArithmetic4.ewve(value);
    }

    public Curve224FieldElement()
    {
        this.Words = FieldArithmetic5.facw();
    }

    /// <summary>
    /// Stores the given array reference as is, so the caller must not reuse it; every operation
    /// below passes in the result array it just filled.
    /// </summary>
    protected internal Curve224FieldElement(uint[] words)
    {
        Words = words;
    }

    public static readonly BigNumber Prime = new BigNumber(1, FieldFactory.defb(StringTable.cgza(1245975492)));

    public override bool IsZero => FieldArithmetic5.facx(Words);

    public override bool IsOne => FieldArithmetic5.facw(Words);

    public override bool TestBitZero()
    {
        // True only when facw(Words, 0) returns exactly 1u; any other value gives false.
        return FieldArithmetic5.facw(Words, 0) == 1u;
    }

    public override BigNumber ToBigInteger()
    {
        return FieldArithmetic5.facz(Words);
    }

    public override string FieldName => StringTable.cgza(1246138218);

    public override int FieldBitLength => Prime.eugp();

    /// <summary>
    /// The cast requires other to be a Curve224FieldElement: another element type throws
    /// InvalidCastException, and null throws when its Words is read. Subtract, Multiply and Divide
    /// share this rule.
    /// </summary>
    public override FieldElement Add(FieldElement other)
    {
        uint[] array = FieldArithmetic5.facw();
        FieldArithmetic4.ewve(Words, ((Curve224FieldElement)other).Words, array);
        return new Curve224FieldElement(array);
    }

    public override FieldElement Negate()
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewve(Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Subtract(FieldElement other)
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvi(Words, ((Curve224FieldElement)other).Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Multiply(FieldElement other)
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvg(Words, ((Curve224FieldElement)other).Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Divide(FieldElement other)
    {
        // The first helper call works on the divisor's words alone; the second combines that
        // result with this element's words, writing back into the same result array.
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvg(((Curve224FieldElement)other).Words, result);
        FieldArithmetic4.ewvg(result, Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Square()
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvh(Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Invert()
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvj(Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Twice()
    {
        uint[] result = FieldArithmetic5.facw();
        FieldArithmetic4.ewvg(Words, result);
        return new Curve224FieldElement(result);
    }

    public override FieldElement Sqrt()
    {
        uint[] value = this.Words;
        // These are the same tests that back IsZero and IsOne, so zero and one are returned as
        // themselves with no search.
        if (FieldArithmetic5.facx(value) || FieldArithmetic5.facw(value))
        {
            return this;
        }

        uint[] transformed = FieldArithmetic5.facw();
        FieldArithmetic4.ewvh(value, transformed);
        uint[] candidate = FieldMath2.doaf(RandomSource.bcot, FieldArithmetic4.ewvb);
        uint[] root = FieldArithmetic5.facw();
        // A value failing the residue test yields null, so callers must handle a null root.
        if (!IsQuadraticResidue(value))
        {
            return null;
        }

        // Each failed attempt changes candidate in place through ewve and tries again; the loop
        // ends only when TrySqrt reports success, which leaves its answer in root.
        while (!TrySqrt(transformed, candidate, root))
        {
            FieldArithmetic4.ewve(candidate, candidate);
        }

        // A value derived from root is written into candidate and must match the input under facz;
        // otherwise null is returned instead of root.
        FieldArithmetic4.ewvj(root, candidate);
        if (!FieldArithmetic5.facz(value, candidate))
        {
            return null;
        }

        return new Curve224FieldElement(root);
    }

    public override bool Equals(object other)
    {
        return EqualsElement(other as Curve224FieldElement);
    }

    public override bool IsEqualTo(FieldElement other)
    {
        return EqualsElement(other as Curve224FieldElement);
    }

    public bool EqualsElement(Curve224FieldElement other)
    {
        if ((object)this == (object)other)
        {
            return true;
        }

        if (other == null)
        {
            return false;
        }

        return FieldArithmetic5.facz(Words, other.Words);
    }

    public override int GetHashCode()
    {
        // EqualsElement compares only the words, and this hash mixes the fixed Prime hash with
        // those same seven words, so equal elements hash alike.
        return Prime.GetHashCode() ^ ArrayComparer.bxfu(Words, 0, 7);
    }

    /// <summary>
    /// Runs seven rounds in which the counts passed to ewve double as 1, 2, 4, 8, 16, 32 and 64.
    /// Each round combines the result with a copy saved at its start. A last call with 95 precedes
    /// the same test IsOne uses, so the answer is whether the final array counts as one.
    /// </summary>
    private static bool IsQuadraticResidue(uint[] value)
    {
        uint[] array = FieldArithmetic5.facw();
        uint[] array2 = FieldArithmetic5.facw();
        FieldArithmetic5.facw(value, array);
        for (int i = 0; i < 7; i++)
        {
            FieldArithmetic5.facw(array, array2);
            FieldArithmetic4.ewve(array, 1 << i, array);
            FieldArithmetic4.ewvg(array, array2, array);
        }

        FieldArithmetic4.ewve(array, 95, array);
        return FieldArithmetic5.facw(array);
    }

    /// <summary>
    /// Merges the state saved before a batch of steps (d0, e0) with the state after it (d1, e1),
    /// using t as scratch and overwriting d1, e1 and f1.
    /// </summary>
    private static void CombineSteps(uint[] nc, uint[] d0, uint[] e0, uint[] d1, uint[] e1, uint[] f1, uint[] t)
    {
        FieldArithmetic4.ewvg(e1, e0, t);
        FieldArithmetic4.ewvg(t, nc, t);
        FieldArithmetic4.ewvg(d1, d0, f1);
        FieldArithmetic4.ewve(f1, t, f1);
        // t is built from d1 before the next line overwrites d1 with f1, so these two lines cannot
        // be swapped.
        FieldArithmetic4.ewvg(d1, e0, t);
        FieldArithmetic5.facw(f1, d1);
        FieldArithmetic4.ewvg(e1, d0, e1);
        FieldArithmetic4.ewve(e1, t, e1);
        // f1 is rebuilt from e1 only after e1's update is complete.
        FieldArithmetic4.ewvj(e1, f1);
        FieldArithmetic4.ewvg(f1, nc, f1);
    }

    /// <summary>
    /// Starts f1 as a copy of nc and runs seven rounds. Round i applies Step 2^i times; round 2,
    /// for instance, runs it four times as num counts 3, 2, 1, 0. The rounds total 1+2+...+64 = 127
    /// steps, each ending with CombineSteps on the state saved at the round's start.
    /// </summary>
    private static void RunSteps(uint[] nc, uint[] d1, uint[] e1, uint[] f1, uint[] t)
    {
        FieldArithmetic5.facw(nc, f1);
        uint[] d0 = FieldArithmetic5.facw();
        uint[] e0 = FieldArithmetic5.facw();
        for (int i = 0; i < 7; i++)
        {
            FieldArithmetic5.facw(d1, d0);
            FieldArithmetic5.facw(e1, e0);
            int num = 1 << i;
            while (--num >= 0)
            {
                Step(d1, e1, f1, t);
            }

            CombineSteps(nc, d0, e0, d1, e1, f1, t);
        }
    }

    /// <summary>
    /// Updates d, e and f in place, using t as scratch.
    /// </summary>
    private static void Step(uint[] d, uint[] e, uint[] f, uint[] t)
    {
        FieldArithmetic4.ewvg(e, d, e);
        FieldArithmetic4.ewvk(e, e);
        FieldArithmetic4.ewvj(d, t);
        FieldArithmetic4.ewve(f, t, d);
        FieldArithmetic4.ewvg(f, t, f);
        FieldArithmetic4.ewve(BitOps.cefp(7, f, 2, 0u), f);
    }

    /// <summary>
    /// Seeds d1 from r and sets e1's lowest word to 1, runs the 127 steps of RunSteps, then tries
    /// up to 95 single steps (i from 1 to 95). Before each step it saves d1 and e1. When a step
    /// leaves d1 passing the IsZero test, the root is built in t from the saved e0 and d0 and true
    /// is returned; after the 95th step it returns false.
    /// </summary>
    private static bool TrySqrt(uint[] nc, uint[] r, uint[] t)
    {
        uint[] d1 = FieldArithmetic5.facw();
        FieldArithmetic5.facw(r, d1);
        uint[] e1 = FieldArithmetic5.facw();
        e1[0] = 1u;
        uint[] f1 = FieldArithmetic5.facw();
        RunSteps(nc, d1, e1, f1, t);
        uint[] d0 = FieldArithmetic5.facw();
        uint[] e0 = FieldArithmetic5.facw();
        for (int i = 1; i < 96; i++)
        {
            FieldArithmetic5.facw(d1, d0);
            FieldArithmetic5.facw(e1, e0);
            Step(d1, e1, f1, t);
            if (FieldArithmetic5.facx(d1))
            {
                FieldArithmetic4.ewvg(e0, t);
                FieldArithmetic4.ewvg(t, d0, t);
                return true;
            }
        }

        return false;
    }
}

/*
 * Holds three unrelated internal types: a resumable writer for key/value sequences, a curve point
 * type that computes with an x coordinate, a second coordinate r() and one z coordinate, and
 * static helpers that format and test short values. The writer keeps its enumerator and per-entry
 * progress in the caller's oFI state, so a call that returned false can be made again and
 * continues at the entry where it stopped. The point operations handle the g() case and a zero x
 * first, and otherwise return new dFi instances. The string helpers build text from YFP.O results
 * around the value's decimal form.
 */
using System.Collections.Generic;

namespace ZenbeMex
{
    /// <summary>
    /// Writes any sequence of KeyValuePair entries by walking one enumerator, which lives in the
    /// shared state rather than in locals, so the work can stop and resume.
    /// </summary>
    internal abstract class dFd<TDictionary, TKey, TValue> : ZFV<TDictionary, TKey, TValue> where TDictionary : System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>
    {
        protected dFd()
        {
        }

        internal override bool QFViFp()
        {
            return true;
        }

        /// <summary>
        /// Returns true once every entry is written, and false when writing has to stop early. On a
        /// false result the enumerator and the key-written marker stay in state.dya, so the next
        /// call picks up the same entry.
        /// </summary>
        protected internal override bool GFViFd(hFI writer, TDictionary dictionary, GFN options, ref oFI state)
        {
            System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> enumerator;
            // A null stored enumerator marks a first call. Any other value is the enumerator saved
            // by an earlier call that stopped.
            if (state.dya.d == null)
            {
                enumerator = dictionary.GetEnumerator();
                state.dya.d = enumerator;
                // An empty sequence writes nothing, disposes the enumerator at once and reports
                // completion.
                if (!enumerator.MoveNext())
                {
                    enumerator.Dispose();
                    return true;
                }
            }
            else
            {
                enumerator = (System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>>)(object)state.dya.d;
            }

            pFI typeInfo = state.dya.B;

            // The key and value handlers are resolved from the type info only once and then cached
            // on this instance for all later calls.
            if (czc == null)
            {
                czc = ZFV<TDictionary, TKey, TValue>.B<TKey>(typeInfo.UK());
            }

            if (this.v == null)
            {
                this.v = ZFV<TDictionary, TKey, TValue>.B<TValue>(typeInfo.VK());
            }

            do
            {
                // When QFV.G reports true, the method returns before touching the current entry. A
                // later call then starts again from that same entry.
                if (QFV.G(ref state, writer))
                    return false;
                // The key is written only while progress for this entry is below PFI.Name.
                // Progress is raised before the write, so a resumed call that stopped inside the
                // value does not write the key a second time.
                if (state.dya.u < PFI.Name)
                {
                    state.dya.u = PFI.Name;
                    System.Collections.Generic.KeyValuePair<TKey, TValue> entry = enumerator.Current;
                    TKey key = entry.Key;
                    czc.aFViFV(writer, key, options, state.dya.n);
                }

                System.Collections.Generic.KeyValuePair<TKey, TValue> current = enumerator.Current;
                TValue value = current.Value;
                // A false result from the value handler is passed straight up, leaving the
                // enumerator on this entry so the value can be resumed.
                if (!this.v.n(writer, value, options, ref state))
                    return false;
                // The per-entry progress is reset through V() before moving on, so the next
                // entry's key is written.
                state.dya.V();
            }
            while (enumerator.MoveNext());

            // The enumerator is disposed only after the last entry has been written completely.
            enumerator.Dispose();

            return true;
        }
    }

    internal sealed class dFi : fFq
    {
        internal dFi(pFq curve, sFq x, sFq y) : base(curve, x, y)
        {
        }

        internal dFi(pFq curve, sFq x, sFq y, sFq[] zs) : base(curve, x, y, zs)
        {
        }

        protected override rFq rFqiFT()
        {
            // Builds a copy with a null curve from the values of rFqiFj() and rFqiFp(), and no z
            // array.
            return new dFi(null, rFqiFj(), rFqiFp());
        }

        public override sFq rFqiFs()
        {
            sFq x = this.A();
            sFq lambda = this.r();

            if (this.g() || x.sFqiFT())
                return lambda;

            // When neither the g() case nor a zero x applies, the result is (r() sFqiFB x) sFqiFm
            // x. It is then passed through sFqiFO by z unless z is one, so a point with z already
            // at one needs no extra step.
            sFq y = lambda.sFqiFB(x).sFqiFm(x);
            sFq z = this.f()[0];
            if (!z.sFqiFM())
                y = y.sFqiFO(z);

            return y;
        }

        protected internal override bool rFqiFY()
        {
            sFq x = this.A();
            if (x.sFqiFT())
                return false;

            // Compares the sFqiFK bit of r() with that of x. A zero x always gives false.
            return this.r().sFqiFK() != x.sFqiFK();
        }

        public override rFq rFqiFD(rFq other)
        {
            if (this.g())
                return other;
            if (other.g())
                return this;

            sFq x3;
            pFq curve = this.rFqiFX();
            sFq x1 = this.A(), z1, b, z2, u2, u1, a, z3, abz2;
            sFq x2 = other.A();

            // If both x values are zero, the result is pFqiFw(). If only this x is zero, the
            // operands are swapped, so the zero-x case is always handled by the x2 branch below.
            if (x1.sFqiFT())
            {
                if (x2.sFqiFT())
                    return curve.pFqiFw();

                return other.rFqiFD(this);
            }

            sFq s2, s1, lambda;
            sFq l1 = this.r();
            z1 = this.f()[0];
            sFq l2 = other.r();
            z2 = other.f()[0];

            bool z1IsOne = z1.sFqiFM(), z2IsOne = z2.sFqiFM();
            u2 = x2;
            s2 = l2;

            // Each side's coordinates are scaled by the other side's z so both can be compared on
            // one footing. Scaling is skipped when a z is one, which saves the sFqiFm calls.
            if (!z1IsOne)
            {
                u2 = u2.sFqiFm(z1);
                s2 = s2.sFqiFm(z1);
            }

            u1 = x1;
            s1 = l1;

            if (!z2IsOne)
            {
                u1 = u1.sFqiFm(z2);
                s1 = s1.sFqiFm(z2);
            }

            a = s1.sFqiFB(s2);
            b = u1.sFqiFB(u2);

            // A zero b means both x values match after scaling. A zero a as well means the two
            // points match, so doubling is used. Otherwise the sum is pFqiFw().
            if (b.sFqiFT())
            {
                if (a.sFqiFT())
                    return this.rFqiFV();
                return curve.pFqiFw();
            }

            sFq y1, l3, au2;

            // When the other point has a zero x, this point is first normalized and the result is
            // computed in that form, which gives a z3 built from TFq.b.
            if (x2.sFqiFT())
            {
                rFq normalized = this.rFqiFK();

                x1 = normalized.rFqiFy();

                y1 = normalized.rFqiFs();

                var y2 = l2;
                lambda = y1.sFqiFB(y2).sFqiFO(x1);
                x3 = lambda.sFqiFe().sFqiFB(lambda).sFqiFB(x1).sFqiFu();
                // A zero x3 yields a point whose second coordinate is pFqiFx().sFqiFY(), with no z
                // array.
                if (x3.sFqiFT())
                {
                    return new dFi(curve, x3, curve.pFqiFx().sFqiFY());
                }

                l3 = lambda.sFqiFm(x1.sFqiFB(x3)).sFqiFB(x3).sFqiFB(y1).sFqiFO(x3).sFqiFB(x3);
                z3 = curve.pFqiFY(TFq.b);
            }
            else
            {
                b = b.sFqiFe();
                var au1 = a.sFqiFm(u1);
                au2 = a.sFqiFm(u2);
                x3 = au1.sFqiFm(au2);
                if (x3.sFqiFT())
                {
                    return new dFi(curve, x3, curve.pFqiFx().sFqiFY());
                }

                abz2 = a.sFqiFm(b);
                if (!z2IsOne)
                    abz2 = abz2.sFqiFm(z2);

                l3 = au2.sFqiFB(b).sFqiFX(abz2, l1.sFqiFB(z1));
                z3 = abz2;
                if (!z1IsOne)
                    z3 = z3.sFqiFm(z1);
            }

            return new dFi(curve, x3, l3, new sFq[] { z3 });
        }

        /// <summary>
        /// Doubling returns this for the g() case and pFqiFw() for a zero x.
        /// </summary>
        public override rFq rFqiFV()
        {
            if (this.g())
                return this;

            sFq t, z1;
            pFq curve = rFqiFX();
            bool z1IsOne;

            sFq x1 = this.A();
            if (x1.sFqiFT())
                return curve.pFqiFw();

            sFq l1 = this.r();
            z1 = this.f()[0];

            z1IsOne = z1.sFqiFM();
            // When z1 is one, l1 and z1 themselves stand in for the products, so no field
            // multiplication or squaring is spent on them.
            sFq l1z1 = z1IsOne ? l1 : l1.sFqiFm(z1), z1Sq = z1IsOne ? z1 : z1.sFqiFe();
            t = l1.sFqiFe().sFqiFB(l1z1).sFqiFB(z1Sq);
            // A zero t gives the same special point form as the zero-x3 cases in rFqiFD.
            if (t.sFqiFT())
            {
                return new dFi(curve, t, curve.pFqiFx().sFqiFY());
            }

            var x3 = t.sFqiFe();

            sFq z3 = z1IsOne ? t : t.sFqiFm(z1Sq);
            sFq l3 = (z1IsOne ? x1 : x1.sFqiFm(z1)).sFqiFX(t, l1z1).sFqiFB(x3).sFqiFB(z3);

            return new dFi(curve, x3, l3, new sFq[] { z3 });
        }

        public override rFq rFqiFC(rFq other)
        {
            if (this.g())
                return other;
            if (other.g())
                return this.rFqiFV();

            sFq a, z1Sq;
            pFq curve = this.rFqiFX();
            sFq t, b;

            sFq x1 = this.A();
            if (x1.sFqiFT()) { return other; }

            sFq x2 = other.A();
            sFq z1, l2, l1Sq, x2z1Sq, z3;

            sFq z2 = other.f()[0];
            // The combined formula below needs the other point to have z equal to one and a
            // nonzero x. Any other input falls back to doubling and then adding.
            if (x2.sFqiFT() || !z2.sFqiFM()) { return this.rFqiFV().rFqiFD(other); }

            sFq l1 = this.r();
            z1 = this.f()[0];
            l2 = other.r();

            sFq x1Sq = x1.sFqiFe();

            l1Sq = l1.sFqiFe();
            z1Sq = z1.sFqiFe();
            sFq l1z1 = l1.sFqiFm(z1);
            t = z1Sq.sFqiFB(l1Sq).sFqiFB(l1z1);
            a = l2.sFqiFm(z1Sq).sFqiFB(l1Sq).sFqiFV(t, x1Sq, z1Sq);

            x2z1Sq = x2.sFqiFm(z1Sq); b = x2z1Sq.sFqiFB(t).sFqiFe();
            // A zero b together with a zero a returns other.rFqiFV(). A zero b with a nonzero a
            // returns pFqiFw().
            if (b.sFqiFT())
            {
                if (a.sFqiFT())
                {
                    return other.rFqiFV();
                }

                return curve.pFqiFw();
            }

            if (a.sFqiFT())
            {
                return new dFi(curve, a, curve.pFqiFx().sFqiFY());
            }

            sFq x3 = a.sFqiFe().sFqiFm(x2z1Sq);

            z3 = a.sFqiFm(b).sFqiFm(z1Sq);
            sFq l3 = a.sFqiFB(b).sFqiFe().sFqiFV(t, l2.sFqiFu(), z3);

            return new dFi(curve, x3, l3, new sFq[] { z3 });
        }

        public override rFq rFqiFI()
        {
            if (this.g())
                return this;

            sFq x = this.A();
            if (x.sFqiFT())
                return this;
            sFq lambda = this.r();
            sFq z = this.f()[0];

            // Keeps x and z, and replaces the second coordinate with r() sFqiFB z. The g() case
            // and a zero x return this unchanged.
            return new dFi(this.rFqiFX(), x, lambda.sFqiFB(z), new sFq[] { z });
        }
    }

    internal abstract class dFj
    {
        protected dFj()
        {
        }

        /// <summary>
        /// Chooses between two YFP.O strings, using one for zero and the other for every nonzero
        /// value.
        /// </summary>
        public static string d(short value)
        {
            if (value == 0)
                return YFP.O(-744895512);

            return YFP.O(-746290182);
        }

        public static string v(short value)
        {
            // Example: for value 5 the result is d(5), then the first YFP.O piece, then "5", then
            // the second piece.
            return dFj.d(value) + YFP.O(-745831281) + value.ToString() + YFP.O(-745831305);
        }

        public static bool c(short value)
        {
            return value == 0;
        }

        public static bool t(short value)
        {
            // The test is handed to VFt.i as is.
            return VFt.i(value);
        }
    }
}

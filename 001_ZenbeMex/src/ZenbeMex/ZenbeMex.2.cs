/*
 * Groups four unrelated internal types: an immutable options value, a class-or-interface attribute
 * with three settable values, a DateTimeOffset serializer and a static helper that produces a pair
 * of TFq values. The serializer passes each read to the given DFI reader and each write to the
 * given hFI writer. In DHKeyHelper, CalculatePublic needs the result of CalculatePrivate as an
 * argument, so callers obtain the private value first and pass the same parameters to both.
 */
using System;
using System.Diagnostics;

namespace ZenbeMex
{
    /// <summary>
    /// Every field is readonly and is set only in a constructor, so an instance can't change after
    /// creation; a different option set needs a new instance from the ten-argument constructor.
    /// </summary>
    internal readonly struct EntryOptions 
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Int64 FirstValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Int64 SecondValue;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Boolean FirstFlag;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Boolean SecondFlag;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Boolean ThirdFlag;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly Boolean FourthFlag;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly BFV FirstKind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly BFV SecondKind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly hFN Token;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly jFN Extra;
        
        /// <summary>
        /// Leaves both numbers at 0, all four flags false, both kinds BFV.None and Extra at
        /// default(jFN), so the caller chooses only the token; with no argument the token is
        /// default(hFN) as well.
        /// </summary>
        public EntryOptions(hFN token = default(hFN))
        {
            FirstValue = 0;
            SecondValue = 0;
            FirstFlag = false;
            SecondFlag = false;
            ThirdFlag = false;
            FourthFlag = false;
            FirstKind = BFV.None;
            SecondKind = BFV.None;
            Token = token;
            Extra = default(jFN);
        }
        internal EntryOptions(Int64 firstValue, Int64 secondValue, Boolean firstFlag, Boolean secondFlag, Boolean thirdFlag, Boolean fourthFlag, BFV firstKind, BFV secondKind, hFN token, jFN extra)
        {
            FirstValue = firstValue;
            SecondValue = secondValue;
            FirstFlag = firstFlag;
            SecondFlag = secondFlag;
            ThirdFlag = thirdFlag;
            FourthFlag = fourthFlag;
            FirstKind = firstKind;
            SecondKind = secondKind;
            Token = token;
            Extra = extra;
        }
        public hFN GetToken() { return Token; }
    }
}
namespace ZenbeMex
{
    /// <summary>
    /// AllowMultiple = false allows at most one instance per type, and Inherited = false keeps
    /// derived types from picking it up from a base type during attribute lookup.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
    internal sealed class TypeInfoAttribute : aFU
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BFI kind;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Boolean isEnabled;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public string Name 
        {
            get { return name; }
            set { name = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BFI Kind 
        {
            get { return kind; }
            set { kind = value; }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Boolean IsEnabled 
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }
    }
}
namespace ZenbeMex
{
    internal sealed class DateTimeOffsetSerializer : xFV<DateTimeOffset>
    {
        public DateTimeOffsetSerializer() : base() {}

        /// <summary>
        /// The public pair reads with Fr and writes with U4, while the internal pair below uses jr
        /// and V4; none of the four consults type or context.
        /// </summary>
        public override DateTimeOffset aFViFu(
            ref DFI reader, Type type, GFN context)
        {
            return reader.Fr();
        }

        public override void aFViFK(
            hFI writer, DateTimeOffset value, GFN context)
        {
            writer.U4(value);
        }

        internal override DateTimeOffset aFViFe(
            ref DFI reader, Type type, GFN context)
        {
            return reader.jr();
        }

        internal override void aFViFV(
            hFI writer, DateTimeOffset value, GFN context, bool flag)
        {
            writer.V4(value);
        }

        /// <summary>
        /// Builds a new sFV on each call, marks it with fFV.DateTimeOffset and hands H the YFP.O
        /// lookup of a fixed number.
        /// </summary>
        internal override sFV QFViFe3(EFU source)
        {
            sFV description = new sFV();
            description.l(fFV.DateTimeOffset);
            description.H(YFP.O(-744927482));
            return description;
        }
    }
}
namespace ZenbeMex
{
    internal static class DHKeyHelper 
    {
        internal static TFq CalculatePrivate(bFZ parameters, MFJ random)
        {
            Int32 limit = parameters.T();
            // A T() of 0 selects the bounded-range branch; any other value becomes the size
            // argument of the second branch.
            if (limit == 0)
            {
                TFq min = TFq.m;
                Int32 m = parameters.M();
                // An M() of 0 keeps the lower bound at TFq.m; a nonzero value such as 5 builds the
                // bound from TFq.b with bK(4), that is, m - 1.
                if (m != 0)
                {
                    min = TFq.b.bK(m - 1);
                }
                // The ?? takes N() when it is non-null and falls back to u() only otherwise; max
                // is then derived from that value with O3(TFq.m).
                TFq q = parameters.N() ?? parameters.u();
                TFq max = q.O3(TFq.m);
                // The >> 2 divides by four and rounds down: if Y3 gives 255, minWeight is 63, and
                // the loop redraws until eF0.g of the candidate is at least 63.
                Int32 minWeight = (max.Y3() >> 2);
                TFq candidate;
                do
                {
                    candidate = kFt.b(min, max, random);
                } while (eF0.g(candidate) < minWeight);
                return candidate;
            }
            else
            {
                // Applies the same redraw rule with limit as the reference: a limit of 160 gives
                // 40, and values are redrawn while eF0.g returns less than 40.
                Int32 limitWeight = (limit >> 2);
                TFq value;
                do
                {
                    // Each attempt builds a TFq from limit and random, then applies OK(limit - 1)
                    // before the test.
                    value = new TFq(limit, random).OK(limit - 1);
                } while (eF0.g(value) < limitWeight);
                return value;
            }
        }

        internal static TFq CalculatePublic(bFZ parameters, TFq privateValue)
        {
            // Combines e() from the parameters with the private value through S3, passing u(), the
            // same value the first branch falls back to when N() is null.
            return parameters.e().S3(privateValue, parameters.u());
        }
    }
}

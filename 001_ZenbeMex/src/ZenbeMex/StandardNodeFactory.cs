/*
 * Expression factory for code 113 that builds RationalExpression nodes over mfe arguments. The
 * constructor passes 113, 9, 0 and 0 to ShapeBase4, creates a root node with no operands, and sets
 * the inherited egdg to egdk values, partly from numbers parsed out of StringTable2. CreateNodeSet
 * packs the operands of a run of nodes into one ulong array wrapped in a Batch.
 */
using System;

namespace ZenbeMex
{
    internal sealed class StandardNodeFactory : ShapeBase4
    {
        protected readonly RationalExpression rootNode;

        private static readonly FieldElement[] defaultArguments = new FieldElement[1] { new mfe(BigNumber.axid) };

        public StandardNodeFactory()
            : base(113, 9, 0, 0)
        {
            rootNode = new RationalExpression(this, null, null);
            // egdg and egdh are stored wrapped as mfe arguments, while egdi is stored as a bare
            // BigNumber.
            egdg = CreateArgument(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936764))));
            egdh = CreateArgument(new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936673))));
            egdi = new BigNumber(1, NumberParser2.etry(StringTable2.Lookup(-2077936654)));
            egdj = BigNumber.axie;
            egdk = 6;
        }

        protected override ExpressionContext CreateInstance()
        {
            // Each new instance is a fresh factory, so the constructor's parsing runs again.
            return new StandardNodeFactory();
        }

        public override bool IsSupported(int code)
        {
            // Only code 6 is accepted, the same value that the constructor stores in egdk.
            return code switch
            {
                6 => true,
                _ => false,
            };
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override Expression3 RootNode()
        {
            return rootNode;
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override int Opcode()
        {
            return 113;
        }

        public override FieldElement CreateArgument(BigNumber value)
        {
            return new mfe(value);
        }

        protected internal override Expression3 CreateNode(FieldElement left, FieldElement right)
        {
            return new RationalExpression(this, left, right);
        }

        protected internal override Expression3 CreateNodeWithArgs(FieldElement left, FieldElement right, FieldElement[] arguments)
        {
            return new RationalExpression(this, left, right, arguments);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public override bool IsVolatile()
        {
            return false;
        }

        /// <summary>
        /// Code, MinArity, MaxArity and Flags return the same constants passed to the base
        /// constructor: 113, 9, 0 and 0.
        /// </summary>
        public int Code()
        {
            return 113;
        }

        public bool IsCommutative()
        {
            return true;
        }

        public int MinArity()
        {
            return 9;
        }

        public int MaxArity()
        {
            return 0;
        }

        public int Flags()
        {
            return 0;
        }

        public override BatchResult CreateNodeSet(Expression3[] nodes, int offset, int count)
        {
            // Each operand takes two ulongs and each node has two operands, so a count of 3 needs
            // 12 entries; node i fills positions 4i to 4i+3, with its bwou() operand first.
            ulong[] values = new ulong[count * 2 * 2];
            int position = 0;
            for (int i = 0; i < count; i++)
            {
                Expression3 node = nodes[offset + i];
                // Both operands must be mfe; any other FieldElement type throws
                // InvalidCastException here.
                Ops.dinx(((mfe)node.bwou()).cuvt, 0, values, position);
                position += 2;
                Ops.dinx(((mfe)node.bwov()).cuvt, 0, values, position);
                position += 2;
            }

            return new Batch(this, values, count);
        }

        /// <summary>
        /// Holds the packed operand array, its node count and the factory that made it.
        /// </summary>
        private sealed class Batch : ItemListBase
        {
            private readonly StandardNodeFactory owner;
            private readonly ulong[] values;
            private readonly int count;

            internal Batch(StandardNodeFactory owner, ulong[] values, int count)
            {
                this.owner = owner;
                this.values = values;
                this.count = count;
            }
        }
    }
}

/*
 * Turns parsed nodes into output. WriteNode casts each message to mf and dispatches on node.d(),
 * while CreateNode builds each mf from a buffer and the option given to the constructor. Integer
 * and real operands are handed to t.d as doubles, operator names go to this.d().cfiFd, and any
 * other kind produces nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

    internal sealed class TokenWriter : MessageHandlerBase
    {
        private int option;

        public TokenWriter(int option)
        {
            this.option = option;
        }

        public TokenWriter(ArrayTable table, int option) : base(table)
        {
            this.option = option;
        }

        protected override void WriteNode(MessageBase message)
        {
            mf node = (mf)message;
            switch (node.d())
            {
                default:
                    return;
                case OperandKind.Operator:
                    String name = node.mno();
                    if (name == null)
                    {
                        this.d(name);
                        return;
                    }
                    this.d().cfiFd(name);
                    // For either of the two looked-up operator names, when t.d() is positive, the
                    // count from vfiFd().ils() drives a loop that advances the node and hands each
                    // mnm() value to t.d. After the loop, a closing token is written.
                    if ((name == ResourceCache.Lookup(596722577)) || (name == ResourceCache.Lookup(596722560)))
                    {
                        if (this.t.d() > 0)
                        {
                            long count = (long)vfiFd().ils();
                            if (count != 0L)
                            {
                                for (int i = 0; i < count; i++)
                                {
                                    ((MessageBase)node).d();
                                    this.t.d((double)node.mnm());
                                }
                            }
                            this.d().cfiFd(ResourceCache.Lookup(596722404));
                            return;
                        }
                    }
                    break;
                case OperandKind.Integer:
                    t.d((double)node.v());
                    return;
                case OperandKind.Real:
                    t.d(node.mnn());
                    break;
            }
        }

        protected override MessageBase CreateNode(SegmentedBuffer buffer)
        {
            return new mf(buffer, option);
        }
    }

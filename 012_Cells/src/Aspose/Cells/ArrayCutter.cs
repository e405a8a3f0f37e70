/*
 * Builds result nodes that drop one entry, two entries, a chosen group or a contiguous run from
 * members and from the inherited apyo array, which are indexed in parallel. Each Create method
 * works out which entries remain and passes them to a Cut overload. It then wraps the resulting
 * cell, together with the descriptors of the removed members, in a node type chosen by useChained.
 * Every Cut overload builds on the same source cell and picks ChainNode, PairNode or WrappedRange
 * by how many entries remain. CreateSingle and CreatePair shift apyo left in place, and members
 * too unless preserveMembers is set, so later calls see the shifted arrays.
 */
using System;

namespace Aspose.Cells
{
    sealed class ArrayCutter : NodeBuilder
    {
        /// <summary>
        /// Base cell that every Cut overload builds on; CreateTail also returns it unchanged when
        /// no entry is left to cut.
        /// </summary>
        private readonly Cell2 source;
        private readonly Cell2[] members;
        /// <summary>
        /// When true, removals copy the surviving members into a new array; when false, members is
        /// shifted left in place, overwriting the removed slot and leaving stale entries at the
        /// end.
        /// </summary>
        private readonly bool preserveMembers;
        /// <summary>
        /// Selects the node family for results: ChainNode, PairNode and WrappedRange when true,
        /// PlainNode, PlainPair and ComponentRange when false.
        /// </summary>
        private readonly bool useChained;

        /// <summary>
        /// Each element of memberArray that a Create method reads is cast to ResolvedReference, so
        /// an element of another type throws InvalidCastException there; length goes only to the
        /// base constructor.
        /// </summary>
        public ArrayCutter(EvalContext document, Cell2 oldCalcValue, Cell2[] memberArray, int length, bool readOnly, bool accountForCacheSize)
          : base(document, length)
        {
            this.source = oldCalcValue;
            this.members = memberArray;
            this.preserveMembers = readOnly;
            this.useChained = accountForCacheSize;
        }

        protected override CellCursor2 CreateSingle(int index)
        {
            Cell2[] values;
            // The removed member's descriptor is read before any shift below overwrites
            // members[index].
            DataBlock newMember = ((ResolvedReference)this.members[index]).GetDescriptor();
            Cell2 c;
            if (this.apyo.Length == 2)
            {
                // With two entries the survivor is the other one: index 0 keeps entry 1 and index
                // 1 keeps entry 0.
                c = this.Cut(((ResolvedReference)this.members[1 - index]).GetDescriptor(), this.apyo[1 - index]);
            }
            else if (this.apyo.Length == 3)
            {
                // The two survivors are taken in cyclic order, not sorted: index 1 gives i1 = 2
                // and i2 = 0.
                int i1 = (index + 1) % 3, i2 = (index + 2) % 3;
                c = this.Cut(((ResolvedReference)this.members[i1]).GetDescriptor(), ((ResolvedReference)this.members[i2]).GetDescriptor(), this.apyo[i1], this.apyo[i2]);
            }
            else if (index == 0)
            {
                c = this.Cut(this.members, this.apyo, 1, this.apyo.Length - 1);
            }
            else if (index == this.apyo.Length - 1)
            {
                c = this.Cut(this.members, this.apyo, 0, this.apyo.Length - 1);
            }
            else
            {
                // Closes the gap in apyo in place; for length 5 and index 2, apyo becomes p0, p1,
                // p3, p4, p4, and the Cut below reads only the first four.
                Array.Copy(this.apyo, index + 1, this.apyo, index, this.apyo.Length - index - 1);
                if (this.preserveMembers)
                {
                    values = new Cell2[this.apyo.Length - 1];
                    Array.Copy(this.members, 0, values, 0, index);
                    Array.Copy(this.members, index + 1, values, index, values.Length - index);
                }
                else
                {
                    values = this.members;
                    Array.Copy(values, index + 1, values, index, values.Length - index - 1);
                }
                c = this.Cut(values, this.apyo, 0, this.apyo.Length - 1);
            }
            return this.useChained ? (CellCursor2)new ChainNode(this.apym, c, newMember) : new PlainNode(this.apym, c, newMember);
        }

        protected override BaseResult CreatePair(int a, int b)
        {
            Cell2 c;
            Cell2[] v2, v3, values;
            int i, n1, n2;
            DataBlock newMember = ((ResolvedReference)this.members[a]).GetDescriptor(), newMember2 = ((ResolvedReference)this.members[b]).GetDescriptor();
            if (this.apyo.Length == 3)
            {
                // The three indices sum to 3, so the survivor is 3 - a - b; a = 0 and b = 2 leave
                // 1.
                int i2 = 3 - a - b;
                c = this.Cut(((ResolvedReference)this.members[i2]).GetDescriptor(), this.apyo[i2]);
            }
            else if (this.apyo.Length == 4)
            {
                // Each branch names the two survivors of four entries: with a = 0, b = 1 gives 2
                // and 3, b = 2 gives 3 and 1, b = 3 gives 1 and 2; when neither is 0 the survivors
                // are 0 and the index that completes 1 + 2 + 3 = 6, so a = 1, b = 3 leaves 2.
                if (a == 0)
                {
                    n1 = b % 3 + 1;
                    n2 = (b + 1) % 3 + 1;
                }
                else if (b == 0)
                {
                    n1 = a % 3 + 1;
                    n2 = (a + 1) % 3 + 1;
                }
                else
                {
                    n1 = 0;
                    n2 = 6 - a - b;
                }
                c = this.Cut(((ResolvedReference)this.members[n1]).GetDescriptor(), ((ResolvedReference)this.members[n2]).GetDescriptor(), this.apyo[n1], this.apyo[n2]);
            }
            else
            {
                // The branches below need a < b, so a pair given in reverse is swapped first.
                if (a > b)
                {
                    i = a;
                    a = b;
                    b = i;
                }
                if (a == 0)
                {
                    if (b == 1)
                    {
                        // 去掉前两个
                        c = this.Cut(this.members, this.apyo, 2, this.apyo.Length - 2);
                    }
                    else if (b == this.apyo.Length - 1)
                    {
                        // 去掉第1个和倒数第1个
                        c = this.Cut(this.members, this.apyo, 1, this.apyo.Length - 2);
                    }
                    else
                    {
                        // Drops b from apyo while leaving index 0 in place, since the Cut starts
                        // at 1; for length 5 with a = 0 and b = 2 the Cut reads p1, p3, p4.
                        Array.Copy(this.apyo, b + 1, this.apyo, b, this.apyo.Length - b - 1);
                        if (this.preserveMembers)
                        {
                            // Slot 0 of v2 stays null because the Cut below starts at index 1.
                            v2 = new Cell2[this.apyo.Length - 1];
                            Array.Copy(this.members, 1, v2, 1, b - 1);
                            Array.Copy(this.members, b + 1, v2, b, v2.Length - b);
                        }
                        else
                        {
                            v2 = this.members;
                            Array.Copy(v2, b + 1, v2, b, v2.Length - b - 1);
                        }
                        c = this.Cut(v2, this.apyo, 1, this.apyo.Length - 2);
                    }
                }
                else if (b == this.apyo.Length - 1)
                {
                    if (a == b - 1)
                    {
                        c = this.Cut(this.members, this.apyo, 0, b - 1);
                    }
                    else
                    {
                        // Only the run between a and b moves left; b is the last entry and the
                        // final slots fall outside the Cut, so for length 5 with a = 1 and b = 4
                        // the Cut reads p0, p2, p3.
                        Array.Copy(this.apyo, a + 1, this.apyo, a, b - a - 1);
                        if (this.preserveMembers)
                        {
                            v3 = new Cell2[this.apyo.Length - 2];
                            Array.Copy(this.members, 0, v3, 0, a);
                            Array.Copy(this.members, a + 1, v3, a, v3.Length - a);
                        }
                        else
                        {
                            v3 = this.members;
                            Array.Copy(v3, a + 1, v3, a, v3.Length - a - 2);
                        }
                        c = this.Cut(v3, this.apyo, 0, b - 1);
                    }
                }
                else
                {
                    // 先切片，再去掉中间的
                    Array.Copy(this.apyo, a + 1, this.apyo, a, b - a);
                    // The first copy moved entries a + 1 to b down by one, putting old b at b - 1;
                    // this copy overwrites it with the tail, so for length 6 with a = 1 and b = 3
                    // the first four slots become p0, p2, p4, p5.
                    Array.Copy(this.apyo, b + 1, this.apyo, b - 1, this.apyo.Length - b - 1);
                    if (this.preserveMembers)
                    {
                        values = new Cell2[this.apyo.Length - 2];
                        Array.Copy(this.members, 0, values, 0, a);
                        Array.Copy(this.members, a + 1, values, a, b - a);
                        Array.Copy(this.members, b + 1, values, b - 1, this.apyo.Length - b - 1);
                    }
                    else
                    {
                        values = this.members;
                        Array.Copy(values, a + 1, values, a, b - a);
                        Array.Copy(values, b + 1, values, b - 1, this.apyo.Length - b - 1);
                    }
                    c = this.Cut(values, this.apyo, 0, this.apyo.Length - 2);
                }
            }
            return this.useChained ? (BaseResult)new PairNode(this.apym, c, newMember, newMember2) : new PlainPair(this.apym, c, newMember, newMember2);
        }

        protected override CellReader CreateGroup(int[] a)
        {
            int i, len, j, index;
            // Unlike the single and pair paths, this one fills fresh arrays and leaves apyo and
            // the members field unchanged; the local members collects the removed entries in the
            // order given.
            Cell2[] values = new Cell2[this.apyo.Length - a.Length], posArray = new Cell2[values.Length], members = new Cell2[a.Length];

            j = 0;
            index = 0;
            i = 0;	// 指向前一段的起始位置
            // The walk expects a sorted ascending without duplicates, since the array sizes assume
            // a.Length distinct removals; for length 6 and a = {1, 2, 4} it copies entries 0, 3
            // and 5 and collects members 1, 2 and 4.
            for (int t = 0; t < a.Length; t++)
            {

                len = a[t];
                // When a removed index directly follows the previous one there is no segment to
                // copy.
                if (len > i)
                {
                    // 复制前一段
                    len -= i;
                    Array.Copy(this.apyo, i, posArray, j, len);
                    Array.Copy(this.members, i, values, j, len);
                    j += len;
                    i = a[t];
                }
                members[index++] = this.members[a[t]];
                // Steps past the removed entry so the next segment starts after it.
                i++;
            }
            // Copies whatever follows the last removed index.
            if (i < this.apyo.Length)
            {
                Array.Copy(this.apyo, i, posArray, j, this.apyo.Length - i);
                Array.Copy(this.members, i, values, j, this.apyo.Length - i);
            }
            Cell2 c = this.Cut(values, posArray, 0, posArray.Length);
            return this.useChained ? (CellReader)new WrappedRange(this.apym, c, members, 0, members.Length) : new ComponentRange(this.apym, c, members, 0);
        }

        protected override CellReader CreateRange(int index, int length)
        {
            Cell2 c;
            // Entries index through index + length - 1 are removed; a run at the start or the end
            // leaves one contiguous block that Cut can read directly.
            if (index == 0)
            {
                c = this.Cut(this.members, this.apyo, length, this.apyo.Length - length);
            }
            else if (index + length == this.apyo.Length)
            {
                c = this.Cut(this.members, this.apyo, 0, index);
            }
            else if (this.apyo.Length - length == 2)
            {
                c = this.Cut(((ResolvedReference)this.members[0]).GetDescriptor(), ((ResolvedReference)this.members[this.apyo.Length - 1]).GetDescriptor(), this.apyo[0], this.apyo[this.apyo.Length - 1]);
            }
            else
            {
                // Otherwise the entries before and after the run are joined into new arrays,
                // leaving the fields untouched.
                Cell2[] values = new Cell2[this.apyo.Length - length], pos = new Cell2[values.Length];
                Array.Copy(this.members, 0, values, 0, index);
                Array.Copy(this.apyo, 0, pos, 0, index);
                Array.Copy(this.members, index + length, values, index, values.Length - index);
                Array.Copy(this.apyo, index + length, pos, index, values.Length - index);
                c = this.Cut(values, pos, 0, values.Length);
            }
            // Only the wrapped form receives length; ComponentRange gets the members array and the
            // start index.
            return this.useChained ? (CellReader)new WrappedRange(this.apym, c, this.members, index, length) : new ComponentRange(this.apym, c, this.members, index);
        }

        protected override CellReader CreateTail(int length)
        {
            Cell2 c;
            // The first length entries are taken out and the entries from length onward are cut;
            // for length 2 of 5 entries the Cut covers entries 2 to 4.
            if (length < this.apyo.Length)
            {
                c = this.Cut(this.members, this.apyo, length, this.apyo.Length - length);
            }
            else
            {
                // When length reaches the entry count nothing remains to cut, so the source cell
                // is used as it is.
                c = this.source;
            }
            return this.useChained ? (CellReader)new WrappedRange(this.apym, c, this.members, 0, length) : new ComponentRange(this.apym, c, this.members, 0);
        }

        /// <summary>
        /// Keeps a single entry: wraps source with its descriptor in a ChainNode and returns the
        /// result of zlb on its position.
        /// </summary>
        private Cell2 Cut(DataBlock member, Cell2 position)
        {
            return new ChainNode(this.apym, this.source, member).zlb(position);
        }

        /// <summary>
        /// Keeps two entries through a PairNode and bmdl, passing the positions in the same order
        /// as the descriptors.
        /// </summary>
        private Cell2 Cut(DataBlock first, DataBlock second, Cell2 firstPosition, Cell2 secondPosition)
        {
            return new PairNode(this.apym, this.source, first, second).bmdl(firstPosition, secondPosition);
        }

        /// <summary>
        /// Keeps count entries beginning at start: one or two go through the ChainNode or PairNode
        /// paths, while any other count, zero included, builds a WrappedRange over the arrays and
        /// returns atvc.
        /// </summary>
        private Cell2 Cut(Cell2[] memberArray, Cell2[] positions, int start, int count)
        {
            if (count == 1)
            {
                return new ChainNode(this.apym, this.source, ((ResolvedReference)memberArray[start]).GetDescriptor()).zlb(positions[start]);
            }
            else if (count == 2)
            {
                return new PairNode(this.apym, this.source, ((ResolvedReference)memberArray[start]).GetDescriptor(), ((ResolvedReference)memberArray[start + 1]).GetDescriptor()).bmdl(positions[start], positions[start + 1]);
            }
            return new WrappedRange(this.apym, this.source, memberArray, positions, start, count).atvc();
        }

    }
}

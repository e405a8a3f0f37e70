/*
 * Reads one entity from the header of an IRenderState2 into a MeshBuilder2, choosing the path from
 * bit flags given by GetDegree and GetOrder and from the mode byte taken after ReadBlock. Runs in
 * agvu() hold a signed count followed by that many entries, and both the counting pass in
 * ReadEntity and the pair-building pass step over a run by its count plus one. The readers report
 * a null state, a missing header, an unknown mode or a caught exception as false rather than
 * throwing. The pair-building pass turns the runs into a sorted list of index pairs with repeats
 * removed.
 */
using System;

internal sealed class ShapeReader3 : MeshDecoderBase
{
    /// <summary>
    /// Supplies the MeshBuilder2 that ReadEntity and ProcessEntity expect; both of them return
    /// false for any other StyledElement after their as-cast.
    /// </summary>
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new MeshBuilder2();
    }

    internal override bool ReadEntity(IRenderState2 a, StyledElement b)
    {
        MeshBuilder2 c;
        if (a == null)
        {
            return false;
        }

        MeshBuilder2 qiv = b as MeshBuilder2;
        c = qiv;
        if (c == null)
        {
            return false;
        }

        if (a.GetHeader() == null)
        {
            return false;
        }

        try
        {
            if (!this.WriteChunk(a, c))
            {
                return false;
            }

            // Degree bit 0x20 hands the rest of the read to ReadCompactMesh, which repeats the
            // 0x80 word step and the agvr step itself, so none of the code below runs in that
            // case.
            if ((c.GetDegree() & 0x20) != 0)
            {
                return this.ReadCompactMesh(a, c);
            }
            if ((c.GetDegree() & 0x80) != 0 && !this.WriteWord(a, c))
            {
                return false;
            }

            int n = 0;
            // A length is read and checked only when bit 0x10 is clear; when that bit is set, n
            // stays 0 and no length is read.
            if ((c.GetDegree() & (int)0x10) == 0)
            {
                n = a.GetHeader().__nb8657ea6b4170abd9ef9976c();
                if (!this.ReadLength(a, n))
                {
                    return false;
                }
            }

            c.agvr(a.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            // Order bit 0x2 ends the read here with success, skipping the mode switch, the
            // counting and base.ReadEntity; bit 0x1 instead returns whatever ReadAttributeSection
            // returns.
            if ((c.GetOrder() & 0x2) != 0)
            {
                return true;
            }
            if ((c.GetOrder() & 0x1) != 0)
            {
                return this.ReadAttributeSection(a, c);
            }

            if (!this.ReadBlock(a, true, c))
            {
                return false;
            }

            // The mode is read after ReadBlock: 5 uses ReadCompressedMesh, 1 uses ReadAttribute, 4
            // uses ReadVertices, and any other value fails the entity.
            switch (this.GetModeByte())
            {
            case 5:
                if (!this.ReadCompressedMesh(a, c))
                {
                    return false;
                }

                break;

            case 1:
                if (!this.ReadAttribute(a, c))
                {
                    return false;
                }

                break;

            case 4:
                if (!this.ReadVertices(a, c))
                {
                    return false;
                }

                break;

            default:
                return false;
            }

            // Mode 5 skips both the index read and the count; for modes 1 and 4, ReadFaceIndices
            // has to fill agvu() before the loops below walk it.
            if (this.GetModeByte() != 5)
            {
                if (!this.ReadFaceIndices(a, c))
                {
                    return false;
                }

                if ((c.GetDegree() & 0x4) != 0)
                {
                    // With Degree bit 0x4, each run adds its count's magnitude minus 2 to
                    // DecodedCount. For example, agvu = [4,a,b,c,d,-3,e,f,g] with agvs() = 9 adds
                    // 2 at i = 0, jumps to i = 5, adds 1 and stops at i = 9, for a total of +3.
                    for (int i = 0; i < c.agvs();)
                    {
                        int n2;
                        if (c.agvu()[i] > 0)
                        {
                            n2 = c.agvu()[i];
                        }
                        else
                        {
                            n2 = -c.agvu()[i];
                        }

                        this.SetDecodedCount(this.GetDecodedCount() + (n2 - 2));
                        i += n2 + 1;
                    }
                }
                else
                {
                    // Without bit 0x4, each run with a positive count adds one, and negative runs
                    // are skipped by the same count-plus-one step. For example, [3,a,b,c,-2,d,e]
                    // adds 1, and a zero count advances i by one and adds nothing.
                    for (int i = 0; i < c.agvs();)
                    {
                        if (c.agvu()[i] > 0)
                        {
                            int n3 = this.GetDecodedCount();
                            this.SetDecodedCount(n3 + 1);
                            i += c.agvu()[i] + 1;
                        }
                        else
                        {
                            i += -c.agvu()[i] + 1;
                        }
                    }
                }
            }

            // Degree bit 0x8 passes the filled builder on to the base reader, and a failure there
            // fails this entity.
            if ((c.GetDegree() & 0x8) != 0 && !base.ReadEntity(a, c))
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity(IRenderState2 a, StyledElement b)
    {
        MeshBuilder2 c;
        if (a == null)
        {
            return false;
        }

        MeshBuilder2 qiv = b as MeshBuilder2;
        c = qiv;
        if (c == null)
        {
            return false;
        }

        // With a non-empty stack, the builder is added to the emlr() list of the top entry before
        // base processing; with an empty stack it goes only to the base.
        if (a.GetStack().Count > 0)
        {
            a.GetStack().Peek().emlr().Add(c);
        }

        return base.ProcessEntity(a, c);
    }

    protected override bool __n8ffd12a0ccde7ecfe712f324(PathEntityBase a)
    {
        MeshBuilder2 n;
        int b = 0;
        MeshBuilder2 qiv = a as MeshBuilder2;
        n = qiv;
        if (n == null)
        {
            return false;
        }

        // An empty agvu() (agvs() of 0) fails before any buffer is made.
        if (n.agvs() == 0)
        {
            return false;
        }

        // The buffer holds four ints per agvu() entry, and b counts the ints written, so b / 2 is
        // the number of pairs.
        this.SetIndexBuffer(new int[n.agvs() * 4]);

        unchecked
        {
            int i;
            int k;
            int j;
            // With Degree bit 0x4, a positive run pairs each entry with the next two. For example,
            // entries a,b,c,d (k = 4) give (a,b),(a,c),(b,c),(b,d) from the loop and then (c,d)
            // after it.
            if ((n.GetDegree() & 0x4) != 0)
            {
                i = 0;
                while (i < n.agvs())
                {
                    if (n.agvu()[i] > 0)
                    {
                        k = n.agvu()[i];
                        for (j = 3; j <= k; j++)
                        {
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 2];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 1];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 2];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j];
                        }

                        this.GetIndexBuffer()[b++] = n.agvu()[i + k - 1];
                        this.GetIndexBuffer()[b++] = n.agvu()[i + k];
                    }
                    else
                    {
                        // A negative run pairs each entry with its neighbour and with the run's
                        // first entry. For example, a,b,c,d (count -4) give
                        // (b,c),(b,a),(c,d),(c,a) from the loop and then (d,a).
                        k = -n.agvu()[i];
                        for (j = 3; j <= k; j++)
                        {
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 1];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 1];
                            this.GetIndexBuffer()[b++] = n.agvu()[i + 1];
                        }

                        this.GetIndexBuffer()[b++] = n.agvu()[i + k];
                        this.GetIndexBuffer()[b++] = n.agvu()[i + 1];
                    }

                    i += k + 1;
                }
            }
            else
            {
                i = 0;
                while (i < n.agvs())
                {
                    if (n.agvu()[i] > 0)
                    {
                        k = n.agvu()[i];
                    }
                    else
                    {
                        k = -n.agvu()[i];
                    }

                    // Without bit 0x4 the sign is ignored, and a run of k entries becomes a closed
                    // loop of k pairs. At j = 1 the last entry is paired with the first, and each
                    // later j pairs an entry with the one before it, so a,b,c give
                    // (c,a),(a,b),(b,c).
                    for (j = 1; j <= k; j++)
                    {
                        if (j == 1)
                        {
                            this.GetIndexBuffer()[b++] = n.agvu()[i + k];
                        }
                        else
                        {
                            this.GetIndexBuffer()[b++] = n.agvu()[i + j - 1];
                        }

                        this.GetIndexBuffer()[b++] = n.agvu()[i + j];
                    }

                    i += k + 1;
                }
            }

            // Putting the smaller index first makes (5,2) and (2,5) the same pair, which the sort
            // and the repeat pass below need in order to merge them.
            for (j = 0; j < b; j += 2)
            {
                if (this.GetIndexBuffer()[j] > this.GetIndexBuffer()[j + 1])
                {
                    int num = this.GetIndexBuffer()[j];
                    this.GetIndexBuffer()[j] = this.GetIndexBuffer()[j + 1];
                    this.GetIndexBuffer()[j + 1] = num;
                }
            }
            // Sorter orders the b / 2 two-int records by their first value and then by their
            // second.
            Sorter.Sort(this.GetIndexBuffer(), b / 2, 2);
            // k is the write position in ints and starts just past the first pair. Each later pair
            // is copied down only when it differs from the last one kept, so the sorted pairs
            // (1,3),(1,3),(2,5) compact to (1,3),(2,5) and the count is set to 2.
            k = 2;
            for (j = 2; j < b; j += 2)
            {
                if (this.GetIndexBuffer()[k - 2] != this.GetIndexBuffer()[j] || this.GetIndexBuffer()[k - 1] != this.GetIndexBuffer()[j + 1])
                {
                    this.GetIndexBuffer()[k++] = this.GetIndexBuffer()[j];
                    this.GetIndexBuffer()[k++] = this.GetIndexBuffer()[j + 1];
                }
            }

            this.SetAttributeCount(k / 2);
            return true;
        }
    }

    private bool ReadCompactMesh(IRenderState2 a, MeshBuilder2 b)
    {
        // Unlike the other readers, a null state throws here instead of returning false; this
        // throw sits outside the local try, and ReadEntity has already rejected a null state
        // before calling this method.
        if (a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        if (a.GetHeader() == null)
        {
            return false;
        }

        try
        {
            if ((b.GetDegree() & 0x80) != 0 && !this.WriteWord(a, b))
            {
                return false;
            }

            // agvr is set after the optional word, as in ReadEntity, and then ReadFloatArray reads
            // with an argument of 6.
            b.agvr(a.GetHeader().__n58bdc1ade8140a15f907e032(1)[0]);
            if (!this.ReadFloatArray(a, 6))
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private bool ReadCompressedMesh(IRenderState2 a, MeshBuilder2 b)
    {
        if (a == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }

        if (a.GetHeader() == null)
        {
            return false;
        }

        try
        {
            ReferenceHolder2 holder = new ReferenceHolder2();
            // A first round calls InitFloats, SetFaceIndices and ReadVectors with null sources,
            // where SetFaceIndices only creates a zeroed array. TryDecode then works on the arrays
            // taken from the builder and this reader, and a second round passes the decoded data
            // to the same calls.
            if (!this.ReadVertexData(a))
            {
                return false;
            }

            // Order bit 0x8 requires a symbol limit of at least six; the six decoded floats then
            // go in order to six setters on the holder's document, before the holder is passed to
            // TryDecode.
            if ((b.GetOrder() & 0x8) != 0)
            {
                if (this.GetSymbolLimit() < 6)
                {
                    return false;
                }

                holder.GetDocument().dqsa(this.GetDecodedFloats()[0]);
                holder.GetDocument().dqsc(this.GetDecodedFloats()[1]);
                holder.GetDocument().dqse(this.GetDecodedFloats()[2]);
                holder.GetDocument().dqsg(this.GetDecodedFloats()[3]);
                holder.GetDocument().dqsi(this.GetDecodedFloats()[4]);
                holder.GetDocument().dqsk(this.GetDecodedFloats()[5]);
            }

            int num2;
            // The count parsed from the encoded bytes goes to agvt, and SetFaceIndices then sizes
            // its array from agvs().
            if (!this.TryParseHeader(this.GetEncodedBytes(), out int num))
            {
                return false;
            }

            b.agvt(num);
            if (this.GetVertexCount() != 0 && !this.InitFloats(this.GetVertexCount(), null, b))
            {
                return false;
            }

            if (b.agvs() != 0 && !this.SetFaceIndices(b.agvs(), null, b))
            {
                return false;
            }

            if (this.GetEntryCount() != 0 && !this.ReadVectors(null, b))
            {
                return false;
            }

            // num, flag and num2 are passed by ref, so after TryDecode they hold the values the
            // decoder reports, and the second round of calls uses those values instead of the
            // earlier ones.
            num = this.GetVertexCount();
            float[] array = b.GetWeights();
            float[] array2 = this.GetFloatBufferC();
            num2 = b.agvs();
            int[] array3 = b.agvu();
            bool flag = false;
            if (!GeometryDecoder.TryDecode(this.GetBufferSize(), this.GetEncodedBytes(), ref num, array, array2, ref flag, ref num2, array3, holder))
            {
                return false;
            }

            if (num != 0 && !this.InitFloats(num, array, b))
            {
                return false;
            }

            if (this.GetEntryCount() != 0 && !this.ReadVectors(array2, b))
            {
                return false;
            }

            if (num2 != 0 && !this.SetFaceIndices(num2, array3, b))
            {
                return false;
            }

            // A set flag adds bit 4 to the Degree value through WriteByte; this is the 0x4 bit
            // that selects the run-based branches in ReadEntity and in the pair-building pass.
            if (flag)
            {
                this.WriteByte((byte)(b.GetDegree() | 4), b);
            }

            // When Degree bit 1 is clear and the state's index is at least 651, another 3 floats
            // per vertex count are read from the header and passed to InitFloats.
            if ((b.GetDegree() & 1) == 0 && a.GetIndex() >= 651)
            {
                array = a.GetHeader().__ne72e56a37e6939219efab4b5(3 * this.GetVertexCount());
                if (!this.InitFloats(this.GetVertexCount(), array, b))
                {
                    return false;
                }
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private bool SetFaceIndices(int a, int[] b, MeshBuilder2 c)
    {
        c.agvt(a);
        // The array is replaced by a zeroed one sized by agvs() after agvt(a).
        c.agvv(new int[c.agvs()]);
        // A null source, or a source shorter than the new array, leaves the array zeroed and still
        // succeeds. For example, agvs() = 3 with b = [3,0] leaves [0,0,0], while b = [3,0,1]
        // copies all three entries and must then pass ComputeIndexCounts.
        if (b == null)
        {
            return true;
        }

        if (b.Length < c.agvu().Length)
        {
            return true;
        }

        unchecked
        {
            int num = c.agvs() - 1;
            for (int i = 0; i <= num; i++)
            {
                c.agvu()[i] = b[i];
            }

            if (!this.ComputeIndexCounts(c.agvu(), c))
            {
                return false;
            }
        }

        return true;
    }

    private bool ReadVertices(IRenderState2 a, MeshBuilder2 b)
    {
        try
        {
            if (a == null)
            {
                return false;
            }

            if (a.GetHeader() == null)
            {
                return false;
            }

            int n = a.GetHeader().__nb8657ea6b4170abd9ef9976c();
            // The count must pass IsInRange with a limit of 16777216 before n * 3 floats are read
            // and given to InitFloats.
            if (!this.IsInRange(n, 16777216))
            {
                return false;
            }

            float[] array = a.GetHeader().__ne72e56a37e6939219efab4b5(n * 3);
            if (!this.InitFloats(n, array, b))
            {
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private bool DecodeIndices(IRenderState2 a, int b, byte[] c, int g, ref int i, ref int[] j)
    {
        try
        {
            byte[] array = c;
            int k = 0;
            int n = 0;
            int a2 = k + b;
            // The first byte gives the entry width in bits. A value below 8 fails; otherwise s =
            // b2 / 8 bytes per entry, so 8, 16 and 32 give widths 1, 2 and 4, and any other
            // result, such as 24 giving 3, reaches a default that returns false.
            byte b2 = array[k++];
            if (b2 < 8)
            {
                return false;
            }

            int s = b2 / 8;
            // The b - 1 bytes after the header give i = (b - 1) / s entries, so b = 9 with s = 2
            // gives 4. If b - 1 isn't a multiple of s, the loop writes one entry past the end of
            // j, and the catch turns the resulting exception into false.
            i = (b - 1) / s;
            j = new int[i];
            // When the state's index is at least 650 and g is non-zero (the caller passes Order &
            // 4), 2-byte entries are sign-extended through short, so the bytes FF FF give -1. The
            // path below keeps them unsigned and gives 65535; 1-byte and 4-byte entries come out
            // the same on both paths.
            if (a.GetIndex() >= 650 && g != 0)
            {
                switch (s)
                {
                case 1:
                    for (; k < a2; k++)
                    {
                        byte b3 = array[k];
                        j[n] = b3;
                        n++;
                    }

                    break;
                case 2:
                    for (; k < a2; k += 2)
                    {
                        // Entries are little-endian: the bytes 34 12 give 0x1234.
                        short num5 = (short)(array[k] | (array[k + 1] << 8));
                        j[n] = num5;
                        n++;
                    }

                    break;
                case 4:
                    for (; k < a2; k += 4)
                    {
                        j[n] = array[k] | (array[k + 1] << 8) | (array[k + 2] << 16) | (array[k + 3] << 24);
                        n++;
                    }

                    break;
                default:
                    return false;
                }

                return true;
            }

            switch (s)
            {
            case 1:
                for (; k < a2; k++)
                {
                    j[n] = array[k];
                    n++;
                }

                break;
            case 2:
                for (; k < a2; k += 2)
                {
                    j[n] = array[k];
                    j[n] += array[k + 1] << 8;
                    n++;
                }

                break;
            case 4:
                for (; k < a2; k += 4)
                {
                    j[n] = array[k];
                    j[n] += array[k + 1] << 8;
                    j[n] += array[k + 2] << 16;
                    j[n] += array[k + 3] << 24;
                    n++;
                }

                break;
            default:
                return false;
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    private bool ReadFaceIndices(IRenderState2 a, MeshBuilder2 b)
    {
        try
        {
            if (a == null)
            {
                return false;
            }

            if (a.GetHeader() == null)
            {
                return false;
            }

            if (!this.ReadBlock(a, b))
            {
                return false;
            }

            // Only mode 1 is accepted after this ReadBlock; the buffer size and encoded bytes are
            // then passed to DecodeIndices after ReadVertexData.
            if (this.GetModeByte() != 1)
            {
                return false;
            }

            if (!this.ReadVertexData(a))
            {
                return false;
            }

            int a2 = b.GetOrder() & 4;
            int i = b.agvs();
            int[] j = b.agvu();
            if (!this.DecodeIndices(a, this.GetBufferSize(), this.GetEncodedBytes(), a2, ref i, ref j))
            {
                return false;
            }

            // The builder's count and array are replaced only after a successful decode, so a
            // failed decode leaves the earlier agvu() in place.
            b.agvt(i);
            b.agvv(j);
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Sorts fixed-width records of stride ints in place with a quicksort that compares the first
    /// two ints of each record. Swaps go through a single buffer of stride ints that is reused for
    /// every swap.
    /// </summary>
    private sealed class Sorter
    {
        private int[] buffer;
        private int stride;

        private Sorter(int a)
        {
            this.buffer = new int[a];
            this.stride = a;
        }

        /// <summary>
        /// b is the record count and c is the stride; a count of 0 or 1 returns at once.
        /// </summary>
        public static void Sort(int[] a, int b, int c)
        {
            Sorter sorter = new Sorter(c);
            sorter.QuickSort(a, 0, b - 1);
        }

        /// <summary>
        /// Returns 1 when record b orders after record c, first by its first int and then by its
        /// second, and returns -1 otherwise, including for equal records.
        /// </summary>
        private static int Compare(int[] a, int b, int c)
        {
            if ((a[b] != a[c]) ? (a[b] > a[c]) : (a[b + 1] > a[c + 1]))
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// b and c are int offsets rather than record numbers, and stride ints are copied through
        /// the buffer.
        /// </summary>
        private void Swap(int[] a, int b, int c)
        {
            Array.Copy(a, b, this.buffer, 0, this.stride);
            Array.Copy(a, c, a, b, this.stride);
            Array.Copy(this.buffer, 0, a, c, this.stride);
        }

        private void QuickSort(int[] a, int b, int c)
        {
            if (b >= c)
            {
                return;
            }

            int b2 = b * this.stride;
            // The middle record is swapped to the front as the pivot. Records that the pivot
            // orders after are moved into the left part, and the pivot is then swapped to position
            // i, the end of that part, before each side is sorted recursively.
            int num2 = ((b + c) / 2) * this.stride;
            this.Swap(a, b2, num2);
            int i = b;
            for (int j = b + 1; j <= c; j++)
            {
                int num4 = j * this.stride;
                if (Compare(a, b2, num4) > 0)
                {
                    i++;
                    int num = i * this.stride;
                    this.Swap(a, num4, num);
                }
            }

            int num5 = i * this.stride;
            this.Swap(a, b2, num5);
            this.QuickSort(a, b, i - 1);
            this.QuickSort(a, i + 1, c);
        }
    }
}

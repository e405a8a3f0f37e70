/*
 * Provides in-place lifting routines for integer data and for groups of four-float arrays, helpers
 * that fill the alternating slots those routines work on, and a few record, node and
 * bitmap-writing types. The integer path is fill then lift: an Interleave method writes fewn()
 * values into every second int slot starting at offset fewp() and fewl() values into the opposite
 * slots, then ApplyLift53 runs Lift53 over that same buffer. The float path fills fewd() with
 * LoadFloatBands or StoreFloatBands, placing the fevz() group at index parity fewb() and the
 * fevx() group at the other parity, before LiftCdf97 scales and lifts them in place. GroupNode2
 * sizes and writes a counted list of child segments, and RunLengthBitWriter turns column runs into
 * bits of a packed buffer, padding skipped rows with a fill colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using ZenviNor;

internal static class WaveletLifting
{
    /// <summary>
    /// Lift53 reads the even-slot count as sn and the odd-slot count as dn, so passing fewn() as sn
    /// with case fewp() matches where the Interleave methods put each group.
    /// </summary>
    public static unsafe void ApplyLift53(abxl.abxn v)
    {
        WaveletLifting.Lift53(v.fewj(), v.fewl(), (int)v.fewn(), v.fewp());
    }
    public static void LiftCdf97(abxl.abxm cblk)
    {
        int num;
        int num2;
        // The fevz() arrays sit at parity fewb(), so num is the index of the first fevz array and
        // num2 the index of the first fevx array.
        if (cblk.fewb() == 0)
        {
            // With no partner group and at most one fevz entry there is nothing to lift, and the
            // data is left unchanged.
            if (cblk.fevx() <= 0 && cblk.fevz() <= 1)
            {
                return;
            }
            num = 0;
            num2 = 1;
        }
        else
        {
            if (cblk.fevz() <= 0 && cblk.fevx() <= 1)
            {
                return;
            }
            num = 1;
            num2 = 0;
        }
        // Scaling comes before lifting, and each of the four steps reads values written by the
        // step before it, so the order of these calls cannot be changed.
        WaveletLifting.ScaleBands(cblk.fewd(), num, cblk.fevz(), 1.2301741f);
        WaveletLifting.ScaleBands(cblk.fewd(), num2, cblk.fevx(), 1.6257324f);
        // Each step updates one group from its two neighbours in the other group; the Min caps the
        // count that has two real neighbours, and LiftStep handles the rest. For example, with
        // fevz 3, fevx 2 and num 0 the cap is 2, so entries 0 and 2 use two neighbours and entry 4
        // uses its last neighbour doubled.
        WaveletLifting.LiftStep(cblk.fewd(), num2, cblk.fewd(), num + 1, cblk.fevz(), Math.Min(cblk.fevz(), cblk.fevx() - num), -0.44350687f);
        WaveletLifting.LiftStep(cblk.fewd(), num, cblk.fewd(), num2 + 1, cblk.fevx(), Math.Min(cblk.fevx(), cblk.fevz() - num2), -0.8829111f);
        WaveletLifting.LiftStep(cblk.fewd(), num2, cblk.fewd(), num + 1, cblk.fevz(), Math.Min(cblk.fevz(), cblk.fevx() - num), 0.052980117f);
        WaveletLifting.LiftStep(cblk.fewd(), num, cblk.fewd(), num2 + 1, cblk.fevx(), Math.Min(cblk.fevx(), cblk.fevz() - num2), 1.5861343f);
    }
    public static int MaxSpan(TiffDirectory2[] a, uint b)
    {
        int num = 0;
        int num2 = 0;
        // The decrement happens before the test, so the loop runs b-1 times and reads a[1] through
        // a[b-1]; for b of 3 it visits a[1] and a[2].
        while ((b -= 1u) > 0u)
        {
            num2++;
            TiffDirectory2 entry = a[num2];
            int num3 = entry.GetImageHeight() - entry.GetImageWidth();
            // Because num starts at 0, the result is the largest of the two differences across the
            // visited entries, and never less than 0.
            if (num < num3)
            {
                num = num3;
            }
            num3 = entry.GetCompressionType() - entry.GetBitsPerSample();
            if (num < num3)
            {
                num = num3;
            }
        }
        return num;
    }
    public static unsafe void InterleaveFromPointer(abxl.abxn v, int* offset, int start)
    {
        // Copies fewn() consecutive ints to every second slot starting at fewp(), then the next
        // fewl() ints to the opposite slots. For example, with fewp 1, fewn 2 and fewl 3, the
        // first two values land in slots 1 and 3 and the next three in slots 0, 2 and 4.
        uint num = v.fewn();
        int* ptr = v.fewj() + v.fewp();
        int* ptr2 = offset + start;
        while (num-- > 0u)
        {
            *ptr = *(ptr2++);
            ptr += 2;
        }
        num = (uint)v.fewl();
        ptr = v.fewj() + 1 - v.fewp();
        ptr2 = offset + (start + (int)v.fewn());
        while (num-- > 0u)
        {
            *ptr = *(ptr2++);
            ptr += 2;
        }
    }
    public static unsafe void InterleaveFromList(abxl.abxn v, IList<int> offset, int start)
    {
        // Same placement as InterleaveFromPointer, but the source is read through the list
        // indexer.
        uint num = v.fewn();
        int i = start;
        int* ptr = v.fewj() + v.fewp();
        while (num-- > 0u)
        {
            *ptr = offset[i++];
            ptr += 2;
        }
        num = (uint)v.fewl();
        ptr = v.fewj() + 1 - v.fewp();
        i = start + (int)v.fewn();
        while (num-- > 0u)
        {
            *ptr = offset[i++];
            ptr += 2;
        }
    }
    public static void LoadFloatBands(abxl.abxm v, IList<float> src, int src_offset, int src_stride, int n)
    {
        // Two passes run: pass 0 fills the fevz() arrays at parity fewb(), and pass 1 fills the
        // fevx() arrays at the other parity. Each array receives four values read src_stride
        // apart.
        int cblk_stride = v.fewb();
        int num2 = v.fevz();
        int num3 = 0;
        int num4 = src.Count;
        int i = 0;
        while (i < 2)
        {
            int p;
            int index;
            float[] array;
            // When even the last array's fourth row index is below n, no per-row check against n
            // is needed. Both paths still skip any index past src.Count and leave that array slot
            // unchanged.
            if (num2 + 3 * src_stride < n)
            {
                int j = 0;
                while (j < num2)
                {
                    array = v.fewd()[cblk_stride + j * 2];
                    p = j;
                    index = src_offset + p + num3;
                    if (index < num4)
                    {
                        array[0] = src[index];
                    }
                    p += src_stride;
                    index = src_offset + p + num3;
                    if (index < num4)
                    {
                        array[1] = src[index];
                    }
                    p += src_stride;
                    index = src_offset + p + num3;
                    if (index < num4)
                    {
                        array[2] = src[index];
                    }
                    p += src_stride;
                    index = src_offset + p + num3;
                    if (index < num4)
                    {
                        array[3] = src[index];
                    }
                    j++;
                }
            }
            else
            {
                int k = 0;
                while (k < num2)
                {
                    array = v.fewd()[cblk_stride + k * 2];
                    p = k;
                    int num5 = src_offset + p + num3;
                    if (num5 < num4)
                    {
                        array[0] = src[src_offset + p + num3];
                    }
                    p += src_stride;
                    // Each later row is read only while its position p stays below n, so the tail
                    // arrays receive fewer than four values.
                    if (p < n)
                    {
                        num5 = src_offset + p + num3;
                        if (num5 < num4)
                        {
                            array[1] = src[num5];
                        }
                        p += src_stride;
                        if (p < n)
                        {
                            num5 = src_offset + p + num3;
                            if (num5 < num4)
                            {
                                array[2] = src[num5];
                            }
                            p += src_stride;
                            if (p < n)
                            {
                                num5 = src_offset + p + num3;
                                if (num5 < num4)
                                {
                                    array[3] = src[num5];
                                }
                            }
                        }
                    }
                    k++;
                }
            }
            // The second pass switches parity, moves the source column base past the fevz() group,
            // and shrinks n by the same amount.
            cblk_stride = 1 - v.fewb();
            num3 += v.fevz();
            n -= v.fevz();
            num2 = v.fevx();
            i++;
        }
    }
    /// <summary>
    /// Fills the arrays from src: fevz() arrays at parity fewb() take n floats each from start +
    /// i*gap, then fevx() arrays at the other parity take n floats from start + fevz()*gap + i*gap.
    /// Indices past src.Count are skipped.
    /// </summary>
    public static void StoreFloatBands(abxl.abxm v, IList<float> src, int start, int gap, int n)
    {
        int num = v.fewb();
        int count = src.Count;
        int i;
        for (i = 0; i < v.fevz(); i++)
        {
            float[] array = v.fewd()[num + i * 2];
            int j;
            for (j = 0; j < n; j++)
            {
                if (start + i * gap + j < count)
                {
                    float num2 = src[start + i * gap + j];
                    array[j] = num2;
                }
            }
        }
        // The second group's rows begin after the fevz() rows. For example, fevz 3 and gap 8 start
        // it 24 values in.
        int num3 = v.fevz() * gap;
        num = 1 - v.fewb();
        i = 0;
        while (i < v.fevx())
        {
            float[] array2 = v.fewd()[num + i * 2];
            int j;
            for (j = 0; j < n; j++)
            {
                if (start + num3 + i * gap + j < count)
                {
                    float num2 = src[start + num3 + i * gap + j];
                    array2[j] = num2;
                }
            }
            i++;
        }
    }
    public static unsafe void InterleaveStridedFromPointer(abxl.abxn v, int* offset, int start, int gap)
    {
        int num = (int)v.fewn();
        int num2 = start;
        int* ptr = v.fewj() + v.fewp();
        int* ptr2 = offset + num2;
        while (num-- > 0)
        {
            *ptr = *ptr2;
            ptr += 2;
            ptr2 += gap;
        }
        // The second group starts fewn() strides in. For example, start 0, fewn 2 and gap 5 read
        // the first group from 0 and 5 and the second from 10 onward.
        int num3 = start + (int)((ulong)v.fewn() * (ulong)((long)gap));
        num = v.fewl();
        ptr = v.fewj() + 1 - v.fewp();
        ptr2 = offset + num3;
        while (num-- > 0)
        {
            *ptr = *ptr2;
            ptr += 2;
            ptr2 += gap;
        }
    }
    public static unsafe void InterleaveStridedFromList(abxl.abxn v, IList<int> offset, int start, int gap)
    {
        // Same placement as InterleaveStridedFromPointer, but the source is read through the list
        // indexer with an index that advances by gap.
        int num = (int)v.fewn();
        int num2 = start;
        int* ptr = v.fewj() + v.fewp();
        while (num-- > 0)
        {
            *ptr = offset[num2];
            ptr += 2;
            num2 += gap;
        }
        int num3 = start + (int)((ulong)v.fewn() * (ulong)((long)gap));
        num = v.fewl();
        ptr = v.fewj() + 1 - v.fewp();
        while (num-- > 0)
        {
            *ptr = offset[num3];
            ptr += 2;
            num3 += gap;
        }
    }
    /// <summary>
    /// In case 0 the sn even slots are lowered first by (left odd + right odd + 2) &gt;&gt; 2, then
    /// the dn odd slots are raised by (left even + right even) &gt;&gt; 1. In case 1 the roles of
    /// the slots swap. Neighbours past either end are clamped to the nearest valid slot. For
    /// example, neighbours 5 and 6 give (5+6+2)&gt;&gt;2 = 3.
    /// </summary>
    public static unsafe void Lift53(int* a, int dn, int sn, int cas)
    {
        if (cas == 0)
        {
            if (dn > 0 || sn > 1)
            {
                int num;
                // Fast path for equal counts, where only the first even slot and the last odd slot
                // need clamped neighbours, so the loops skip the per-element bounds tests.
                if (sn == dn && dn > 2)
                {
                    *a -= (a[1] + a[1] + 2 >> 2);
                    for (num = 1; num < sn; num++)
                    {
                        a[num << 1] -= (a[1 + (num - 1 << 1)] + a[1 + (num << 1)] + 2 >> 2);
                    }
                    a[1] += (*a + a[2] >> 1);
                    for (num = 1; num < dn - 1; num++)
                    {
                        a[1 + (num << 1)] += (a[num << 1] + a[num + 1 << 1] >> 1);
                    }
                    a[1 + (dn - 1 << 1)] += (a[dn - 1 << 1] + a[sn - 1 << 1] >> 1);
                }
                else if (dn + 1 == sn)
                {
                    *a -= (a[1] + a[1] + 2 >> 2);
                    for (num = 1; num < sn - 1; num++)
                    {
                        a[num << 1] -= (a[1 + (num - 1 << 1)] + a[1 + (num << 1)] + 2 >> 2);
                    }
                    // With one more even than odd slot, the last even slot has only one odd
                    // neighbour, which is used twice.
                    a[sn - 1 << 1] -= (a[1 + (sn - 1 - 1 << 1)] + a[1 + (dn - 1 << 1)] + 2 >> 2);
                    a[1] += (*a + a[2] >> 1);
                    for (num = 1; num < dn; num++)
                    {
                        a[1 + (num << 1)] += (a[num << 1] + a[num + 1 << 1] >> 1);
                    }
                }
                else
                {
                    // General path for other count pairs: each neighbour index is clamped through
                    // nested conditionals.
                    for (num = 0; num < sn; num++)
                    {
                        a[num << 1] -= (((num - 1 < 0) ? a[1] : ((num - 1 >= dn) ? a[1 + (dn - 1 << 1)] : a[1 + (num - 1 << 1)])) + ((num < 0) ? a[1] : ((num >= dn) ? a[1 + (dn - 1 << 1)] : a[1 + (num << 1)])) + 2 >> 2);
                    }
                    for (num = 0; num < dn; num++)
                    {
                        a[1 + (num << 1)] += (((num < 0) ? *a : ((num >= sn) ? a[sn - 1 << 1] : a[num << 1])) + ((num + 1 < 0) ? *a : ((num + 1 >= sn) ? a[sn - 1 << 1] : a[num + 1 << 1])) >> 1);
                    }
                }
                return;
            }
        }
        else
        {
            if (sn > 0)
            {
                // Fast path in case 1 for one more even slot than odd, where the first and last
                // even slots reuse a single odd neighbour.
                if (dn == sn + 1)
                {
                    a[1] -= (*a + a[2] + 2 >> 2);
                    for (int num = 1; num < sn; num++)
                    {
                        a[1 + (num << 1)] -= (a[num << 1] + a[num + 1 << 1] + 2 >> 2);
                    }
                    *a += (a[1] + a[1] >> 1);
                    for (int num = 1; num < dn - 1; num++)
                    {
                        a[num << 1] += (a[1 + (num << 1)] + a[1 + (num - 1 << 1)] >> 1);
                    }
                    a[dn - 1 << 1] += (a[1 + (sn - 1 << 1)] + a[1 + (sn - 1 << 1)] >> 1);
                    return;
                }
                for (int num = 0; num < sn; num++)
                {
                    a[1 + (num << 1)] -= (((num < 0) ? *a : ((num >= dn) ? a[dn - 1 << 1] : a[num << 1])) + ((num + 1 < 0) ? *a : ((num + 1 >= dn) ? a[dn - 1 << 1] : a[num + 1 << 1])) + 2 >> 2);
                }
                for (int num = 0; num < dn; num++)
                {
                    a[num << 1] += (((num < 0) ? a[1] : ((num >= sn) ? a[1 + (sn - 1 << 1)] : a[1 + (num << 1)])) + ((num - 1 < 0) ? a[1] : ((num - 1 >= sn) ? a[1 + (sn - 1 << 1)] : a[1 + (num - 1 << 1)])) >> 1);
                }
                return;
            }
            // A lone sample in an even slot is halved with an arithmetic shift, which rounds
            // toward negative infinity, so -3 becomes -2.
            if (sn == 0 && dn == 1)
            {
                *a >>= 1;
            }
        }
    }
    /// <summary>
    /// Multiplies the four lanes of num arrays at indices low, low+2, low+4, and so on by step.
    /// </summary>
    private static void ScaleBands(float[][] fst, int low, int num, float step)
    {
        for (int i = 0; i < num; i++)
        {
            float[] array = fst[(i << 1) + low];
            array[0] *= step;
            array[1] *= step;
            array[2] *= step;
            array[3] *= step;
        }
    }
    /// <summary>
    /// Adds step times the sum of two neighbours to the entries at l2-1, l2+1, and so on. The first
    /// s2n entries use f1[l1] and f2[l2], and each iteration then shifts the left neighbour to the
    /// old right neighbour.
    /// </summary>
    private static void LiftStep(float[][] f1, int l1, float[][] f2, int l2, int s1n, int s2n, float step)
    {
        int i;
        for (i = 0; i < s2n; i++)
        {
            float[] array = f1[l1];
            float num = array[0];
            float num2 = array[1];
            float num3 = array[2];
            float num4 = array[3];
            float[] array2 = f2[-1 + l2];
            float num5 = array2[0];
            float num6 = array2[1];
            float num7 = array2[2];
            float num8 = array2[3];
            float[] array3 = f2[l2];
            float num9 = array3[0];
            float num10 = array3[1];
            float num11 = array3[2];
            float num12 = array3[3];
            array2[0] = num5 + (num + num9) * step;
            array2[1] = num6 + (num2 + num10) * step;
            array2[2] = num7 + (num3 + num11) * step;
            array2[3] = num8 + (num4 + num12) * step;
            f1 = f2;
            l1 = l2;
            l2 += 2;
        }
        // The remaining entries, up to s1n, have only the last neighbour, so it is counted twice
        // by doubling step once, with its product computed before the loop.
        if (s2n < s1n)
        {
            step += step;
            float[] array4 = f1[l1];
            float num13 = array4[0] * step;
            float num14 = array4[1] * step;
            float num15 = array4[2] * step;
            float num16 = array4[3] * step;
            while (s2n < s1n)
            {
                float[] array5 = f2[-1 + l2];
                array5[0] += num13;
                array5[1] += num14;
                array5[2] += num15;
                array5[3] += num16;
                l2 += 2;
                s2n++;
            }
        }
    }
}
internal sealed class TreeNode12
{
    private uint low;
    private uint high;
    private TreeNode12 left;
    private TreeNode12 right;
    /// <summary>
    /// Both constructors leave index at -1 until SetIndex is called.
    /// </summary>
    private int index = -1;
    public TreeNode12(uint v, uint c, TreeNode12 f, TreeNode12 next_node)
    {
        this.low = v;
        this.high = c;
        this.left = f;
        this.right = next_node;
    }
    public TreeNode12()
    {
    }
    public uint GetLow()
    {
        return this.low;
    }
    public void SetLow(uint v)
    {
        this.low = v;
    }
    public uint GetHigh()
    {
        return this.high;
    }
    public void SetHigh(uint c)
    {
        this.high = c;
    }
    public TreeNode12 GetLeft()
    {
        return this.left;
    }
    public void SetLeft(TreeNode12 f)
    {
        this.left = f;
    }
    public TreeNode12 GetRight()
    {
        return this.right;
    }
    public void SetRight(TreeNode12 next_node)
    {
        this.right = next_node;
    }
    public int GetIndex()
    {
        return this.index;
    }
    public void SetIndex(int i)
    {
        this.index = i;
    }
}
internal sealed class Extent : Element5
{
    private int width;
    private int height;
    public int GetWidth()
    {
        return this.width;
    }
    public void SetWidth(int v)
    {
        this.width = v;
    }
    public int GetHeight()
    {
        return this.height;
    }
    public void SetHeight(int v)
    {
        this.height = v;
    }
}
internal sealed class SizeRecordHandler : ProcessorBase2
{
    /// <summary>
    /// The element must be a ValueItem; anything else raises ArgumentException naming this handler
    /// and the element's actual type.
    /// </summary>
    public override void Process(Element5 a, bool b, IRenderState c)
    {
        ValueItem valueItem = null;
        ValueItem val = a as ValueItem;
        if (val != null)
        {
            valueItem = val;
        }
        if (valueItem == null)
        {
            throw new ArgumentException(this.GetType().Name + ResourceStrings2.GetString(-923761204) + a.GetType().Name);
        }
        // The value from fgdm() is wrapped in a Size and converted by
        // GeometryConverter3.ToInternal before being passed to dkse on the brush's bfcg() result.
        c.GetBrush().bfcg().dkse(GeometryConverter3.ToInternal(new ZenviNor.Size(valueItem.fgdm())));
    }
}
[StringValue]
internal sealed class GroupNode2 : ContainerSegment
{
    private readonly List<ContainerSegment> children = new List<ContainerSegment>();
    public GroupNode2(CadName a) : base(a)
    {
    }
    public override int GetPayloadSize()
    {
        return 1868720672;
    }
    /// <summary>
    /// List.ToArray returns a new array, so changes a caller makes to it do not reach the children
    /// list.
    /// </summary>
    public ContainerSegment[] GetChildren()
    {
        return this.children.ToArray();
    }
    /// <summary>
    /// A null array just empties the list.
    /// </summary>
    public void SetChildren(ContainerSegment[] value)
    {
        this.children.Clear();
        if (value != null)
        {
            this.children.AddRange(value);
        }
    }
    /// <summary>
    /// Counts the header, two 4-byte fields, and each child's record count minus its own header
    /// size. For example, a header of 8 with children of 20 and 30 whose headers are 8 gives
    /// 8+4+4+12+22 = 50.
    /// </summary>
    public override int GetRecordCount()
    {
        int num = 0;
        num += this.GetHeader().GetSize();
        num = 4 + num;
        num = 4 + num;
        foreach (ContainerSegment current in this.children)
        {
            num += current.GetRecordCount() - current.GetHeader().GetSize();
        }
        return num;
    }
    /// <summary>
    /// Writes the big-endian constant, then the child count, then each child in list order; the two
    /// 4-byte fields match the two additions in GetRecordCount.
    /// </summary>
    protected override void __n73cb3aacec2c20472b9b6f77(StreamContainer writer)
    {
        writer.Write(BigEndianConverter.Int32ToBigEndianBytes(1868720672));
        if (this.GetChildren() != null)
        {
            writer.Write(BigEndianConverter.Int32ToBigEndianBytes(this.GetChildren().Length));
            ContainerSegment[] array = this.GetChildren();
            for (int i = 0; i < array.Length; i++)
            {
                ContainerSegment segment = array[i];
                segment.Parse(writer);
            }
            return;
        }
        writer.Write(new byte[4]);
    }
}
internal sealed class RunLengthBitWriter : ScanlineBase, IBitState
{
    private readonly int top;
    private readonly int left;
    private readonly int right;
    private readonly int lineLength;
    private readonly bool inverted;
    private int row;
    private int column;
    private int fillColor;
    private byte[] buffer;
    private Rectangle bounds;
    private int bitIndex;
    private int bitLimit;
    private int targetRow;
    public RunLengthBitWriter(Rectangle area, int p, int startRow, bool hv) : base(p, hv)
    {
        this.lineLength = p;
        this.top = area.Top;
        this.left = area.Left;
        this.right = area.Right;
        this.row = startRow;
        this.inverted = hv;
        this.fillColor = 0;
    }
    /// <summary>
    /// True only at the start of a line, before any run has moved the column.
    /// </summary>
    public bool IsVisible()
    {
        return this.column == 0;
    }
    public bool IsClosed()
    {
        return this.column >= this.lineLength;
    }
    /// <summary>
    /// Returns the current row counter, not a width.
    /// </summary>
    public int GetWidth()
    {
        return this.row;
    }
    /// <summary>
    /// True while the bit position is below bitLimit, meaning the buffer can still take bits.
    /// </summary>
    public bool IsFilled()
    {
        return this.bitIndex < this.bitLimit;
    }
    /// <summary>
    /// Moves to the next row and clears the inherited run counts, index and total, keeping the
    /// counts array at the same length.
    /// </summary>
    public void Reset()
    {
        this.row++;
        this.column = 0;
        this.currentIndex = 0;
        this.counts = new int[this.counts.Length];
        this.totalCount = 0;
    }
    /// <summary>
    /// Credits the rest of the current line to the current count and picks fill colour 1 unless
    /// relative_pos equals forwardTable[0]. It then pads every row up to num_zeros.
    /// </summary>
    public void SetRange(int num_zeros, int relative_pos)
    {
        this.counts[this.totalCount] += this.lineLength - this.column;
        this.fillColor = ((relative_pos != this.forwardTable[0]) ? 1 : 0);
        this.targetRow = num_zeros;
        this.FillSkippedRows();
    }
    /// <summary>
    /// The count credit is capped at the columns left in the line, while the column itself advances
    /// by the full run.
    /// </summary>
    public void RemoveAt(int data_length)
    {
        this.counts[this.totalCount] += Math.Min(data_length, this.lineLength - this.column);
        if (data_length > 0)
        {
            if (this.row >= this.top)
            {
                int num = data_length;
                // Only the part of the run inside [left, right) is written, capped by the bits
                // still free. For example, column 10, run 20, left 15 and right 25 give min(30,25)
                // - max(10,15) = 10 bits.
                num = Math.Min(num + this.column, this.right) - Math.Max(this.column, this.left);
                num = Math.Min(this.bitLimit - this.bitIndex, num);
                if (num > 0)
                {
                    int num2 = this.bitIndex + num;
                    while (this.bitIndex < num2)
                    {
                        this.WriteBit(this.currentIndex);
                        this.AdvanceBit();
                    }
                }
            }
            this.column += data_length;
        }
    }
    private void FillSkippedRows()
    {
        if (this.row < this.targetRow)
        {
            int num = this.bounds.Top;
            // Row and column positions here are measured from bounds.Top with a width of
            // right-left. This gives the number of bits from the current position to the start of
            // targetRow.
            int num2 = (this.targetRow - num) * (this.right - this.left) - this.bitIndex;
            num2 = Math.Min(num2, this.bitLimit - this.bitIndex);
            for (int i = 0; i < num2; i++)
            {
                this.WriteBit(this.fillColor);
                this.AdvanceBit();
            }
            this.row = this.bitIndex / (this.right - this.left) + num;
            this.column = this.bitIndex % (this.right - this.left) + this.bounds.Left;
            // Landing exactly at the start of targetRow marks the previous line as full, so
            // IsClosed is true and the next Reset steps row back up to targetRow.
            if (this.column == this.bounds.Left && this.targetRow == this.row)
            {
                this.row--;
                this.column = this.lineLength;
                this.fillColor = 0;
            }
        }
    }
    private void AdvanceBit()
    {
        this.bitIndex++;
        // Gives the bits per buffer row. When the position within a row reaches bounds.Width, it
        // jumps to the next row's start, skipping the padding bits. For example, 40 bytes over 10
        // rows gives 32 bits per row, so with width 30, index 30 jumps to 32.
        int num = this.buffer.Length / this.bounds.Height * 8;
        if (this.bitIndex % num >= this.bounds.Width)
        {
            this.bitIndex = (this.bitIndex / num + 1) * num;
        }
    }
    private void WriteBit(int c)
    {
        // A set bit means a nonzero colour, or zero when inverted. Bits fill each byte from the
        // least significant bit upward, and the bit is cleared otherwise.
        bool flag = this.inverted ? (c == 0) : (c > 0);
        int num = this.bitIndex / 8;
        int num2 = this.bitIndex % 8;
        if (flag)
        {
            this.buffer[num] |= (byte)(1 << num2);
            return;
        }
        this.buffer[num] &= (byte)(255 ^ 1 << num2);
    }
}

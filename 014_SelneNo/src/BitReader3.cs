/*
 * Reads bits most-significant first from a byte range held in a ShapeSettings value. Its first int
 * is the range start, the second the end, the third the next byte to load, the fourth a 16-bit bit
 * buffer and the fifth the count of unread bits in it. SetState must load these fields before any
 * read. ReadBit refills one byte at a time through FillBuffer, where a byte that follows 0xFF
 * yields only 7 bits. ReadBits, ReadUnary, ReadDistanceCode and ComputeLowLink all build on
 * ReadBit.
 */
using System.Collections.Generic;

internal sealed class BitReader3
{
   public static void SetState(ref ShapeSettings state, byte[] data, int offset, int length)
   {
      state.SetFirstInt(offset);
      state.SetSecondInt(offset + length);
      state.SetThirdInt(offset);
      // Starting with zero unread bits makes the first ReadBit call load a byte.
      state.SetFourthInt(0);
      state.SetFifthInt(0);
      state.SetPayload(data);
   }

   public static int ReadBits(ref ShapeSettings state, uint count)
   {
      int num1 = 0;
      // The index counts down, and uint wraparound below zero ends the loop. For bits 1,0,1 and
      // count 3 the result is 4|0|1 = 5; a count of 0 runs no iterations and returns 0.
      for (uint bit = count - 1; bit < count; --bit)
        num1 |= BitReader3.ReadBit(ref state) << (int) bit;
      return num1;
   }

   public static int ReadBit(ref ShapeSettings state)
   {
      // Past the end of the range, FillBuffer still sets a bit count but adds no byte, so the
      // reads that follow return 0 bits.
      if (state.GetFifthInt() == 0)
        BitReader3.FillBuffer(ref state);
      state.SetFifthInt(state.GetFifthInt() - 1);
      return state.GetFourthInt() >> state.GetFifthInt() & 1;
   }

   /// <summary>
   /// Drops any unread bits. If the last loaded byte was not 0xFF, it returns true at once.
   /// Otherwise it loads the following byte, drops its bits as well, and returns false only when no
   /// byte was left to load.
   /// </summary>
   public static bool AtEndMarker(ref ShapeSettings state)
   {
      state.SetFifthInt(0);
      if ((state.GetFourthInt() & (int) byte.MaxValue) != (int) byte.MaxValue)
        return true;
      if (!BitReader3.FillBuffer(ref state))
        return false;
      state.SetFifthInt(0);
      return true;
   }

   /// <summary>
   /// Number of bytes loaded since the range start.
   /// </summary>
   public static long GetBytePosition(ShapeSettings state) => (long) state.GetThirdInt() - (long) state.GetFirstInt();

   /// <summary>
   /// Walks from the node at index up to its root, then back down the same path, so each node's Low
   /// is at least its parent's. At each node it reads bits while low is below both limit and the
   /// node's Value: a 1 stores low as the Value, a 0 adds one to low. Example: limit 3 and a root
   /// with Low 0 and Value above 3; bits 0 then 1 leave the root with Value 1 and Low 1.
   /// </summary>
   public static int ComputeLowLink(ref ShapeSettings state, ref TreeLayout layout, uint index, int limit)
   {
      GraphNode node = layout.Nodes[(int) index];
      Stack<GraphNode> nodeStack = new Stack<GraphNode>();
      while (node.Parent != null)
      {
         nodeStack.Push(node);
         node = node.Parent;
      }
      int low = 0;
      while (true)
      {
        // Carries the larger of the running value and the stored Low downward, raising the node's
        // Low when the parent's value is larger.
        if (low > node.Low)
          node.Low = low;
        else
          low = node.Low;
        while (low < limit && low < node.Value)
        {
          if (BitReader3.ReadBits(ref state, 1U) != 0)
            node.Value = low;
          else
            ++low;
        }
        node.Low = low;
        if (nodeStack.Count != 0)
          node = nodeStack.Pop();
        else
          break;
      }
      // The loop ends on the node at index. The method returns 1 when that node's Value ended
      // below limit, otherwise 0.
      return node.Value >= limit ? 0 : 1;
   }

   /// <summary>
   /// Prefix code: 0 gives 1; 10 gives 2; 11 plus 2 bits v&lt;3 gives 3..5. v=3 plus 5 bits w&lt;31
   /// gives 6..36, and w=31 plus 7 more bits gives 37..164. For example, 11 11 00101 yields 6+5 =
   /// 11.
   /// </summary>
   public static int ReadDistanceCode(ref ShapeSettings state)
   {
      if (BitReader3.ReadBits(ref state, 1U) == 0)
        return 1;
      if (BitReader3.ReadBits(ref state, 1U) == 0)
        return 2;
      int num1;
      // Each loop body returns, so these while loops run at most once.
      while ((num1 = BitReader3.ReadBits(ref state, 2U)) == 3)
      {
        int num2;
        while ((num2 = BitReader3.ReadBits(ref state, 5U)) == 31)
        {
          int num3 = BitReader3.ReadBits(ref state, 7U);
          return 37 + num3;
        }
        return 6 + num2;
      }
      return 3 + num1;
   }

   /// <summary>
   /// Counts the 1 bits before the first 0, so 1,1,0 gives 2. Reads past the range end return 0,
   /// which stops the count there.
   /// </summary>
   public static uint ReadUnary(ref ShapeSettings state)
   {
      uint num = 0;
      for (; BitReader3.ReadBits(ref state, 1U) != 0; ++num)
        ;
      return num;
   }

   private static bool FillBuffer(ref ShapeSettings state)
   {
      // Moves the previous byte into bits 8 to 15 so the next line can test it. If that byte was
      // 0xFF the buffer is 0xFF00, only 7 bits are counted, and the new byte's top bit is skipped.
      state.SetFourthInt(state.GetFourthInt() << 8 & (int) ushort.MaxValue);
      state.SetFifthInt(state.GetFourthInt() == 65280 ? 7 : 8);
      if (state.GetThirdInt() >= state.GetSecondInt())
        return false;
      int position = state.GetThirdInt();
      state.SetThirdInt(position + 1);
      state.SetFourthInt(state.GetFourthInt() | state.GetPayload()[position]);
      return true;
   }
}

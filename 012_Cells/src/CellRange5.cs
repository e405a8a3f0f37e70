internal sealed partial class CellRange5 : DefinedName
{
   /// <summary>
   /// StartColumn and StartRow are set for single-cell and column-span ranges, EndColumn and EndRow
   /// for single-cell and row-span ones; a field its branch does not set stays 0.
   /// </summary>
   internal int StartColumn;
   internal int StartRow;
   internal int EndColumn;
   internal int EndRow;
   /// <summary>
   /// Bit flags: 1 selected, 4 column span, 8 single cell, 16 frozen, 32 wrapped. GetStyleIndex and
   /// SetStyleIndex read and replace the whole byte, so SetStyleIndex overwrites every one of these
   /// bits.
   /// </summary>
   private byte flags;

   internal CellRange5(int a, int b, CellRange6 e, Worksheet2 g, bool r, bool t, string v, string x, bool y, bool @as) : base(a, b, e)
   {
      // auqj is built from the position a, b and the negated apos() result of the workbook.
      this.auqj = FormulaParser.BuildPtgBytes(a, b, !g.workbook.opi().apos(), 2);
      this.SetFrozen(y);
      this.SetWrapped(@as);
      if (r)
      {
         this.SetSingleCell(true);
         this.ParseStart(v);
         this.ParseEnd(x);
      }
      else if (t)
      {
         this.SetSingleCell(false);
         this.SetColumnSpan(true);
         this.ParseStart(v);
      }
      else
      {
         this.SetSingleCell(false);
         this.SetColumnSpan(false);
         this.ParseEnd(v);
      }
   }

   internal CellRange5(int a, int b, CellRange6 e, Worksheet2 g, bool r, bool t, int v, int x, int y, int @as, bool by,
      bool cl) : base(a, b, e)
   {
      this.auqj = FormulaParser.BuildPtgBytes(a, b, !g.workbook.opi().apos(), 2);
      this.SetFrozen(by);
      this.SetWrapped(cl);
      if (r)
      {
         this.SetSingleCell(true);
         this.StartColumn = v;
         this.StartRow = x;
         this.EndColumn = y;
         this.EndRow = @as;
      }
      else if (t)
      {
         this.SetSingleCell(false);
         this.SetColumnSpan(true);
         this.StartColumn = v;
         this.StartRow = x;
      }
      else
      {
         this.SetSingleCell(false);
         this.SetColumnSpan(false);
         this.EndColumn = v;
         this.EndRow = x;
      }
   }

   /// <summary>
   /// The new instance has the same auqm and auqn and a separate CellRange6 built from bnmg. Base
   /// state is copied through auqr, and coordinates and flags through CopyFrom.
   /// </summary>
   internal override FormulaCell2 Clone()
   {
      CellRange5 copy = new CellRange5(auqm, auqn, CellRange6.bhmg(bnmg));
      copy.auqr(this);
      copy.CopyFrom(this);
      return copy;
   }

   /// <summary>
   /// Copies the coordinates and the whole flag byte; auqj and base state are left to the caller.
   /// </summary>
   internal void CopyFrom(CellRange5 a)
   {
      this.StartColumn = a.StartColumn;
      this.StartRow = a.StartRow;
      this.EndColumn = a.EndColumn;
      this.EndRow = a.EndRow;
      this.flags = a.flags;
   }

   internal override bool IsComplete()
   {
      return true;
   }

   internal override bool AllowsResize(bool a)
   {
      return false;
   }

   internal override bool AllowsMerge(bool a)
   {
      return true;
   }

   /// <summary>
   /// Anchors the copy at (a, b) and keeps the extents, so with bhmg() = 3 and a = 10 the new end
   /// is 12. Coordinates and flags are copied as they are, while auqj is passed through
   /// Buffer2.azrt with -1 and the copy context r.
   /// </summary>
   internal override FormulaCell2 CloneWithTransform(int a, int b, Workbook3 e, Workbook3 g, CopyContext r)
   {
      CellRange5 copy = new CellRange5(a, b,
         CellRange6.bhma(a, b, a + this.bnmg.bhmg() - 1, b + this.bnmg.bhmh() - 1));
      copy.aurc(this);
      copy.auqp(0);
      copy.StartColumn = this.StartColumn;
      copy.StartRow = this.StartRow;
      copy.EndColumn = this.EndColumn;
      copy.EndRow = this.EndRow;
      copy.auqj = Buffer2.azrt(this.auqj, -1, r);
      copy.flags = this.flags;
      return copy;
   }

   /// <summary>
   /// Returns the full flags byte, including the selected, span, single-cell, frozen and wrapped
   /// bits.
   /// </summary>
   internal byte GetStyleIndex()
   {
      return this.flags;
   }

   internal void SetStyleIndex(byte a)
   {
      this.flags = a;
   }

   internal bool IsSelected()
   {
      return (this.flags & 1) != 0;
   }

   /// <summary>
   /// Each setter sets its bit with OR and clears it with AND against the complement mask, here 254
   /// for bit 1, leaving the other bits unchanged.
   /// </summary>
   internal void SetSelected(bool a)
   {
      if (a)
      {
         this.flags = (byte) (this.flags | 1);
      }
      else
      {
         this.flags = (byte) (this.flags & 254);
      }
   }

   internal bool IsFrozen()
   {
      return (this.flags & 16) != 0;
   }

   internal void SetFrozen(bool a)
   {
      if (a)
      {
         this.flags = (byte) (this.flags | 16);
      }
      else
      {
         this.flags = (byte) (this.flags & 239);
      }
   }

   internal bool IsWrapped()
   {
      return (this.flags & 32) != 0;
   }

   internal void SetWrapped(bool a)
   {
      if (a)
      {
         this.flags = (byte) (this.flags | 32);
      }
      else
      {
         this.flags = (byte) (this.flags & 223);
      }
   }

   internal bool IsSingleCell()
   {
      return (this.flags & 8) != 0;
   }

   internal void SetSingleCell(bool a)
   {
      if (a)
      {
         this.flags = (byte) (this.flags | 8);
      }
      else
      {
         this.flags = (byte) (this.flags & 247);
      }
   }

   /// <summary>
   /// A single-cell range counts as both a column span and a row span, so ToStartAddress and
   /// ToEndAddress both give addresses for it.
   /// </summary>
   internal bool IsColumnSpan()
   {
      if (this.IsSingleCell())
      {
         return true;
      }

      return (this.flags & 4) != 0;
   }

   internal void SetColumnSpan(bool a)
   {
      if (a)
      {
         this.flags = (byte) (this.flags | 4);
      }
      else
      {
         this.flags = (byte) (this.flags & 251);
      }
   }

   /// <summary>
   /// Outside single-cell mode, this and IsColumnSpan are exact opposites because both read bit 4.
   /// </summary>
   internal bool IsRowSpan()
   {
      if (this.IsSingleCell())
      {
         return true;
      }

      return (this.flags & 4) == 0;
   }

   /// <summary>
   /// Returns null unless IsColumnSpan holds; otherwise formats StartColumn and StartRow through
   /// DateConverter3.bbyy.
   /// </summary>
   internal string ToStartAddress()
   {
      if (!this.IsColumnSpan())
      {
         return null;
      }

      return DateConverter3.bbyy(this.StartColumn, this.StartRow);
   }

   /// <summary>
   /// Resets the start to 0, 0 before parsing, so a null parser result leaves 0, 0. A component
   /// returned as -1 also becomes 0, so a result of {3, -1} gives StartColumn 3 and StartRow 0. The
   /// whole string is scanned, with 1048575 and 16383 passed as limits, and a null string throws on
   /// ToCharArray.
   /// </summary>
   internal void ParseStart(string a)
   {
      this.StartRow = 0;
      this.StartColumn = 0;
      int[] parts = DateConverter3.bbyy(a.ToCharArray(), 0, a.Length - 1, true, 1048575, 16383);
      if (parts != null)
      {
         this.StartColumn = parts[0] == -1 ? 0 : parts[0];
         this.StartRow = parts[1] == -1 ? 0 : parts[1];
      }
   }

   /// <summary>
   /// Returns null unless IsRowSpan holds, which outside single-cell mode means the column-span bit
   /// is clear.
   /// </summary>
   internal string ToEndAddress()
   {
      if (!this.IsRowSpan())
      {
         return null;
      }

      return DateConverter3.bbyy(this.EndColumn, this.EndRow);
   }

   /// <summary>
   /// Mirrors ParseStart for the End fields, with the same reset to 0 and the same -1-to-0 rule.
   /// </summary>
   internal void ParseEnd(string a)
   {
      this.EndRow = 0;
      this.EndColumn = 0;
      int[] parts = DateConverter3.bbyy(a.ToCharArray(), 0, a.Length - 1, true, 1048575, 16383);
      if (parts != null)
      {
         this.EndColumn = parts[0] == -1 ? 0 : parts[0];
         this.EndRow = parts[1] == -1 ? 0 : parts[1];
      }
   }

   /// <summary>
   /// After the base update, a stored column moves by b when the insertion column a is at or before
   /// it. A negative e applies the shift on every row; otherwise the band e..g must contain that
   /// coordinate's row. Shifted columns are capped at 1048575, so StartColumn 5 with a 2, b 3 and e
   /// -1 becomes 8.
   /// </summary>
   internal override void ApplyInsertion(int a, int b, int e, int g)
   {
      base.ApplyInsertion(a, b, e, g);
      if (this.IsColumnSpan())
      {
         if (a <= this.StartColumn)
         {
            if (e < 0 || e <= this.StartRow && g >= this.StartRow)
            {
               this.StartColumn += b;
               if (this.StartColumn > 1048575)
               {
                  this.StartColumn = 1048575;
               }
            }
         }
      }

      if (this.IsRowSpan() && a <= this.EndColumn)
      {
         if (e < 0 || e <= this.EndRow && g >= this.EndRow)
         {
            this.EndColumn += b;
            if (this.EndColumn > 1048575)
            {
               this.EndColumn = 1048575;
            }
         }
      }

      // bnmg moves only when e is negative or e..g covers its rows bhly through bhlz. bhlx moves
      // when a is at or before it, but bhlw only when a is also at or before bhlw, so an insertion
      // inside the range widens it. bhlw 2, bhlx 6, a 4, b 2 gives 2..8, while a 1 gives 4..8.
      if (e < 0 || e <= this.bnmg.bhly && g >= this.bnmg.bhlz)
      {
         if (a <= this.bnmg.bhlx)
         {
            if (a <= this.bnmg.bhlw)
            {
               this.bnmg.bhlw += b;
            }

            this.bnmg.bhlx += b;
            if (this.bnmg.bhlx > 1048575)
            {
               this.bnmg.bhlx = 1048575;
            }
         }
      }
   }

   /// <summary>
   /// Same pattern as ApplyInsertion with the axes swapped. Row coordinates move by b when a is at
   /// or before them, the band e..g is checked against columns, and shifted rows are capped at
   /// 16383. b is added as given, so its sign sets the direction.
   /// </summary>
   internal override void ApplyDeletion(int a, int b, int e, int g)
   {
      base.ApplyDeletion(a, b, e, g);
      if (this.IsColumnSpan())
      {
         if (a <= this.StartRow)
         {
            if (e < 0 || e <= this.StartColumn && g >= this.StartColumn)
            {
               this.StartRow += b;
               if (this.StartRow > 16383)
               {
                  this.StartRow = 16383;
               }
            }
         }
      }

      if (this.IsRowSpan() && a <= this.EndRow)
      {
         if (e < 0 || e <= this.EndColumn && g >= this.EndColumn)
         {
            this.EndRow += b;
            if (this.EndRow > 16383)
            {
               this.EndRow = 16383;
            }
         }
      }

      // bnmg moves when e is negative or e..g covers columns bhlw through bhlx; bhlz follows when
      // a is at or before it, and bhly only when a is also at or before bhly.
      if (e < 0 || e <= this.bnmg.bhlw && g >= this.bnmg.bhlx)
      {
         if (a <= this.bnmg.bhlz)
         {
            if (a <= this.bnmg.bhly)
            {
               this.bnmg.bhly += b;
            }

            this.bnmg.bhlz += b;
            if (this.bnmg.bhlz > 16383)
            {
               this.bnmg.bhlz = 16383;
            }
         }
      }
   }
}

/*
 * Evaluates the formula cells of a CellRange5 inside an EvalContext, one cell per ApplyLayout
 * call. Each call opens an EvaluationScope, which saves the context's value slots, stamp and
 * CellTracker fields, installs this evaluator's own, and restores the saved ones on Dispose.
 * ProcessCell loads or reuses the current cell through LoadCell and ResolveCell. FinishCell then
 * maps the row, start and end cells into the tracker, checks stack depth and computes the result
 * with auqp. The start and end tables are shared with other evaluators through the tracker's mua
 * table, keyed by the offset ticks, and a call arriving while IsPending is set runs in a copied
 * EvalContext.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class FormulaEvaluator2 : ScaledBarBase
{
   /// <summary>
   /// ProcessCell compares the listener's cellIndex with the incoming cell's auqm to decide whether
   /// the already loaded current cell can be reused.
   /// </summary>
   private FormulaEvaluator2.TrackingListener listener;
   /// <summary>
   /// One slot array per sheet, allocated by the first EvaluationScope and installed as the
   /// context's ValueSlots; Dispose writes non-null slots back to the sheet cells.
   /// </summary>
   private ValueSlot[][] valueSlots;
   /// <summary>
   /// Snapshot of the tracker's mud table, taken only when tracing was on at the first slot
   /// allocation; Dispose refills mud from it.
   /// </summary>
   private object[] savedKeys;
   private object[] savedValues;
   /// <summary>
   /// currentCell and extendedCell start as the Empty2 sentinel rather than null.
   /// </summary>
   private Cell2 currentCell;
   private Cell2 extendedCell;
   /// <summary>
   /// Tracking flags and tables of the enclosing evaluation, captured by EvaluationScope before it
   /// installs this evaluator's own and put back on Dispose; FinishCell marks keys in these outer
   /// tables.
   /// </summary>
   private bool outerTracksStart;
   private bool outerTracksEnd;
   private Hashtable outerStartTable;
   private Hashtable outerEndTable;
   /// <summary>
   /// One cached cell per row of the range, indexed by auqn minus LastRow; its length is bhmh() +
   /// 1.
   /// </summary>
   private readonly Cell2[] rowCells;
   /// <summary>
   /// Null when the matching offset is absent; otherwise the table registered in CellTracker.mua
   /// under that offset's ticks.
   /// </summary>
   private readonly Hashtable startTable;
   private readonly Hashtable endTable;
   /// <summary>
   /// A short, so after 32767 it wraps to -32768 in an unchecked context.
   /// </summary>
   private short recalcCounter;

   internal FormulaEvaluator2(CellRange5 a, EvalContext b) : base(a, b)
   {
      CellRange6 range = a.bnmh();
      this.rowCells = new Cell2[range.bhmh() + 1];
      object[] slots = this.rowCells;
      // Every row entry starts as the Empty2 sentinel.
      ArrayHelper.Fill(slots, 0, this.rowCells.Length, ArgumentSentinels.Empty2);
      this.currentCell = ArgumentSentinels.Empty2;
      this.listener = new FormulaEvaluator2.TrackingListener(this);
      this.extendedCell = ArgumentSentinels.Empty2;
      // mua is created by the first evaluator that finds it missing.
      if (b.akqh.CellTracker.mua == null)
      {
         b.akqh.CellTracker.mua = new Hashtable();
      }

      // The first evaluator with a given StartOffsetTicks creates and registers the table; later
      // ones with the same key reuse it.
      if (this.HasStartOffset)
      {
         object existing = b.akqh.CellTracker.mua[this.StartOffsetTicks];
         if (existing == null)
         {
            this.startTable = new Hashtable();
            b.akqh.CellTracker.mua.Add(this.StartOffsetTicks, this.startTable);
         }
         else
         {
            this.startTable = (Hashtable) existing;
         }
      }
      else
      {
         this.startTable = null;
      }

      if (this.HasEndOffset)
      {
         object existing = b.akqh.CellTracker.mua[this.EndOffsetTicks];
         if (existing == null)
         {
            this.endTable = new Hashtable();
            b.akqh.CellTracker.mua.Add(this.EndOffsetTicks, this.endTable);
         }
         else
         {
            this.endTable = (Hashtable) existing;
         }
      }
      else
      {
         this.endTable = null;
      }
   }

   /// <summary>
   /// RecordSlotValue runs before the try, so it happens even when the visible branch returns
   /// early, and the scope is disposed on every path through the try.
   /// </summary>
   internal override void ApplyLayout(FormulaCell2 a)
   {
      FormulaEvaluator2.EvaluationScope scope = new FormulaEvaluator2.EvaluationScope(this);
      this.HostPlot.akqh.RecordSlotValue(this.HostPlot.akqf, a);
      try
      {
         // Visible case: scans a copy of bdyd with bhly and bhlw lowered by one, feeding the
         // listener, and returns without evaluating the cell or lowering bdye.
         if (this.IsVisible)
         {
            CellRange6 range = CellRange6.bhmg(this.bdyd);
            range.bhly--;
            range.bhlw--;
            this.HostPlot.akpt.aifk(range, range.bhlw, range.bhly, this.listener, false, false);
            return;
         }

         // Nested call during a running evaluation: evaluates in a copy of HostPlot, then puts
         // back the saved context and currentCell so the outer evaluation continues with its own
         // state.
         if (this.IsPending)
         {
            EvalContext savedContext = this.HostPlot;
            Cell2 savedCell = this.currentCell;
            this.HostPlot = new EvalContext(this.HostPlot);
            if (!this.IsVisible)
            {
               this.ProcessCell(a);
               this.bdye--;
            }
            else
            {
               this.IsVisible = false;
               this.FirstIndex = this.listener.cellIndex;
               this.FirstRow = this.listener.columnIndex;
               this.listener = new FormulaEvaluator2.TrackingListener(this.listener);
               this.HostPlot.akpt.aifk(this.bdyd, this.bdyd.bhlx, this.bdyd.bhlz, this.listener, true, true);
            }

            this.HostPlot = savedContext;
            this.currentCell = savedCell;
            return;
         }

         // IsPending marks the running evaluation so that nested calls take the branch above. It
         // is reset even if ProcessCell throws.
         this.IsPending = true;
         try
         {
            this.ProcessCell(a);
         }
         finally
         {
            this.IsPending = false;
         }
         // bdye drops once per evaluated cell; EvaluationScope.Dispose writes the value slots back
         // only when it falls below 1.
         this.bdye--;
      }
      finally
      {
         scope.Dispose();
      }
   }

   /// <summary>
   /// When the listener is not on this cell's auqm, the value buffer for auqm is fetched and
   /// LoadCell resolves the cell. Otherwise the loaded currentCell is re-evaluated through ped and
   /// mapped under EndOffsetTicks. FinishCell runs in both cases.
   /// </summary>
   private void ProcessCell(FormulaCell2 a)
   {
      if (this.listener.cellIndex != a.auqm)
      {
         ValueBuffer buffer = this.HostPlot.akpt.aify().bigc.tyd(a.auqm);
         this.LoadCell(buffer, false);
      }
      else
      {
         this.currentCell.ped(this.HostPlot, 1);
         this.HostPlot.akqh.SetCellMapping(this.EndOffsetTicks, this.HostPlot.akqp(this.currentCell));
      }

      this.FinishCell(a);
   }

   /// <summary>
   /// The first block fires when the caqs options are active and name exactly this cell by akqf,
   /// auqm and auqn: it calls aoed(true) and reports through akqj a pooled message followed by the
   /// cell.
   /// </summary>
   internal void FinishCell(FormulaCell2 a)
   {
      if (this.HostPlot.akqh.FormulaOptions.caqs.aoeg())
      {
         if (this.HostPlot.akqh.FormulaOptions.caqs.aoea == this.HostPlot.akqf)
         {
            if (this.HostPlot.akqh.FormulaOptions.caqs.aoeb == a.auqm)
            {
               if (this.HostPlot.akqh.FormulaOptions.caqs.aoec == a.auqn)
               {
                  this.HostPlot.akqh.FormulaOptions.caqs.aoed(true);
                  this.HostPlot.akqj(StringPool.Lookup(-187800514) + (object) a);
               }
            }
         }
      }

      // muj and muk are saved, and together with mui they are reset to StackTop so work on this
      // cell starts from the current stack top. muj and muk get their saved values back after the
      // cell is recorded, while mui keeps StackTop.
      int savedTop = this.HostPlot.akqh.CellTracker.muj;
      int savedBottom = this.HostPlot.akqh.CellTracker.muk;
      this.HostPlot.akqh.CellTracker.mui = this.HostPlot.akqh.StackTop;
      this.HostPlot.akqh.CellTracker.muj = this.HostPlot.akqh.StackTop;
      this.HostPlot.akqh.CellTracker.muk = this.HostPlot.akqh.StackTop;
      // Three modes pick the cell passed to auqp. Extended uses extendedCell, with the row cell
      // mapped under StartOffsetTicks. A start offset sets bkye to auqm and uses currentCell.
      // Otherwise bkyf gets auqn and the row cell itself is used. The row index is auqn - LastRow,
      // so LastRow 10 and auqn 12 read rowCells[2]; auqn must lie within the rows rowCells covers.
      if (this.IsExtended)
      {
         Cell2 rowCell = this.rowCells[a.auqn - this.LastRow];
         rowCell.ped(this.HostPlot, 1);
         this.HostPlot.akqh.SetCellMapping(this.StartOffsetTicks, this.HostPlot.akqp(rowCell));
         this.extendedCell.ped(this.HostPlot, 1);
         // Checked just before auqp, so when the stack is too full the cell is removed from it and
         // CycleException2 is thrown before any evaluation.
         this.CheckStackDepth(a);
         a.auqp(this.HostPlot.akqp(this.extendedCell), this.HostPlot);
      }
      else if (this.HasStartOffset)
      {
         this.HostPlot.bkye = a.auqm;
         Cell2 rowCell = this.rowCells[a.auqn - this.LastRow];
         rowCell.ped(this.HostPlot, 1);
         this.HostPlot.akqh.SetCellMapping(this.StartOffsetTicks, this.HostPlot.akqp(rowCell));
         this.currentCell.ped(this.HostPlot, 1);
         this.CheckStackDepth(a);
         a.auqp(this.HostPlot.akqp(this.currentCell), this.HostPlot);
      }
      else
      {
         this.HostPlot.bkyf = a.auqn;
         Cell2 rowCell = this.rowCells[a.auqn - this.LastRow];
         rowCell.ped(this.HostPlot, 1);
         this.CheckStackDepth(a);
         a.auqp(this.HostPlot.akqp(rowCell), this.HostPlot);
      }

      if (this.HostPlot.akqh.FormulaOptions.caqs.aoeg() && this.HostPlot.akqh.FormulaOptions.caqs.aoeh())
      {
         this.HostPlot.akqh.FormulaOptions.caqs.aoed(false);
         this.HostPlot.akqh.FormulaOptions.caqs.aoed();
      }

      this.HostPlot.akqh.RecordSlotValue(this.HostPlot.akqf, a);
      this.HostPlot.akqh.CellTracker.muj = savedTop;
      this.HostPlot.akqh.CellTracker.muk = savedBottom;
      // In iterative mode, the cell's key from akqf and auqi is set to FalseValue in each outer
      // table that is tracked, when the entry is missing or true; an entry that is already false
      // is left alone.
      if (this.outerTracksStart || this.outerTracksEnd)
      {
         if (this.HostPlot.akqh.FormulaOptions.caqp == ad.Iterative)
         {
            long key = FormulaCell2.auqp(this.HostPlot.akqf, a.auqi);
            if (this.outerTracksStart)
            {
               object value = this.outerStartTable[key];
               if (value == null || (bool) value)
               {
                  this.outerStartTable[key] = LocaleConstants.FalseValue;
               }
            }

            if (this.outerTracksEnd)
            {
               object value = this.outerEndTable[key];
               if (value == null || (bool) value)
               {
                  this.outerEndTable[key] = LocaleConstants.FalseValue;
               }
            }
         }
      }
   }

   /// <summary>
   /// Requires five free entries: with StackLimit 100, StackTop 95 passes because 100 is not above
   /// 100, while 96 throws.
   /// </summary>
   private void CheckStackDepth(FormulaCell2 a)
   {
      if (this.HostPlot.akqh.StackTop + 5 > this.HostPlot.akqh.StackLimit)
      {
         this.HostPlot.akqh.RemoveFromStack(FormulaCell2.auqp(this.HostPlot.akqf, a.auqi));
         throw new CycleException2();
      }
   }

   /// <summary>
   /// Non-formula values are converted directly from their kind and value. A formula value replaces
   /// HostPlot with a new EvalContext built from it, which this method does not restore. The
   /// formula is then registered with aisw and evaluated with auqp(..., true).
   /// </summary>
   internal Cell2 ResolveCell(int a, CellValue2 b)
   {
      if (b.akts != ValueKind11.Formula)
      {
         return ValueFactory2.ConvertByValueType(b.akts, b.aktt);
      }

      this.HostPlot = new EvalContext(this.HostPlot);
      FormulaCell2 formulaCell = (FormulaCell2) b.aktt;
      this.HostPlot.aisw(formulaCell);
      return formulaCell.auqp(this.HostPlot, true);
   }

   /// <summary>
   /// Looks up LastRow in the buffer, where -1 means no entry and the current cell becomes the
   /// Empty2 sentinel. For an extended or end-offset evaluator the result is mapped under
   /// EndOffsetTicks in both cases. Returns b unchanged unless b was true and the resolved cell's
   /// xag() is false; then the recalc counter is bumped once and false is returned.
   /// </summary>
   internal bool LoadCell(ValueBuffer a, bool b)
   {
      int position = a.mwu(this.LastRow);
      if (position > -1)
      {
         CellValue2 value = a.Extract(position, new CellValue2(), 5);
         this.currentCell = this.ResolveCell(a.Capacity(), value);
         if (this.IsExtended || this.HasEndOffset)
         {
            if (b && !this.currentCell.xag())
            {
               this.BumpRecalcCounter();
               b = false;
            }

            this.HostPlot.akqh.SetCellMapping(this.EndOffsetTicks, this.HostPlot.akqp(this.currentCell));
         }
      }
      else
      {
         this.currentCell = ArgumentSentinels.Empty2;
         if (this.IsExtended || this.HasEndOffset)
         {
            this.HostPlot.akqh.SetCellMapping(this.EndOffsetTicks, this.currentCell);
         }
      }

      return b;
   }

   /// <summary>
   /// Raises the evaluator's own counter and publishes it as the context's CurrentStamp;
   /// EvaluationScope.Dispose restores the stamp that was current before the scope.
   /// </summary>
   internal void BumpRecalcCounter()
   {
      this.recalcCounter++;
      this.HostPlot.akqh.CurrentStamp = this.recalcCounter;
   }

   /// <summary>
   /// Swaps this evaluator's tracking state into the shared FormulaContext and CellTracker when
   /// constructed and restores the previous state on Dispose. The outer state is kept partly in
   /// this scope and partly in the owner's outer fields.
   /// </summary>
   private sealed class EvaluationScope : IDisposable
   {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly FormulaEvaluator2 owner;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly ValueSlot[][] savedSlots;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly short savedStamp;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly int savedTop;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly int savedBottom;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly long savedStartKey;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private readonly long savedEndKey;

      /// <summary>
      /// Saves the outer slots, stamp, muj, muk, mug and muh in the scope and the outer tracking
      /// flags and tables in the owner. It then installs the owner's flags, ticks and tables.
      /// </summary>
      internal EvaluationScope(FormulaEvaluator2 a)
      {
         this.owner = a;
         FormulaContext context = a.HostPlot.akqh;
         CellTracker tracker = context.CellTracker;
         this.savedSlots = context.ValueSlots;
         this.savedStamp = context.CurrentStamp;
         this.savedTop = tracker.muj;
         this.savedBottom = tracker.muk;
         this.savedStartKey = tracker.mug;
         this.savedEndKey = tracker.muh;
         a.outerTracksStart = tracker.mue;
         a.outerTracksEnd = tracker.muf;
         a.outerStartTable = tracker.mub;
         a.outerEndTable = tracker.muc;
         tracker.mue = a.HasStartOffset;
         tracker.muf = a.HasEndOffset;
         tracker.mug = a.StartOffsetTicks;
         tracker.muh = a.EndOffsetTicks;
         tracker.mub = a.startTable;
         tracker.muc = a.endTable;
         // Slots are swapped in only when the context's current slots are not already the owner's.
         // The owner's array is allocated once, with one entry per sheet, and reused by later
         // scopes, so valueSlots is non-null after this block, which Dispose relies on.
         if (this.savedSlots == null || this.savedSlots != this.owner.valueSlots)
         {
            if (this.owner.valueSlots == null)
            {
               this.owner.valueSlots = new ValueSlot[context.Sheets.Count][];
               bool trackStart = a.HasStartOffset;
               bool trackEnd = a.HasEndOffset;
               // With tracing on, the whole mud table is copied into savedKeys and savedValues,
               // then cleared except for entries under this evaluator's start and end keys. A key
               // kept this way is not resolved again below.
               if (context.IsTracing)
               {
                  Hashtable table = tracker.mud;
                  object[] keys = new object[table.Count];
                  this.owner.savedKeys = keys;
                  object[] values = new object[this.owner.savedKeys.Length];
                  this.owner.savedValues = values;
                  int index = 0;
                  foreach (object key in table.Keys)
                  {
                     keys[index] = key;
                     values[index] = table[key];
                     index++;
                  }

                  object startValue = trackStart ? table[a.StartOffsetTicks] : null;
                  object endValue = trackEnd ? table[a.EndOffsetTicks] : null;
                  table.Clear();
                  context.IsTracing = false;
                  if (startValue != null)
                  {
                     trackStart = false;
                     table.Add(a.StartOffsetTicks, startValue);
                     context.IsTracing = true;
                  }

                  if (endValue != null)
                  {
                     trackEnd = false;
                     table.Add(a.EndOffsetTicks, endValue);
                     context.IsTracing = true;
                  }
               }

               // Each key still needed gets its value resolved from the sheet and coordinates that
               // CellEditor extracts from the ticks, and that value is added to mud. IsTracing is
               // held false while the value is resolved and set true once it is added. If tracing
               // was off, mud is created first when null.
               if (trackStart)
               {
                  if (context.IsTracing)
                  {
                     context.IsTracing = false;
                  }
                  else if (tracker.mud == null)
                  {
                     tracker.mud = new Hashtable();
                  }

                  tracker.mud.Add(a.StartOffsetTicks, ValueFactory2.ResolveCellValue(
                     context.Sheets[CellEditor.tom(a.StartOffsetTicks)].opj(),
                     CellEditor.toq(a.StartOffsetTicks), CellEditor.tqe(a.StartOffsetTicks),
                     false, a.HostPlot));
                  context.IsTracing = true;
               }

               if (trackEnd)
               {
                  if (context.IsTracing)
                  {
                     context.IsTracing = false;
                  }
                  else if (tracker.mud == null)
                  {
                     tracker.mud = new Hashtable();
                  }

                  tracker.mud.Add(a.EndOffsetTicks, ValueFactory2.ResolveCellValue(
                     context.Sheets[CellEditor.tom(a.EndOffsetTicks)].opj(),
                     CellEditor.toq(a.EndOffsetTicks), CellEditor.tqe(a.EndOffsetTicks),
                     false, a.HostPlot));
                  context.IsTracing = true;
               }
            }

            // Installed whenever the context held different slots, including when valueSlots was
            // allocated by an earlier scope.
            context.ValueSlots = this.owner.valueSlots;
         }
      }

      /// <summary>
      /// Restores every saved field first; values are flushed and tracing state is reset only when
      /// bdye is below 1.
      /// </summary>
      public void Dispose()
      {
         FormulaContext context = this.owner.HostPlot.akqh;
         CellTracker tracker = context.CellTracker;
         context.ValueSlots = this.savedSlots;
         context.CurrentStamp = this.savedStamp;
         tracker.muj = this.savedTop;
         tracker.muk = this.savedBottom;
         tracker.mug = this.savedStartKey;
         tracker.muh = this.savedEndKey;
         tracker.mue = this.owner.outerTracksStart;
         tracker.muf = this.owner.outerTracksEnd;
         tracker.mub = this.owner.outerStartTable;
         tracker.muc = this.owner.outerEndTable;
         if (this.owner.bdye < 1)
         {
            // Each non-null slot j of sheet i is written through aanb to cell j of that sheet's
            // aier collection.
            for (int i = 0; i < this.owner.valueSlots.Length; i++)
            {
               if (this.owner.valueSlots[i] != null)
               {
                  CellCollection3 cells = context.Sheets[i].opj().aier;
                  ValueSlot[] slots = this.owner.valueSlots[i];
                  for (int j = 0; j < slots.Length; j++)
                  {
                     if (slots[j] != null)
                     {
                        slots[j].aanb(cells[j]);
                     }
                  }
               }
            }

            // mud is cleared and refilled from the snapshot; when no snapshot was taken, tracing
            // is switched off instead and the method returns.
            if (context.IsTracing)
            {
               tracker.mud.Clear();
               if (this.owner.savedKeys == null)
               {
                  context.IsTracing = false;
                  return;
               }

               object[] keys = this.owner.savedKeys;
               object[] values = this.owner.savedValues;
               Hashtable table = tracker.mud;
               for (int k = 0; k < keys.Length; k++)
               {
                  table.Add(keys[k], values[k]);
               }
            }
         }
      }
   }

   /// <summary>
   /// Listener handed to aifk during scans; cellIndex starts at the owner's LastColumn and
   /// columnIndex at 0.
   /// </summary>
   private sealed class TrackingListener : IMatchTest
   {
      private readonly FormulaEvaluator2 owner;
      internal int cellIndex;
      internal int columnIndex;
      private readonly CellValue2 value = new CellValue2();
      private bool isFirst = true;
      private bool isActive = true;

      internal TrackingListener(FormulaEvaluator2 a)
      {
         this.cellIndex = a.LastColumn;
         this.owner = a;
      }

      /// <summary>
      /// Copies the indices and the isFirst and isActive flags but gets a CellValue2 of its own,
      /// because that field is initialized per instance.
      /// </summary>
      internal TrackingListener(FormulaEvaluator2.TrackingListener a)
      {
         this.owner = a.owner;
         this.cellIndex = a.cellIndex;
         this.columnIndex = a.columnIndex;
         this.isFirst = a.isFirst;
         this.isActive = a.isActive;
      }
   }
}

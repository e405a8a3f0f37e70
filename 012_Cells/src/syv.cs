/*
 * Holds a formula cell whose results fill a rectangular area anchored at its own row and column,
 * plus a connection description record, a labelled typed-value base and a clamped HSL colour.
 * Calculate evaluates the cell's token bytes and compares the result's size with the area in bnmg
 * (top row bhlw, left column bhly, bottom row bhlx, right column bhlz). When the sizes match it
 * writes the values through auqp or StoreResult. When they differ it returns the new size for
 * ApplyResult, which resizes the area, fills or clears the cells involved and then stores the
 * values. The insert-shift and TryMergeRange methods keep the area in step with sheet edits, and
 * BuildGroup joins neighbouring cells that share the same tokens and span into one evaluation
 * group.
 */
using System;
using System.Text;
internal sealed class FormulaCell4 : DefinedName {
    /// <summary>
    /// Formula token bytes. Clone copies them into a new array, while CloneIntoRange and
    /// UpdateBounds pass them through Buffer2.azrt and PayloadRouter.WriteBlock.
    /// </summary>
    private byte[] tokens;
    /// <summary>
    /// Only the low two bits are read here, as the area kind. The upper bits are carried unchanged
    /// by CopyFlags, Clone and CloneIntoRange.
    /// </summary>
    private byte areaFlags;
    internal FormulaCell4(int row, int column, CellRange6 range, byte[] formulaTokens) : base(row, column, range) {
        tokens = formulaTokens;
    }
    internal byte[] GetTokens() {
        return tokens;
    }
    internal void SetTokens(byte[] value) {
        tokens = value;
    }
    /// <summary>
    /// Copies the whole flag byte, not only the area kind.
    /// </summary>
    internal void CopyFlags(FormulaCell4 source) {
        areaFlags = source.areaFlags;
    }
    /// <summary>
    /// Reads the low two bits and treats the value 3 like 0. For example 0x07 gives 0, and 0x05
    /// gives 1.
    /// </summary>
    internal int GetAreaKind() {
        int i = areaFlags & 0x3;
        return i == 0x3 ? 0 : i;
    }
    /// <summary>
    /// Clears the low two bits and then ORs in kind. Kind is not masked, so callers must pass 0 to
    /// 3 or higher flag bits change too. ApplyResult passes 1 when the result fits and 2 when it
    /// does not.
    /// </summary>
    internal void SetAreaKind(int kind) {
        areaFlags &= 0xfc;
        areaFlags |= (byte)kind;
    }
    internal override bool IsFormulaCell() {
        return true;
    }
    /// <summary>
    /// All three value predicates come from auqt(). IsValueFalse and ReadNegated both return its
    /// negation, and ReadNegated ignores its argument.
    /// </summary>
    internal override bool IsValueTrue() {
        return auqt();
    }
    internal override bool IsValueFalse() {
        return !auqt();
    }
    internal override bool ReadNegated(bool value) {
        return !auqt();
    }
    internal override bool IsMergeBlocked(bool value) {
        return false;
    }
    /// <summary>
    /// Builds a copy anchored at (row, column) whose area keeps the same offsets from the anchor.
    /// For example, an anchor at (5,2) with rows 5..7 and columns 2..3, copied to (10,4), gives
    /// rows 10..12 and columns 4..5.
    /// </summary>
    internal override FormulaCell2 CloneIntoRange(int row, int column, Workbook3 sourceWorkbook, Workbook3 targetWorkbook, CopyContext context) {
        bool bindingActive;
        CellRange6 range;
        // For a cell where IsValueFalse holds, when the copy context has an active binding
        // (beuf().rpo()), the evaluation context is pointed at this cell and bkyg is raised while
        // the tokens are copied. It is lowered again after the copy.
        if (IsValueFalse() && context != null && !context.beul()) {
            if (context.beuf() != null && context.beuf().rpo()) {
                bindingActive = true;
                EvalContext2 evalContext = context.beuf().rpp();
                evalContext.bkye = auqm;
                evalContext.bkyf = auqn;
                evalContext.bkyc = this;
                evalContext.bkyg = true;
            }
            else {
                bindingActive = false;
            }
        }
        else {
            bindingActive = false;
        }
        // The context is read here without a null test, so callers must pass a non-null context.
        // In range scope, the bottom and right edges are first clipped to the edge computed from
        // context.betv and then shifted by the anchor offset.
        if (context.betg == CopyScope.Range && context.betv != null) {
            range = CellRange6.bhma(row + bnmg.bhlw - auqm, column + bnmg.bhly - auqn, row - auqm + Math.Min(bnmg.bhlx, context.betv.armb() + context.betv.arma() - 1), column - auqn + Math.Min(bnmg.bhlz, context.betv.armc() + context.betv.armg() - 1));
        }
        else {
            range = CellRange6.bhma(row + bnmg.bhlw - auqm, column + bnmg.bhly - auqn, row + bnmg.bhlx - auqm, column + bnmg.bhlz - auqn);
        }
        // The token copy must happen while bkyg is still raised, which is why the flag is reset
        // only after this call.
        FormulaCell4 copy = new FormulaCell4(row, column, range, Buffer2.azrt(tokens, -1, context));
        if (bindingActive) {
            context.beuf().rpp().bkyg = false;
        }
        // The copy gets its state reset to 0 and its own auqj produced through Buffer2.azrt. The
        // flag byte is copied whole.
        copy.aurc(this);
        copy.auqp((byte)0);
        copy.auqj = Buffer2.azrt(auqj, -1, context);
        copy.areaFlags = areaFlags;
        return copy;
    }
    /// <summary>
    /// Copies the token array element by element, so the clone never shares the token bytes with
    /// the original.
    /// </summary>
    internal override FormulaCell2 Clone() {
        byte[] tokenCopy = new byte[tokens.Length];
        Array.Copy(tokens, 0, tokenCopy, 0, tokens.Length);
        FormulaCell4 copy = new FormulaCell4(auqm, auqn, CellRange6.bhmg(bnmg), tokenCopy);
        copy.auqr(this);
        FormulaCell4 target = copy;
        byte flags = areaFlags;
        target.areaFlags = flags;
        return copy;
    }
    /// <summary>
    /// Moves the area's top-left to (row, column) and keeps source's height and width. For example,
    /// source rows 3..5 at row 8 give rows 8..10. In range scope the bottom and right edges are
    /// clipped to context.betv first, as in CloneIntoRange.
    /// </summary>
    internal void UpdateBounds(Worksheet3 sheet, bool option, CellRange6 source, int row, int column, CopyContext context) {
        bnmg.bhlw = row;
        bnmg.bhly = column;
        if (context.betg == CopyScope.Range && context.betv != null) {
            bnmg.bhlx = row - source.bhlw + Math.Min(source.bhlx, context.betv.armb() + context.betv.arma() - 1);
            bnmg.bhlz = column - source.bhly + Math.Min(source.bhlz, context.betv.armc() + context.betv.armg() - 1);
        }
        else {
            bnmg.bhlx = row + source.bhlx - source.bhlw;
            bnmg.bhlz = column + source.bhlz - source.bhly;
        }
        // Writes the tokens for the new block, passing the row and column offsets from source's
        // top-left.
        PayloadRouter.WriteBlock(sheet.workbook, row, row - source.bhlw, source.bhlw, column, column - source.bhly, source.bhly, tokens, -1, -1, context);
    }
    /// <summary>
    /// Handles an insert of count rows at index, despite the method's name. The anchor row moves
    /// when it is at or after index and, if a column filter [start,end] is given (start &gt;= 0),
    /// the anchor column lies inside it. The anchor is moved before the area checks, so it can move
    /// even when the area does not.
    /// </summary>
    internal override void ShiftColumnsOnInsert(int index, int count, int start, int end) {
        if (auqm >= index) {
            if (start < 0 || (auqn >= start && auqn <= end)) {
                auqm += count;
            }
        }
        // With a column filter, the area changes only when its whole column span lies inside
        // [start,end].
        if (start > -1 && (bnmg.bhly < start || bnmg.bhlz > end)) {
            return;
        }
        // An area that ends above index is unaffected.
        if (bnmg.bhlx < index) {
            return;
        }
        // The top moves only if it is at or after index, but the bottom always moves. An insert
        // inside the area therefore enlarges it: rows 10..20 with 3 inserted at 15 become 10..23,
        // and with 3 inserted at 5 become 13..23.
        if (bnmg.bhlw >= index) {
            bnmg.bhlw += count;
        }
        bnmg.bhlx += count;
        // Caps the bottom at row 1048575, the last index the code allows.
        if (bnmg.bhlx > 1048575) {
            bnmg.bhlx = 1048575;
        }
    }
    /// <summary>
    /// The column counterpart of ShiftColumnsOnInsert. The anchor column (stored as short) and the
    /// left and right edges are shifted under the same rules, with a row filter [start,end], and
    /// the right edge is capped at column 16383.
    /// </summary>
    internal override void ShiftRowsOnInsert(int index, int count, int start, int end) {
        if (auqn >= index) {
            if (start < 0 || (auqm >= start && auqm <= end)) {
                auqn = (short)(auqn + count);
            }
        }
        if (start > -1 && (bnmg.bhlw < start || bnmg.bhlx > end)) {
            return;
        }
        if (bnmg.bhlz < index) {
            return;
        }
        if (bnmg.bhly >= index) {
            bnmg.bhly += count;
        }
        bnmg.bhlz += count;
        if (bnmg.bhlz > 16383) {
            bnmg.bhlz = 16383;
        }
    }
    /// <summary>
    /// Takes the removal of range's rows (byRows) or columns out of the area. It returns true when
    /// the base handles it or when the area lies wholly inside the removed span. Otherwise it
    /// returns false, adjusting the area where that applies.
    /// </summary>
    internal override bool TryMergeRange(CellRange6 range, bool byRows) {
        if (base.TryMergeRange(range, byRows)) {
            return true;
        }
        if (byRows) {
            if (bnmg.bhlx < range.bhlw || bnmg.bhlz < range.bhly || bnmg.bhly > range.bhlz) {
                return false;
            }
            // m is range.bhmg(), the amount subtracted from the area's edges. For example, with
            // rows 10..12 below a removed range 3..5 and m = 3, the area becomes 7..9.
            int m = range.bhmg();
            // An area wholly after the removed span moves back by m.
            if (bnmg.bhlw > range.bhlx) {
                bnmg.bhlw -= m;
                bnmg.bhlx -= m;
            }
            else if (bnmg.bhlw >= range.bhlw) {
                // If the area starts inside the removed span and also ends inside it, it is
                // reported as fully covered. If it ends after the span, its top is pulled to the
                // span's top and its bottom shrinks by m.
                if (bnmg.bhlx <= range.bhlx) return true;
                bnmg.bhlw = range.bhlw;
                bnmg.bhlx -= m;
            }
        }
        else {
            // Same logic on columns, using range.bhmh() as the amount.
            if (bnmg.bhlz < range.bhly || bnmg.bhlx < range.bhlw || bnmg.bhlw > range.bhlx) {
                return false;
            }
            int m = range.bhmh();
            if (bnmg.bhly > range.bhlz) {
                bnmg.bhly -= m;
                bnmg.bhlz -= m;
            }
            else if (bnmg.bhly >= range.bhly) {
                if (bnmg.bhlz <= range.bhlz) return true;
                bnmg.bhly = range.bhly;
                bnmg.bhlz -= m;
            }
        }
        return false;
    }
    /// <summary>
    /// Evaluates value into a cursor through context.akqj. Unless auqs() is 4, the cell's state is
    /// set to 1 during the call and back to 0 afterwards. If akqj returns null, the method returns
    /// before that reset.
    /// </summary>
    internal ICursor Evaluate(EvalContext context, Cell2 value, bool flag) {
        if (auqs() != 4) {
            this.auqp((byte)1);
        }
        context.akpy = true;
        ICursor cursor = context.akqj(this, value);
        context.akpy = false;
        if (cursor == null) {
            return null;
        }
        cursor.SetWrap(true);
        if (auqs() != 4) {
            this.auqp((byte)0);
        }
        // When the target area is a single cell, the cursor is returned as is. Otherwise
        // single-cell, row-wise and column-wise cursors are turned into their final form through
        // DescriptorBase.Get.
        if (context.akqd.bhmb()) {
            return cursor;
        }
        return cursor.IsSingleCell() || cursor.IsRowWise() || cursor.IsColumnWise() ? ((DescriptorBase)cursor).Get(context) : cursor;
    }
    /// <summary>
    /// Registers result under the anchor's key and then writes the anchor's own value. Its element
    /// is read at the anchor's offset from the area's top-left: an anchor at (5,2) with an area
    /// starting at (5,2) reads element (0,0).
    /// </summary>
    internal void StoreResult(EvalContext context, ICursor result, bool propagate) {
        long key = CellEditor.tom(context.akqf, auqm, auqn);
        ScopedBinding binding = new ScopedBinding(bnmg, result);
        context.akqh.yvj(key, binding);
        // When propagating, the area is walked with an EvaluationListener while yuv is temporarily
        // set to yuo. yuv is restored in finally whatever the outcome.
        if (propagate) {
            int savedIndex = context.akqh.yuv;
            context.akqh.yuv = context.akqh.yuo;
            int limit = context.akqh.yup;
            try {
                context.akpt.aifk(bnmg, context.bkye, context.bkyf, new EvaluationListener(context, key, binding), false, false);
                ((ComponentBase)binding.aurx).SetFlag(true);
                context.akqh.yvl(key);
            }
            catch {
                // An exception from the walk is not rethrown. It is handled by calling yvj with
                // the current yuv and the limit read before the walk.
                context.akqh.yvj(context.akqh.yuv, limit);
            }
            finally {
                // The binding is deactivated on every path once the walk ends.
                binding.Deactivate();
                context.akqh.yuv = savedIndex;
            }
            // In state 2 the anchor's value is not written after propagation. Without propagation
            // it is always written.
            if (auqs() != 2) {
                this.auqp(ArrayViewFactory.ElementAt(result, auqm - bnmg.bhlw, auqn - bnmg.bhly), context);
            }
        }
        else {
            this.auqp(ArrayViewFactory.ElementAt(result, auqm - bnmg.bhlw, auqn - bnmg.bhly), context);
        }
    }
    /// <summary>
    /// Finds neighbouring formula cells that use the same tokens and span, so they are evaluated as
    /// one group. It first grows the range up and down through cells with the same column span.
    /// Only if none are found does it grow the range left and right through cells in the anchor row
    /// with the same row span.
    /// </summary>
    internal SelectionState2 BuildGroup(EvalContext context) {
        CellRange6 range = bnmg;
        ChangeBitSet members = null;
        SelectionState2 existing = null;
        CellValue2 probe = new CellValue2();
        probe.aktq = (short)range.bhly;
        // Checks the cell directly above the range's top row in the left column. A cell above
        // counts only when its tokens are a single area token that resolves, through auqp, to a
        // formula where IsValueFalse holds.
        while (range.bhlw > 0) {
            CellValue2 above = context.akpt.aify().bigc.tyd(range.bhlw - 1, probe, 4);
            if (above == null || above.akts != ValueKind11.Formula) {
                break;
            }
            FormulaCell2 formula = (FormulaCell2)above.aktt;
            BinaryReader2 reader = context.akqo();
            reader.rqh(formula.auqj, 0, -1);
            if (reader.btya() != 1) {
                break;
            }
            AreaToken token = reader.rqq();
            formula = formula.auqp(context.akpt, token.brjj(), token.brjk());
            if (formula == null || !formula.IsValueFalse()) {
                break;
            }
            FormulaCell4 neighbour = (FormulaCell4)formula;
            // A neighbour joins only if its column span matches this cell's and its tokens are
            // byte-for-byte equal. The first mismatch stops the search.
            if (neighbour.bnmg.bhly != bnmg.bhly || neighbour.bnmg.bhlz != bnmg.bhlz || !ArrayHelper.ArrayEquals(tokens, neighbour.GetTokens())) {
                break;
            }
            long key = CellEditor.tom(context.akqf, neighbour.auqm, neighbour.auqn);
            if (members == null) {
                members = new ChangeBitSet(4);
                // The range is passed through CellRange6.bhmg when the first member is found,
                // before any of its edges are changed.
                range = CellRange6.bhmg(range);
            }
            members.bwkk(key);
            // A neighbour already bound to a group extends the range to that group's edges and is
            // remembered as existing. An unbound neighbour extends the range only to its own top.
            BindingBase binding = context.akqh.yvj(key);
            if (binding != null) {
                existing = (SelectionState2)binding;
                range.bhlw = binding.bdyd.bhlw;
                if (binding.bdyd.bhlx > range.bhlx) {
                    range.bhlx = binding.bdyd.bhlx;
                }
            }
            else {
                range.bhlw = neighbour.bnmg.bhlw;
            }
        }
        // The downward search stops at the limit akqh.yvv(). It reads the cell below directly,
        // without the area-token step used for the cell above.
        while (range.bhlx < context.akqh.yvv()) {
            CellValue2 below = context.akpt.aify().bigc.tyd(range.bhlx + 1, probe, 4);
            if (below == null || below.akts != ValueKind11.Formula || !((FormulaCell2)below.aktt).IsValueFalse()) {
                break;
            }
            FormulaCell4 neighbour = (FormulaCell4)below.aktt;
            if (neighbour.bnmg.bhly != bnmg.bhly || neighbour.bnmg.bhlz != bnmg.bhlz || !ArrayHelper.ArrayEquals(tokens, neighbour.GetTokens())) {
                break;
            }
            long key = CellEditor.tom(context.akqf, neighbour.auqm, neighbour.auqn);
            if (members == null) {
                members = new ChangeBitSet(4);
                range = CellRange6.bhmg(range);
            }
            members.bwkk(key);
            BindingBase binding = context.akqh.yvj(key);
            if (binding != null) {
                existing = (SelectionState2)binding;
                if (binding.bdyd.bhlw < range.bhlw) {
                    range.bhlw = binding.bdyd.bhlw;
                }
                range.bhlx = binding.bdyd.bhlx;
            }
            else {
                range.bhlx = neighbour.bnmg.bhlx;
            }
        }
        // The horizontal search runs only when the vertical one found nothing, and only when the
        // anchor row has a value buffer. Both directions use LowerBound on the neighbouring column
        // and the same matching rules, with row spans compared instead.
        if (members == null) {
            ValueBuffer buffer = context.akpt.aify().bigc.tyd(auqm);
            if (buffer != null) {
                while (range.bhly > 0) {
                    int index = buffer.LowerBound(range.bhly - 1);
                    if (index < 0 || buffer.GetHandle(index) != ValueKind11.Formula) {
                        break;
                    }
                    FormulaCell2 formula = (FormulaCell2)buffer.GetItem(index);
                    BinaryReader2 reader = context.akqo();
                    reader.rqh(formula.auqj, 0, -1);
                    if (reader.btya() != 1) {
                        break;
                    }
                    AreaToken token = reader.rqq();
                    formula = formula.auqp(context.akpt, token.brjj(), token.brjk());
                    if (formula == null || !formula.IsValueFalse()) {
                        break;
                    }
                    FormulaCell4 neighbour = (FormulaCell4)formula;
                    if (neighbour.bnmg.bhlw != bnmg.bhlw || neighbour.bnmg.bhlx != bnmg.bhlx || !ArrayHelper.ArrayEquals(tokens, neighbour.GetTokens())) {
                        break;
                    }
                    long key = CellEditor.tom(context.akqf, neighbour.auqm, neighbour.auqn);
                    if (members == null) {
                        members = new ChangeBitSet(4);
                        range = CellRange6.bhmg(range);
                    }
                    members.bwkk(key);
                    BindingBase binding = context.akqh.yvj(key);
                    if (binding != null) {
                        existing = (SelectionState2)binding;
                        range.bhly = binding.bdyd.bhly;
                        if (binding.bdyd.bhlz > range.bhlz) {
                            range.bhlz = binding.bdyd.bhlz;
                        }
                    }
                    else {
                        range.bhly = neighbour.bnmg.bhly;
                    }
                }
                // The rightward search is bounded by akqh.yvv(), as the downward one is.
                while (range.bhlz < context.akqh.yvv()) {
                    int index = buffer.LowerBound(range.bhlz + 1);
                    if (index < 0 || buffer.GetHandle(index) != ValueKind11.Formula) {
                        break;
                    }
                    FormulaCell2 formula = (FormulaCell2)buffer.GetItem(index);
                    if (!formula.IsValueFalse()) {
                        break;
                    }
                    FormulaCell4 neighbour = (FormulaCell4)formula;
                    if (neighbour.bnmg.bhlw != bnmg.bhlw || neighbour.bnmg.bhlx != bnmg.bhlx || !ArrayHelper.ArrayEquals(tokens, neighbour.GetTokens())) {
                        break;
                    }
                    long key = CellEditor.tom(context.akqf, neighbour.auqm, neighbour.auqn);
                    if (members == null) {
                        members = new ChangeBitSet(4);
                        range = CellRange6.bhmg(range);
                    }
                    members.bwkk(key);
                    BindingBase binding = context.akqh.yvj(key);
                    if (binding != null) {
                        existing = (SelectionState2)binding;
                        if (binding.bdyd.bhly < range.bhly) {
                            range.bhly = binding.bdyd.bhly;
                        }
                        range.bhlz = binding.bdyd.bhlz;
                    }
                    else {
                        range.bhlz = neighbour.bnmg.bhlz;
                    }
                }
            }
        }
        // The grown range becomes the evaluation target before akqj is called.
        context.akqd = range;
        context.akqj();
        // When a member already had a group, a merged group is built from it and registered with
        // yvl for the anchor and every member. Existing is only set after members is created, so
        // members is not null here.
        if (existing != null) {
            SelectionState2 merged = new SelectionState2(context, range, existing);
            context.akqh.yvl(CellEditor.tom(context.akqf, auqm, auqn), merged);
            for (int i = members.bwkk() - 1; i >= 0; i--) {
                context.akqh.yvl(members[i], merged);
            }
            return merged;
        }
        // A new group is evaluated from the tokens, using NotAvailable when that yields null. It
        // records the context's origin and is registered with yvj for the anchor and each member.
        Cell2 value = ControlLookup.CreateFromBytesChecked(context, tokens, 0, -1, false);
        if (value == null) {
            value = ErrorValue.NotAvailable;
        }
        SelectionState2 group = new SelectionState2(context, range, value);
        group.OriginX = context.bkye;
        group.OriginY = context.bkyf;
        context.akqh.yvj(CellEditor.tom(context.akqf, auqm, auqn), group);
        if (members != null) {
            for (int j = members.bwkk() - 1; j >= 0; j--) {
                context.akqh.yvj(members[j], group);
            }
        }
        return group;
    }
    /// <summary>
    /// Evaluates the tokens and either writes results that exactly fill the current area and
    /// returns null, or returns the new size in the form ApplyResult reads. That is a cursor when
    /// akqh.yvy() holds, otherwise a long decoded by Calculator.arol and arom.
    /// </summary>
    internal object Calculate(EvalContext context, BinaryReader2 reader) {
        this.auqp((byte)2);
        context.bkyc = this;
        context.bkye = auqm;
        context.bkyf = auqn;
        reader.rqh(tokens, 0, -1);
        ICursor cursor = null;
        bool tracing = false;
        // Tracing is switched on only when caqs.aoef() and akql() both hold. Every exit below
        // switches it off again, so any new return must do the same.
        if (context.akqh.yuq.caqs.aoef() && context.akql()) {
            context.akqh.yuq.caqs.aoed(true);
            tracing = true;
        }
        Cell2 value = ControlLookup.CreateChecked(context, reader, false);
        // A null or empty result in a single-cell area returns null, after storing double zero in
        // yvy mode. A larger area gets a 1-by-1 size check and an error cursor, or the fixed long
        // constant that ApplyResult reads through arol and arom.
        if (value == null || value == ArgumentSentinels.Empty2) {
            if (bnmg.bhmb()) {
                if (context.akqh.yvy()) {
                    auqk = ValueKind11.Double;
                    auql = LocaleConstants.ZeroDouble;
                }
                if (tracing) {
                    context.akqh.yuq.caqs.aoed(false);
                    context.akqh.yuq.caqs.aoed();
                }
                return null;
            }
            if (tracing || context.akqh.yuq.caqs.aoeh()) {
                CheckResultSize(context, 1, 1);
                if (tracing) {
                    context.akqh.yuq.caqs.aoed(false);
                }
            }
            return context.akqh.yvy() ? new ScalarTensorWrapper(ErrorValue.aell) : (object)4294967297L;
        }
        context.akpy = true;
        context.akqd = CellRange6.bhlv;
        int rows;
        int columns;
        // In yvy mode the size comes from the evaluated cursor, and a null cursor becomes a 1-by-1
        // error. Otherwise the size is read as a packed long from ped with CellFlags.ArraySize.
        if (context.akqh.yvy()) {
            cursor = Evaluate(context, value, false);
            if (cursor == null) {
                rows = 1;
                columns = 1;
                cursor = new ScalarTensorWrapper(ErrorValue.aell);
            }
            else {
                rows = cursor.RowCount();
                columns = cursor.ColumnCount();
            }
        }
        else {
            long size = value.ped(context, CellFlags.ArraySize);
            rows = Calculator.arol(size);
            columns = Calculator.arom(size);
        }
        // CheckResultSize takes columns before rows.
        if (tracing || context.akqh.yuq.caqs.aoeh()) {
            CheckResultSize(context, columns, rows);
        }
        context.akpy = false;
        // On an exact size match a 1-by-1 result is written to the cell itself, adding a trace
        // message when tracing. A larger result goes through StoreResult. Outside yvy mode nothing
        // is written here.
        if (bnmg.bhmg() == rows && bnmg.bhmh() == columns) {
            context.akqd = bnmg;
            if (context.akqh.yvy()) {
                if (rows == 1 && columns == 1) {
                    if (tracing || context.akqh.yuq.caqs.aoeh()) {
                        StringBuilder builder = context.akqp(this);
                        builder.Append(StringPool.Lookup(-187804721));
                        if (context.akqh.yuq.caqs.aodx != null) {
                            // When caqs.aodx is null, the previous kind and value are captured
                            // before the write so they can go into the trace entry.
                            this.auqp(context.akqp(cursor.GetValue(0, 0)), context);
                            this.auqp(context, builder);
                        }
                        else {
                            ValueKind11 previousKind = auqk;
                            object previousValue = auql;
                            this.auqp(context.akqp(cursor.GetValue(0, 0)), context);
                            this.auqp(context, previousKind, previousValue, builder);
                        }
                    }
                    else {
                        this.auqp(context.akqp(cursor.GetValue(0, 0)), context);
                    }
                }
                else {
                    StoreResult(context, cursor, true);
                }
            }
            if (tracing) {
                context.akqh.yuq.caqs.aoed(false);
            }
            return null;
        }
        if (tracing) {
            context.akqh.yuq.caqs.aoed(false);
        }
        // A mismatch leaves the area unchanged and returns the new size for ApplyResult.
        return context.akqh.yvy() ? (object)cursor : Calculator.arol(rows, columns);
    }
    /// <summary>
    /// Appends a message through context.akqj when the result size does not match the area. When
    /// caqs.aodx is set, the area is taken from the matching cell in that other source, and a
    /// missing, non-formula or non-true cell yields its own message instead. A 3-by-1 result for a
    /// 2-by-2 area at top-left (r,c) lists the area and then (r,c) to (r+2,c).
    /// </summary>
    private void CheckResultSize(EvalContext context, int columns, int rows) {
        CellRange6 range = bnmg;
        if (context.akqh.yuq.caqs.aodx != null) {
            CellValue2 cell = new CellValue2(auqn);
            cell = context.akqh.yuq.caqs.aodx.apnn()[context.akqf].opj().aify().bigc.tyd(auqm, cell, 4);
            if (cell == null || cell.akts != ValueKind11.Formula) {
                StringBuilder builder = context.akqp(this);
                builder.Append(StringPool.Lookup(-187805084));
                context.akqj(builder.ToString());
                return;
            }
            FormulaCell2 formula = (FormulaCell2)cell.aktt;
            if (!formula.IsValueTrue()) {
                StringBuilder builder2 = context.akqp(this);
                builder2.Append(StringPool.Lookup(-187804712));
                context.akqj(builder2.ToString());
                return;
            }
            range = ((FormulaCell4)formula).bnmg;
        }
        if (range.bhmg() != rows || range.bhmh() != columns) {
            StringBuilder builder3 = context.akqp(this);
            builder3.Append(StringPool.Lookup(-187805111));
            string text = DateConverter3.bbyy(range.bhlw, range.bhly);
            builder3.Append(text);
            if (!range.bhmb()) {
                builder3.Append(':');
                DateConverter3.bbyy(builder3, range.bhlx, range.bhlz);
            }
            builder3.Append(StringPool.Lookup(-187805148));
            builder3.Append(text);
            // The expected end is added only for results larger than one cell, just as the area's
            // end is added only when the area is not a single cell.
            if (columns != 1 || rows != 1) {
                builder3.Append(':');
                DateConverter3.bbyy(builder3, range.bhlw + rows - 1, range.bhly + columns - 1);
            }
            builder3.Append(']');
            context.akqj(builder3.ToString());
        }
    }
    /// <summary>
    /// Resizes the area to the result's size from the anchor. If cells outside the current area but
    /// inside the new one are non-empty, the target collapses to the anchor cell alone. New cells
    /// get auqj, removed cells are cleared, and the area kind records whether the result fit.
    /// </summary>
    internal void ApplyResult(EvalContext context, object result) {
        int rows;
        int columns;
        if (context.akqh.yvy()) {
            ICursor sizeCursor = (ICursor)result;
            rows = sizeCursor.RowCount();
            columns = sizeCursor.ColumnCount();
        }
        else {
            long size = (long)result;
            rows = Calculator.arol(size);
            columns = Calculator.arom(size);
        }
        // The target's top-left is always the anchor, not the area's current top-left.
        CellRange6 target = CellRange6.bhma(auqm, auqn, auqm + rows - 1, auqn + columns - 1);
        bool preserve = auqv();
        bool fits = true;
        NonEmptyTest test = new NonEmptyTest(false);
        // The overlap check covers the extra rows below the area and, if the result is also wider,
        // the extra columns beside the current rows. Otherwise only the extra columns are checked.
        if (bnmg.bhlx < target.bhlx) {
            if (context.akpt.aifk(CellRange6.bhma(bnmg.bhlx + 1, auqn, target.bhlx, target.bhlz), test, false, true) != null) {
                fits = false;
                target = CellRange6.bhmb(auqm, auqn);
            }
            else if (bnmg.bhlz < target.bhlz && context.akpt.aifk(CellRange6.bhma(auqm, bnmg.bhlz + 1, bnmg.bhlx, target.bhlz), test, false, true) != null) {
                fits = false;
                target = CellRange6.bhmb(auqm, auqn);
            }
        }
        else if (bnmg.bhlz < target.bhlz && context.akpt.aifk(CellRange6.bhma(auqm, bnmg.bhlz + 1, target.bhlx, target.bhlz), test, false, true) != null) {
            fits = false;
            target = CellRange6.bhmb(auqm, auqn);
        }
        // New rows are filled across the full new width, so the column step below only covers the
        // area's original rows. When bhmf() holds for the target, only the anchor column is
        // filled.
        if (bnmg.bhlx < target.bhlx) {
            RowCollection2 rowCollection = context.akpt.aify();
            if (target.bhmf()) {
                for (int i = bnmg.bhlx + 1; i <= target.bhlx; i++) {
                    rowCollection.GetCellWithOptions(i, false, true, false).LoadCell(auqn, false, true).tom(auqj, true, preserve, null);
                }
            }
            else {
                for (int i = bnmg.bhlx + 1; i <= target.bhlx; i++) {
                    Row current = rowCollection.GetCellWithOptions(i, false, true, false);
                    for (int j = auqn; j <= target.bhlz; j++) {
                        current.LoadCell(j, false, true).tom(auqj, true, preserve, null);
                    }
                }
            }
        }
        else if (bnmg.bhlx > target.bhlx) {
            // Removed rows are cleared to Null, and the bottom edge is updated at once so the
            // column step uses the reduced row count.
            RowCollection2 rowCollection = context.akpt.aify();
            if (bnmg.bhmf()) {
                for (int i = target.bhlx + 1; i <= bnmg.bhlx; i++) {
                    rowCollection.GetCellWithOptions(i, false, true, false).LoadCell(auqn, false, true).SetTypedValue(ValueKind11.Null, null, true);
                }
            }
            else {
                for (int i = target.bhlx + 1; i <= bnmg.bhlx; i++) {
                    Row current = rowCollection.GetCellWithOptions(i, false, true, false);
                    for (int j = auqn; j <= bnmg.bhlz; j++) {
                        current.LoadCell(j, false, true).SetTypedValue(ValueKind11.Null, null, true);
                    }
                }
            }
            bnmg.bhlx = target.bhlx;
        }
        // Columns are added or cleared over rows auqm through the current bottom, with a
        // single-column loop when the width changes by exactly one.
        if (bnmg.bhlz < target.bhlz) {
            RowCollection2 rowCollection = context.akpt.aify();
            if (bnmg.bhlz + 1 == target.bhlz) {
                for (int i = auqm; i <= bnmg.bhlx; i++) {
                    rowCollection.GetCellWithOptions(i, false, true, false).LoadCell(target.bhlz, false, true).tom(auqj, true, preserve, null);
                }
            }
            else {
                for (int i = auqm; i <= bnmg.bhlx; i++) {
                    Row current = rowCollection.GetCellWithOptions(i, false, true, false);
                    for (int j = bnmg.bhlz + 1; j <= target.bhlz; j++) {
                        current.LoadCell(j, false, true).tom(auqj, true, preserve, null);
                    }
                }
            }
        }
        else if (bnmg.bhlz > target.bhlz) {
            RowCollection2 rowCollection = context.akpt.aify();
            if (bnmg.bhlz == target.bhlz + 1) {
                for (int i = auqm; i <= bnmg.bhlx; i++) {
                    rowCollection.GetCellWithOptions(i, false, true, false).LoadCell(bnmg.bhlz, false, true).SetTypedValue(ValueKind11.Null, null, true);
                }
            }
            else {
                for (int i = auqm; i <= bnmg.bhlx; i++) {
                    Row current = rowCollection.GetCellWithOptions(i, false, true, false);
                    for (int j = target.bhlz + 1; j <= bnmg.bhlz; j++) {
                        current.LoadCell(j, false, true).SetTypedValue(ValueKind11.Null, null, true);
                    }
                }
            }
        }
        // 1 means the result fit, and 2 means the area collapsed to the anchor.
        SetAreaKind(fits ? 1 : 2);
        // In yvy mode the resized area becomes the target and its values are written immediately.
        // Otherwise, in state 2 with ytu set and a changed size, the state is reset and the new
        // area is sent to the journal when akqb is set and a journal exists.
        if (context.akqh.yvy()) {
            bnmg = target;
            context.bkyc = this;
            context.bkye = auqm;
            context.bkyf = auqn;
            context.akqd = target;
            ICursor values = (ICursor)result;
            if (target.bhmb()) {
                this.auqp(context.akqp(values.GetValue(0, 0)), context);
                return;
            }
            StoreResult(context, values, true);
            return;
        }
        else if (context.akqh.ytu && auqs() == 2 && (bnmg.bhlx != target.bhlx || bnmg.bhlz != target.bhlz)) {
            bnmg = target;
            this.auqp((byte)0);
            if (context.akqb && context.akpt.aier.Journal != null) {
                context.akpt.aier.Journal.wfv(target);
                return;
            }
        }
        else {
            bnmg = target;
        }
    }
    /// <summary>
    /// Collapses the area to its anchor cell. In each row of the area, the first formula cell found
    /// within the column span is kept. Every later formula cell is removed from the sheet's
    /// collection and replaced with an empty value. With no rows or an empty collection, only the
    /// collapse happens.
    /// </summary>
    internal void ClearReferences(Worksheet2 sheet) {
        IMatrixSource source = sheet.aifw();
        Cursor rowCursor = source.mwu(bnmg.bhlw, bnmg.bhlx, false);
        if (rowCursor == null) {
            bnmg.bhlx = auqm;
            bnmg.bhlz = auqn;
            return;
        }
        CellCollection3 collection = sheet.aier;
        if (collection.Count < 1) {
            bnmg.bhlx = auqm;
            bnmg.bhlz = auqn;
            return;
        }
        CellValue2 empty = new CellValue2();
        bool first = true;
        int index;
        while ((index = rowCursor.ackx()) >= 0) {
            ValueBuffer buffer = source.mwp(index);
            Cursor cellCursor = buffer.ResolveRange(bnmg.bhly, bnmg.bhlz, false);
            if (cellCursor != null) {
                while ((index = cellCursor.ackx()) >= 0) {
                    if (buffer.GetHandle(index) == ValueKind11.Formula) {
                        if (first) {
                            first = false;
                        }
                        else {
                            // The cell's entry is removed from the collection by the index that
                            // GetLength returns for that buffer slot.
                            collection.RemoveAt(buffer.GetLength(index));
                            buffer.SetItem(index, empty);
                        }
                    }
                }
                buffer.Contains(-1, -1);
            }
        }
        bnmg.bhlx = auqm;
        bnmg.bhlz = auqn;
    }
    /// <summary>
    /// Match test used by StoreResult while walking the area. It keeps the binding, its key and the
    /// bound cursor's size for that walk.
    /// </summary>
    private sealed class EvaluationListener : IMatchTest {
        private readonly EvalContext context;
        private readonly ScopedBinding binding;
        private readonly int rowCount;
        private readonly int columnCount;
        private readonly CellValue2 cellValue = new CellValue2();
        private readonly long key;
        private readonly bool trackChanges;
        internal EvaluationListener(EvalContext evalContext, long bindingKey, ScopedBinding scopedBinding) {
            context = evalContext;
            key = bindingKey;
            binding = scopedBinding;
            rowCount = scopedBinding.aurx.RowCount();
            columnCount = scopedBinding.aurx.ColumnCount();
            // Change tracking is on only when akqh.yuj is set and caqp is non-zero.
            trackChanges = evalContext.akqh.yuj && evalContext.akqh.yuq.caqp != 0;
        }
    }
}
/// <summary>
/// Plain record of named text fields and a start and end index, owned by an Owner.
/// </summary>
internal sealed class ConnectionInfo3 {
    internal cdo Owner;
    internal string Name;
    internal string Title;
    internal int StartIndex;
    internal int EndIndex;
    internal string Prefix;
    internal string Suffix;
    internal string Comment;
    internal blt Extension;
    /// <summary>
    /// Creates Extension on the first call and returns that same instance afterwards.
    /// </summary>
    internal blt GetExtension() {
        if (Extension == null) {
            Extension = new blt();
        }
        return Extension;
    }
}
internal abstract class TypedValueBase {
    internal abstract TokenKind2 GetKind();
    internal static TypedValueBase Create(ItemCollection8 items, int index) {
        return null;
    }
    /// <summary>
    /// Only the Named kind has a label, read from the string pool. Every other kind returns null.
    /// </summary>
    internal string GetLabel() {
        switch (GetKind()) {
            case TokenKind2.Named:
                return StringPool.Lookup(-187941774);
            default:
                return null;
        }
    }
}
/// <summary>
/// HSL colour whose components are kept in range on every write: hue in 0..360, and saturation and
/// lightness in 0..1.
/// </summary>
internal sealed class HslColor2 {
    private double hue;
    private double saturation;
    private double lightness;
    internal HslColor2() {
        hue = 0d;
        saturation = 0d;
        lightness = 0d;
    }
    /// <summary>
    /// Out-of-range values are clamped rather than rejected: hue 400 becomes 360, and saturation
    /// -0.2 becomes 0. NaN fails both comparisons and is stored unchanged.
    /// </summary>
    internal HslColor2(double h, double s, double l) {
        hue = ((h > 360d) ? 360d : ((h < 0d) ? 0d : h));
        saturation = ((s > 1d) ? 1d : ((s < 0d) ? 0d : s));
        lightness = ((l > 1d) ? 1d : ((l < 0d) ? 0d : l));
    }
    public static readonly HslColor2 Default = new HslColor2();
    internal double GetHue() {
        return hue;
    }
    internal void SetHue(double value) {
        hue = ((value > 360d) ? 360d : ((value < 0d) ? 0d : value));
    }
    internal double GetSaturation() {
        return saturation;
    }
    internal void SetSaturation(double value) {
        saturation = ((value > 1d) ? 1d : ((value < 0d) ? 0d : value));
    }
    internal double GetLightness() {
        return lightness;
    }
    internal void SetLightness(double value) {
        lightness = ((value > 1d) ? 1d : ((value < 0d) ? 0d : value));
    }
    /// <summary>
    /// Combines the three component hashes with XOR, so colours with equal components hash equally.
    /// </summary>
    public override int GetHashCode() {
        double num = GetHue();
        return num.GetHashCode() ^ GetSaturation().GetHashCode() ^ GetLightness().GetHashCode();
    }
}

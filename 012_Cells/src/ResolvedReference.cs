/*
 * Resolves and evaluates a reference to a defined name. The shared DataBlock descriptor caches the
 * resolved target in its Value field and carries the invalid and circular flags. GetTarget and
 * ResolveTarget parse or fetch that target, and most queries forward to it. The sign of index
 * gives the scope: zero is a workbook name, negative values encode a sheet, and positive values
 * encode an extern sheet resolved through ResolveExternal. The optional CacheEntry state memoises
 * Evaluate's result and is reset when a rebinding happens.
 */
using System.Diagnostics;
using System.Text;

internal sealed class ResolvedReference : Calculator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private DataBlock descriptor;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int index;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CellFlags category;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CacheEntry state;

	private ResolvedReference()
	{
	}

	public ResolvedReference(CellFlags category, NameEntry entry, int sheetIndex)
	{
		this.category = category;
		source = entry;
		descriptor = entry.Block;
		// A sheetIndex of -1 leaves index at 0, which is workbook scope. Sheet 0 becomes -1, so
		// sheet scope always stays negative.
		if (sheetIndex > -1)
		{
			index = -sheetIndex - 1;
		}
	}

	public ResolvedReference(CellFlags category, CellReference3 reference, int externIndex)
	{
		this.category = category;
		source = reference;
		descriptor = reference.Block;
		// Adding one keeps index positive even for extern index 0, and that is how IsImport
		// detects external names.
		index = externIndex + 1;
	}

	public override Cell2 Clone(bool withState)
	{
		// The copy keeps the same index, so a cloned external or sheet-scoped reference keeps its
		// scope.
		ResolvedReference copy = new ResolvedReference();
		copy.index = index;
		copy.category = category;
		copy.source = source;
		copy.descriptor = descriptor;
		// The cache is duplicated only on request. Otherwise the clone starts with no memoised
		// result.
		if (withState && state != null)
		{
			copy.state = state.Copy();
		}
		return copy;
	}

	public override void ReleaseState()
	{
		if (state != null)
		{
			state.Release();
		}
	}

	public bool IsImport()
	{
		return index > 0;
	}

	public DataBlock GetDescriptor()
	{
		return descriptor;
	}

	public override ValueKind4 Kind()
	{
		return ValueKind4.Name;
	}

	public override object Payload()
	{
		return source;
	}

	public override CellFlags GetCategory()
	{
		return category;
	}

	internal int GetIndex()
	{
		return index;
	}

	public override object ResolveObject(EvalContext context)
	{
		Cell2 target = GetTarget(context);
		if (target != this)
		{
			return target.ResolveObject(context);
		}
		return null;
	}

	public override Expression2 CreateValueBinding(EvalContext2 context)
	{
		if (index > 0)
		{
			// Extern names are encoded with the extern index (index-1) and the descriptor's name.
			// Sheet names use the sheet index (-index-1) and the entry's own name.
			return OperandEncoder.CreateNamedOffsetOperand(CalendarInfo.FromIndex((short)(index - 1)), descriptor.Name);
		}
		if (index < 0)
		{
			return OperandEncoder.CreateNamedOffsetOperand(CalendarInfo.FromIndex((short)(-index - 1)), ((NameEntry)source).GetName());
		}
		return OperandEncoder.CreateNameOperand(((NameEntry)source).GetName());
	}

	public override CellFlags ResolveKind(EvalContext context)
	{
		// A value already cached in the descriptor answers first. Otherwise ResolveTarget parses
		// the definition and may cache the result.
		if (descriptor.Value != null)
		{
			return descriptor.Value.ResolveKind(context);
		}
		return ResolveTarget(context).ResolveKind(context);
	}

	public override bool HasValueFor(EvalContext context)
	{
		return ResolveTarget(context).HasValueFor(context);
	}

	public override CellFlags3 ResolveArgs(EvalContext context, bool flag)
	{
		// A circular definition reports no argument flags instead of recursing into its target.
		if (descriptor.IsCircular())
		{
			return 0;
		}
		if (descriptor.Value != null)
		{
			return descriptor.Value.ResolveArgs(context, flag);
		}
		return ResolveTarget(context).ResolveArgs(context, flag);
	}

	public override bool TryApplyBinding(EvalContext context, int row, int column, bool flag)
	{
		// A circular name clears its memoised result so the next Evaluate recomputes it. An
		// unresolved definition counts as success with nothing applied.
		if (descriptor.IsCircular())
		{
			if (state != null)
			{
				state.Result = null;
			}
			return true;
		}
		if (descriptor.Value == null)
		{
			return true;
		}
		if (descriptor.Value.TryApplyBinding(context, row, column, flag))
		{
			if (state != null)
			{
				state.Apply(context, row, column, flag);
			}
			return true;
		}
		return false;
	}

	public override bool IsResolvable(EvalContext context, bool flag)
	{
		if (descriptor.Value != null)
		{
			return descriptor.Value.IsResolvable(context, flag);
		}
		return ResolveTarget(context).IsResolvable(context, flag);
	}

	public override void ResetKind()
	{
		category = CellFlags.Any;
	}

	public override bool IsLocked()
	{
		return false;
	}

	public override bool IsReference()
	{
		return true;
	}

	public override byte GetRank()
	{
		if (index == 0)
		{
			return 35;
		}
		return 57;
	}

	public override bool IsSimple()
	{
		return true;
	}

	/// <summary>
	/// Creates the cache lazily. Later calls keep the existing entry and its result.
	/// </summary>
	public override void EnsureState(bool create)
	{
		if (state == null)
		{
			state = new CacheEntry();
		}
	}

	public override bool TryBindTo(EvalContext context, int mode)
	{
		// The definition is rebound only when it is not circular, has a cached value, and its
		// flags are not 32. The local cache is reset either way so the next Evaluate recomputes.
		if (!descriptor.IsCircular() && descriptor.Value != null && descriptor.GetFlags() != 32)
		{
			if (!descriptor.Value.TryBindTo(context, mode))
			{
				return false;
			}
		}
		if (state != null)
		{
			state.Reset();
		}
		return true;
	}

	public override CacheEntry GetState()
	{
		return state;
	}

	public override void SetState(CacheEntry value)
	{
		state = value;
	}

	public override Cell2 Evaluate(EvalContext context)
	{
		if (state != null && state.Result != null)
		{
			return state.Result;
		}
		Cell2 result = GetTarget(context);
		// When the target is this reference itself, it is returned as is instead of evaluating
		// itself recursively.
		if (result != this)
		{
			result = AdjustSheetReference(result, context);
			// An invalid definition replaces whatever target was found with the unknown-name
			// error.
			if (descriptor.IsInvalid())
			{
				result = ErrorValue.NameUnknown;
			}
			else
			{
				if (result.IsReference())
				{
					// The name stays pushed during cycle resolution so the engine knows which name
					// is being evaluated. EnsureContext guarantees a position and a non-empty
					// range.
					context.Engine.PushName(descriptor);
					result = ValueFactory2.ResolveCycleReference(result, EnsureContext(context));
					context.Engine.PopName();
					if (context.Engine.IsTracing && descriptor.Value != null)
					{
						descriptor.Value.TryBindTo(context, 1);
					}
				}
				// In single-cell mode with no range, an untyped reference is narrowed to a scalar
				// before it is evaluated.
				if (result.IsReferenceOperand() && result.GetCategory() == CellFlags.Any && !context.HasRange && context.Mode == Context2.Cell)
				{
					result = ((ReferenceOperand2)result).ToCategory(CellFlags.Scalar);
				}
				result = result.Evaluate(context);
			}
		}
		// Error results are memoised too, so a failed name is not resolved again until the state
		// is reset.
		if (state != null)
		{
			state.Result = result;
		}
		return result;
	}

	public override Cell2 GetTarget(EvalContext context)
	{
		if (descriptor.Value == null)
		{
			return ResolveTarget(context);
		}
		// An external name whose cached value is a fault retries against the linked workbook. If
		// that workbook has no such name (a null from the optional lookup), the cached fault is
		// returned.
		if (index > 0 && descriptor.Value.IsFault())
		{
			Cell2 external = ResolveExternal(context, true);
			if (external != null)
			{
				return external;
			}
		}
		else if (descriptor.Value.TryBindTo(context, 0) && state != null)
		{
			state.Reset();
		}
		return descriptor.Value;
	}

	private Cell2 AdjustSheetReference(Cell2 value, EvalContext context)
	{
		// Applies only to a non-external name scoped to a sheet. A reference whose sheet bounds
		// both equal 65534 and whose extern entry links to the same workbook is moved onto the
		// name's own sheet (SheetIndex-1).
		if (value.IsReferenceOperand() && !IsImport() && descriptor.SheetIndex > 0)
		{
			AreaToken token = ((ReferenceOperand2)value).GetToken();
			CellRef cellRef = token.GetCellRef();
			if (cellRef != null)
			{
				if (cellRef.FirstSheet == 65534 && cellRef.LastSheet == 65534 && context.Engine.Source.GetNames()[cellRef.ExternIndex].GetLinkKind() == LinkKind.Same)
				{
					return new ReferenceOperand2(GetCategory(), token.WithSheet(context.Engine.GetSheet(descriptor.SheetIndex - 1)));
				}
			}
		}
		return value;
	}

	private EvalContext EnsureContext(EvalContext context)
	{
		// The caller's context is returned unchanged when it already has a position and a
		// non-empty range. Otherwise a copy is modified, so the caller's context is never altered.
		if (context.HasPosition && context.HasRange && !context.Range.IsEmpty())
		{
			return context;
		}
		EvalContext copy = new EvalContext(context);
		CopyPosition(context, copy);
		return copy;
	}

	private void CopyPosition(EvalContext from, EvalContext to)
	{
		// For a missing, empty or single-cell range, a 3x3 range is built from the source
		// position. For example, row 5, column 3 gives 5,3 to 7,5.
		if (!to.HasRange || to.Range.IsEmpty())
		{
			to.HasRange = true;
			if (to.Range.IsEmpty() || to.Range.IsSingle())
			{
				to.Range = CellRange6.Create(from.Row, from.Column, from.Row + 2, from.Column + 2);
			}
		}
		to.HasPosition = true;
		to.Row = from.Row;
		to.Column = from.Column;
	}

	public override bool HasElement(EvalContext context)
	{
		return GetTarget(context).HasElement(context);
	}

	public override bool IsTerminal(EvalContext context)
	{
		return GetTarget(context).IsTerminal(context);
	}

	public override bool IsSelected(EvalContext context)
	{
		return GetTarget(context).IsSelected(context);
	}

	public override long ComputeLength(EvalContext context, CellFlags flags)
	{
		return GetTarget(context).ComputeLength(context, flags);
	}

	public override Cell2 BindIndices(int[] indices, EvalContext context, bool flag)
	{
		return GetTarget(context).BindIndices(indices, context, flag);
	}

	public override Cell2 BindIndexed(int[] indices, EvalContext context)
	{
		return GetTarget(context).BindIndexed(indices, context);
	}

	public override Cell2 ApplyIndices(int[] indices, EvalContext context)
	{
		return GetTarget(context).ApplyIndices(indices, context);
	}

	public override ICursor CreateAccessor(EvalContext context, CellFlags flags)
	{
		// A lazy request with untyped flags wraps this reference without resolving it yet.
		if (context.IsLazy && flags == CellFlags.Any)
		{
			return new ScalarTensorWrapper(this);
		}
		context = EnsureContext(context);
		return GetTarget(context).CreateAccessor(context, flags);
	}

	private Cell2 ResolveTarget(EvalContext context)
	{
		if (descriptor.Value != null)
		{
			return descriptor.Value;
		}
		Cell2 result = null;
		// Becomes false once the parse branch has already swapped in an EnsureContext copy, so the
		// later code does not copy it again.
		bool sharedContext = true;
		if (index > 0)
		{
			result = ResolveExternal(context, false);
		}
		else if (descriptor.IsInvalid() || descriptor.IsUndefined(context))
		{
			result = ErrorValue.NameUnknown;
		}
		else
		{
			sharedContext = false;
			context = EnsureContext(context);
			context.Engine.PushName(descriptor);
			// The stored formula bytes are parsed with the name pushed. A failed parse (null)
			// becomes the unknown-name error.
			result = ControlLookup.CreateFromBytesChecked(context, descriptor.Formula, 0, -1, false);
			context.Engine.PopName();
			if (result == null)
			{
				result = ErrorValue.NameUnknown;
			}
		}
		if (!descriptor.IsCircular())
		{
			result = AdjustSheetReference(result, context);
			Result status = result.GetBindStatus(context, CellFlags.Any);
			// A pending or deferred result is cached as is. Any status other than Done or Circular
			// marks the definition invalid without caching a value.
			if (status == Result.Pending || status == Result.Deferred)
			{
				descriptor.Value = result;
			}
			else if (status != Result.Done && status != Result.Circular)
			{
				descriptor.SetInvalid(true);
			}
			else
			{
				bool store = true;
				if (descriptor.IsInvalid())
				{
					result = ErrorValue.NameUnknown;
				}
				else if (result.IsReference())
				{
					// A LAMBDA function is stored unresolved. Other references are followed
					// through cycle resolution unless they are arrays whose length differs from
					// the constant checked.
					if (result.Kind() != ValueKind4.Function || ((FormulaFunctionContext)result).GetFunction().GetId() != FunctionId.LAMBDA)
					{
						context.Engine.PushName(descriptor);
						if (result.ResolveKind(context) != CellFlags.Array || result.ComputeLength(context, CellFlags.Array) == 4294967297L)
						{
							if (sharedContext)
							{
								context = EnsureContext(context);
							}
							// In deferred mode the reference is followed only one step. If that
							// step changes it, nothing is cached, so a later call resolves it
							// again.
							if (context.Engine.IsDeferred)
							{
								Cell2 target = result.GetTarget(context);
								if (target != result)
								{
									result = target;
									store = false;
								}
							}
							else
							{
								result = AdjustSheetReference(ValueFactory2.ResolveCycleReference(result, context), context);
							}
						}
						context.Engine.PopName();
					}
				}
				if (store)
				{
					descriptor.Value = result;
					if (status == Result.Circular)
					{
						descriptor.SetCircular(true);
					}
				}
			}
		}
		// Results that are not plain references get ResetKind called on them, which clears any
		// category they carried.
		if (result.Kind() != ValueKind4.Reference)
		{
			result.ResetKind();
		}
		return result;
	}

	public override Result GetBindStatus(EvalContext context, CellFlags flags)
	{
		if (descriptor.IsInvalid())
		{
			return Result.Done;
		}
		if (descriptor.IsCircular())
		{
			return Result.Recursive;
		}
		if (descriptor.Value != null)
		{
			return descriptor.Value.GetBindStatus(context, flags);
		}
		// An undefined name caches an error and reports Done. An external name whose link kind is
		// non-zero gets InvalidReference, and every other case gets NameUnknown.
		if (descriptor.IsUndefined(context.Engine.Source))
		{
			if (index > 0 && ((CellReference3)source).GetDefinition().GetLinkKind() != 0)
			{
				descriptor.Value = ErrorValue.InvalidReference;
			}
			else
			{
				descriptor.Value = ErrorValue.NameUnknown;
			}
			return Result.Done;
		}
		if (index > 0)
		{
			return ResolveExternal(context, false).GetBindStatus(context, flags);
		}
		context = EnsureContext(context);
		context.Engine.PushName(descriptor);
		Cell2 value = ControlLookup.CreateFromBytesChecked(context, descriptor.Formula, 0, -1, false);
		// A formula that resolves back to this same entry refers to itself and is treated as an
		// unknown name. PopName runs on each path, so pushes and pops stay balanced.
		if (value == null || value.Payload() == source)
		{
			descriptor.Value = ErrorValue.NameUnknown;
			context.Engine.PopName();
			return Result.Done;
		}
		Result status = value.GetBindStatus(context, flags);
		context.Engine.PopName();
		return status;
	}

	private Cell2 ResolveExternal(EvalContext context, bool optional)
	{
		// Maps index-1 to the extern sheet entry and then to its name definition. A matching
		// linked workbook from the settings takes precedence over the definition's own workbook.
		ushort externIndex = context.Engine.Source.GetExternSheets()[index - 1].ExternIndex;
		NameDefinition definition = context.Engine.Source.GetNames()[externIndex];
		Workbook workbook = null;
		if (context.Engine.Settings.LinkedWorkbooks != null)
		{
			int position = definition.FindWorkbook(context.Engine.Workbook, context.Engine.Settings.LinkedWorkbooks);
			if (position > -1)
			{
				workbook = context.Engine.Settings.LinkedWorkbooks[position];
			}
			else
			{
				workbook = definition.Workbook;
			}
		}
		else
		{
			workbook = definition.Workbook;
		}
		if (workbook != null)
		{
			EntryCollection13 names = workbook.GetWorksheets().GetNames();
			int sheet = descriptor.SheetIndex - 1;
			// Translates the name's sheet through the definition's sheet map into a worksheet
			// index. When the sheet is out of range or its worksheet is not found, the lookup gets
			// -1 (or the unchanged value).
			if (sheet > -1 && sheet < definition.GetSheetMap().Length)
			{
				Worksheet3 worksheet = workbook.GetWorksheets().Find(definition.GetSheetMap()[sheet]);
				if (worksheet == null)
				{
					sheet = -1;
				}
				else
				{
					sheet = worksheet.index;
				}
			}
			sheet = names.IndexOf(descriptor.Name, sheet, true);
			if (sheet > -1)
			{
				EvalContext external = new EvalContext(context.Engine.PushWorkbook(externIndex, workbook));
				CopyPosition(context, external);
				NameEntry entry = names[sheet];
				Cell2 value;
				// A value already cached in the external workbook is cloned, and so is a freshly
				// resolved value that is that cached object. This way Rebind never changes the
				// external book's shared value.
				if (entry.Block.Value != null)
				{
					value = entry.Block.Value.Clone(true);
				}
				else
				{
					// A temporary workbook-scope reference (index 0) resolves the external entry
					// inside the pushed external context.
					value = new ResolvedReference(category, entry, -1).GetTarget(external);
					if (entry.Block.Value != null && value == entry.Block.Value)
					{
						value = value.Clone(true);
					}
				}
				return value.Rebind(context, externIndex, workbook);
			}
		}
		// Optional callers (GetTarget) get null back and keep their cached value.
		if (optional)
		{
			return null;
		}
		// When no external name is found, the formula is parsed locally. A resulting reference
		// operand is stamped with the extern index so it points at the external book.
		Cell2 fallback = CellReference3.ResolveFormula(descriptor.Formula, context, externIndex);
		if (fallback.IsReferenceOperand())
		{
			((ReferenceOperand2)fallback).GetToken().GetCellRef().ExternIndex = externIndex;
		}
		return fallback;
	}

	public override void AppendTo(StringBuilder builder, FormatOptions2 options)
	{
		// Without options, only the bare name is written. With options, a workbook name starting
		// with the pooled prefix has its first six characters dropped.
		if (options == null)
		{
			builder.Append(descriptor.Name);
			return;
		}
		if (index == 0)
		{
			builder.Append(descriptor.Name.StartsWith(StringPool.Lookup(-187807251)) ? descriptor.Name.Substring(6) : descriptor.Name);
			return;
		}
		if (index > 0)
		{
			builder.Append(options.FormatExternalName(index - 1, descriptor.Name));
			return;
		}
		builder.Append(options.FormatSheetName(-index - 1, ((NameEntry)source).GetName()));
	}

	public override bool IsSameSource(Cell2 other)
	{
		if (other.Kind() != ValueKind4.Name)
		{
			return false;
		}
		// Two name references match only when they wrap the same entry object. Matching names on
		// different entries do not count.
		ResolvedReference reference = (ResolvedReference)other;
		return source == reference.source;
	}
}

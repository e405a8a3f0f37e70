/*
 * Compiles a binary formula token stream into a tree of Cell2 nodes using a stack of operands. The
 * base reader walks the tokens and calls back into the overridden handlers. Each handler pushes a
 * constant, reference or name, or pops operands into an operator or function node and pushes that
 * node back. When eager evaluation is on, nodes flagged as values are replaced by their computed
 * result at once. IF and CHOOSE are handled eagerly by compiling only the chosen branch and
 * skipping the others with a plain StatusReaderBase. Compile returns the single operand left on
 * the stack.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// 为编译公式而设计的访问器
/// </summary>
internal sealed class ControlLookup : StatusReaderBase
{
	/// <summary>
	/// Context that receives error reports and, in evaluation mode, is cast to EvalContext for
	/// eager evaluation.
	/// </summary>
	[TrackedAttribute]
	private readonly EvalContext2 context;

	/// <summary>
	/// Fixed at construction; evaluateEagerly may be switched off and back on during compilation,
	/// but it can only be switched back on while this is true.
	/// </summary>
	private readonly bool eagerAllowed;

	/// <summary>
	/// Raw token bytes; handlers index them at the reader position from awes.btxr(), with operand
	/// bytes following the token byte.
	/// </summary>
	private readonly byte[] tokens;

	/// <summary>
	/// Current eagerness; a handler that sees this flag evaluates value-flagged nodes immediately
	/// instead of pushing them.
	/// </summary>
	private bool evaluateEagerly;

	/// <summary>
	/// Operand stack shared by every handler; operators pop their inputs and push exactly one
	/// result.
	/// </summary>
	private readonly Stack operands = new Stack();

	/// <summary>
	/// Stack depth recorded when eagerness was suspended by a name reference, or -1 when it is not
	/// suspended.
	/// </summary>
	private int suspendedDepth = -1;

	/// <summary>
	/// Token position up to which range operators are left unevaluated, or -1 when no skip marker
	/// has been read.
	/// </summary>
	private int skipEnd = -1;

	private ControlLookup(EvalContext2 formulaContext, BinaryReader2 reader)
		: base(reader)
	{
		tokens = reader.btxz();
		context = formulaContext;
		// Eagerness needs an evaluation context and a false result from the akqh.yuq.caqw() check;
		// otherwise both flags start false.
		if (formulaContext.aisx() == ValueKind10.Evaluation)
		{
			EvalContext evalContext = (EvalContext)formulaContext;
			if (!evalContext.akqh.yuq.caqw())
			{
				eagerAllowed = true;
				evaluateEagerly = true;
				return;
			}
		}
		eagerAllowed = false;
		evaluateEagerly = false;
	}

	private ControlLookup(EvalContext2 formulaContext, BinaryReader2 reader, bool eager)
		: base(reader)
	{
		tokens = reader.btxz();
		context = formulaContext;
		// Same as the other constructor, except that the caller's eager argument replaces the caqw
		// check.
		if (eager && formulaContext.aisx() == ValueKind10.Evaluation)
		{
			eagerAllowed = true;
			evaluateEagerly = true;
			return;
		}
		eagerAllowed = false;
		evaluateEagerly = false;
	}

	internal static Cell2 CreateFromBytes(EvalContext2 formulaContext, byte[] data, int offset, int length)
	{
		// The context's mnh() result selects the reader strategy: LegacyWriteStrategy when true,
		// DefaultWriteStrategy otherwise.
		BinaryReader2 reader = ((!formulaContext.mnh()) ? ((BinaryReader2)new DefaultWriteStrategy()) : ((BinaryReader2)new LegacyWriteStrategy()));
		reader.rqh(data, offset, length);
		ControlLookup compiler = new ControlLookup(formulaContext, reader);
		return compiler.Compile();
	}

	internal static Cell2 CreateFromBytesChecked(EvalContext2 formulaContext, byte[] data, int offset, int length, bool eager)
	{
		BinaryReader2 reader = ((!formulaContext.mnh()) ? ((BinaryReader2)new DefaultWriteStrategy()) : ((BinaryReader2)new LegacyWriteStrategy()));
		reader.rqh(data, offset, length);
		ControlLookup compiler = new ControlLookup(formulaContext, reader, eager);
		return compiler.Compile();
	}

	internal static Cell2 Create(EvalContext formulaContext, BinaryReader2 reader)
	{
		ControlLookup compiler = new ControlLookup(formulaContext, reader);
		return compiler.Compile();
	}

	internal static Cell2 CreateChecked(EvalContext formulaContext, BinaryReader2 reader, bool eager)
	{
		ControlLookup compiler = new ControlLookup(formulaContext, reader, eager);
		return compiler.Compile();
	}

	/// <summary>
	/// 启动编译过程，并对公式解析
	/// </summary>
	/// <returns>经过编译的公式</returns>
	private Cell2 Compile()
	{
		// Handlers return false to continue and true after an error, as the underflow paths below
		// show; a failed pass is reported as a single generic error.
		if (awes.btxj(this) || awes.btxy())
		{
			context.bkyk(StringPool.Lookup(-187782572));
			return null;
		}
		// A well-formed formula reduces to exactly one operand; for example, two constants with no
		// operator leave two, and each case gets its own message.
		if (operands.Count != 1)
		{
			context.bkyk(operands.Count < 1 ? StringPool.Lookup(-187782412) : StringPool.Lookup(-187782645));
			return null;
		}
		return (Cell2)operands.Pop();
	}

	/// <summary>
	/// Scope tokens are not supported by this compiler, so they are reported as errors and stop the
	/// pass.
	/// </summary>
	public override bool OnOpenScope()
	{
		context.bkyk(StringPool.Lookup(-187782452));
		return true;
	}

	public override bool OnCloseScope()
	{
		context.bkyk(StringPool.Lookup(-187782517));
		return true;
	}

	public override bool ApplyFirstOperator()
	{
		// The matching base step on awes runs first, then the operator is built from the stack.
		awes.qog();
		return ApplyBinary((ResultFactory)ResultFactory.ajrz());
	}

	public override bool ApplySecondOperator()
	{
		awes.qoh();
		return ApplyBinary((ResultFactory)ResultFactory.ajsd());
	}

	public override bool ApplyThirdOperator()
	{
		awes.qoi();
		return ApplyBinary((ResultFactory)ResultFactory.ajse());
	}

	public override bool ApplyFourthOperator()
	{
		awes.qoj();
		return ApplyBinary((ResultFactory)ResultFactory.ajsa());
	}

	public override bool ApplyFifthOperator()
	{
		awes.qok();
		return ApplyBinary((ResultFactory)ResultFactory.ajsf());
	}

	public override bool ApplySixthOperator()
	{
		awes.qol();
		return ApplyBinary((ResultFactory)ResultFactory.ajrx());
	}

	public override bool ApplySeventhOperator()
	{
		awes.qom();
		return ApplyBinary((ResultFactory)ComparisonBuilder.auaa());
	}

	/// <summary>
	/// The ApplyBinary result is discarded, so this handler always continues.
	/// </summary>
	public override bool PushFalseMarker()
	{
		awes.qon();
		ApplyBinary((ResultFactory)ComparisonBuilder.atzz());
		return false;
	}

	public override bool ApplyEighthOperator()
	{
		awes.qoo();
		return ApplyBinary((ResultFactory)ComparisonBuilder.atzw());
	}

	public override bool ApplyNinthOperator()
	{
		awes.qop();
		return ApplyBinary((ResultFactory)ComparisonBuilder.atzx());
	}

	public override bool ApplyTenthOperator()
	{
		awes.qoq();
		return ApplyBinary((ResultFactory)ComparisonBuilder.atzy());
	}

	public override bool ApplyEleventhOperator()
	{
		awes.qor();
		return ApplyBinary((ResultFactory)ComparisonBuilder.auab());
	}

	public override bool ApplyTwelfthOperator()
	{
		awes.qos();
		// These three operators go through ApplyRangeOperator so that they honour skipEnd.
		return ApplyRangeOperator(ResultFactory.ajsc());
	}

	public override bool ApplyThirteenthOperator()
	{
		awes.qot();
		return ApplyRangeOperator(ResultFactory.ajry());
	}

	public override bool ApplyFourteenthOperator()
	{
		awes.qou();
		return ApplyRangeOperator(ResultFactory.ajsb());
	}

	public override bool PushVoidMarker()
	{
		awes.qov();
		ApplyUnary(ParseNode.zpi());
		return false;
	}

	public override bool ApplyFifteenthOperator()
	{
		awes.qow();
		return ApplyUnary(ParseNode.zpk());
	}

	public override bool ApplySixteenthOperator()
	{
		awes.qox();
		return ApplyUnary(ParseNode.zpl());
	}

	public override bool ApplySeventeenthOperator()
	{
		awes.qoy();
		return ApplyUnary(ParseNode.zpj());
	}

	public override bool PushEmptyMarker()
	{
		awes.qoz();
		// Pushes the shared empty sentinel as the operand.
		operands.Push(ArgumentSentinels.Empty2);
		return false;
	}

	public override bool ReadReferenceToken()
	{
		awes.btxu(1);
		operands.Push(new SortKey(awes.rqs(false)));
		return false;
	}

	public override bool ReadStringToken()
	{
		// The byte after the token selects the node type and how far the reader advances. Code 25
		// consumes 14 bytes, and codes 29, 7 and any other value consume 6; unknown codes push the
		// empty sentinel.
		switch (tokens[awes.btxr() + 1])
		{
		default:
			operands.Push(ArgumentSentinels.Empty2);
			awes.btxu(6);
			break;
		case 25:
			operands.Push(new MemberReference(tokens, awes.btxr()));
			awes.btxu(14);
			break;
		case 29:
			operands.Push(new CachedResolver(tokens, awes.btxr()));
			awes.btxu(6);
			break;
		case 7:
			operands.Push(new ResolverBase(tokens, awes.btxr(), 6));
			awes.btxu(6);
			break;
		}
		return false;
	}

	public override bool ReadArrayToken()
	{
		// The byte after the token selects the control form; a code with no case here only
		// advances 4 bytes.
		switch (tokens[awes.btxr() + 1])
		{
		default:
			awes.btxu(4);
			break;
		case 2:
		{
			Cell2 condition = (Cell2)operands.Peek();
			// Only a value-flagged condition that fails shd() is decided now; otherwise the IF is
			// compiled normally and all its branches are kept.
			if (evaluateEagerly && condition.mkb() == CellFlags.Value && !condition.shd((EvalContext)context))
			{
				// EvaluateIf returns true on success, so this is negated into the handler
				// convention, where true means stop.
				return !EvaluateIf();
			}
			awes.btxu(4);
			break;
		}
		case 4:
		{
			Cell2 selector = (Cell2)operands.Peek();
			if (evaluateEagerly && selector.mkb() == CellFlags.Value && !selector.shd((EvalContext)context))
			{
				return !EvaluateChoose();
			}
			// In the non-eager path the CHOOSE token is consumed through btxx() with no argument.
			awes.btxx();
			break;
		}
		case 16:
		{
			// Code 16 wraps the top operand in a one-argument call to function index 4, evaluated
			// right away when eager.
			FormulaFunctionContext function = new FormulaFunctionContext(CellFlags.Value, FunctionInfo4.bupf(4));
			function.bqna(new Cell2[1] { (Cell2)operands.Pop() }, (EvalContext)null);
			if (evaluateEagerly)
			{
				operands.Push(function.pef((EvalContext)context));
			}
			else
			{
				operands.Push(function);
			}
			awes.btxu(4);
			break;
		}
		}
		return false;
	}

	public override bool ReadByteConstant()
	{
		// The operand byte is an error code turned into an ErrorValue.
		operands.Push(ErrorValue.FromCode(tokens[awes.btxr() + 1]));
		awes.qpd();
		return false;
	}

	public override bool ReadBooleanConstant()
	{
		// Any nonzero operand byte gives ayqx and zero gives ayqy.
		operands.Push(tokens[awes.btxr() + 1] != 0 ? BoolValue.ayqx : BoolValue.ayqy);
		awes.qpe();
		return false;
	}

	public override bool ReadUInt16Constant()
	{
		// Both numeric constants are read with BitConverter in the machine's byte order, starting
		// at the byte after the token.
		operands.Push(new NumberValue(BitConverter.ToUInt16(tokens, awes.btxr() + 1)));
		awes.qpf();
		return false;
	}

	public override bool ReadDoubleConstant()
	{
		operands.Push(new NumberValue(BitConverter.ToDouble(tokens, awes.btxr() + 1)));
		awes.qpg();
		return false;
	}

	public override bool ReadArrayConstant()
	{
		// The packed size holds the first dimension in the high 32 bits and the second in the low
		// 32 bits.
		GetTokenStream().rqv();
		long size = GetTokenStream().rqz();
		int high = (int)((size >> 32) & 0xFFFFFFFFu);
		int low = (int)(size & 0xFFFFFFFFu);
		// Negative dimensions, or a cell count above the token buffer length, cannot be valid and
		// abort the pass.
		if (high < 0 || low < 0 || (long)high * low > tokens.Length)
		{
			return true;
		}
		// Example: high 1 and low 3 reads 3 items into one typed array and marks the Alternation
		// with false. Low 1 takes the mirrored branch with true. A 1 by 1 array takes this first
		// branch.
		if (high == 1)
		{
			Cell2[] array = new Cell2[low];
			// high is reused as the loop counter; only low is read after this point.
			high = 0;
			while (high < low)
			{
				array[high] = GetTokenStream().rra();
				high++;
			}
			operands.Push(new Alternation(ValueFactory2.BuildTypedArray(array, 0, array.Length, ArgumentSentinels.Empty2), false, 0, low, 0, 1, ArgumentSentinels.Empty2));
		}
		else if (low == 1)
		{
			Cell2[] array2 = new Cell2[high];
			for (low = 0; low < high; low++)
			{
				array2[low] = GetTokenStream().rra();
			}
			operands.Push(new Alternation(ValueFactory2.BuildTypedArray(array2, 0, array2.Length, ArgumentSentinels.Empty2), true, 0, high, 0, 1, ArgumentSentinels.Empty2));
		}
		else
		{
			// General case: high arrays of low items each, read in order, so the second index
			// varies fastest.
			IValueArray[] array3 = new IValueArray[high];
			for (int i = 0; i < high; i++)
			{
				Cell2[] array4 = new Cell2[low];
				for (int j = 0; j < low; j++)
				{
					array4[j] = GetTokenStream().rra();
				}
				array3[i] = ValueFactory2.BuildTypedArray(array4, 0, array4.Length, ArgumentSentinels.Empty2);
			}
			operands.Push(new ArrayResult(new SegmentCollection(array3)));
		}
		return false;
	}

	public override bool ReadJumpIfFalse()
	{
		// The 16-bit function index follows the token byte, and -1 asks ApplyFunction to take the
		// arity from the function table.
		if (!ApplyFunction(BitConverter.ToUInt16(tokens, awes.btxr() + 1), -1))
		{
			return true;
		}
		awes.qpi();
		return false;
	}

	public override bool ReadJumpIfTrue()
	{
		// The function index sits one byte further here, and the argument count comes from
		// awes.rqy().
		if (!ApplyFunction(BitConverter.ToUInt16(tokens, awes.btxr() + 2), awes.rqy()))
		{
			return true;
		}
		awes.qpj();
		return false;
	}

	public override bool ReadNameReference()
	{
		ResolvedReference reference = awes.btxj(context.mni());
		operands.Push(reference);
		// When a name matching either pooled name is read, eager evaluation is suspended and the
		// stack depth holding that name is recorded. ApplyFunction resumes eagerness once an
		// AGGREGATE call reduces the stack to that depth or below.
		if (evaluateEagerly && reference.GetDescriptor().rrl(context) && (StringHelpers.EqualsIgnoreCase(reference.GetDescriptor().rrj, StringPool.Lookup(-187781802)) || StringHelpers.EqualsIgnoreCase(reference.GetDescriptor().rrj, StringPool.Lookup(-187781844))))
		{
			evaluateEagerly = false;
			suspendedDepth = operands.Count;
		}
		return false;
	}

	public override bool ReadExternalNameReference()
	{
		ResolvedReference reference = awes.btxk(context.mni());
		operands.Push(reference);
		if (evaluateEagerly && reference.GetDescriptor().rrl(context) && (StringHelpers.EqualsIgnoreCase(reference.GetDescriptor().rrj, StringPool.Lookup(-187781802)) || StringHelpers.EqualsIgnoreCase(reference.GetDescriptor().rrj, StringPool.Lookup(-187781844))))
		{
			evaluateEagerly = false;
			suspendedDepth = operands.Count;
		}
		return false;
	}

	public override bool ReadErrorOperand()
	{
		CellFlags flags = awes.btyf();
		// The reference operand handlers each take their CellFlags from awes.btyf() and differ
		// only in which awes call builds the reference.
		operands.Push(new ReferenceOperand2(flags, awes.rqr()));
		return false;
	}

	public override bool ReadErrorRangeOperand()
	{
		CellFlags flags = awes.btyf();
		operands.Push(new ReferenceOperand2(flags, awes.rqu().brjd()));
		return false;
	}

	public override bool ReadOffsetReference()
	{
		CellFlags flags = awes.btyf();
		// Offset forms resolve against the context's bkye and bkyf values, while the self forms
		// pass the whole context.
		operands.Push(new ReferenceOperand2(flags, awes.rqh(context.bkye, (int)context.bkyf)));
		return false;
	}

	public override bool ReadOffsetRangeReference()
	{
		CellFlags flags = awes.btyf();
		operands.Push(new ReferenceOperand2(flags, awes.rqm(context.bkye, (int)context.bkyf).brjd()));
		return false;
	}

	public override bool ReadSelfReference()
	{
		CellFlags flags = awes.btyf();
		operands.Push(new ReferenceOperand2(flags, awes.rqh(context)));
		return false;
	}

	public override bool ReadSelfRangeReference()
	{
		CellFlags flags = awes.btyf();
		operands.Push(new ReferenceOperand2(flags, awes.rqm(context).brjd()));
		return false;
	}

	public override bool ReadSkipMarker()
	{
		int position = awes.btxr();
		// Only token code 105 sets skipEnd. Example: a skip token at position 10 whose signed
		// 16-bit operand is 6 gives skipEnd 20.
		if (tokens[position] == 105)
		{
			skipEnd = position + BitConverter.ToInt16(tokens, position + 1) + 4;
		}
		awes.qpo();
		return false;
	}

	public override bool PushNullOperand()
	{
		// All four null-operand handlers push the invalid-reference error and differ only in the
		// base step that follows.
		operands.Push(ErrorValue.InvalidReference);
		awes.qpp();
		return false;
	}

	public override bool PushNullOperandAlt()
	{
		operands.Push(ErrorValue.InvalidReference);
		awes.qpq();
		return false;
	}

	public override bool PushNullOperandAltTwo()
	{
		operands.Push(ErrorValue.InvalidReference);
		awes.qpr();
		return false;
	}

	public override bool PushNullOperandAltThree()
	{
		operands.Push(ErrorValue.InvalidReference);
		awes.qps();
		return false;
	}

	internal BinaryReader2 GetTokenStream()
	{
		return awes;
	}

	private bool EvaluateChoose()
	{
		// CHOOSE layout as read here: a 16-bit choice count at position+2, then one 16-bit offset
		// per choice starting at position+4.
		int position = awes.btxr();
		int choiceCount = BitConverter.ToUInt16(tokens, position + 2);
		Cell2 selector = ((Cell2)operands.Pop()).pvj((EvalContext)context);
		if (selector == null)
		{
			// A selector that pvj reduces to null becomes the aell error, and one for which shf()
			// holds is pushed through unchanged.
			operands.Push(ErrorValue.aell);
		}
		else if (selector.shf())
		{
			operands.Push(selector);
		}
		else
		{
			NumberValue number = selector.ped((EvalContext)context, ArgFlags.All);
			if (number != null)
			{
				int choice = (int)number.axdv();
				// Choices run from 1 to choiceCount; anything else, or a non-numeric selector,
				// falls through to the aell error.
				if (choice > 0 && choice <= choiceCount)
				{
					position += 4;
					// Doubling turns the choice into a byte offset into the table. Example: choice
					// 2 reads its start at position+4+2 and the next entry at position+4+4.
					choice <<= 1;
					int savedEnd = awes.btxw();
					awes.btxx(position + BitConverter.ToUInt16(tokens, position + choice - 2));
					// A throwaway StatusReaderBase consumes the tokens before the chosen branch
					// without touching this compiler's stack.
					if (awes.btxj(new StatusReaderBase(awes)) || awes.btxy())
					{
						awes.btxn(awes.btxw());
					}
					awes.btxx(position + BitConverter.ToUInt16(tokens, position + choice) - 4);
					int count = operands.Count;
					EvalContext evalContext = (EvalContext)context;
					bool savedFlag1 = evalContext.akpu;
					bool savedFlag2 = evalContext.akqa;
					// akpu and akqa are cleared only while the chosen branch compiles, and they
					// are restored on both the failure and success paths.
					evalContext.akpu = false;
					evalContext.akqa = false;
					if (awes.btxj(this) || awes.btxy())
					{
						evalContext.akpu = savedFlag1;
						evalContext.akqa = savedFlag2;
						context.bkyk(StringPool.Lookup(-187781828));
						return false;
					}
					evalContext.akpu = savedFlag1;
					evalContext.akqa = savedFlag2;
					// If the branch added exactly one operand and pvj() holds for it, that operand
					// is treated as a ReferenceOperand2 and marked with bmhx(true).
					if (count + 1 == operands.Count && ((Cell2)operands.Peek()).pvj())
					{
						((ReferenceOperand2)operands.Peek()).bmhx(true);
					}
					// Moves past the whole CHOOSE structure using the length stored after the
					// final branch.
					awes.btxn(awes.btxw() + BitConverter.ToUInt16(tokens, awes.btxw() + 2) + 5);
					awes.btxx(savedEnd);
					return true;
				}
			}
			operands.Push(ErrorValue.aell);
		}
		// Example: with choiceCount 3 the last table entry is read at position+4+6.
		awes.btxn(position + 8 + BitConverter.ToUInt16(tokens, position + 4 + (choiceCount << 1)));
		return true;
	}

	private bool EvaluateIf()
	{
		Cell2 condition = ((Cell2)operands.Pop()).pvj((EvalContext)context);
		int start = awes.btxr();
		// The 16-bit value at start+2 is the distance to the else marker, which must be the byte
		// pair 25, 8 before anything is compiled.
		int elsePosition = start + BitConverter.ToUInt16(tokens, start + 2);
		if (tokens[elsePosition] != 25 || tokens[elsePosition + 1] != 8)
		{
			context.bkyk(StringPool.Lookup(-187781663));
			return false;
		}
		bool isTrue = false;
		// A condition for which shf() holds is pushed as the result itself, and every branch is
		// skipped.
		bool finished = condition.shf();
		if (finished)
		{
			operands.Push(condition);
		}
		else
		{
			BoolValue value = condition.peh((EvalContext)context);
			if (value == null)
			{
				finished = true;
				operands.Push(ErrorValue.aell);
			}
			else
			{
				isTrue = value.ayra();
			}
		}
		if (finished)
		{
			// Skipping the else part uses its stored length plus 5.
			awes.btxn(elsePosition + BitConverter.ToUInt16(tokens, elsePosition + 2) + 5);
			return true;
		}
		if (isTrue)
		{
			// True branch: the tokens from start+4 up to the else marker are compiled with this
			// handler. The else part is then consumed by a throwaway reader, and the saved btxw
			// value is put back with btxx.
			int savedEnd = awes.btxw();
			awes.btxn(start + 4);
			awes.btxx(elsePosition);
			int count = operands.Count;
			EvalContext evalContext = (EvalContext)context;
			bool savedFlag1 = evalContext.akpu;
			bool savedFlag2 = evalContext.akqa;
			evalContext.akpu = false;
			evalContext.akqa = false;
			if (awes.btxj(this) || awes.btxy())
			{
				evalContext.akpu = savedFlag1;
				evalContext.akqa = savedFlag2;
				context.bkyk(StringPool.Lookup(-187781694));
				return false;
			}
			evalContext.akpu = savedFlag1;
			evalContext.akqa = savedFlag2;
			if (count + 1 == operands.Count && ((Cell2)operands.Peek()).pvj())
			{
				((ReferenceOperand2)operands.Peek()).bmhx(true);
			}
			awes.btxx(elsePosition + BitConverter.ToUInt16(tokens, elsePosition + 2) + 5);
			if (awes.btxj(new StatusReaderBase(awes)) || awes.btxy())
			{
				awes.btxn(awes.btxw());
			}
			awes.btxx(savedEnd);
		}
		else
		{
			int elseEnd = BitConverter.ToUInt16(tokens, elsePosition + 2) + 1;
			// A stored else length of 3 means no else branch, so the result is the same
			// BoolValue.ayqy that ReadBooleanConstant pushes for a zero byte, and 8 bytes are
			// skipped.
			if (elseEnd == 4)
			{
				operands.Push(BoolValue.ayqy);
				awes.btxn(elsePosition + 8);
			}
			else
			{
				elsePosition += 4;
				elseEnd += elsePosition;
				int savedEnd2 = awes.btxw();
				// False branch: the true branch is consumed by a throwaway reader, then only the
				// else tokens are compiled with this handler, under the same flag save and restore
				// as above.
				awes.btxx(elsePosition);
				if (awes.btxj(new StatusReaderBase(awes)) || awes.btxy())
				{
					awes.btxn(awes.btxw());
				}
				awes.btxx(elseEnd - 8);
				int count2 = operands.Count;
				EvalContext evalContext2 = (EvalContext)context;
				bool savedFlag3 = evalContext2.akpu;
				bool savedFlag4 = evalContext2.akqa;
				evalContext2.akpu = false;
				evalContext2.akqa = false;
				if (awes.btxj(this) || awes.btxy())
				{
					evalContext2.akpu = savedFlag3;
					evalContext2.akqa = savedFlag4;
					context.bkyk(StringPool.Lookup(-187781709));
					return false;
				}
				evalContext2.akpu = savedFlag3;
				evalContext2.akqa = savedFlag4;
				if (count2 + 1 == operands.Count && ((Cell2)operands.Peek()).pvj())
				{
					((ReferenceOperand2)operands.Peek()).bmhx(true);
				}
				awes.btxn(elseEnd);
				awes.btxx(savedEnd2);
			}
		}
		return true;
	}

	private bool ApplyFunction(int functionIndex, int argumentCount)
	{
		FormulaFunctionContext function = null;
		// Index 255 is a call whose callee is an operand; argumentCount includes that callee, so
		// argumentCount-1 arguments are popped first.
		if (functionIndex == 255)
		{
			if (argumentCount > operands.Count)
			{
				ReportArgumentShortage(functionIndex, argumentCount - 1);
				return false;
			}
			Cell2[] arguments = new Cell2[0];
			if (argumentCount > 1)
			{
				arguments = new Cell2[argumentCount - 1];
				// Filling from the end keeps source order, because the last argument is on top of
				// the stack.
				for (int i = arguments.Length - 1; i > -1; i--)
				{
					arguments[i] = (Cell2)operands.Pop();
				}
			}
			Cell2 callee = (Cell2)operands.Pop();
			switch (callee.ped())
			{
			case ValueKind4.Error:
				operands.Push(callee);
				return true;
			case ValueKind4.Function:
			{
				FormulaFunctionContext lambda = (FormulaFunctionContext)callee;
				// Only a LAMBDA in an evaluation context is invoked; any other function value
				// yields the invalid-reference error.
				if (lambda.bqnb().bupb() == FunctionId.LAMBDA && context.aisx() == ValueKind10.Evaluation)
				{
					operands.Push(InvokeLambda((EvalContext)context, lambda, arguments));
					return true;
				}
				operands.Push(ErrorValue.InvalidReference);
				return true;
			}
			case ValueKind4.Name:
			{
				ResolvedReference reference = (ResolvedReference)callee;
				if (!reference.GetDescriptor().rrm() && !reference.GetDescriptor().rrl(context) && context.aisx() == ValueKind10.Evaluation)
				{
					Cell2 target = reference.GetTarget((EvalContext)context);
					if (target.ped() == ValueKind4.Function)
					{
						FormulaFunctionContext named = (FormulaFunctionContext)target;
						if (named.bqnb().bupb() == FunctionId.LAMBDA)
						{
							// When the name resolves to a LAMBDA, rrl(48) is applied to the
							// descriptor before the call. A target identical to the descriptor's
							// rrg is replaced by pee(false) first.
							reference.GetDescriptor().rrl(48);
							if (named == reference.GetDescriptor().rrg)
							{
								named = (FormulaFunctionContext)named.pee(false);
							}
							operands.Push(InvokeLambda((EvalContext)context, named, arguments));
							return true;
						}
					}
				}
				string functionName = FunctionInfo4.bupf(reference.GetDescriptor().rrj);
				FunctionInfo4 info = FunctionInfo4.bupa(functionName);
				// Lookup by the name's text falls back to bupb when the name is unknown, or when
				// its id is 485 or above (or above 476 when mnh() holds) and the name length
				// equals the descriptor text length.
				if (info == null || ((int)info.bupb() >= 485 || (context.mnh() && (int)info.bupb() > 476)) && functionName.Length == ((ResolvedReference)callee).GetDescriptor().rrj.Length)
				{
					info = FunctionInfo4.bupb(functionName);
				}
				else if (eagerAllowed && !evaluateEagerly && info.bupb() == FunctionId.AGGREGATE && suspendedDepth >= operands.Count)
				{
					evaluateEagerly = true;
					suspendedDepth = -1;
				}
				function = new FormulaFunctionContext(awes.btyf(), info);
				if (argumentCount > 1)
				{
					function.bqna(arguments, (context.aisx() == ValueKind10.Evaluation) ? ((EvalContext)context) : null);
				}
				// A LAMBDA definition stays an unevaluated function node so that a later call can
				// invoke it.
				if (info.bupb() == FunctionId.LAMBDA)
				{
					operands.Push(function);
					return true;
				}
				if (info.bupb() != FunctionId.LET || context.aisx() != ValueKind10.Evaluation)
				{
					if (evaluateEagerly && function.mkb() == CellFlags.Value)
					{
						operands.Push(function.pef((EvalContext)context));
					}
					else
					{
						operands.Push(function);
					}
					return true;
				}
				// LET with argumentCount 4 means three arguments: name, value, body. Example:
				// LET(x,1,x+1) binds x in the body x+1 to the value 1 through ChainNode.
				if (argumentCount == 4)
				{
					DataBlock block = FormulaFunctionContext.bqna(arguments[0]);
					if (block != null)
					{
						ChainNode chain = new ChainNode((EvalContext)context, arguments[2], block);
						operands.Push(chain.zlb(arguments[1]));
					}
					else
					{
						operands.Push(ErrorValue.aell);
					}
					return true;
				}
				// argumentCount 6 holds two name-value pairs and a body. The second value is
				// evaluated with the first name bound, and the body with both names bound.
				if (argumentCount == 6)
				{
					DataBlock block2 = FormulaFunctionContext.bqna(arguments[0]);
					if (block2 == null)
					{
						operands.Push(ErrorValue.aell);
						return true;
					}
					DataBlock block3 = FormulaFunctionContext.bqna(arguments[2]);
					if (block3 == null)
					{
						operands.Push(ErrorValue.aell);
						return true;
					}
					ChainNode chain2 = new ChainNode((EvalContext)context, arguments[3], block2);
					PairNode pair = new PairNode((EvalContext)context, arguments[4], block2, block3);
					operands.Push(pair.bmdl(arguments[1], chain2.zlb(arguments[1])));
					return true;
				}
				// General LET: argumentCount 8 gives 7 arguments, i.e. 3 pairs and a body.
				// names[j] is arguments[2j] and values[j] is arguments[2j+1]; an argument that is
				// not a name gives aell.
				Cell2[] names = new Cell2[argumentCount / 2 - 1];
				Cell2[] values = new Cell2[names.Length];
				for (int j = names.Length - 1; j > -1; j--)
				{
					names[j] = arguments[j << 1];
					if (FormulaFunctionContext.bqna(names[j]) == null)
					{
						operands.Push(ErrorValue.aell);
						return true;
					}
					values[j] = arguments[(j << 1) + 1];
				}
				ChainNode chain3 = new ChainNode((EvalContext)context, values[1], ((ResolvedReference)names[0]).GetDescriptor());
				values[1] = chain3.zlb(values[0]);
				PairNode pair2 = new PairNode((EvalContext)context, values[2], ((ResolvedReference)names[0]).GetDescriptor(), ((ResolvedReference)names[1]).GetDescriptor());
				values[2] = pair2.bmdl(values[0], values[1]);
				if (names.Length > 3)
				{
					// Each later value is wrapped with the first k names and values, so it sees
					// every earlier binding.
					for (int k = 3; k < names.Length; k++)
					{
						WrappedRange range = new WrappedRange((EvalContext)context, values[k], names, values, 0, k);
						values[k] = range.atvc();
					}
				}
				WrappedRange range2 = new WrappedRange((EvalContext)context, arguments[argumentCount - 2], names, values, 0, values.Length);
				operands.Push(range2.atvc());
				return true;
			}
			default:
				operands.Push(ErrorValue.InvalidReference);
				return true;
			}
		}
		FunctionInfo4 info2 = null;
		if (argumentCount == -1)
		{
			// Fixed-arity functions take their argument count from the function table entry; an
			// unknown index reports the index in brackets and fails.
			info2 = FunctionInfo4.bupf(functionIndex);
			if (info2 == null)
			{
				StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187782045));
				stringBuilder.Append(functionIndex);
				stringBuilder.Append(']');
				context.bkym(stringBuilder);
				return false;
			}
			argumentCount = info2.bupc().pbj();
		}
		else if ((functionIndex & 0x8000) == 0)
		{
			info2 = FunctionInfo4.bupf(functionIndex);
			if (info2 == null)
			{
				StringBuilder stringBuilder2 = new StringBuilder(StringPool.Lookup(-187782045));
				stringBuilder2.Append(functionIndex);
				stringBuilder2.Append(']');
				context.bkym(stringBuilder2);
				return false;
			}
		}
		else
		{
			// Indices with bit 0x8000 set are not looked up: their arguments are popped and
			// replaced by a single NameUnknown error.
			if (argumentCount > operands.Count)
			{
				ReportArgumentShortage(functionIndex, argumentCount);
			}
			if (argumentCount > 0)
			{
				for (int m = argumentCount - 1; m > -1; m--)
				{
					operands.Pop();
				}
			}
			operands.Push(ErrorValue.NameUnknown);
			return true;
		}
		// A shortage is reported here but compilation still goes on to pop the arguments.
		if (argumentCount > operands.Count)
		{
			ReportArgumentShortage(functionIndex, argumentCount);
		}
		function = new FormulaFunctionContext(awes.btyf(), info2);
		if (argumentCount > 0)
		{
			Cell2[] arguments2 = new Cell2[argumentCount];
			for (int n = argumentCount - 1; n > -1; n--)
			{
				arguments2[n] = (Cell2)operands.Pop();
			}
			function.bqna(arguments2, (context.aisx() == ValueKind10.Evaluation) ? ((EvalContext)context) : null);
		}
		if (evaluateEagerly && function.mkb() == CellFlags.Value)
		{
			operands.Push(function.pef((EvalContext)context));
		}
		else
		{
			operands.Push(function);
		}
		return true;
	}

	internal static Cell2 InvokeLambda(EvalContext evalContext, FormulaFunctionContext lambda, Cell2[] arguments)
	{
		// The last parameter is the body, so a LAMBDA with n names needs n arguments. Example:
		// LAMBDA(x,y,x+y) has 3 parameters, takes 2 arguments and is bound through PairNode.
		Cell2[] parameters = lambda.bqne();
		if (arguments.Length != parameters.Length - 1)
		{
			return ErrorValue.aell;
		}
		if (arguments.Length == 1)
		{
			DataBlock block = FormulaFunctionContext.bqna(parameters[0]);
			if (block == null)
			{
				return ErrorValue.aell;
			}
			arguments[0].ped(false);
			ChainNode chain = new ChainNode(evalContext, parameters[1], block);
			return chain.zlb(arguments[0]);
		}
		if (arguments.Length == 2)
		{
			DataBlock block2 = FormulaFunctionContext.bqna(parameters[0]);
			if (block2 == null)
			{
				return ErrorValue.aell;
			}
			DataBlock block3 = FormulaFunctionContext.bqna(parameters[1]);
			if (block3 == null)
			{
				return ErrorValue.aell;
			}
			PairNode pair = new PairNode(evalContext, parameters[2], block2, block3);
			return pair.bmdl(arguments[0], arguments[1]);
		}
		// For three or more arguments every parameter must resolve to a name block; the body is
		// then wrapped with all parameters and arguments at once.
		for (int i = arguments.Length - 1; i > -1; i--)
		{
			if (FormulaFunctionContext.bqna(parameters[i]) == null)
			{
				return ErrorValue.aell;
			}
			arguments[i].ped(false);
		}
		WrappedRange range = new WrappedRange(evalContext, parameters[arguments.Length], parameters, arguments, 0, arguments.Length);
		return range.atvc();
	}

	private void ReportArgumentShortage(int functionIndex, int argumentCount)
	{
		// The message carries the function index, the expected count and the number of operands
		// actually on the stack.
		StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187782077));
		stringBuilder.Append(functionIndex).Append(StringPool.Lookup(-187802313)).Append(argumentCount).Append(StringPool.Lookup(-187802259))
			.Append(operands.Count);
		context.bkym(stringBuilder);
	}

	private bool ApplyBinary(ResultFactory op)
	{
		if (operands.Count < 2)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187782104));
			stringBuilder.Append(op.zpr()).Append(StringPool.Lookup(-187782127)).Append(operands.Count);
			context.bkym(stringBuilder);
			return true;
		}
		// The last-pushed operand goes to ajsj and the one beneath it to ajsh, preserving source
		// order.
		op.ajsj((Cell2)operands.Pop());
		op.ajsh((Cell2)operands.Pop());
		if (evaluateEagerly && op.mkb() == CellFlags.Value)
		{
			EvalContext evalContext = (EvalContext)context;
			// While other operands remain or btxy() holds, akpu is switched off just for this
			// evaluation and then set back to true.
			if (evalContext.akpu && (operands.Count > 0 || awes.btxy()))
			{
				evalContext.akpu = false;
				operands.Push(op.pef(evalContext));
				evalContext.akpu = true;
			}
			else
			{
				operands.Push(op.pef((EvalContext)context));
			}
		}
		else
		{
			operands.Push(op);
		}
		return false;
	}

	private bool ApplyUnary(ParseNode op)
	{
		if (operands.Count < 1)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187781890));
			stringBuilder.Append(op.zpr()).Append('"');
			context.bkym(stringBuilder);
			return true;
		}
		op.zpn((Cell2)operands.Pop());
		if (evaluateEagerly && op.mkb() == CellFlags.Value)
		{
			EvalContext evalContext = (EvalContext)context;
			if (evalContext.akpu && (operands.Count > 0 || awes.btxy()))
			{
				evalContext.akpu = false;
				operands.Push(op.pef(evalContext));
				evalContext.akpu = true;
			}
			else
			{
				operands.Push(op.pef((EvalContext)context));
			}
		}
		else
		{
			operands.Push(op);
		}
		return false;
	}

	private bool ApplyRangeOperator(ResultFactory op)
	{
		if (operands.Count < 2)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187782104));
			stringBuilder.Append(op.zpr()).Append(StringPool.Lookup(-187782127)).Append(operands.Count);
			context.bkym(stringBuilder);
			return true;
		}
		op.ajsj((Cell2)operands.Pop());
		op.ajsh((Cell2)operands.Pop());
		// While the reader is still before skipEnd, the range node gets zpp() and is kept
		// unevaluated, even in eager mode.
		if (skipEnd > awes.btxr())
		{
			op.zpp();
			operands.Push(op);
		}
		else if (evaluateEagerly && op.mkb() == CellFlags.Value)
		{
			operands.Push(op.pef((EvalContext)context));
		}
		else
		{
			operands.Push(op);
		}
		return false;
	}
}

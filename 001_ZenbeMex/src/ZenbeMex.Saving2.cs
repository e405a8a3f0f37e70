/// <summary>
/// Handles math elements while a document is read. The start of each math element pushes a new
/// OfficeMath node onto the builder, and its end pops that node. Text entries inside the element
/// that carry certain names push an extra object node. hasObject records that such a node is open,
/// so that the next one, or the end of the element, pops it first. Nested math elements get a new
/// handler of this type and property elements go to MathPropertyWriter; everything else falls back
/// to the base handler. The current kind always comes from the top of the context's state stack.
/// </summary>
sealed class MathElementHandler : FieldHandlerBase2
{
	/// <summary>
	/// True while an object node pushed by AppendObject is still open. Each nested element gets a
	/// new handler, so each one tracks its own flag, starting from false.
	/// </summary>
	private bool hasObject;

	internal MathElementHandler(ParserContext stack)
		: base(stack)
	{
		hasObject = false;
	}

	internal override void ProcessNode(ByteBuffer3 reader)
	{
		// Each listed kind pushes one OfficeMath node, and the kind decides the inner node. Any
		// other kind goes to the base handler.
		switch (GetCurrentKind()) {
		case NodeKind4.OMath:
			AppendMath(new DefaultSchema());
			break;
		case NodeKind4.OMathPara:
			AppendMath(new MathParagraphNode());
			break;
		case NodeKind4.Accent:
			AppendMath(new AccentObject());
			break;
		case NodeKind4.Bar:
			AppendMath(new MathBarNode());
			break;
		case NodeKind4.BorderBox:
			AppendMath(new BorderBoxFlags());
			break;
		case NodeKind4.Box:
			AppendMath(new MathBoxNode());
			break;
		case NodeKind4.Delimiter:
			AppendMath(new DelimiterInfo());
			break;
		case NodeKind4.EquationArray:
			AppendMath(new MathArray());
			break;
		case NodeKind4.Fraction:
			AppendMath(new FractionMatcher());
			break;
		case NodeKind4.Function:
			AppendMath(new MathFunctionApplyProps());
			break;
		case NodeKind4.GroupChar:
			AppendMath(new GroupCharacterMath());
			break;
		case NodeKind4.LowerLimit:
			AppendMath(new MathNaryPlainProps());
			break;
		case NodeKind4.UpperLimit:
			AppendMath(new MathFractionBarProps());
			break;
		case NodeKind4.Matrix:
			AppendMath(new MathMatrixNode());
			break;
		case NodeKind4.Nary:
			AppendMath(new MathScriptNode());
			break;
		case NodeKind4.Phantom:
			AppendMath(new MathGroupProps());
			break;
		case NodeKind4.Radical:
			AppendMath(new MathRadicalNode());
			break;
		case NodeKind4.PreSubSuperscript:
			AppendMath(new SubSuperscriptNodeFilter());
			break;
		case NodeKind4.Subscript:
			AppendMath(new MathNumeratorNode());
			break;
		case NodeKind4.SubSuperscript:
			AppendMath(new SubSuperscriptMatcher());
			break;
		case NodeKind4.Superscript:
			AppendMath(new MathBarProps());
			break;
		case NodeKind4.MatrixRow:
			AppendMath(new MatrixRowNode());
			break;
		default:
			base.ProcessNode(reader);
			break;
		}
	}

	internal override void FinishElement()
	{
		// Lists the same kinds as ProcessNode, so every node pushed there is popped here.
		switch (GetCurrentKind()) {
		case NodeKind4.OMath:
		case NodeKind4.OMathPara:
		case NodeKind4.Accent:
		case NodeKind4.Bar:
		case NodeKind4.BorderBox:
		case NodeKind4.Box:
		case NodeKind4.Delimiter:
		case NodeKind4.EquationArray:
		case NodeKind4.Fraction:
		case NodeKind4.Function:
		case NodeKind4.GroupChar:
		case NodeKind4.LowerLimit:
		case NodeKind4.UpperLimit:
		case NodeKind4.Matrix:
		case NodeKind4.Nary:
		case NodeKind4.Phantom:
		case NodeKind4.Radical:
		case NodeKind4.PreSubSuperscript:
		case NodeKind4.Subscript:
		case NodeKind4.SubSuperscript:
		case NodeKind4.Superscript:
		case NodeKind4.MatrixRow:
			// An open object node was pushed after the element's node, so it must be popped first
			// to bring the builder back to the element's parent.
			if (hasObject) {
				base.GetBuilder().PopNode();
			}
			base.GetBuilder().PopNode();
			break;
		default:
			base.FinishElement();
			break;
		}
	}

	internal override void ProcessNodeText(ByteBuffer3 reader)
	{
		// OMath and Matrix are not listed, so their text goes to the base handler. Each listed
		// kind accepts only certain names as object entries.
		switch (GetCurrentKind()) {
		case NodeKind4.OMathPara:
		case NodeKind4.Accent:
		case NodeKind4.Bar:
		case NodeKind4.BorderBox:
		case NodeKind4.Box:
		case NodeKind4.Delimiter:
		case NodeKind4.EquationArray:
		case NodeKind4.GroupChar:
		case NodeKind4.Phantom:
		case NodeKind4.MatrixRow:
			ProcessDefaultText(reader);
			break;
		case NodeKind4.Fraction:
			ProcessFractionText(reader);
			break;
		case NodeKind4.Function:
			ProcessFunctionText(reader);
			break;
		case NodeKind4.LowerLimit:
		case NodeKind4.UpperLimit:
			ProcessLimitText(reader);
			break;
		case NodeKind4.Nary:
			ProcessNaryText(reader);
			break;
		case NodeKind4.Radical:
			ProcessRadicalText(reader);
			break;
		case NodeKind4.PreSubSuperscript:
			ProcessPreScriptText(reader);
			break;
		case NodeKind4.Subscript:
			ProcessSubscriptText(reader);
			break;
		case NodeKind4.SubSuperscript:
			ProcessSubSuperscriptText(reader);
			break;
		case NodeKind4.Superscript:
			ProcessSuperscriptText(reader);
			break;
		default:
			base.ProcessNodeText(reader);
			break;
		}
	}

	/// <summary>
	/// Math kinds get a new MathElementHandler whose hasObject starts false. OMath is not listed,
	/// so a nested OMath is handled through the base.
	/// </summary>
	internal override ControlWordHandler CreateChildHandler(ControlWord newState)
	{
		switch (newState.GetKind()) {
		case NodeKind4.OMathPara:
		case NodeKind4.Accent:
		case NodeKind4.Bar:
		case NodeKind4.BorderBox:
		case NodeKind4.Box:
		case NodeKind4.Delimiter:
		case NodeKind4.EquationArray:
		case NodeKind4.Fraction:
		case NodeKind4.Function:
		case NodeKind4.GroupChar:
		case NodeKind4.LowerLimit:
		case NodeKind4.UpperLimit:
		case NodeKind4.Matrix:
		case NodeKind4.Nary:
		case NodeKind4.Phantom:
		case NodeKind4.Radical:
		case NodeKind4.PreSubSuperscript:
		case NodeKind4.Subscript:
		case NodeKind4.SubSuperscript:
		case NodeKind4.Superscript:
		case NodeKind4.MatrixRow:
			return new MathElementHandler(base.Context);
		case NodeKind4.AccentProperties:
		case NodeKind4.ArgumentProperties:
		case NodeKind4.BarProperties:
		case NodeKind4.BorderBoxProperties:
		case NodeKind4.BoxProperties:
		case NodeKind4.ControlProperties:
		case NodeKind4.DelimiterProperties:
		case NodeKind4.EquationArrayProperties:
		case NodeKind4.FractionProperties:
		case NodeKind4.FunctionProperties:
		case NodeKind4.GroupCharProperties:
		case NodeKind4.LowerLimitProperties:
		case NodeKind4.MathProperties:
		case NodeKind4.MatrixColumnProperties:
		case NodeKind4.MatrixColumn:
		case NodeKind4.MatrixColumns:
		case NodeKind4.MatrixProperties:
		case NodeKind4.NaryProperties:
		case NodeKind4.OMathParaProperties:
		case NodeKind4.PhantomProperties:
		case NodeKind4.PreSubSuperscriptProperties:
		case NodeKind4.RadicalProperties:
		case NodeKind4.SubscriptProperties:
		case NodeKind4.SubSuperscriptProperties:
		case NodeKind4.SuperscriptProperties:
			return new MathPropertyWriter(base.Context);
		default:
			return base.CreateChildHandler(newState);
		}
	}

	/// <summary>
	/// FinishElement or AppendObject later pops every node pushed here. The context's document is
	/// cast to ZenbeMex.DocumentBase, which throws InvalidCastException if the cast fails, and each
	/// node gets a new FontProperties.
	/// </summary>
	private void AppendMath(MathNode node)
	{
		base.GetBuilder().PushNode(new ZenbeMex.Math.OfficeMath((ZenbeMex.DocumentBase)base.Context.GetDocument(), node, new FontProperties()));
	}

	/// <summary>
	/// Peeks rather than pops, so the state stack is left unchanged.
	/// </summary>
	private NodeKind4 GetCurrentKind()
	{
		return base.Context.GetStateStack().Peek().GetControlWord().GetKind();
	}

	/// <summary>
	/// Fraction is the only text handler that does not accept the name looked up with -2076632511.
	/// Only its own two names open an object, and all other text goes to the base.
	/// </summary>
	private void ProcessFractionText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632529) || name == StringTable2.Lookup(-2076632485)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessFunctionText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632489) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessLimitText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632449) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	/// <summary>
	/// PreSubSuperscript, SubSuperscript and Superscript accept the same three names as this one.
	/// Subscript accepts only the last two.
	/// </summary>
	private void ProcessNaryText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632469) || name == StringTable2.Lookup(-2076632473) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessRadicalText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632511) || name == StringTable2.Lookup(-2076632429)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessPreScriptText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632469) || name == StringTable2.Lookup(-2076632473) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessSubscriptText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632473) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessSubSuperscriptText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632469) || name == StringTable2.Lookup(-2076632473) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	private void ProcessSuperscriptText(ByteBuffer3 reader)
	{
		string name = reader.GetName();
		if (name == StringTable2.Lookup(-2076632469) || name == StringTable2.Lookup(-2076632473) || name == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}

	/// <summary>
	/// Closes the previous object before opening the next one, so each handler has at most one
	/// object node open. Example: names A and then B inside one fraction push A, pop A and push B.
	/// FinishElement later pops B and then the fraction.
	/// </summary>
	private void AppendObject(ByteBuffer3 reader)
	{
		if (hasObject) {
			base.GetBuilder().PopNode();
		}
		AppendMath(new MathObjectAdapter(PropertyHelper.ToObjectKind(reader.GetName())));
		hasObject = true;
	}

	/// <summary>
	/// Serves the kinds whose only object entry is the name that most of the handlers share.
	/// </summary>
	private void ProcessDefaultText(ByteBuffer3 reader)
	{
		if (reader.GetName() == StringTable2.Lookup(-2076632511)) {
			AppendObject(reader);
		} else {
			base.ProcessNodeText(reader);
		}
	}
}

/*
 * Builds a tree of execution nodes from paired open and close calls made through
 * IOperationEmitter. An open call wraps its key in a DualValueHolder, builds the node and pushes
 * it on nodeStack, which starts with the root. A close call pops the node, attaches the end key,
 * validates it and passes it to aorh. Table builds run through tableBuilder between a start call
 * and a finish call. SetContext and ClearContext bracket a cursor-bound region, and inside it the
 * scope, overlap and container checks throw ConfigurationException for keys that break those
 * rules.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed partial class OperationEmitter : IOperationEmitter
{
	/// <summary>
	/// Stack of open nodes with the root at the bottom, so Peek has a node while calls stay
	/// balanced; PopRoot checks that the root comes off last.
	/// </summary>
	private readonly Stack<ChainedNode> nodeStack = new Stack<ChainedNode>();

	/// <summary>
	/// Holds only the open BlockFrames, pushed and popped in step with their entries on nodeStack.
	/// </summary>
	private readonly Stack<BlockFrame> blockStack = new Stack<BlockFrame>();

	private readonly SymbolTable3 symbols;

	private readonly CommandRequest request;

	private readonly ICombiner combiner;

	private readonly IValueHolder valueHolder;

	private readonly RootScope root;

	/// <summary>
	/// Non-null only between the table start call and the finishing call; the per-index setters
	/// depend on it being set.
	/// </summary>
	private ValueTableBuilder tableBuilder;

	/// <summary>
	/// The last node that went through PushNode; shading nodes do not update it. CheckOverlap,
	/// CheckNotInside and IsSameAsLast compare new keys against this node's container.
	/// </summary>
	private Execution lastNode;

	/// <summary>
	/// The top of nodeStack when SetContext ran. This node and its descendants are exempt from the
	/// context container checks.
	/// </summary>
	private ChainedNode contextNode;

	private RangeCursor cursor;

	internal OperationEmitter(RootScope root, SymbolTable3 symbols, CommandRequest request, ICombiner combiner, IValueHolder valueHolder)
	{
		this.root = root;
		this.symbols = symbols;
		this.request = request;
		this.combiner = combiner;
		this.valueHolder = valueHolder;
		nodeStack.Push((ChainedNode)root);
	}

	internal void SetContext(RangeCursor value)
	{
		cursor = value;
		// Records the current top node so later checks can tell nodes opened inside the context
		// apart from the node that was open when it began.
		contextNode = nodeStack.Peek();
	}

	internal void ClearContext()
	{
		// Both fields are cleared before the check, so the context ends even when the throw below
		// fires because a HEADER_FOOTER node is still on top.
		cursor = null;
		contextNode = null;
		Execution node = nodeStack.Peek();
		if (node.dsfu().Mode() == ElementKind.HEADER_FOOTER)
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247182888), (object)StringTable.cgza(1247184865)), null, node.GetType());
		}
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, string name, CallNode call, ArgumentList arguments, bool flag)
	{
		aorh((Execution)new FieldResultNode(holder, details, name, call, arguments, flag));
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, bool flag)
	{
		aorh((Execution)new FieldResultNode(holder, details, flag));
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, LiteralNode literal)
	{
		aorh((Execution)new UnaryOperation(holder, details, literal));
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, bool useHeldValue, bool first, bool second, bool third)
	{
		// The held value is read only when useHeldValue is true; otherwise null goes to the
		// operation.
		object heldValue = (useHeldValue ? valueHolder.GetHeldValue() : null);
		Execution operation = new ConditionalOperation(holder, details, request.cite(), first, second, third, heldValue);
		aorh(operation);
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details, IBindingDetails value)
	{
		aorh((Execution)new ReturnOperation(holder, details, value));
	}

	void IOperationEmitter.emua(DualValueHolder holder, TypeNode type, string name, int count, bool flag)
	{
		// Starts a table build and passes its source to ahco; the finishing call later passes the
		// same source to ahcp.
		tableBuilder = new ValueTableBuilder(holder, type, name, count, flag);
		symbols.bnwh().eyxe().ahco(tableBuilder.GetSource());
	}

	void IOperationEmitter.emua(IBindingDetails details, int level)
	{
		// Resolves details through symbols.bnwe before storing them, and needs a table build in
		// progress.
		tableBuilder.SetLevel(symbols.bnwe(details), level);
	}

	void IOperationEmitter.emua(int index, IBindingDetails details, int position)
	{
		tableBuilder.SetValueAt(index, symbols.bnwe(details), position);
	}

	void IOperationEmitter.emua(int index, IBindingDetails details)
	{
		tableBuilder.SetValue(index, symbols.bnwe(details));
	}

	void IOperationEmitter.emub(int index, IBindingDetails details)
	{
		tableBuilder.SetNameFormat(index, details);
	}

	void IOperationEmitter.emuc(int index, IBindingDetails details)
	{
		tableBuilder.SetValueFormat(index, details);
	}

	void IOperationEmitter.emud(int index, IBindingDetails details)
	{
		tableBuilder.SetName(index, symbols.bnwe(details));
	}

	void IOperationEmitter.emua(int index, bool required, bool visible, bool hidden)
	{
		tableBuilder.SetRequired(index, required);
		tableBuilder.SetVisible(index, visible);
		tableBuilder.SetHidden(index, hidden);
	}

	void IOperationEmitter.emue(int index, IBindingDetails details)
	{
		tableBuilder.SetFlag(index, details);
	}

	void IOperationEmitter.emua()
	{
		// Validate runs before the builder is emitted, and clearing the field at the end finishes
		// the build, so emud() returns false afterwards.
		tableBuilder.Validate();
		aorh((Execution)tableBuilder);
		symbols.bnwh().eyxe().ahcp(tableBuilder.GetSource());
		tableBuilder = null;
	}

	void IOperationEmitter.emua(DualValueHolder holder)
	{
		aorh((Execution)new ResultHandler(holder));
	}

	void IOperationEmitter.emua(DualValueHolder holder, ConstantNode constant)
	{
		aorh((Execution)new CastOperation(holder, constant));
	}

	void IOperationEmitter.emua(DualValueHolder holder, MemberRef member, IBindingDetails details)
	{
		aorh((Execution)new FieldOperation(holder, member, details));
	}

	void IOperationEmitter.emub(DualValueHolder holder)
	{
		aorh((Execution)new BreakOperation(holder));
	}

	void IOperationEmitter.emua(DualValueHolder holder, IBindingDetails details)
	{
		aorh((Execution)new ContinueOperation(holder, details));
	}

	void IOperationEmitter.emub(DualValueHolder holder, IBindingDetails details, IBindingDetails target)
	{
		aorh((Execution)new GotoOperation(holder, details, target));
	}

	void IOperationEmitter.emua(object key, TypeNode type, bool checkScope, bool flag, string name)
	{
		if (checkScope)
		{
			// When checkScope is set, the key must not fall in the last node's container, and the
			// top node must be the context node or a HEADER_FOOTER node.
			CheckScope(key, ScopeKind.TABLE);
		}
		BlockFrame block = new BlockFrame(new DualValueHolder(key, checkScope, flag), type, name);
		PushNode((ChainedNode)block);
		// The block goes on both stacks, so the matching close call must pop both.
		blockStack.Push(block);
		symbols.bnwh().eyxe().ahco(block.elpe());
	}

	void IOperationEmitter.emua(object key, bool isEnd, string name)
	{
		// The top node must be the BlockFrame opened last; for any other node type the as cast
		// yields null.
		BlockFrame block = nodeStack.Pop() as BlockFrame;
		blockStack.Pop();
		CloseNode((ChainedNode)block, key, isEnd, name);
		symbols.bnwh().eyxe().ahcp(block.elpe());
	}

	void IOperationEmitter.emua(object key, bool checkScope, bool flag, string name)
	{
		if (checkScope)
		{
			CheckScope(key, ScopeKind.ROW);
		}
		ChangeTracker2 row = new ChangeTracker2(new DualValueHolder(key, checkScope, flag), name);
		PushNode((ChainedNode)row);
	}

	void IOperationEmitter.emub(object key, bool isEnd, string name)
	{
		ChangeTracker2 row = nodeStack.Pop() as ChangeTracker2;
		CloseNode((ChainedNode)row, key, isEnd, name);
	}

	void IOperationEmitter.emua(object key, IBindingDetails details, bool flag, string name)
	{
		// The scope check runs only when the enclosing node is in HEADER_FOOTER mode, and the same
		// result becomes the holder's second constructor argument.
		bool spanning = nodeStack.Peek().dsfu().Mode() == ElementKind.HEADER_FOOTER;
		if (spanning)
		{
			CheckScope(key, ScopeKind.CELL);
		}
		ChangeTracker2 row = nodeStack.Peek() as ChangeTracker2;
		// The cell's name must equal the enclosing row's name, or CheckName throws with the two
		// names combined.
		CheckName((ChainedNode)row, name);
		ConditionalStep cell = new ConditionalStep(new DualValueHolder(key, spanning, flag), details, name);
		PushNode((ChainedNode)cell);
	}

	void IOperationEmitter.emub(object key, bool isEnd, bool adjust, string name)
	{
		ConditionalStep step = nodeStack.Pop() as ConditionalStep;
		// Only HEADER_FOOTER cells with adjust set are changed. Their end key is replaced by
		// request.cisu built from the cursor's stored value, its end index and the cell index
		// minus one, which needs a context set by SetContext. Example: a start index of 3 and an
		// end index of 5 pass, and the new key uses 4; an end index of 3 throws.
		if (step.dsfu().Mode() == ElementKind.HEADER_FOOTER && adjust)
		{
			int cell = request.citd(request.cisv(key));
			CheckCellIndex(step, cell);
			CheckOverlap(key, ScopeKind.CELL);
			key = request.cisu(cursor.GetStoredValue(), cursor.GetEndIndex(), cell - 1);
		}
		CloseNode((ChainedNode)step, key, isEnd, name);
	}

	void IOperationEmitter.emub(object key, IBindingDetails details, bool flag, string name)
	{
		LoopFrame loop = new LoopFrame(new DualValueHolder(key, flag), details, name);
		PushNode((ChainedNode)loop);
	}

	void IOperationEmitter.emuc(object key, bool isEnd, string name)
	{
		LoopFrame loop = nodeStack.Pop() as LoopFrame;
		CloseNode((ChainedNode)loop, key, isEnd, name);
	}

	void IOperationEmitter.emuc(object key, IBindingDetails details, bool flag, string name)
	{
		ShadingApplier shading = new ShadingApplier(new DualValueHolder(key, flag), details, name);
		// Pushed directly instead of through PushNode, so CheckNotInside does not run and lastNode
		// keeps pointing at the earlier node.
		nodeStack.Push((ChainedNode)shading);
	}

	void IOperationEmitter.emud(object key, bool isEnd, string name)
	{
		ShadingApplier shading = nodeStack.Pop() as ShadingApplier;
		CloseNode((ChainedNode)shading, key, isEnd, name);
	}

	void IOperationEmitter.emud(object key, IBindingDetails details, bool flag, string name)
	{
		SourceNameCommand command = new SourceNameCommand(new DualValueHolder(key, flag), details, name);
		PushNode((ChainedNode)command);
	}

	void IOperationEmitter.emue(object key, bool isEnd, string name)
	{
		SourceNameCommand command = nodeStack.Pop() as SourceNameCommand;
		CloseNode((ChainedNode)command, key, isEnd, name);
	}

	void IOperationEmitter.emub()
	{
	}

	bool IOperationEmitter.emuc()
	{
		// True while any block opened by the TABLE call is still open.
		return blockStack.Count != 0;
	}

	bool IOperationEmitter.emud()
	{
		return tableBuilder != null;
	}

	bool IOperationEmitter.emue()
	{
		// Reads the flag from the holder of the innermost open node.
		return nodeStack.Peek().dsfu().IsFlagged();
	}

	private void PushNode(ChainedNode node)
	{
		// Inside a context, a non-HEADER_FOOTER node is checked before it is pushed. lastNode is
		// updated only after the push, so the check compares against the previous node.
		if (HasContext() && node.dsfu().Mode() != ElementKind.HEADER_FOOTER)
		{
			CheckNotInside(node.dsfu().Primary());
		}
		nodeStack.Push(node);
		lastNode = node;
	}

	private void CheckName(ChainedNode node, string name)
	{
		if (!(node.GetName() == name))
		{
			throw new ConfigurationException(combiner.Combine(name, node.GetName()));
		}
	}

	private void CloseNode(ChainedNode node, object key, bool isEnd, string name)
	{
		CheckName(node, name);
		DualValueHolder holder = node.dsfu();
		// The end key is stored first because CheckSameContainer and request.cisu read it from the
		// holder.
		holder.SetSecondary(key);
		// An end is rejected when the node starts in the cursor's owner but is neither the context
		// node nor inside it; only after that check passes is the mode set to END.
		if (isEnd)
		{
			CheckClosingInContext(node, holder);
			holder.SetMode(ElementKind.END);
		}
		// Uses the same condition as CheckClosingInContext plus a non-HEADER_FOOTER mode. A node
		// matching it must start and end in containers that give the same request.citc result.
		if (HasContext() && holder.Mode() != ElementKind.HEADER_FOOTER && ResolveOwner(holder.Primary()) == cursor.GetStoredValue() && node != (object)contextNode && !node.HasAncestor((Execution)contextNode))
		{
			CheckSameContainer(node);
		}
		// Any non-null string from request.cisu is thrown as the error message, and the node is
		// then not passed to aorh.
		string error = request.cisu((ErrorSource)holder);
		if (error != null)
		{
			throw new ConfigurationException(error);
		}
		aorh((Execution)node);
	}

	private void CheckScope(object key, ScopeKind scope)
	{
		CheckOverlap(key, scope);
		ChainedNode top = nodeStack.Peek();
		// Reference comparison: a new scope may open only directly under the node that began the
		// context, or under a HEADER_FOOTER node.
		if (top != (object)contextNode && top.dsfu().Mode() != ElementKind.HEADER_FOOTER)
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247184801), (object)ExceptionMessages.GetTypeNameOf(top.GetType()), (object)ExceptionMessages.GetTypeName(scope)));
		}
	}

	private void CheckCellIndex(ConditionalStep step, int cell)
	{
		object row = request.cisv(step.dsfu().Primary());
		// Throws when the index for the step's start container is equal to or greater than the end
		// cell index, so a cell must end at a higher index than it starts.
		if (request.citd(row) >= cell)
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247184717), (object)ExceptionMessages.GetTypeName(ScopeKind.CELL), (object)ExceptionMessages.GetTypeName(ScopeKind.ROW)));
		}
	}

	private void CheckClosingInContext(ChainedNode node, DualValueHolder holder)
	{
		if (HasContext() && ResolveOwner(holder.Primary()) == cursor.GetStoredValue() && node != (object)contextNode && !node.HasAncestor((Execution)contextNode))
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247184607), (object)StringTable.cgza(1247184537)));
		}
	}

	private object ResolveOwner(object key)
	{
		// A null container returns null at once, so request.cisw is called only with a resolved
		// container.
		object container = request.cisv(key);
		if (container == null)
		{
			return null;
		}
		return request.cisw(container);
	}

	private void CheckSameContainer(ChainedNode node)
	{
		object start = request.cisv(node.dsfu().Primary());
		object end = request.cisv(node.dsfu().Secondary());
		if (request.citc(start) != request.citc(end))
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247184484), (object)ExceptionMessages.GetTypeNameOf(node.GetType()), (object)StringTable.cgza(1247184537)));
		}
	}

	private void CheckOverlap(object key, ScopeKind scope)
	{
		// Skipped when there is no last node, or when the last node is the context node or in
		// HEADER_FOOTER mode. Otherwise, a key in the same container as the last node throws.
		if (lastNode != null && lastNode != (object)contextNode && lastNode.dsfu().Mode() != ElementKind.HEADER_FOOTER && IsSameAsLast(key))
		{
			throw new ConfigurationException(string.Format(StringTable.cgza(1247184429), (object)ExceptionMessages.GetTypeName(scope), (object)StringTable.cgza(1247184537), (object)StringTable.cgza(1247184865)));
		}
	}

	private void CheckNotInside(object key)
	{
		// Applies only after a HEADER_FOOTER node that already has an end key. The new key throws
		// when it is in that node's container and request.cisw accepts it against that end key.
		if (lastNode != null && lastNode.dsfu().Mode() == ElementKind.HEADER_FOOTER && lastNode.dsfu().Secondary() != null && IsSameAsLast(key) && request.cisw(key, lastNode.dsfu().Secondary()))
		{
			throw ExceptionMessages.FormatMessageForType(StringTable.cgza(1247184216), lastNode.GetType());
		}
	}

	private bool IsSameAsLast(object key)
	{
		if (lastNode == null)
		{
			return false;
		}
		object primary = lastNode.dsfu().Primary();
		object secondary = lastNode.dsfu().Secondary();
		// Uses the last node's end key when one is set, and otherwise its start key; a null
		// container counts as no match.
		object lastContainer = request.cisv(secondary ?? primary);
		if (lastContainer == null)
		{
			return false;
		}
		object container = request.cisv(key);
		return lastContainer.Equals(container);
	}

	internal bool PopRoot()
	{
		// Pops even when the result is false; it returns true only when the popped node is the
		// root, which means every nested open call was closed.
		return nodeStack.Pop() == root;
	}

	private bool HasContext()
	{
		return cursor != null;
	}
}

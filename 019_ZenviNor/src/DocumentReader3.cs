/*
 * Runs a stack-based token language and builds a drawing tree from it. A reader attached through
 * AttachSource pulls bytes from a composite stream via ReadNextByte. Operands go on an item stack,
 * and names are looked up through a stack of dictionaries; the bottom dictionary holds every
 * built-in operator object, keyed by that operator's own reference. InitializeScopes must push the
 * system, global and user scopes in that order, and each push checks the current depth. Drawing
 * operations add children under rootNode through the current PathDrawingContext, and BuildViewport
 * finally wraps the root in a sized ToleranceValue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ZenviNor;

internal sealed class DocumentReader3
{
	/// <summary>
	/// Controls whether AppendLog records anything. SetCapturing sets it together with capturing,
	/// and AttachSource can only clear it afterwards.
	/// </summary>
	private bool logEnabled;
	private StringBuilder log;
	/// <summary>
	/// Sets of ids, each searched by a linear Any scan in IsPendingId, IsAllowedId and
	/// IsExcludedId. A null array makes the matching check throw.
	/// </summary>
	private int[] pendingIds;
	private int[] allowedIds;
	private int[] excludedIds;
	private bool capturing;
	/// <summary>
	/// Dictionaries are searched from the top down, so inner scopes shadow outer ones. After
	/// InitializeScopes the bottom three are the system (operators), global and user scopes.
	/// </summary>
	private Stack<Dictionary<TypedValue, TypedValue>> scopes;
	/// <summary>
	/// Operand stack; PopItem returns null on empty instead of throwing.
	/// </summary>
	private Stack<TypedValue> items;
	private Stack<PathDrawingContext> contexts;
	/// <summary>
	/// Replaced only by PopContext, and only when the contexts stack is non-empty.
	/// </summary>
	private PathDrawingContext currentContext;
	private VisitableNode2 rootNode;
	private ToleranceValue viewport;
	/// <summary>
	/// Maps a name to its handler and is filled by AddEntry, where the first registration for a
	/// name wins.
	/// </summary>
	private Dictionary<string, SerializableParameterBase> entries;
	private MemberSerializerSetup serializerSetup;
	private TokenReaderBase2 source;
	private bool isFinished;
	private string currentName;
	private bool failed;
	private bool ready;
	private bool closed;
	/// <summary>
	/// Source of all input bytes; LoadStream splices extra input into it at the current read
	/// position.
	/// </summary>
	private readonly CompositeStream stream;

	internal TokenReaderBase2 GetSource()
	{
		return source;
	}

	private void SetSource(TokenReaderBase2 value)
	{
		source = value;
	}

	internal bool GetIsFinished()
	{
		return isFinished;
	}

	internal void SetIsFinished(bool value)
	{
		isFinished = value;
	}

	internal string GetCurrentName()
	{
		return currentName;
	}

	internal void SetCurrentName(string value)
	{
		currentName = value;
	}

	internal PathDrawingContext GetCurrentContext()
	{
		return currentContext;
	}

	internal VisitableNode2 GetRootNode()
	{
		return rootNode;
	}

	internal ToleranceValue GetViewport()
	{
		return viewport;
	}

	internal string GetLogText()
	{
		return log.ToString();
	}

	/// <summary>
	/// Drops the text while logging is off or when the text is null or empty. Each accepted entry
	/// is written as its own line.
	/// </summary>
	internal void AppendLog(string text)
	{
		if (logEnabled && !string.IsNullOrEmpty(text))
		{
			log.AppendLine(text);
		}
	}

	internal int GetScopeDepth()
	{
		return scopes.Count;
	}

	internal bool GetCapturing()
	{
		return capturing;
	}

	/// <summary>
	/// Also switches logging on or off. This is the only place logging can be turned back on after
	/// AttachSource has cleared it.
	/// </summary>
	internal void SetCapturing(bool value)
	{
		logEnabled = (capturing = value);
	}

	internal bool HasFailed()
	{
		return failed;
	}

	internal void SetFailed(bool value)
	{
		failed = value;
	}

	internal int GetItemCount()
	{
		return items.Count;
	}

	internal bool IsReady()
	{
		return ready;
	}

	internal void SetReady(bool value)
	{
		ready = value;
	}

	internal bool IsClosed()
	{
		return closed;
	}

	internal void SetClosed(bool value)
	{
		closed = value;
	}

	private CompositeStream GetStream()
	{
		return stream;
	}

	internal void PushItem(TypedValue item)
	{
		items.Push(item);
	}

	/// <summary>
	/// Compares Position with Length before reading, so end of input returns -1 without calling
	/// ReadByte.
	/// </summary>
	internal int ReadNextByte()
	{
		if ((long)GetStream().Length == GetStream().Position)
		{
			return -1;
		}
		return GetStream().ReadByte();
	}

	/// <summary>
	/// Returns null on an empty stack, so callers must check for null rather than expect an
	/// exception.
	/// </summary>
	internal TypedValue PopItem()
	{
		if (items.Count > 0)
		{
			return items.Pop();
		}
		return null;
	}

	/// <summary>
	/// Attaches a fresh KeywordReader, reads exactly one token, and returns the capturing flag as
	/// it stands after that token. A null source or any exception thrown while reading yields
	/// false.
	/// </summary>
	internal bool TryStart()
	{
		try
		{
			AttachSource(new KeywordReader(this));
			if (GetSource() != null)
			{
				GetSource().ReadToken();
				return GetCapturing();
			}
			return false;
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Reads tokens until the attached reader reports its end, yielding the thread with Sleep(0)
	/// between tokens. GetSource is read again on every pass, so a reader attached while tokens run
	/// takes over the loop.
	/// </summary>
	internal void WaitForSource()
	{
		try
		{
			AttachSource(new KeywordReader(this));
			if (GetSource() == null)
			{
				return;
			}
			while (!GetSource().IsAtEnd())
			{
				GetSource().ReadToken();
				Thread.Sleep(0);
			}
			// The type test looks at whichever reader is attached when the loop ends. If that
			// reader is a FlaggedPathItem, its IsClosed state becomes the failed flag.
			if (GetSource() is FlaggedPathItem flaggedItem && flaggedItem != null)
			{
				SetFailed(flaggedItem.IsClosed());
			}
		}
		catch
		{
			// Any exception during attaching or reading is turned into the failed flag instead of
			// propagating.
			SetFailed(true);
		}
	}

	internal void PopContext()
	{
		// On an empty stack currentContext is left unchanged rather than set to null.
		if (contexts.Count > 0)
		{
			currentContext = contexts.Pop();
		}
	}

	/// <summary>
	/// Returns null both for an unknown name and for a name stored with a null handler; otherwise
	/// returns the handler's property dictionary.
	/// </summary>
	internal PropertyDictionary GetEntry(string name)
	{
		if (!entries.TryGetValue(name, out var value))
		{
			return null;
		}
		if (value == null)
		{
			return null;
		}
		return value.GetProperties();
	}

	/// <summary>
	/// Rejects a null or empty name and null properties. If the name already exists, nothing
	/// happens: the first handler stays and later ones are ignored without error.
	/// </summary>
	internal void AddEntry(string name, PropertyDictionary properties)
	{
		if (string.IsNullOrEmpty(name))
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923431613));
		}
		if (properties == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923431608));
		}
		if (!entries.TryGetValue(name, out var value))
		{
			entries.Add(name, ShapeExtensions2.CreateHandler(name, properties));
		}
	}

	/// <summary>
	/// Writes only into the topmost dictionary, overwriting a key already there. On an empty scope
	/// stack Peek throws.
	/// </summary>
	internal void AddToScope(TypedValue key, TypedValue value)
	{
		if (scopes != null && scopes.Peek() != null)
		{
			if (scopes.Peek().ContainsKey(key))
			{
				scopes.Peek()[key] = value;
			}
			else
			{
				scopes.Peek().Add(key, value);
			}
		}
	}

	/// <summary>
	/// Logging stays enabled only if it already was and the new reader is a TextState or
	/// FormulaTokenizer. Attaching any other reader switches it off until SetCapturing runs again.
	/// </summary>
	internal void AttachSource(TokenReaderBase2 reader)
	{
		SetSource(reader);
		logEnabled = (logEnabled && (reader is TextState || reader is FormulaTokenizer));
	}

	internal bool IsAllowedId(int id)
	{
		// Linear scan over the array on every call.
		return allowedIds.Any((int candidate) => candidate == id);
	}

	internal bool IsPendingId(int id)
	{
		return pendingIds.Any((int candidate) => candidate == id);
	}

	internal bool IsExcludedId(int id)
	{
		return excludedIds.Any((int candidate) => candidate == id);
	}

	/// <summary>
	/// Pops dictionaries into a temporary stack until one holds the key, then pushes them all back
	/// in reverse, restoring the original order. Example: if the user and system scopes both define
	/// a key, the user value is returned. A miss leaves value null, because TryGetValue resets it
	/// on each failed probe.
	/// </summary>
	internal TypedValue FindInScopes(TypedValue key)
	{
		TypedValue value = null;
		Stack<Dictionary<TypedValue, TypedValue>> stack = new Stack<Dictionary<TypedValue, TypedValue>>();
		while (scopes.Count > 0)
		{
			Dictionary<TypedValue, TypedValue> dictionary = scopes.Pop();
			stack.Push(dictionary);
			if (dictionary.TryGetValue(key, out value))
			{
				break;
			}
		}
		while (stack.Count > 0)
		{
			scopes.Push(stack.Pop());
		}
		return value;
	}

	/// <summary>
	/// Here the matching dictionary is peeked, not popped, so only the dictionaries above it move
	/// to the temporary stack. The live dictionary object is returned, so writes to it change that
	/// scope directly.
	/// </summary>
	internal Dictionary<TypedValue, TypedValue> FindScopeContaining(TypedValue key)
	{
		Dictionary<TypedValue, TypedValue> result = null;
		Stack<Dictionary<TypedValue, TypedValue>> stack = new Stack<Dictionary<TypedValue, TypedValue>>();
		while (scopes.Count > 0)
		{
			if (scopes.Peek().ContainsKey(key))
			{
				result = scopes.Peek();
				break;
			}
			stack.Push(scopes.Pop());
		}
		while (stack.Count > 0)
		{
			scopes.Push(stack.Pop());
		}
		return result;
	}

	/// <summary>
	/// Depth counts down from the top, where 0 is the topmost scope. Example: with system, global
	/// and user scopes, depth 2 pops user and global and returns system. Depth 3 empties the stack
	/// and returns null. A depth of 0 or less returns the top scope.
	/// </summary>
	internal Dictionary<TypedValue, TypedValue> GetScopeAtDepth(int depth)
	{
		Dictionary<TypedValue, TypedValue> result = null;
		Stack<Dictionary<TypedValue, TypedValue>> stack = new Stack<Dictionary<TypedValue, TypedValue>>();
		while (scopes.Count > 0 && stack.Count < depth)
		{
			stack.Push(scopes.Pop());
		}
		if (scopes.Count > 0)
		{
			result = scopes.Peek();
		}
		while (stack.Count > 0)
		{
			scopes.Push(stack.Pop());
		}
		return result;
	}

	/// <summary>
	/// Updates the innermost scope that already holds the key. Only when no scope holds it is the
	/// key added to the top scope.
	/// </summary>
	internal void SetInScopes(TypedValue key, TypedValue value)
	{
		if (scopes == null)
		{
			return;
		}
		Stack<Dictionary<TypedValue, TypedValue>> stack = new Stack<Dictionary<TypedValue, TypedValue>>();
		bool flag = false;
		while (scopes.Count > 0)
		{
			Dictionary<TypedValue, TypedValue> dictionary = scopes.Pop();
			stack.Push(dictionary);
			if (dictionary.ContainsKey(key))
			{
				dictionary[key] = value;
				flag = true;
				break;
			}
		}
		// The stack is restored before AddToScope runs. Otherwise the scopes stack could still be
		// empty and Peek would throw, or the key would land in the wrong dictionary.
		while (stack.Count > 0)
		{
			Dictionary<TypedValue, TypedValue> item = stack.Pop();
			scopes.Push(item);
		}
		if (!flag)
		{
			AddToScope(key, value);
		}
	}

	internal TypedValue FindInScopes(string name)
	{
		// Wraps the name in a TextValueKey and runs the same top-down search as the TypedValue
		// overload.
		TextValueKey key = new TextValueKey(name);
		return FindInScopes(key);
	}

	internal void PushScope(Dictionary<TypedValue, TypedValue> scope)
	{
		// A null scope is ignored, so no null dictionary ever reaches the stack from here.
		if (scope != null)
		{
			scopes.Push(scope);
		}
	}

	internal void LoadStream(Stream input)
	{
		// Inserts the input into the composite stream at the current read offset, then sets
		// Position back to that offset. The next ReadNextByte therefore reads from that same
		// offset. The cast to int limits the offset to the int range.
		long position = GetStream().Position;
		GetStream().InsertStream((int)position, new StreamContainer(input, true), true);
		GetStream().Position = position;
	}

	internal void PopExcessScopes()
	{
		// Pops only when four or more scopes exist, so the three base scopes built by
		// InitializeScopes are never removed. At depth 3 nothing happens; at depth 5 one scope is
		// removed.
		if (GetScopeDepth() < 4)
		{
			return;
		}
		scopes.Pop();
	}

	internal void ReleaseRoot()
	{
		// Only the children are cleared; the root node itself stays attached and reusable.
		if (rootNode != null)
		{
			rootNode.ClearChildren();
		}
	}

	internal void ApplyToContext(PolygonFillMode fillMode)
	{
		// Does nothing without a current context.
		if (GetCurrentContext() != null)
		{
			GetCurrentContext().AppendPathTo(rootNode, fillMode);
		}
	}

	internal void RemoveFromContext()
	{
		// Likewise does nothing without a current context.
		if (GetCurrentContext() != null)
		{
			GetCurrentContext().AppendTransformedPath(rootNode);
		}
	}

	/// <summary>
	/// Min starts at MaxValue and max at MinValue, so the first visited point replaces both. Width
	/// and height are max minus min, narrowed to float for the viewport.
	/// </summary>
	internal void BuildViewport()
	{
		if (rootNode == null)
		{
			return;
		}
		Vector3D2 min = new Vector3D2(double.MaxValue, double.MaxValue, double.MaxValue);
		Vector3D2 max = new Vector3D2(double.MinValue, double.MinValue, double.MinValue);
		rootNode.Recalculate(ref min, ref max, null, false);
		double num = max.GetX() - min.GetX();
		double num2 = max.GetY() - min.GetY();
		// Every link must succeed: the brush table exists, the key is present, the value is an
		// array of at least two elements, and both of the first two elements are numbers. Example:
		// an array [100, 50] gives a 100 by 50 viewport whatever the content's measured size. Any
		// failure keeps the measured size.
		if (rootNode != null && currentContext != null && currentContext.GetNamedBrushes() != null && currentContext.GetNamedBrushes().TryGetValue(ResourceStrings2.GetString(-923431587), out TypedValue value) && value != null && TypedValue.TryGetArray(value, out TypedValue[] values) && values.Length > 1 && TypedValue.TryGetDouble(values[0], out double num3) && TypedValue.TryGetDouble(values[1], out double num4))
		{
			num = num3;
			num2 = num4;
		}
		viewport = new ToleranceValue((float)num, (float)num2);
		viewport.AddChild(rootNode);
	}

	/// <summary>
	/// Builds a child group under the root and gives it a transform. That transform starts as a
	/// clone of the context's dash pattern, so later changes to the context do not alter this node.
	/// </summary>
	internal void AppendDrawing(FloatRect bounds, byte[] data, double[] matrix)
	{
		if (rootNode == null)
		{
			return;
		}
		VisitableNode2 node = new VisitableNode2();
		if (GetCurrentContext() != null && GetCurrentContext().GetDashPattern() != null)
		{
			node.SetCurrent(GetCurrentContext().GetDashPattern().Clone());
		}
		// Only six-element arrays are used. They become the node's transform directly, or are
		// multiplied into the cloned one; a null array or any other length is ignored.
		if (matrix != null && matrix.Length == 6)
		{
			if (node.GetCurrent() == null)
			{
				node.SetCurrent(ShapeExtensions2.ToMatrix(matrix));
			}
			else
			{
				node.GetCurrent().Multiply(ShapeExtensions2.ToMatrix(matrix));
			}
		}
		rootNode.AddChild(node);
		VisitableNode2 target = node;
		Offset2D location = bounds.GetLocation();
		double x = location.GetX();
		location = bounds.GetLocation();
		// The bitmap is placed at the bounds' location and size inside the group, so the group's
		// transform applies to it.
		target.AddChild(new BitmapTexture(new Vector3D2(x, location.GetY()), bounds.GetSize(), data));
	}

	/// <summary>
	/// The order is enforced rather than merely followed. Each push method throws unless the stack
	/// holds exactly the expected count (0, 1, then 2), so a second call fails at the system scope.
	/// </summary>
	private void InitializeScopes()
	{
		if (scopes == null)
		{
			scopes = new Stack<Dictionary<TypedValue, TypedValue>>();
		}
		PushSystemScope();
		PushGlobalScope();
		PushUserScope();
	}

	private void PushUserScope()
	{
		// Requires exactly the system and global scopes beneath; the user scope starts empty.
		if (scopes == null || scopes.Count != 2)
		{
			throw new Exception(ResourceStrings2.GetString(-923431634));
		}
		Dictionary<TypedValue, TypedValue> item = new Dictionary<TypedValue, TypedValue>();
		scopes.Push(item);
	}

	private void PushGlobalScope()
	{
		// Requires exactly the system scope beneath.
		if (scopes == null || scopes.Count != 1)
		{
			throw new Exception(ResourceStrings2.GetString(-923431669));
		}
		Dictionary<TypedValue, TypedValue> item = new Dictionary<TypedValue, TypedValue>();
		scopes.Push(item);
	}

	private void PushSystemScope()
	{
		// Fails if any scope already exists, which keeps the system dictionary at the bottom of
		// the stack.
		if (scopes == null || scopes.Count > 0)
		{
			throw new Exception(ResourceStrings2.GetString(-923431178));
		}
		// The dictionary is filled in place and pushed only after every Register call succeeds.
		// Dictionary.Add throws on a repeated key, so two operators with equal references abort
		// initialization before anything is pushed.
		Dictionary<TypedValue, TypedValue> scope = new Dictionary<TypedValue, TypedValue>();
		RegisterStackOperators(ref scope);
		RegisterCallOperators(ref scope);
		RegisterCollectionOperators(ref scope);
		RegisterStringOperators(ref scope);
		RegisterArithmeticOperators(ref scope);
		RegisterLogicOperators(ref scope);
		RegisterOutputOperators(ref scope);
		RegisterCopyOperators(ref scope);
		RegisterPathOperators(ref scope);
		RegisterFillOperators(ref scope);
		RegisterStateOperators(ref scope);
		RegisterTransformOperators(ref scope);
		RegisterMarkerOperators(ref scope);
		RegisterLookupOperators(ref scope);
		RegisterResourceOperators(ref scope);
		scopes.Push(scope);
	}

	/// <summary>
	/// Every Register method follows the same pattern: create the operator, then add it keyed by
	/// its own CreateReference result. The ref parameter is never reassigned, so the caller's
	/// dictionary is only filled.
	/// </summary>
	private void RegisterResourceOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new DictionaryMergeOp();
			scope.Add(reference.CreateReference(), reference);
			reference = new HandleReleaser();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Runs after the transform, marker and other groups, so a reference clash is detected here
	/// only against keys already added.
	/// </summary>
	private void RegisterLookupOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new ByteLookupTable();
			scope.Add(reference.CreateReference(), reference);
			reference = new NamedReferenceResolver();
			scope.Add(reference.CreateReference(), reference);
			reference = new NamedItemHandler();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Registers a single operator.
	/// </summary>
	private void RegisterMarkerOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new MarkerProcessor();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Adds matrix and transform operators. A key equal to one registered earlier makes Add throw.
	/// </summary>
	private void RegisterTransformOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new TransformOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new AffineTransformApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new MatrixOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new MatrixTransform2();
			scope.Add(reference.CreateReference(), reference);
			reference = new MatrixTransformHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new TransformMatrixHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new TransformArgumentHandler();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// The largest group, holding 24 operators, which all share the one system dictionary.
	/// </summary>
	private void RegisterStateOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new NumericValueApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new ValueUpdater();
			scope.Add(reference.CreateReference(), reference);
			reference = new IntegerArgumentHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new PushLiteralRule();
			scope.Add(reference.CreateReference(), reference);
			reference = new ValueProcessor();
			scope.Add(reference.CreateReference(), reference);
			reference = new AssignFromSourceOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new StrokeWidthCommand();
			scope.Add(reference.CreateReference(), reference);
			reference = new WidthApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new LineDashOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new ValueArrayWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new GraphicsStateOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new AttributeProcessor();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemArrayReader();
			scope.Add(reference.CreateReference(), reference);
			reference = new AttachedItemRemover();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArrayApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new StyleAssigner();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArrayArgumentHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new ShapeElementProcessor();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArrayRecordReader3();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArrayPayloadWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new ObjectArrayLoader();
			scope.Add(reference.CreateReference(), reference);
			reference = new CoordinateFiller();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemDisposer();
			scope.Add(reference.CreateReference(), reference);
			reference = new StreamCloser();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Fill and path-closing operators, added after the path group.
	/// </summary>
	private void RegisterFillOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new PathCloseOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new TerminalNodeVisitor();
			scope.Add(reference.CreateReference(), reference);
			reference = new WindingRuleApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new AlternateModeSetter();
			scope.Add(reference.CreateReference(), reference);
			reference = new RectangleOperationHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new RectangleListOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new HexByteDecoder();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Path-building operators, registered before the fill group.
	/// </summary>
	private void RegisterPathOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new RecordCloseHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new AppendVisitor();
			scope.Add(reference.CreateReference(), reference);
			reference = new PairPushOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new PointRecordHandler2();
			scope.Add(reference.CreateReference(), reference);
			reference = new CreatePointOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new PointOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArcRecordHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new CurveRule();
			scope.Add(reference.CreateReference(), reference);
			reference = new CoordinatePairHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new EllipseArcCommand();
			scope.Add(reference.CreateReference(), reference);
			reference = new TriangleOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new CurveSegmentReader();
			scope.Add(reference.CreateReference(), reference);
			reference = new CloseResource();
			scope.Add(reference.CreateReference(), reference);
			reference = new FlushOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ClipRectangleReader();
			scope.Add(reference.CreateReference(), reference);
			reference = new ObjectReferenceReader();
			scope.Add(reference.CreateReference(), reference);
			reference = new ColorComponentWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new VisibilitySetter();
			scope.Add(reference.CreateReference(), reference);
			reference = new PathResetHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new StrokeStateApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new ShowLayerOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new ColorReader();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Copy operators are registered between output and path operators.
	/// </summary>
	private void RegisterCopyOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new VisibilityFilter();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemCopier();
			scope.Add(reference.CreateReference(), reference);
			reference = new EntityCopier();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Output operators go into the same system dictionary as all other groups.
	/// </summary>
	private void RegisterOutputOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new TextBlockWriter2();
			scope.Add(reference.CreateReference(), reference);
			reference = new ObjectStreamWriter3();
			scope.Add(reference.CreateReference(), reference);
			reference = new OutputWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new SequenceWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new TextRunWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new ObjectStreamWriter2();
			scope.Add(reference.CreateReference(), reference);
			reference = new ConnectionCloser();
			scope.Add(reference.CreateReference(), reference);
			reference = new ResourceWriter();
			scope.Add(reference.CreateReference(), reference);
			reference = new ScriptBlockHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new StackDuplicateOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new NullProcessor();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Comparison and bitwise operators; their keys must not equal keys from the earlier groups.
	/// </summary>
	private void RegisterLogicOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new EqualityOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new InequalityOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new GreaterOrEqualOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new ComparisonHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new LessOrEqualNode();
			scope.Add(reference.CreateReference(), reference);
			reference = new LessThanOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new BitwiseAndOp();
			scope.Add(reference.CreateReference(), reference);
			reference = new DefaultFlagApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new ImageFlagDisabler();
			scope.Add(reference.CreateReference(), reference);
			reference = new UnaryNotOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new OrOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new XorOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ShiftOperator();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// String operators, registered fourth in PushSystemScope.
	/// </summary>
	private void RegisterStringOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new SrkWrapperFilter();
			scope.Add(reference.CreateReference(), reference);
			reference = new StringOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new TokenSplitRule();
			scope.Add(reference.CreateReference(), reference);
			reference = new EmbeddedTextTrimmer();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Arithmetic operators, registered right after the string group.
	/// </summary>
	private void RegisterArithmeticOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new StackAddOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArithmeticHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new NegateOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new SineRotationOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new LineDirectionApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new MathOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new AddOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new FloorHandler();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Collection operators, registered third.
	/// </summary>
	private void RegisterCollectionOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new DictionaryAssigner();
			scope.Add(reference.CreateReference(), reference);
			reference = new EmptyEntityAppender();
			scope.Add(reference.CreateReference(), reference);
			reference = new MapReader();
			scope.Add(reference.CreateReference(), reference);
			reference = new UnwrapOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ArgumentValueApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new ResetOp();
			scope.Add(reference.CreateReference(), reference);
			reference = new SwapOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemCountRule();
			scope.Add(reference.CreateReference(), reference);
			reference = new PairSwapHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new EntryRemover();
			scope.Add(reference.CreateReference(), reference);
			reference = new PointAppender();
			scope.Add(reference.CreateReference(), reference);
			reference = new MappingProcessor();
			scope.Add(reference.CreateReference(), reference);
			reference = new ContainsKeyOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new StreamLinker();
			scope.Add(reference.CreateReference(), reference);
			reference = new DuplicateTopOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new RecordTailTrimmer();
			scope.Add(reference.CreateReference(), reference);
			reference = new PenultimateRepeater();
			scope.Add(reference.CreateReference(), reference);
			reference = new NodeLinkVisitor();
			scope.Add(reference.CreateReference(), reference);
			reference = new ReverseArrayHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemTrimmer();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Call operators, registered second, right after the stack group.
	/// </summary>
	private void RegisterCallOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new DefaultSettingsApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new ChainCollector();
			scope.Add(reference.CreateReference(), reference);
			reference = new SrkArgumentProcessor();
			scope.Add(reference.CreateReference(), reference);
			reference = new ExtendedDataWriter2();
			scope.Add(reference.CreateReference(), reference);
			reference = new StackCallHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new InvokeOperation();
			scope.Add(reference.CreateReference(), reference);
			reference = new InvokeOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ReferenceCallHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new CallArgumentCollapser();
			scope.Add(reference.CreateReference(), reference);
			reference = new ReferenceCollector();
			scope.Add(reference.CreateReference(), reference);
		}
	}

	/// <summary>
	/// Called first in PushSystemScope, so its keys are added first, and a clash with any of them
	/// surfaces at a later group's Add.
	/// </summary>
	private void RegisterStackOperators(ref Dictionary<TypedValue, TypedValue> scope)
	{
		if (scope != null)
		{
			NamedReference reference = new NodeVisitor3();
			scope.Add(reference.CreateReference(), reference);
			reference = new PathEndpointSwapper();
			scope.Add(reference.CreateReference(), reference);
			reference = new StackOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new ReorderStackRule();
			scope.Add(reference.CreateReference(), reference);
			reference = new StackReorderHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new ItemRotator();
			scope.Add(reference.CreateReference(), reference);
			reference = new DiscardItemsHandler();
			scope.Add(reference.CreateReference(), reference);
			reference = new CountOperator();
			scope.Add(reference.CreateReference(), reference);
			reference = new EmptyStyleApplier();
			scope.Add(reference.CreateReference(), reference);
			reference = new QueueDrainer();
			scope.Add(reference.CreateReference(), reference);
			reference = new StackClearOperator();
			scope.Add(reference.CreateReference(), reference);
		}
	}
}

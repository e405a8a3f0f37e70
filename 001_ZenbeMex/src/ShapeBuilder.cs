/// <summary>
/// Reads one shape element from the context's reader into a new Shape and inserts it under a parent
/// node. BuildShape drives the work: ReadShapeAttributes and ReadShapeContent, with
/// ReadEnhancedGeometry for the geometry child, gather values into the properties map, which is
/// copied onto the shape before a style is applied. Geometry formulas become Definition entries
/// that ToPostfix turns into postfix and that are then evaluated on a string stack, while
/// TokenizePath splits path text into the shared tokens list that BuildPath turns into vertex and
/// segment arrays. Order matters: the view box fields and evaluated equations must exist before
/// BuildPath, BuildTextAreas and BuildGluePoints call ParseCoordinate. The tokens and equations
/// lists are created only in the constructor and are never cleared.
/// </summary>
internal sealed class ShapeBuilder
{
	internal ShapeBuilder(DocumentContext9 documentContext)
	{
		// The context supplies the reader, document, styles, scaling and warnings for every step,
		// so one builder works against one context.
		this.context = documentContext;
		this.tokenBuilder = new global::System.Text.StringBuilder();
		// Mixed list: path command characters are stored as boxed char and arguments as string,
		// and IsCommand and the string casts in ReadVertices depend on that split. It keeps every
		// token that ParsePoints and TokenizePath add over the builder's life.
		this.tokens = new global::System.Collections.Generic.List<object>();
		// Equations keep document order; ParseRangeValue turns a reference into its list index
		// plus 3, and lookups by name take the first match.
		this.equations = new global::System.Collections.Generic.List<Definition>();
		this.isPolygon = false;
	}

	/// <summary>
	/// Entry point. The element's attributes are read before its children, because the view box,
	/// modifiers and tokens set there are used while the geometry child is read. Properties
	/// gathered in both phases reach the shape only at the copy after ReadShapeContent.
	/// </summary>
	internal void BuildShape(global::ZenbeMex.CompositeNode parent, FontProperties fontProperties, string elementName)
	{
		// The reading-shape flag stays set for the whole read and is cleared only on the last
		// line, after the shape is inserted.
		this.context.SetReadingShape(true);
		this.isPolygon = (elementName == StringTable2.Lookup(-2076308451));
		// Scale goes back to 1.0 for each shape; GetOperandValue and ParseCoordinate multiply or
		// divide by it when the context reports a scaled width or height.
		this.context.SetScale(1.0);
		this.shape = new global::ZenbeMex.Drawing.Shape(this.context.GetDocument());
		// The local name is taken before the attributes are read, because ReadShapeContent needs
		// the element name to know where the children end.
		string shapeElementName = this.context.GetReader().GetLocalName();
		if (fontProperties != null)
		{
			fontProperties.CopyEntriesTo(this.shape.GetRunProperties());
		}
		// A fresh map for each shape; key 4155 starts as NonPrimitive, and SetTextPath may replace
		// it with TextPlainText.
		this.properties = new DrawingDefaults();
		this.properties.SetValue(4155, global::ZenbeMex.Drawing.ShapeType.NonPrimitive);
		this.ReadShapeAttributes(elementName);
		// Runs after the attributes and before the children, and acts on the shape's own property
		// set, not on the properties map, which is copied over only after the content is read.
		ShapeUtils.Apply(this.context, this.shape.GetShapeProperties());
		this.ReadShapeContent(shapeElementName);
		// Only here are the values collected in the properties map from attributes, geometry and
		// children copied onto the shape.
		this.properties.CopyEntriesTo(this.shape.GetShapeProperties());
		// The style is looked up by the context's current style family and style name; the
		// trailing true is passed straight to the styles indexer.
		ElementWrapper style = (ElementWrapper)this.context.GetStyles()[this.context.GetStyleFamily(), StringTable2.Lookup(-2076313213), this.context.GetStyleName(), true];
		// The style is applied after the collected properties are copied, so it is the last of the
		// writes made here.
		ShapeUtils.Apply(this.shape, style);
		this.context.InsertShape(parent, this.shape);
		this.context.SetReadingShape(false);
	}

	/// <summary>
	/// Walks the child elements until the end of elementName. Each child is offered first to
	/// ReadShapeChild and then to ReadShapeProperties. Only if both decline is its name compared
	/// with the geometry element name and checked for being unsupported; an unsupported child
	/// raises a data-loss warning that names the shape element.
	/// </summary>
	private void ReadShapeContent(string elementName)
	{
		PathDataStream reader = this.context.GetReader();
		while (reader.ReadUntilElement(elementName))
		{
			if (!DocumentContext9.ReadShapeChild(this.context, this.shape))
			{
				if (!this.context.ReadShapeProperties(this.properties))
				{
					if (reader.GetLocalName() == StringTable2.Lookup(-2076308466))
					{
						this.ReadEnhancedGeometry();
					}
					if (DocumentContext9.IsUnsupportedElement(reader.GetLocalName()))
					{
						this.context.Warn(global::ZenbeMex.WarningType.DataLoss, true, elementName);
					}
				}
			}
		}
		// For a text path, the shape's text moves into key 192 of the properties map and the
		// shape's child nodes are cleared, so afterwards the text exists only as a property.
		// GetText must run before Clear.
		if (this.isTextPath)
		{
			this.properties.SetValue(192, this.shape.GetText());
			this.shape.GetChildNodes(global::ZenbeMex.NodeType.Any, false).Clear();
		}
		// Handles from ReadGeometryChildren go straight to the shape's properties under key 341,
		// not through the properties map; an empty or missing set writes nothing.
		if (this.handles != null && this.handles.Length > 0)
		{
			this.shape.GetShapeProperties().SetValue(341, this.handles);
		}
	}

	/// <summary>
	/// Each attribute is offered first to ReadCommonAttribute. The rest are matched against a view
	/// box name, a points name and two names that only raise a formatting-loss warning, and any
	/// other name gets an unknown-attribute warning.
	/// </summary>
	private void ReadShapeAttributes(string elementName)
	{
		this.context.SetParentStyle(null);
		PathDataStream reader = this.context.GetReader();
		this.context.BeginShapeAttributes(reader, this.properties, elementName);
		bool hasViewBox = false;
		bool hasPoints = false;
		while (reader.HasAttributes())
		{
			if (this.context.ReadCommonAttribute(this.context, this.properties, elementName))
			{
				continue;
			}
			string name = reader.GetLocalName();
			if (!(name == StringTable2.Lookup(-2076717210)))
			{
				if (!(name == StringTable2.Lookup(-2076308426)))
				{
					if (name != StringTable2.Lookup(-2076845571) && name != StringTable2.Lookup(-2076308447))
					{
						this.context.WarnUnknownAttribute(elementName, this.context.GetReader().GetLocalName());
						continue;
					}
					this.context.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
				}
				else
				{
					this.ParsePoints(reader.GetValue());
					hasPoints = true;
				}
			}
			else
			{
				// The view box is applied to the properties map first, then ReadViewBox copies its
				// left, top, width and height keys into the fields that later coordinate parsing
				// reads.
				this.context.ApplyViewBox(reader.GetValue(), false, false, this.properties);
				this.ReadViewBox();
				hasViewBox = true;
			}
		}
		// The path is built here only when both attributes were seen. Points without a view box
		// stay in the tokens list, where a later BuildPath from ReadEnhancedGeometry would still
		// pick them up.
		if (hasViewBox && hasPoints)
		{
			this.BuildPath();
		}
	}

	/// <summary>
	/// Turns a space-separated list of 'x,y' pairs into path text and hands it to TokenizePath.
	/// Each piece first starts the path with a looked-up string or extends it through a looked-up
	/// format. A piece that splits into exactly two comma parts then adds its coordinates through
	/// another format. For '10,20 30,40' both pieces add their pair; for '10,20  30,40' the empty
	/// piece between the two spaces runs the first step but adds no coordinates.
	/// </summary>
	private void ParsePoints(string points)
	{
		string path = null;
		string[] pairs = points.Split(new char[]
		{
			' '
		});
		foreach (string pair in pairs)
		{
			path = ((path == null) ? StringTable2.Lookup(-2076887266) : string.Format(StringTable2.Lookup(-2076308388), path));
			string[] coordinates = pair.Split(new char[]
			{
				','
			});
			if (coordinates.Length == 2)
			{
				path = string.Format(StringTable2.Lookup(-2076717761), path, coordinates[0], coordinates[1]);
			}
		}
		if (path != null)
		{
			// The finished text is wrapped by one of two formats, chosen by the isPolygon flag set
			// in BuildShape.
			path = (this.isPolygon ? string.Format(StringTable2.Lookup(-2076308358), path) : string.Format(StringTable2.Lookup(-2076308408), path));
		}
		this.TokenizePath(path);
	}

	/// <summary>
	/// The steps run in a fixed order: the attributes set the view box, modifiers and path tokens,
	/// and the children add equations and handles. Equations are evaluated before the path, text
	/// areas and glue points are built, because ParseCoordinate reads equation values and modifier
	/// properties.
	/// </summary>
	private void ReadEnhancedGeometry()
	{
		this.ReadGeometryAttributes();
		this.ReadGeometryChildren();
		this.EvaluateEquations();
		this.BuildPath();
		this.BuildTextAreas();
		this.BuildGluePoints();
	}

	/// <summary>
	/// Definitions that already have a Value are skipped, since a recursive call may have evaluated
	/// them while resolving another equation's references.
	/// </summary>
	private void EvaluateEquations()
	{
		foreach (Definition equation in this.equations)
		{
			if (equation.Value == null)
			{
				this.EvaluateEquation(equation);
			}
		}
	}

	private void EvaluateEquation(Definition equation)
	{
		// Each top-level evaluation starts with a fresh, empty pending set.
		this.EvaluateEquation(equation, new global::System.Collections.Generic.HashSet<Definition>());
	}

	/// <summary>
	/// Evaluates one Definition: its formula becomes postfix tokens, reference tokens are replaced
	/// by the values of the named equations (evaluating those first when needed), and the tokens
	/// run on a string stack. pending holds the equations still being evaluated, so a cycle such as
	/// a referring to b and b referring to a stops instead of recursing. The unresolved token stays
	/// in place, and GetOperandValue gives 0 for it unless it matches a name it knows or parses as
	/// a number.
	/// </summary>
	private void EvaluateEquation(Definition equation, global::System.Collections.Generic.HashSet<Definition> pending)
	{
		pending.Add(equation);
		// Tokens are rebuilt from Formula on every call. After evaluation Formula holds the
		// rounded number, so a later call yields that number.
		equation.Tokens = ShapeBuilder.ToPostfix(equation.Formula);
		for (int i = 0; i < equation.Tokens.Length; i++)
		{
			string token = equation.Tokens[i];
			// A token with the reference prefix has its first character dropped and is matched
			// against each equation's Name; the search stops at the first match.
			if (token.StartsWith(StringTable2.Lookup(-2076784759), global::System.StringComparison.Ordinal))
			{
				bool found = false;
				for (int j = 0; j < this.equations.Count && !found; j++)
				{
					Definition reference = this.equations[j];
					found = (reference.Name == token.Substring(1));
					if (found)
					{
						if (reference.Value == null && !pending.Contains(reference))
						{
							this.EvaluateEquation(reference, pending);
						}
						// The value is checked again because the reference may still be pending,
						// in which case the token is left unchanged.
						if (reference.Value != null)
						{
							equation.Tokens[i] = reference.Value;
						}
					}
				}
			}
		}
		// Postfix evaluation: operands are pushed, and each operator or function pops its
		// arguments and pushes its result. For tokens 2 3 4 * +, '*' pops 4 and 3 and pushes 12,
		// then '+' pops 12 and 2 and pushes 14, which becomes the value.
		global::System.Collections.Generic.Stack<string> stack = new global::System.Collections.Generic.Stack<string>();
		foreach (string item in equation.Tokens)
		{
			if (ShapeBuilder.IsOperand(item))
			{
				stack.Push(item);
			}
			else if (ShapeBuilder.IsOperatorToken(item) || ShapeBuilder.GetFunctionLength(item) > 0)
			{
				this.ApplyOperator(stack, item);
			}
		}
		// The value is kept as formatted text. Formula is replaced by that value rounded to an
		// integer, or by a looked-up string when the value is NaN.
		equation.Value = NumberFormatter3.FormatDouble(this.GetOperandValue(stack.Pop()));
		double value = NumberFormatter3.ParseDouble(equation.Value);
		equation.Formula = (double.IsNaN(value) ? StringTable2.Lookup(-2076847721) : NumberFormatter3.FormatInteger(MathUtil.RoundToInt(value)));
		// Once removed from pending, the equation can be reached again by another chain, but by
		// then it has a Value and is not evaluated twice.
		pending.Remove(equation);
	}

	/// <summary>
	/// Applies one postfix operator or function to the stack. Values travel as formatted strings
	/// and are re-read by GetOperandValue, so names, modifiers and numbers can all be operands.
	/// Binary operators pop the right operand first, which keeps the order: a stack of 10, 4 with
	/// '-' gives 6.
	/// </summary>
	private void ApplyOperator(global::System.Collections.Generic.Stack<string> stack, string token)
	{
		// The negation token takes one operand and pushes its negated value.
		if (token == StringTable2.Lookup(-2076308364))
		{
			string operand = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(-this.GetOperandValue(operand)));
		}
		else if (token == "+")
		{
			string right = stack.Pop();
			string left = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(this.GetOperandValue(left) + this.GetOperandValue(right)));
		}
		else if (token == "-")
		{
			string right = stack.Pop();
			string left = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(this.GetOperandValue(left) - this.GetOperandValue(right)));
		}
		else if (token == "*")
		{
			string right = stack.Pop();
			string left = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(this.GetOperandValue(left) * this.GetOperandValue(right)));
		}
		else if (token == "/")
		{
			string right = stack.Pop();
			string left = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(this.GetOperandValue(left) / this.GetOperandValue(right)));
		}
		else if (token == StringTable2.Lookup(-2076791975))
		{
			string operand = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(global::System.Math.Sin(this.GetOperandValue(operand))));
		}
		else if (token == StringTable2.Lookup(-2076792001))
		{
			string operand = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(global::System.Math.Cos(this.GetOperandValue(operand))));
		}
		else if (token == StringTable2.Lookup(-2076725877))
		{
			// The three-argument choice pops in reverse order, so the condition is the deepest of
			// the three. The result is 'then' when the condition's value is above 0, otherwise
			// 'otherwise': for 1, 5, 9 it gives 5, and for 0, 5, 9 it gives 9.
			string otherwise = stack.Pop();
			string then = stack.Pop();
			string condition = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(this.GetOperandValue((this.GetOperandValue(condition) > 0.0) ? then : otherwise)));
		}
		else if (token == StringTable2.Lookup(-2076792053))
		{
			string operand = stack.Pop();
			stack.Push(NumberFormatter3.FormatDouble(global::System.Math.Abs(this.GetOperandValue(operand))));
		}
		else if (token == StringTable2.Lookup(-2076791943))
		{
			double operand = this.GetOperandValue(stack.Pop());
			stack.Push(NumberFormatter3.FormatDouble(global::System.Math.Sqrt(operand)));
		}
		else if (token == StringTable2.Lookup(-2076906749))
		{
			double right = this.GetOperandValue(stack.Pop());
			double left = this.GetOperandValue(stack.Pop());
			stack.Push(NumberFormatter3.FormatDouble((left < right) ? left : right));
		}
		else if (token == StringTable2.Lookup(-2076906731))
		{
			double right = this.GetOperandValue(stack.Pop());
			double left = this.GetOperandValue(stack.Pop());
			stack.Push(NumberFormatter3.FormatDouble((left > right) ? left : right));
		}
		else if (token == StringTable2.Lookup(-2076308382))
		{
			// The first pop is x and the second is y, so for pushes of a then b the result is
			// Atan2(a, b).
			double x = this.GetOperandValue(stack.Pop());
			double y = this.GetOperandValue(stack.Pop());
			stack.Push(NumberFormatter3.FormatDouble(global::System.Math.Atan2(y, x)));
		}
		else if (!ShapeBuilder.ContainsUnsupportedVariable(token))
		{
			// Reached only for a token that contains none of the names listed by
			// ContainsUnsupportedVariable; a token that contains one of them pushes nothing.
			throw new global::System.InvalidOperationException(string.Format(StringTable2.Lookup(-2076308322), token));
		}
	}

	/// <summary>
	/// Turns a stack token into a number. Invalid tokens give 0. Names are compared
	/// case-insensitively and give pi, the view box left or top, or the context's width or height.
	/// A '$' prefix picks a modifier by index, and anything else is parsed as a number, with NaN
	/// mapped to 0.
	/// </summary>
	private double GetOperandValue(string token)
	{
		if (!StringHelper.IsValid(token))
		{
			return 0.0;
		}
		string lowerToken = token.ToLowerInvariant();
		if (lowerToken == StringTable2.Lookup(-2077014788))
		{
			return 3.141592653589793;
		}
		if (lowerToken == StringTable2.Lookup(-2076939395))
		{
			return (double)this.viewBoxLeft;
		}
		if (lowerToken == StringTable2.Lookup(-2076939414))
		{
			return (double)this.viewBoxTop;
		}
		if (lowerToken == StringTable2.Lookup(-2076799633))
		{
			// When the width is scaled it is multiplied by scale: a width of 200 with scale 0.5
			// gives 100.
			bool widthScaled = this.context.IsWidthScaled();
			int width = this.context.GetScaledWidth();
			double scale = this.context.GetScale();
			if (!widthScaled)
			{
				return (double)width;
			}
			return (double)width * scale;
		}
		else if (lowerToken == StringTable2.Lookup(-2076799589))
		{
			// Height is divided by scale instead: a height of 200 with scale 0.5 gives 400.
			bool heightScaled = this.context.IsHeightScaled();
			int height = this.context.GetScaledHeight();
			double scale = this.context.GetScale();
			if (!heightScaled)
			{
				return (double)height;
			}
			return (double)height / scale;
		}
		else
		{
			if (token[0] == '$')
			{
				// '$2' reads modifiers[2]; with no modifiers, or with an index past the end, the
				// result is 0. A modifier that does not parse falls through to the parse of the
				// whole '$' token below.
				int index = NumberFormatter3.ParseInt(token.Substring(1));
				if (this.modifiers == null || index > this.modifiers.Length - 1)
				{
					return 0.0;
				}
				double modifier = NumberFormatter3.ParseDouble(this.modifiers[index]);
				if (!double.IsNaN(modifier))
				{
					return modifier;
				}
			}
			double number = NumberFormatter3.ParseDouble(token);
			if (double.IsNaN(number))
			{
				return 0.0;
			}
			return number;
		}
	}

	/// <summary>
	/// Reads the geometry element's children until its end. Equation children are appended to
	/// equations in document order. Handle children are kept only when ReadHandle returns a handle
	/// with both positions, and the handles field is set only when at least one handle is kept;
	/// otherwise it keeps its earlier value.
	/// </summary>
	private void ReadGeometryChildren()
	{
		PathDataStream reader = this.context.GetReader();
		global::System.Collections.Generic.List<StyleFlags> handleList = new global::System.Collections.Generic.List<StyleFlags>();
		while (reader.ReadUntilElement(StringTable2.Lookup(-2076308466)))
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076406151))
			{
				this.equations.Add(this.ReadEquation(this.context));
			}
			else if (name == StringTable2.Lookup(-2076308258))
			{
				StyleFlags handle = this.ReadHandle(this.context);
				if (handle != null)
				{
					handleList.Add(handle);
				}
			}
		}
		if (handleList.Count > 0)
		{
			this.handles = handleList.ToArray();
		}
	}

	/// <summary>
	/// Builds a handle from the current element's attributes, starting from unbounded ranges. Three
	/// flags are true only when the value equals one looked-up literal, and each of the four range
	/// attributes also sets IsHeaderRow. Three further names only raise a formatting-loss warning,
	/// and any other name gets an unknown-attribute warning.
	/// </summary>
	private StyleFlags ReadHandle(DocumentContext9 documentContext)
	{
		PathDataStream reader = documentContext.GetReader();
		StyleFlags handle = ShapeBuilder.CreateHandle();
		while (reader.HasAttributes())
		{
			string value = reader.GetValue();
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076308279))
			{
				// ReadHandlePosition reads the value from the reader itself instead of using the
				// local value.
				this.ReadHandlePosition(handle);
			}
			else if (name == StringTable2.Lookup(-2076308237))
			{
				handle.Switched = (value == StringTable2.Lookup(-2076897078));
			}
			else if (name == StringTable2.Lookup(-2076307706))
			{
				handle.MirrorVertical = (value == StringTable2.Lookup(-2076897078));
			}
			else if (name == StringTable2.Lookup(-2076308251))
			{
				handle.IsBandedColumns = (value == StringTable2.Lookup(-2076897078));
			}
			else if (name == StringTable2.Lookup(-2076307679))
			{
				handle.IsHeaderRow = true;
				handle.RangeXMinimum = this.ParseRangeValue(value, true);
			}
			else if (name == StringTable2.Lookup(-2076307636))
			{
				handle.IsHeaderRow = true;
				handle.RangeXMaximum = this.ParseRangeValue(value, true);
			}
			else if (name == StringTable2.Lookup(-2076307601))
			{
				handle.IsHeaderRow = true;
				handle.RangeYMinimum = this.ParseRangeValue(value, false);
			}
			else if (name == StringTable2.Lookup(-2076307574))
			{
				handle.IsHeaderRow = true;
				handle.RangeYMaximum = this.ParseRangeValue(value, false);
			}
			else if (name == StringTable2.Lookup(-2076307531) || name == StringTable2.Lookup(-2076307494) || name == StringTable2.Lookup(-2076307464))
			{
				documentContext.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076307938));
			}
			else
			{
				this.context.WarnUnknownAttribute(StringTable2.Lookup(-2076308258), reader.GetLocalName());
			}
		}
		// A handle without both coordinates is dropped by returning null, and ReadGeometryChildren
		// skips null.
		if (handle.PositionX == null || handle.PositionY == null)
		{
			return null;
		}
		return handle;
	}

	/// <summary>
	/// Ranges start at int.MinValue and int.MaxValue, so an axis without range attributes keeps
	/// these limits.
	/// </summary>
	private static StyleFlags CreateHandle()
	{
		return new StyleFlags
		{
			RangeXMinimum = new BorderLine2(int.MinValue),
			RangeXMaximum = new BorderLine2(int.MaxValue),
			RangeYMinimum = new BorderLine2(int.MinValue),
			RangeYMaximum = new BorderLine2(int.MaxValue)
		};
	}

	/// <summary>
	/// Splits the position on single spaces and sets both coordinates only when there are exactly
	/// two parts; otherwise they stay null and ReadHandle drops the handle. Values matched by
	/// IsUnsupportedPositionValue raise a warning but are still parsed.
	/// </summary>
	private void ReadHandlePosition(StyleFlags handle)
	{
		string value = this.context.GetReader().GetValue();
		if (ShapeBuilder.IsUnsupportedPositionValue(value))
		{
			this.context.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076307938), StringTable2.Lookup(-2076307956), value);
		}
		string[] parts = value.Split(new char[]
		{
			' '
		});
		if (parts.Length == 2)
		{
			handle.PositionX = this.ParsePositionValue(parts[0], true);
			handle.PositionY = this.ParsePositionValue(parts[1], false);
		}
	}

	/// <summary>
	/// Compares the whole value with each name, so a name inside a longer value does not match;
	/// ContainsUnsupportedVariable uses substring matching instead.
	/// </summary>
	private static bool IsUnsupportedPositionValue(string value)
	{
		return value != null && (value == StringTable2.Lookup(-2076307877) || value == StringTable2.Lookup(-2076307893) || value == StringTable2.Lookup(-2076307845) || value == StringTable2.Lookup(-2076307852) || value == StringTable2.Lookup(-2076307867) || value == StringTable2.Lookup(-2076307927) || value == StringTable2.Lookup(-2076904322) || value == StringTable2.Lookup(-2076904362));
	}

	/// <summary>
	/// Converts one range attribute to a BorderLine2. Four names map to fixed values taken from the
	/// view box fields. A reference maps to its index in equations plus 3, '$n' maps to n plus 256,
	/// and a plain integer maps through GetScaleFactor with the context's unit. For the third
	/// equation the result is 5, and for '$1' it is 257. Empty or unparsable input gives 0 with the
	/// second flag false.
	/// </summary>
	private BorderLine2 ParseRangeValue(string value, bool isX)
	{
		if (!StringHelper.IsValid(value))
		{
			return new BorderLine2(0, false);
		}
		if (value == StringTable2.Lookup(-2076939395))
		{
			return new BorderLine2(isX ? 0 : (this.viewBoxLeft + this.viewBoxWidth), true);
		}
		if (value == StringTable2.Lookup(-2076939414))
		{
			return new BorderLine2(isX ? this.viewBoxTop : 0, true);
		}
		if (value == StringTable2.Lookup(-2076799633))
		{
			return new BorderLine2(isX ? 1 : (this.viewBoxLeft + this.viewBoxWidth), true);
		}
		if (value == StringTable2.Lookup(-2076799589))
		{
			return new BorderLine2(isX ? (this.viewBoxTop + this.viewBoxHeight) : 1, true);
		}
		// A reference whose name matches no equation falls through; the later parse of the whole
		// text fails and gives 0.
		if (value[0] == '?')
		{
			for (int i = 0; i < this.equations.Count; i++)
			{
				if (this.equations[i].Name == value.Substring(1))
				{
					return new BorderLine2(i + 3, true);
				}
			}
		}
		if (value[0] == '$')
		{
			int index = NumberFormatter3.ParseInt(value.Substring(1));
			if (index != int.MinValue)
			{
				// int.MinValue is the parse-failure result here, so only a parsed index is offset.
				return new BorderLine2(index + 256, true);
			}
		}
		int number = NumberFormatter3.ParseInt(value);
		if (number == int.MinValue)
		{
			return new BorderLine2(0, false);
		}
		return new BorderLine2(FormatHelper3.GetScaleFactor(number, this.context.GetUnit()), false);
	}

	/// <summary>
	/// Takes the same inputs as ParseRangeValue but returns an OffsetValue with a kind. The named
	/// values give Start, End or Absolute depending on the axis, and a reference gives the
	/// equation's scaled value. '$n' gives an Adjustment of n, and a plain integer gives a scaled
	/// Absolute value.
	/// </summary>
	private OffsetValue ParsePositionValue(string value, bool isX)
	{
		if (value == StringTable2.Lookup(-2076939395))
		{
			return new OffsetValue(isX ? OffsetKind.Start : OffsetKind.Absolute, isX ? 0 : (this.viewBoxLeft + this.viewBoxWidth));
		}
		if (value == StringTable2.Lookup(-2076939414))
		{
			return new OffsetValue(isX ? OffsetKind.Absolute : OffsetKind.Start, isX ? this.viewBoxTop : 0);
		}
		if (value == StringTable2.Lookup(-2076799633))
		{
			return new OffsetValue(isX ? OffsetKind.End : OffsetKind.Absolute, isX ? 0 : (this.viewBoxLeft + this.viewBoxWidth));
		}
		if (value == StringTable2.Lookup(-2076799589))
		{
			return new OffsetValue(isX ? OffsetKind.Absolute : OffsetKind.End, isX ? (this.viewBoxTop + this.viewBoxHeight) : 0);
		}
		if (value[0] == '?')
		{
			return new OffsetValue(OffsetKind.Absolute, this.GetEquationValue(value.Substring(1)));
		}
		if (value[0] == '$')
		{
			int index = NumberFormatter3.ParseInt(value.Substring(1));
			// An unparsable '$' index gives Absolute 0, while an unparsable plain number gives a
			// default OffsetValue.
			if (index == int.MinValue)
			{
				return new OffsetValue(OffsetKind.Absolute, 0);
			}
			return new OffsetValue(OffsetKind.Adjustment, index);
		}
		else
		{
			int number = NumberFormatter3.ParseInt(value);
			if (number == int.MinValue)
			{
				return new OffsetValue();
			}
			return new OffsetValue(OffsetKind.Absolute, FormatHelper3.GetScaleFactor(number, this.context.GetUnit()));
		}
	}

	/// <summary>
	/// Only the name and formula attributes are read; others are skipped without a warning. Value
	/// stays null until EvaluateEquations runs.
	/// </summary>
	private Definition ReadEquation(DocumentContext9 documentContext)
	{
		PathDataStream reader = documentContext.GetReader();
		Definition equation = new Definition();
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			if (name == StringTable2.Lookup(-2076914704))
			{
				equation.Name = reader.GetValue();
			}
			else if (name == StringTable2.Lookup(-2076789748))
			{
				equation.Formula = reader.GetValue();
				this.CheckFormula(equation.Formula);
			}
		}
		return equation;
	}

	/// <summary>
	/// Only warns: a formula with an unsupported variable is still kept and evaluated.
	/// </summary>
	private void CheckFormula(string formula)
	{
		if (!ShapeBuilder.ContainsUnsupportedVariable(formula.ToLowerInvariant()))
		{
			return;
		}
		this.context.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076307818));
	}

	/// <summary>
	/// Substring test against a fixed list of names. CheckFormula passes lowercase text, while
	/// ApplyOperator passes the token as it is.
	/// </summary>
	private static bool ContainsUnsupportedVariable(string formula)
	{
		return formula.Contains(StringTable2.Lookup(-2076904322)) || formula.Contains(StringTable2.Lookup(-2076904362)) || formula.Contains(StringTable2.Lookup(-2076307852)) || formula.Contains(StringTable2.Lookup(-2076307867)) || formula.Contains(StringTable2.Lookup(-2076307927)) || formula.Contains(StringTable2.Lookup(-2076307877)) || formula.Contains(StringTable2.Lookup(-2076885789));
	}

	/// <summary>
	/// Each attribute is offered to ReadExtrusionAttribute, ReadGluePointAttribute and
	/// ReadGeometryAttribute in that order, and the first to claim it wins. The view box is applied
	/// only after the loop, so stretch attributes that come later still take part; without a view
	/// box attribute a looked-up default is used. The flip is stored under key 4096 even when no
	/// flip attribute appears.
	/// </summary>
	private void ReadGeometryAttributes()
	{
		PathDataStream reader = this.context.GetReader();
		global::ZenbeMex.Drawing.FlipOrientation flip = global::ZenbeMex.Drawing.FlipOrientation.None;
		string viewBox = StringTable2.Lookup(-2076311170);
		bool stretchX = false;
		bool stretchY = false;
		while (reader.HasAttributes())
		{
			string name = reader.GetLocalName();
			string value = reader.GetValue();
			if (!this.ReadExtrusionAttribute(name, value) && !this.ReadGluePointAttribute(name, value) && !this.ReadGeometryAttribute(this.context, value, ref viewBox, ref flip, ref stretchX, ref stretchY))
			{
				string attributeName = reader.GetLocalName();
				if (attributeName == StringTable2.Lookup(-2076907344) || attributeName == StringTable2.Lookup(-2076311515) || attributeName == StringTable2.Lookup(-2076311055) || attributeName == StringTable2.Lookup(-2076311525) || attributeName == StringTable2.Lookup(-2076311200) || attributeName == StringTable2.Lookup(-2076311135) || attributeName == StringTable2.Lookup(-2076311095) || attributeName == StringTable2.Lookup(-2076311111) || attributeName == StringTable2.Lookup(-2076311480) || attributeName == StringTable2.Lookup(-2076311539))
				{
					this.context.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable2.Lookup(-2076311444));
				}
				else
				{
					this.context.WarnUnknownAttribute(StringTable2.Lookup(-2076311444), reader.GetLocalName());
				}
			}
		}
		this.context.ApplyViewBox(viewBox, stretchX, stretchY, this.properties);
		this.ReadViewBox();
		this.properties.SetValue(4096, flip);
	}

	/// <summary>
	/// Claims geometry attributes by name and returns true for every name it knows, even when the
	/// value changes nothing. Values that must wait until the loop ends, namely the view box, flip
	/// and stretch flags, go back through the ref parameters.
	/// </summary>
	private bool ReadGeometryAttribute(DocumentContext9 documentContext, string value, ref string viewBox, ref global::ZenbeMex.Drawing.FlipOrientation flip, ref bool stretchX, ref bool stretchY)
	{
		PathDataStream reader = documentContext.GetReader();
		string name = reader.GetLocalName();
		if (name == StringTable2.Lookup(-2076717210))
		{
			viewBox = value;
			return true;
		}
		if (name == StringTable2.Lookup(-2076311409))
		{
			// A path attribute is tokenized only when its namespace prefix differs from one
			// looked-up prefix; otherwise it is claimed and ignored.
			if (reader.GetPrefix() != StringTable2.Lookup(-2076310752))
			{
				this.TokenizePath(value);
			}
			return true;
		}
		if (name == StringTable2.Lookup(-2076311373))
		{
			this.SetModifiers(value);
			return true;
		}
		if (name == StringTable2.Lookup(-2076311389))
		{
			this.SetTextPath(value);
			return true;
		}
		if (name == StringTable2.Lookup(-2076311341))
		{
			// Text areas are stored raw, trimmed and split on single spaces; BuildTextAreas parses
			// them once equations are evaluated.
			this.textAreas = value.Trim().Split(new char[]
			{
				' '
			});
			return true;
		}
		if (name == StringTable2.Lookup(-2076311358))
		{
			flip = ShapeBuilder.AddHorizontalFlip(flip);
			return true;
		}
		if (name == StringTable2.Lookup(-2076311318))
		{
			flip = ShapeBuilder.AddVerticalFlip(flip);
			return true;
		}
		if (name == StringTable2.Lookup(-2076310756))
		{
			stretchX = true;
			return true;
		}
		if (name == StringTable2.Lookup(-2076310726))
		{
			stretchY = true;
			return true;
		}
		if (name == StringTable2.Lookup(-2076304498))
		{
			this.SetShadeMode(value);
			return true;
		}
		if (name == StringTable2.Lookup(-2076304481))
		{
			// Key 765 is set to false only for one literal value; any other value is claimed and
			// leaves the key untouched.
			if (value == StringTable2.Lookup(-2076325446))
			{
				this.properties.SetValue(765, false);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Flips combine in either order: adding vertical to Horizontal gives Both, and otherwise the
	/// result is Vertical. Horizontal then vertical, or vertical then horizontal, both end as Both.
	/// </summary>
	private static global::ZenbeMex.Drawing.FlipOrientation AddVerticalFlip(global::ZenbeMex.Drawing.FlipOrientation flip)
	{
		if (flip == global::ZenbeMex.Drawing.FlipOrientation.Horizontal)
		{
			return global::ZenbeMex.Drawing.FlipOrientation.Both;
		}
		return global::ZenbeMex.Drawing.FlipOrientation.Vertical;
	}

	/// <summary>
	/// Mirror of AddVerticalFlip for the horizontal axis.
	/// </summary>
	private static global::ZenbeMex.Drawing.FlipOrientation AddHorizontalFlip(global::ZenbeMex.Drawing.FlipOrientation flip)
	{
		if (flip == global::ZenbeMex.Drawing.FlipOrientation.Vertical)
		{
			return global::ZenbeMex.Drawing.FlipOrientation.Both;
		}
		return global::ZenbeMex.Drawing.FlipOrientation.Horizontal;
	}

	/// <summary>
	/// Claims three glue-point names: one fills key 338 through SetMeasureList, one stores parsed
	/// directions under key 344, and one keeps the raw point list for BuildGluePoints.
	/// </summary>
	private bool ReadGluePointAttribute(string name, string value)
	{
		if (!(name == StringTable2.Lookup(-2076310678)))
		{
			if (name == StringTable2.Lookup(-2076310702))
			{
				this.properties.SetValue(344, ValueConverter2.ParseDirections(value));
				return true;
			}
			if (name == StringTable2.Lookup(-2076310716))
			{
				this.gluePoints = value.Trim().Split(new char[]
				{
					' '
				});
				return true;
			}
		}
		else
		{
			this.SetMeasureList(value);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches extrusion attribute names by switching first on length and then on one
	/// distinguishing character before the exact comparison, so each name costs one string compare.
	/// Indexes 10, 22 and 23 stay in range because those cases hold only names of length 19 or
	/// more. A recognized name returns true even when its value sets nothing, and boolean keys are
	/// written only for one literal value.
	/// </summary>
	private bool ReadExtrusionAttribute(string name, string value)
	{
		if (name != null)
		{
			int length = name.Length;
			switch (length)
			{
			case 9:
				if (name == StringTable2.Lookup(-2076310642))
				{
					if (value == StringTable2.Lookup(-2076897078))
					{
						this.properties.SetValue(700, true);
					}
					return true;
				}
				break;
			case 14:
				if (name == StringTable2.Lookup(-2076310257))
				{
					this.SetExtrusionDepth(value);
					return true;
				}
				break;
			case 15:
				if (name == StringTable2.Lookup(-2076310976))
				{
					this.SetColorAndDistance(value);
					return true;
				}
				if (name == StringTable2.Lookup(-2076310946))
				{
					if (value == StringTable2.Lookup(-2076897078))
					{
						this.properties.SetValue(701, true);
					}
					return true;
				}
				break;
			case 16:
				if (name == StringTable2.Lookup(-2076310901))
				{
					// SetTriple with -1 skips the third key, so only two components are stored.
					ShapeBuilder.SetTriple(this.properties, 718, 719, -1, value);
					return true;
				}
				break;
			case 19:
				switch (name[10])
				{
				case 'd':
					if (name == StringTable2.Lookup(-2076310546))
					{
						this.properties.SetValue(641, FormatHelper3.ParseRawPercent(value));
						return true;
					}
					break;
				case 's':
					if (name == StringTable2.Lookup(-2076310592))
					{
						this.SetExtrusionPercent(value);
						return true;
					}
					break;
				case 'v':
					if (name == StringTable2.Lookup(-2076311020))
					{
						this.SetExtrusionVector(value);
						return true;
					}
					break;
				}
				break;
			case 20:
				switch (name[10])
				{
				case 'b':
					if (name == StringTable2.Lookup(-2076310594))
					{
						this.properties.SetValue(722, FormatHelper3.ParseRawPercent(value));
						return true;
					}
					break;
				case 'l':
					if (name == StringTable2.Lookup(-2076310565))
					{
						if (value == StringTable2.Lookup(-2076897058))
						{
							this.properties.SetValue(703, false);
						}
						return true;
					}
					break;
				}
				break;
			case 21:
				if (name == StringTable2.Lookup(-2076310990))
				{
					this.properties.SetValue(640, FormatHelper3.ParseRawPercent(value));
					return true;
				}
				break;
			case 24:
				if (name == StringTable2.Lookup(-2076310934))
				{
					ShapeBuilder.SetTriple(this.properties, 705, 704, -1, value);
					return true;
				}
				break;
			case 25:
				if (name == StringTable2.Lookup(-2076310801))
				{
					ShapeBuilder.SetTriple(this.properties, 710, 711, 712, value);
					return true;
				}
				break;
			case 27:
				switch (name[22])
				{
				case 'h':
					if (name == StringTable2.Lookup(-2076310192))
					{
						if (value == StringTable2.Lookup(-2076897058))
						{
							this.properties.SetValue(766, false);
						}
						return true;
					}
					break;
				case 'l':
					if (name == StringTable2.Lookup(-2076310222))
					{
						this.properties.SetValue(726, FormatHelper3.ParseFixedNumber(value));
						return true;
					}
					break;
				}
				break;
			case 28:
				switch (name[23])
				{
				case 'h':
					if (name == StringTable2.Lookup(-2076310133))
					{
						if (value == StringTable2.Lookup(-2076897078))
						{
							this.properties.SetValue(767, true);
						}
						return true;
					}
					break;
				case 'l':
					if (name == StringTable2.Lookup(-2076310154))
					{
						this.properties.SetValue(730, FormatHelper3.ParseFixedNumber(value));
						return true;
					}
					break;
				}
				break;
			case 31:
				if (name == StringTable2.Lookup(-2076310852))
				{
					ShapeBuilder.SetTriple(this.properties, 723, 724, 725, value);
					return true;
				}
				break;
			case 32:
				if (name == StringTable2.Lookup(-2076310826))
				{
					ShapeBuilder.SetTriple(this.properties, 727, 728, 729, value);
					return true;
				}
				break;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// One literal value selects Wireframe; every other value stores Full and raises a warning that
	/// includes the value.
	/// </summary>
	private void SetShadeMode(string value)
	{
		if (value == StringTable2.Lookup(-2076310104))
		{
			this.properties.SetValue(713, ChoiceSetNineteen.Wireframe);
			return;
		}
		this.properties.SetValue(713, ChoiceSetNineteen.Full);
		this.context.Warn(global::ZenbeMex.WarningType.MajorFormattingLoss, StringTable2.Lookup(-2076310108), StringTable2.Lookup(-2076310068), value);
	}

	/// <summary>
	/// Removes a looked-up substring, parses the rest as an integer and stores a tenth of it using
	/// integer division, so 75 becomes 7. An unparsable value sets nothing.
	/// </summary>
	private void SetExtrusionPercent(string value)
	{
		int percent = NumberFormatter3.ParseInt(value.Replace(StringTable2.Lookup(-2076896335), string.Empty));
		if (percent != int.MinValue)
		{
			this.properties.SetValue(642, percent / 10);
		}
	}

	/// <summary>
	/// Needs exactly two space-separated parts. The first is stored under 721 only when it parses
	/// as an integer, and the second is always parsed as a measure into 720.
	/// </summary>
	private void SetExtrusionDepth(string value)
	{
		string[] parts = value.Split(new char[]
		{
			' '
		});
		if (parts.Length == 2)
		{
			int depth = NumberFormatter3.ParseInt(parts[0]);
			if (depth != int.MinValue)
			{
				this.properties.SetValue(721, depth);
			}
			this.properties.SetValue(720, FormatHelper3.ParseMeasure(parts[1]));
		}
	}

	/// <summary>
	/// Needs exactly two parts: the first is parsed as a value into 645, and the second is parsed
	/// as a length in points and stored, converted, under 644.
	/// </summary>
	private void SetColorAndDistance(string value)
	{
		string[] parts = value.Split(new char[]
		{
			' '
		});
		if (parts.Length != 2)
		{
			return;
		}
		this.properties.SetValue(645, MathUtils.ParseValue(parts[0]));
		this.properties.SetValue(644, UnitConverter.FromPoints(NumberFormatter3.ParseLength(parts[1])));
	}

	/// <summary>
	/// Two looked-up substrings are removed before splitting. Only exactly three parts set keys
	/// 715, 716 and 717; any other count sets none.
	/// </summary>
	private void SetExtrusionVector(string value)
	{
		string[] parts = value.Replace(StringTable2.Lookup(-2076844192), string.Empty).Replace(StringTable2.Lookup(-2076844136), string.Empty).Split(new char[]
		{
			' '
		});
		if (parts.Length == 3)
		{
			this.properties.SetValue(715, MathUtils.ParseValue(parts[0]));
			this.properties.SetValue(716, MathUtils.ParseValue(parts[1]));
			this.properties.SetValue(717, MathUtils.ParseValue(parts[2]));
		}
	}

	/// <summary>
	/// Comma-separated measures, each trimmed of spaces, become an int array under key 338. There
	/// is one entry per comma plus one, so an empty value gives a one-element array.
	/// </summary>
	private void SetMeasureList(string value)
	{
		string[] parts = value.Split(new char[]
		{
			','
		});
		int[] measures = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			measures[i] = FormatHelper3.ParseMeasure(parts[i].Trim(new char[]
			{
				' '
			}));
		}
		this.properties.SetValue(338, measures);
	}

	/// <summary>
	/// Key 241 records the flag in both cases. Only a true flag changes the shape type, and
	/// ReadShapeContent later moves the text into a property when isTextPath is set.
	/// </summary>
	private void SetTextPath(string value)
	{
		this.isTextPath = (value == StringTable2.Lookup(-2076897078));
		this.properties.SetValue(241, this.isTextPath);
		if (this.isTextPath)
		{
			this.properties.SetValue(4155, global::ZenbeMex.Drawing.ShapeType.TextPlainText);
		}
	}

	/// <summary>
	/// Removes two looked-up substrings, splits on spaces and stores each part under its key. A key
	/// of -1 is skipped, as are missing or invalid parts. With keys 718, 719, -1 and the value '1
	/// 2', 718 gets 1 and 719 gets 2.
	/// </summary>
	private static void SetTriple(PropertyMap map, int firstKey, int secondKey, int thirdKey, string value)
	{
		string[] parts = value.Replace(StringTable2.Lookup(-2076844192), string.Empty).Replace(StringTable2.Lookup(-2076844136), string.Empty).Split(new char[]
		{
			' '
		});
		if (firstKey != -1)
		{
			ShapeBuilder.SetFixedNumber(map, firstKey, parts[0]);
		}
		if (parts.Length > 1 && secondKey != -1)
		{
			ShapeBuilder.SetFixedNumber(map, secondKey, parts[1]);
		}
		if (parts.Length > 2 && thirdKey != -1)
		{
			ShapeBuilder.SetFixedNumber(map, thirdKey, parts[2]);
		}
	}

	/// <summary>
	/// Writes nothing for text that StringHelper.IsValid rejects, leaving any earlier value in
	/// place.
	/// </summary>
	private static void SetFixedNumber(PropertyMap map, int key, string value)
	{
		if (StringHelper.IsValid(value))
		{
			map.SetValue(key, FormatHelper3.ParseFixedNumber(value));
		}
	}

	/// <summary>
	/// Turns one path or area token into a BorderLine2. A token with one prefix and an index from 0
	/// to 9 reads the modifier property at 327 plus the index, and a reference token gives the
	/// equation's scaled value. Anything else is parsed as an integer, returned unchanged when
	/// isRaw is set and otherwise scaled by the context unit. Unparsable tokens and missing
	/// modifier properties give a default BorderLine2.
	/// </summary>
	private BorderLine2 ParseCoordinate(string token, bool isRaw, bool isX)
	{
		if (token.StartsWith(StringTable2.Lookup(-2076818860), global::System.StringComparison.Ordinal))
		{
			int index = NumberFormatter3.ParseInt(token.Substring(1));
			if (index >= 0 && index < 10)
			{
				object adjustValue = this.properties.GetValue(327 + index);
				if (adjustValue != null)
				{
					return new BorderLine2((int)adjustValue, true);
				}
			}
		}
		else
		{
			if (token.StartsWith(StringTable2.Lookup(-2076784759), global::System.StringComparison.Ordinal))
			{
				return new BorderLine2(this.GetEquationValue(token.Substring(1)), false);
			}
			int number = NumberFormatter3.ParseInt(token);
			bool widthScaled = this.context.IsWidthScaled();
			bool heightScaled = this.context.IsHeightScaled();
			int scaledWidth = this.context.GetScaledWidth();
			int scaledHeight = this.context.GetScaledHeight();
			double scale = this.context.GetScale();
			// A literal equal to the scaled width or height is rescaled the way GetOperandValue
			// rescales those names: multiplied by scale for x and divided for y. Other numbers are
			// left unchanged.
			if (widthScaled & isX && number == scaledWidth)
			{
				number = (int)((double)number * scale);
			}
			if (heightScaled && !isX && number == scaledHeight)
			{
				number = (int)((double)number / scale);
			}
			if (number != int.MinValue)
			{
				return new BorderLine2(isRaw ? number : FormatHelper3.GetScaleFactor(number, this.context.GetUnit()));
			}
		}
		return new BorderLine2();
	}

	/// <summary>
	/// Copies the four view box keys into fields; a missing key keeps the field's previous value,
	/// which is 0 at first. The stored values are unboxed as int.
	/// </summary>
	private void ReadViewBox()
	{
		object left = this.properties.GetValue(4125);
		object top = this.properties.GetValue(4126);
		object width = this.properties.GetValue(4127);
		object height = this.properties.GetValue(4128);
		if (left != null)
		{
			this.viewBoxLeft = (int)left;
		}
		if (top != null)
		{
			this.viewBoxTop = (int)top;
		}
		if (width != null)
		{
			this.viewBoxWidth = (int)width;
		}
		if (height != null)
		{
			this.viewBoxHeight = (int)height;
		}
	}

	/// <summary>
	/// Keeps the whole split list for the '$n' lookup in GetOperandValue, but stores only the first
	/// eight parseable entries, rounded and scaled, under keys 327 to 334. An unparsable entry
	/// leaves its key unset.
	/// </summary>
	private void SetModifiers(string value)
	{
		this.modifiers = value.Trim().Split(new char[]
		{
			' '
		});
		for (int i = 0; i < this.modifiers.Length; i++)
		{
			if (i >= 8)
			{
				return;
			}
			double modifier = NumberFormatter3.ParseDouble(this.modifiers[i]);
			if (!double.IsNaN(modifier))
			{
				this.properties.SetValue(327 + i, FormatHelper3.GetScaleFactor(MathUtil.RoundToInt(modifier), this.context.GetUnit()));
			}
		}
	}

	/// <summary>
	/// Splits path text into tokens. A path command character flushes the current token and is
	/// added as a char, while '$' or '?' flushes and starts a new token. Digits, letters and '-'
	/// extend the current token, and anything else, such as a space or comma, just flushes. If C is
	/// a command, 'C10,-20' gives C, '10' and '-20'. Since '-' does not flush, '10-5' stays one
	/// token.
	/// </summary>
	private void TokenizePath(string path)
	{
		string text = path;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (ValueConverter2.ToPathCommand(c) != PathCommand.None)
			{
				this.FlushToken();
				this.tokens.Add(c);
			}
			else if (c == '$' || c == '?')
			{
				this.FlushToken();
				this.tokenBuilder.Append(c);
			}
			else if (char.IsDigit(c) || c == '-' || char.IsLetter(c))
			{
				this.tokenBuilder.Append(c);
			}
			else
			{
				this.FlushToken();
			}
		}
		this.FlushToken();
	}

	private void FlushToken()
	{
		// Empty tokens are never added, so repeated separators produce no entries.
		string token = this.tokenBuilder.ToString();
		if (token.Length > 0)
		{
			this.tokens.Add(token);
		}
		this.tokenBuilder.Length = 0;
	}

	/// <summary>
	/// Needs at least four raw entries. Each group of four gives left, top, right and bottom, and
	/// trailing entries that do not fill a group are ignored, so ten entries give two areas. The
	/// result is stored under key 343.
	/// </summary>
	private void BuildTextAreas()
	{
		if (this.textAreas == null || this.textAreas.Length < 4)
		{
			return;
		}
		ProtectionKey[] areas = new ProtectionKey[this.textAreas.Length / 4];
		for (int i = 0; i + 3 < this.textAreas.Length; i += 4)
		{
			areas[i / 4] = new ProtectionKey
			{
				Left = this.ParseCoordinate(this.textAreas[i], false, true),
				Top = this.ParseCoordinate(this.textAreas[i + 1], false, false),
				Right = this.ParseCoordinate(this.textAreas[i + 2], false, true),
				Bottom = this.ParseCoordinate(this.textAreas[i + 3], false, false)
			};
		}
		this.properties.SetValue(343, areas);
	}

	/// <summary>
	/// Each pair of raw entries becomes one point under key 337. An odd last entry is ignored, so
	/// five entries give two points.
	/// </summary>
	private void BuildGluePoints()
	{
		if (this.gluePoints == null)
		{
			return;
		}
		CoordinatePair[] points = new CoordinatePair[this.gluePoints.Length / 2];
		for (int i = 0; i < points.Length; i++)
		{
			BorderLine2 x = this.ParseCoordinate(this.gluePoints[i * 2], false, true);
			BorderLine2 y = this.ParseCoordinate(this.gluePoints[i * 2 + 1], false, false);
			points[i] = new CoordinatePair(x, y);
		}
		this.properties.SetValue(337, points);
	}

	/// <summary>
	/// Walks the tokens, alternating between command characters and runs of arguments. previous
	/// carries the last command so that repeated quadrant commands can alternate, and afterCommand
	/// tells ReadArguments whether the run directly follows an explicit command. Both arrays are
	/// stored even when empty. A one-point command followed by four numbers yields two segment
	/// entries and two vertices.
	/// </summary>
	private void BuildPath()
	{
		global::System.Collections.Generic.List<CoordinatePair> vertices = new global::System.Collections.Generic.List<CoordinatePair>();
		global::System.Collections.Generic.List<PathSegment3> segments = new global::System.Collections.Generic.List<PathSegment3>();
		PathCommand command = PathCommand.None;
		PathCommand previous = PathCommand.None;
		int index = 0;
		PathSegment3 segment = new PathSegment3();
		bool afterCommand = true;
		while (index < this.tokens.Count)
		{
			if (ShapeBuilder.IsCommand(this.tokens[index]))
			{
				afterCommand = true;
				command = this.ReadCommand(index, segments, previous, out command, out segment);
				index++;
			}
			else
			{
				command = this.ReadArguments(afterCommand, segments, vertices, previous, command, ref segment, ref index);
				afterCommand = false;
			}
			previous = command;
		}
		this.SetVertices(vertices);
		this.SetSegments(segments);
	}

	private void SetSegments(global::System.Collections.Generic.List<PathSegment3> segments)
	{
		PathSegment3[] array = segments.ToArray();
		this.properties.SetValue(326, array);
	}

	private void SetVertices(global::System.Collections.Generic.List<CoordinatePair> vertices)
	{
		CoordinatePair[] array = vertices.ToArray();
		this.properties.SetValue(325, array);
	}

	/// <summary>
	/// Returns the command, possibly switched by AddSegment, and BuildPath keeps it as previous.
	/// </summary>
	private PathCommand ReadArguments(bool afterCommand, global::System.Collections.Generic.List<PathSegment3> segments, global::System.Collections.Generic.List<CoordinatePair> vertices, PathCommand previous, PathCommand command, ref PathSegment3 segment, ref int index)
	{
		// Arguments that come before any command, or after a command that takes no points, are
		// ignored. index is advanced past the ignored token.
		if (command == PathCommand.None || ShapeBuilder.GetPointCount(command) == 0)
		{
			index++;
			return command;
		}
		// The segment is added once per run of arguments, so each implicit repeat of a command
		// adds another segment entry.
		ShapeBuilder.AddSegment(afterCommand, segments, previous, ref command, ref segment);
		this.ReadVertices(vertices, segment, ref index);
		return command;
	}

	/// <summary>
	/// Consumes two tokens per point, and the third point of the angle ellipse commands is parsed
	/// raw and multiplied by 65536. With too few tokens the list indexer throws, and a command char
	/// met mid-run makes the string cast throw.
	/// </summary>
	private void ReadVertices(global::System.Collections.Generic.List<CoordinatePair> vertices, PathSegment3 segment, ref int index)
	{
		for (int i = 0; i < segment.GetPointCount(); i++)
		{
			bool isAngle = ShapeBuilder.IsAngleArgument(i, segment);
			BorderLine2 x = this.ParseCoordinate((string)this.tokens[index++], isAngle, true);
			BorderLine2 y = this.ParseCoordinate((string)this.tokens[index++], isAngle, false);
			if (isAngle)
			{
				x = new BorderLine2(x.GetValue() * 65536);
				y = new BorderLine2(y.GetValue() * 65536);
			}
			CoordinatePair vertex = new CoordinatePair(x, y);
			vertices.Add(vertex);
		}
	}

	private static bool IsAngleArgument(int pointIndex, PathSegment3 segment)
	{
		PathCommand command = segment.GetCommand();
		return (command == PathCommand.AngleEllipseTo || command == PathCommand.AngleEllipse) && pointIndex == 2;
	}

	/// <summary>
	/// A run of arguments that repeats an elliptical quadrant command without a new command letter
	/// switches it to the other quadrant direction and starts a new segment with the old count.
	/// </summary>
	private static void AddSegment(bool afterCommand, global::System.Collections.Generic.List<PathSegment3> segments, PathCommand previous, ref PathCommand command, ref PathSegment3 segment)
	{
		if (!afterCommand && command == previous && ShapeBuilder.IsRepeatedArc(previous, command))
		{
			command = ((command == PathCommand.EllipticalQuadrantX) ? PathCommand.EllipticalQuadrantY : PathCommand.EllipticalQuadrantX);
			segment = new PathSegment3(command, segment.GetCount());
		}
		segments.Add(segment);
	}

	private static bool IsRepeatedArc(PathCommand previous, PathCommand command)
	{
		return (command == PathCommand.EllipticalQuadrantX || command == PathCommand.EllipticalQuadrantY) && command == previous;
	}

	private PathCommand ReadCommand(int index, global::System.Collections.Generic.List<PathSegment3> segments, PathCommand previous, out PathCommand command, out PathSegment3 segment)
	{
		// When the same quadrant command follows itself, the command is switched here as well. A
		// zero-point segment is added at once, because no run of arguments will follow to add it.
		char c = (char)this.tokens[index];
		command = ValueConverter2.ToPathCommand(c);
		if (ShapeBuilder.IsRepeatedArc(previous, command))
		{
			command = ((command == PathCommand.EllipticalQuadrantX) ? PathCommand.EllipticalQuadrantY : PathCommand.EllipticalQuadrantX);
		}
		segment = new PathSegment3(command, ShapeBuilder.GetPointCount(command));
		if (segment.GetPointCount() == 0)
		{
			segments.Add(segment);
		}
		return command;
	}

	/// <summary>
	/// Point pairs per command: 0 for close, end and no-fill, 3 for the angle ellipse commands, 4
	/// for the arc commands and 1 for every other command.
	/// </summary>
	private static int GetPointCount(PathCommand command)
	{
		if (command == PathCommand.Close || command == PathCommand.End || command == PathCommand.NoFill)
		{
			return 0;
		}
		if (command == PathCommand.AngleEllipseTo || command == PathCommand.AngleEllipse)
		{
			return 3;
		}
		if (command == PathCommand.ArcTo || command == PathCommand.ClockwiseArcTo || command == PathCommand.Arc)
		{
			return 4;
		}
		return 1;
	}

	/// <summary>
	/// Returns the first equation with this name whose Value parses, truncated to int and then
	/// scaled by the context unit, so 12.7 becomes 12 before scaling. If no equation matches, the
	/// result is 0.
	/// </summary>
	private int GetEquationValue(string name)
	{
		foreach (Definition equation in this.equations)
		{
			if (equation.Name == name)
			{
				double value = NumberFormatter3.ParseDouble(equation.Value);
				if (!double.IsNaN(value))
				{
					return FormatHelper3.GetScaleFactor((int)value, this.context.GetUnit());
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Converts an infix formula to space-separated postfix with an operator stack. Unary signs are
	/// rewritten first, operand characters go straight to output and variable names are copied.
	/// Function names are pushed and then emitted at their closing parenthesis, and each operator
	/// first pops operators of equal or higher precedence. '2+3*4' evaluates in the order 2 3 4 *
	/// +.
	/// </summary>
	private static string[] ToPostfix(string formula)
	{
		global::System.Collections.Generic.Stack<object> stack = new global::System.Collections.Generic.Stack<object>();
		global::System.Text.StringBuilder output = new global::System.Text.StringBuilder();
		bool inReference = false;
		bool hasOperand = false;
		bool canBeUnary = true;
		formula = ShapeBuilder.ReplaceUnaryOperators(formula);
		for (int i = 0; i < formula.Length; i++)
		{
			char c = formula[i];
			int functionLength = ShapeBuilder.GetFunctionLength(formula.Substring(i));
			if (ShapeBuilder.IsTokenEnd(c))
			{
				// A pending negation function is emitted as soon as its operand ends, so it
				// applies only to that single operand.
				if (ShapeBuilder.IsPendingNegation(stack, hasOperand))
				{
					output.AppendFormat(StringTable2.Lookup(-2076804028), stack.Pop());
				}
				hasOperand = false;
			}
			if (ShapeBuilder.IsOperandChar(c, inReference))
			{
				output.Append(c);
				hasOperand = true;
			}
			if (!inReference)
			{
				i = ShapeBuilder.ReadNamedToken(formula, i, output, functionLength, stack);
			}
			inReference = ShapeBuilder.ProcessChar(c, i, stack, output, canBeUnary, inReference);
			// A sign can be unary at the start, after '(', after an operator or function name, or
			// after spaces that follow one of these.
			canBeUnary = (c == '(' || ShapeBuilder.IsOperator(c) || functionLength != 0 || (c == ' ' && canBeUnary));
		}
		ShapeBuilder.FlushOperators(output, stack);
		return output.ToString().Split(new char[]
		{
			' '
		});
	}

	/// <summary>
	/// Outside a reference only digits and '.' are operand characters; inside one, letters and
	/// digits are too, so reference names stay whole.
	/// </summary>
	private static bool IsOperandChar(char c, bool inReference)
	{
		return ((char.IsDigit(c) || c == '.') && !inReference) || (char.IsLetterOrDigit(c) && inReference);
	}

	private static bool IsTokenEnd(char c)
	{
		return ShapeBuilder.IsSeparator(c) || char.IsLetter(c) || ShapeBuilder.IsOperator(c);
	}

	private static bool IsSeparator(char c)
	{
		return c == ' ' || c == ')' || c == ',' || c == '?';
	}

	private static bool IsPendingNegation(global::System.Collections.Generic.Stack<object> stack, bool hasOperand)
	{
		if (stack.Count <= 0)
		{
			return false;
		}
		string top = stack.Peek() as string;
		return top != null && top == StringTable2.Lookup(-2076308364) && hasOperand;
	}

	/// <summary>
	/// Copies a variable name to output, or pushes a function name and moves position to the name's
	/// last character so the caller's increment steps past it. Returns the position, moved or not.
	/// </summary>
	private static int ReadNamedToken(string formula, int position, global::System.Text.StringBuilder output, int functionLength, global::System.Collections.Generic.Stack<object> stack)
	{
		int variableLength = ShapeBuilder.GetVariableLength(formula.Substring(position));
		if (variableLength != 0)
		{
			output.Append(formula, position, variableLength);
		}
		if (functionLength != 0)
		{
			string function = formula.Substring(position, functionLength);
			stack.Push(function);
			position += functionLength - 1;
		}
		return position;
	}

	/// <summary>
	/// Handles structural characters and returns the new reference state. A space ends a reference,
	/// '(' is pushed, and ')' and ',' unwind to the parenthesis. '$' is copied, '?' is copied and
	/// starts a reference, and operators go through PushOperator.
	/// </summary>
	private static bool ProcessChar(char c, int position, global::System.Collections.Generic.Stack<object> stack, global::System.Text.StringBuilder output, bool canBeUnary, bool inReference)
	{
		switch (c)
		{
		case ' ':
			return false;
		case '(':
			stack.Push(c);
			break;
		case ')':
		case ',':
			ShapeBuilder.PopUntilParenthesis(stack, output, c);
			if (ShapeBuilder.ClosesFunction(c, stack))
			{
				output.AppendFormat(StringTable2.Lookup(-2076804028), stack.Pop());
			}
			return false;
		case '$':
			output.Append(c);
			return false;
		case '?':
			output.Append(c);
			return true;
		default:
			if (ShapeBuilder.IsOperator(c))
			{
				ShapeBuilder.PushOperator(c, output, stack, position == 0, canBeUnary);
				return false;
			}
			break;
		}
		return inReference;
	}

	private static bool ClosesFunction(char c, global::System.Collections.Generic.Stack<object> stack)
	{
		return c == ')' && stack.Count > 0 && ShapeBuilder.GetFunctionLength(stack.Peek().ToString()) > 0;
	}

	/// <summary>
	/// A '+' or '-' at the start, after '(', after an operator, or after spaces following these is
	/// rewritten through a looked-up format; all other characters are copied. Since the sign itself
	/// is an operator, both signs in '--3' are rewritten.
	/// </summary>
	private static string ReplaceUnaryOperators(string formula)
	{
		global::System.Text.StringBuilder result = new global::System.Text.StringBuilder();
		bool canBeUnary = true;
		string text = formula;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if ((c == '+' || c == '-') && canBeUnary)
			{
				result.AppendFormat(StringTable2.Lookup(-2076310026), c);
				canBeUnary = false;
			}
			else
			{
				result.Append(c);
			}
			canBeUnary = ShapeBuilder.CanStartUnary(c, canBeUnary);
		}
		return result.ToString();
	}

	private static bool CanStartUnary(char c, bool canBeUnary)
	{
		if (c == '(')
		{
			return true;
		}
		if (ShapeBuilder.IsOperator(c))
		{
			return true;
		}
		return c == ' ' && canBeUnary;
	}

	/// <summary>
	/// A unary sign gets a 0 written before it, so '-5' evaluates as 0 - 5. Operators of equal or
	/// higher precedence are popped first, keeping left-to-right order: '8-3-2' gives 8 3 - 2 -,
	/// which is 3. Popping stops at '(' or at a function name, which is stored as a string.
	/// </summary>
	private static void PushOperator(char c, global::System.Text.StringBuilder output, global::System.Collections.Generic.Stack<object> stack, bool isFirst, bool canBeUnary)
	{
		if (ShapeBuilder.IsUnaryOperator(c, isFirst, canBeUnary))
		{
			output.Append('0');
		}
		output.Append(' ');
		bool popping = true;
		while (stack.Count != 0 && stack.Peek() is char && popping)
		{
			char top = (char)stack.Peek();
			popping = (ShapeBuilder.IsOperator(top) && ShapeBuilder.GetPrecedence(c) <= ShapeBuilder.GetPrecedence(top));
			if (popping)
			{
				output.AppendFormat(StringTable2.Lookup(-2076718978), stack.Pop());
			}
		}
		stack.Push(c);
	}

	private static bool IsUnaryOperator(char c, bool isFirst, bool canBeUnary)
	{
		return (c == '+' || c == '-') && (isFirst || canBeUnary);
	}

	/// <summary>
	/// At the end, operators are emitted as they come off the stack; any other entry makes
	/// PopFunction gather function names down to the next operator.
	/// </summary>
	private static void FlushOperators(global::System.Text.StringBuilder output, global::System.Collections.Generic.Stack<object> stack)
	{
		while (stack.Count != 0)
		{
			output.AppendFormat(StringTable2.Lookup(-2076804028), ShapeBuilder.IsOperatorObject(stack.Peek()) ? stack.Pop() : ShapeBuilder.PopFunction(stack));
		}
	}

	/// <summary>
	/// Pops entries until an operator, keeping function-name strings and dropping others such as
	/// '('. If no function name was found, it throws.
	/// </summary>
	private static global::System.Text.StringBuilder PopFunction(global::System.Collections.Generic.Stack<object> stack)
	{
		global::System.Text.StringBuilder function = new global::System.Text.StringBuilder();
		while (stack.Count != 0 && !ShapeBuilder.IsOperatorObject(stack.Peek()))
		{
			if (stack.Peek() is string && ShapeBuilder.GetFunctionLength(stack.Peek().ToString()) != 0)
			{
				function.Append(stack.Pop());
			}
			else
			{
				stack.Pop();
			}
		}
		if (ShapeBuilder.GetFunctionLength(function.ToString()) == 0)
		{
			throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076310047));
		}
		return function;
	}

	/// <summary>
	/// Anything that is neither a function name nor a one-character operator counts as an operand,
	/// including numbers, references, '$n' and variable names.
	/// </summary>
	private static bool IsOperand(string token)
	{
		return ShapeBuilder.GetFunctionLength(token) == 0 && !ShapeBuilder.IsOperatorToken(token);
	}

	private static bool IsOperator(char c)
	{
		return c == '*' || c == '+' || c == '-' || c == '/';
	}

	private static bool IsOperatorToken(string token)
	{
		return token.Length == 1 && ShapeBuilder.IsOperator(token[0]);
	}

	private static bool IsOperatorObject(object item)
	{
		if (item is char)
		{
			return ShapeBuilder.IsOperator((char)item);
		}
		string token = item as string;
		return token != null && ShapeBuilder.IsOperatorToken(token);
	}

	/// <summary>
	/// For ')', emits popped operators until '(' and discards the '('. For ',', emits operators but
	/// leaves '(' in place and adds a space between arguments. A function name on top makes it
	/// return at once, and an empty stack before '(' makes it throw.
	/// </summary>
	private static void PopUntilParenthesis(global::System.Collections.Generic.Stack<object> stack, global::System.Text.StringBuilder output, char c)
	{
		if (!(stack.Peek() is char))
		{
			return;
		}
		bool isComma = c == ',';
		char value = (char)(isComma ? stack.Peek() : stack.Pop());
		while (value != '(')
		{
			if (isComma)
			{
				stack.Pop();
			}
			output.AppendFormat(StringTable2.Lookup(-2076804028), value);
			if (stack.Count == 0)
			{
				throw new global::System.InvalidOperationException(StringTable2.Lookup(-2076310047));
			}
			value = (char)(isComma ? stack.Peek() : stack.Pop());
		}
		if (isComma)
		{
			output.Append(' ');
		}
	}

	/// <summary>
	/// '*' and '/' bind tighter than '+' and '-'; any other char, such as '(', has precedence 0.
	/// </summary>
	private static int GetPrecedence(char c)
	{
		if (c != '+' && c != '-')
		{
			if (c != '*' && c != '/')
			{
				return 0;
			}
			return 2;
		}
		else
		{
			return 1;
		}
	}

	/// <summary>
	/// Returns the length of a known variable name at the start of text, compared
	/// case-insensitively, or 0. The checks run in order, so an earlier name wins when one is a
	/// prefix of another.
	/// </summary>
	private static int GetVariableLength(string text)
	{
		string lowerText = text.ToLowerInvariant();
		if (lowerText.StartsWith(StringTable2.Lookup(-2077014788), global::System.StringComparison.Ordinal))
		{
			return 2;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076939414), global::System.StringComparison.Ordinal))
		{
			return 3;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076939395), global::System.StringComparison.Ordinal))
		{
			return 4;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076799633), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076904362), global::System.StringComparison.Ordinal))
		{
			return 5;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076799589), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076904322), global::System.StringComparison.Ordinal))
		{
			return 6;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076307927), global::System.StringComparison.Ordinal))
		{
			return 7;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076307852), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076307867), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076307845), global::System.StringComparison.Ordinal))
		{
			return 8;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076307877), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076307893), global::System.StringComparison.Ordinal))
		{
			return 9;
		}
		return 0;
	}

	/// <summary>
	/// Returns the length of a known function name at the start of text, case-insensitive, or 0.
	/// The negation token counts as a function here.
	/// </summary>
	private static int GetFunctionLength(string text)
	{
		string lowerText = text.ToLowerInvariant();
		if (lowerText.StartsWith(StringTable2.Lookup(-2076308364), global::System.StringComparison.Ordinal))
		{
			return 3;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076310514), global::System.StringComparison.Ordinal))
		{
			return 3;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076725877), global::System.StringComparison.Ordinal))
		{
			return 2;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076792053), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076791975), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076792001), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076885789), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076906749), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076906731), global::System.StringComparison.Ordinal))
		{
			return 3;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076308382), global::System.StringComparison.Ordinal))
		{
			return 5;
		}
		if (lowerText.StartsWith(StringTable2.Lookup(-2076791943), global::System.StringComparison.Ordinal) || lowerText.StartsWith(StringTable2.Lookup(-2076310524), global::System.StringComparison.Ordinal))
		{
			return 4;
		}
		return 0;
	}

	private static bool IsCommand(object token)
	{
		// Only char tokens from TokenizePath can be commands, and only those found in one
		// looked-up set of characters.
		return token is char && !(StringTable2.Lookup(-2076310479).IndexOf((char)token) == -1);
	}

	private readonly global::System.Collections.Generic.List<Definition> equations;

	/// <summary>
	/// Property map created in BuildShape for each shape; every reader writes into it, and it is
	/// copied onto the shape after the content is read.
	/// </summary>
	private DrawingDefaults properties;

	/// <summary>
	/// Set only when ReadGeometryChildren keeps at least one handle.
	/// </summary>
	private StyleFlags[] handles;

	private readonly global::System.Text.StringBuilder tokenBuilder;

	private readonly global::System.Collections.Generic.List<object> tokens;

	/// <summary>
	/// Raw entries split at read time and parsed by BuildTextAreas after equations are evaluated.
	/// </summary>
	private string[] textAreas;

	/// <summary>
	/// Raw entries split at read time and parsed in pairs by BuildGluePoints.
	/// </summary>
	private string[] gluePoints;

	/// <summary>
	/// Full split modifier list, read by index for '$n' operands; only the first eight also go into
	/// the properties map.
	/// </summary>
	private string[] modifiers;

	/// <summary>
	/// View box values copied by ReadViewBox; each stays 0 until its view box key is present.
	/// </summary>
	private int viewBoxLeft;

	private int viewBoxTop;

	private int viewBoxWidth;

	private int viewBoxHeight;

	private bool isPolygon;

	/// <summary>
	/// Set by SetTextPath and checked after the children are read.
	/// </summary>
	private bool isTextPath;

	private global::ZenbeMex.Drawing.Shape shape;

	private readonly DocumentContext9 context;
}

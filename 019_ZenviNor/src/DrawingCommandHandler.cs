/*
 * Runs named drawing commands. SetLabel maps each label to a method that pops numeric operands
 * from the shared GetTextures stack, where the first value popped is the last one pushed, and
 * turns them into moves, lines, curves, arcs and contours in a GeometryRecorder bound to the
 * DrawingModel. Many commands first ask a CountGate built over that same stack, and report an
 * error without popping when it refuses. While the CurveSegmentBuilder is building
 * (ProcessCommandCode mode 1 until mode 0), relative points go to it instead of the recorder.
 * DrawCurveBetween renders two table entries through the DocumentAdapter and merges their shapes,
 * and RunSubCommand hands a stored byte block to SetRoot.
 */
using System;

internal sealed class DrawingCommandHandler : SlotForwarder
{
	private GeometryRecorder recorder;

	private CurveSegmentBuilder curveBuilder;

	private PathRecorder3 pathRecorder;

	private SegmentedBuffer buffer;

	private DocumentAdapter document;

	private CountGate countGate;

	/// <summary>
	/// Shared by every handler and filled once by the static constructor; DrawCurveBetween indexes
	/// it with operand values cast to ushort.
	/// </summary>
	private static OctalKeyedTable table;

	private DrawingModel model;

	static DrawingCommandHandler()
	{
		table = new OctalKeyedTable();
		table.LoadDefaultEntries();
	}

	public DrawingCommandHandler(ISceneContext context, DocumentAdapter document, DrawingModel model)
		: base(context)
	{
		buffer = new SegmentedBuffer();
		this.document = document;
		this.model = model;
		// The gate inspects the same operand stack that the commands below pop from.
		countGate = new CountGate(GetTextures());
		Initialize();
	}

	public override void SetLabel(string label)
	{
		// Dispatches on the label's hash and then confirms with exact string equality, so a
		// different label with the same hash is not run; unmatched labels do nothing.
		switch (FnvHasher4.ComputeHash(label))
		{
		case 398293922u:
			if (label == ResourceStrings2.GetString(-923437625))
			{
				AddPolarArc();
			}
			break;
		case 906633381u:
			if (label == ResourceStrings2.GetString(-923706916))
			{
				ConsumeValuesShort();
			}
			break;
		case 1051340935u:
			if (label == ResourceStrings2.GetString(-923706961))
			{
				ConsumeValues();
			}
			break;
		case 1053720839u:
			if (label == ResourceStrings2.GetString(-923706888))
			{
				DrawLine();
			}
			break;
		case 1148659057u:
			if (label == ResourceStrings2.GetString(-923718307))
			{
				RunSubCommand();
			}
			break;
		case 1362321360u:
			if (label == ResourceStrings2.GetString(-923437980))
			{
				SetValueFromInput();
			}
			break;
		case 1733324349u:
			if (label == ResourceStrings2.GetString(-923706958))
			{
				DrawCurveBetween();
			}
			break;
		case 1881439617u:
			if (label == ResourceStrings2.GetString(-923706995))
			{
				ProcessCommandCode();
			}
			break;
		case 1924440900u:
			if (label == ResourceStrings2.GetString(-923718295))
			{
				AddArc();
			}
			break;
		case 1985583060u:
			if (label == ResourceStrings2.GetString(-923718253))
			{
				AddMirror();
			}
			break;
		case 2150366775u:
			if (label == ResourceStrings2.GetString(-923717991))
			{
				AddCurveFourArgs();
			}
			break;
		case 2246981567u:
			if (label == ResourceStrings2.GetString(-923718354))
			{
				Reset();
			}
			break;
		case 2636399799u:
			if (label == ResourceStrings2.GetString(-923718039))
			{
				AddSixParamShape();
			}
			break;
		case 2872262030u:
			if (label == ResourceStrings2.GetString(-923718257))
			{
				AddLineSegment();
			}
			break;
		case 2910336499u:
			if (label == ResourceStrings2.GetString(-923717897))
			{
				AddOrExtendChain();
			}
			break;
		case 2945644814u:
			if (label == ResourceStrings2.GetString(-923718351))
			{
				ClearDrawing();
			}
			break;
		case 3041746146u:
			if (label == ResourceStrings2.GetString(-923706983))
			{
				SkipValue();
			}
			break;
		case 3233314721u:
			if (label == ResourceStrings2.GetString(-923718297))
			{
				AddChainSingle();
			}
			break;
		case 3340091253u:
			if (label == ResourceStrings2.GetString(-923707001))
			{
				DrawCurveWithHandles();
			}
			break;
		case 3353273284u:
			if (label == ResourceStrings2.GetString(-923445448))
			{
				AddFromTemplate();
			}
			break;
		case 3503711486u:
			if (label == ResourceStrings2.GetString(-923718277))
			{
				AddArcSingle();
			}
			break;
		case 3634815703u:
			if (label == ResourceStrings2.GetString(-923706931))
			{
				Placeholder();
			}
			break;
		case 3848448840u:
			if (label == ResourceStrings2.GetString(-923436219))
			{
				AddScaledPoint();
			}
			break;
		case 4154594221u:
			if (label == ResourceStrings2.GetString(-923437639))
			{
				ExtendChain();
			}
			break;
		case 4164809533u:
			if (label == ResourceStrings2.GetString(-923718323))
			{
				AddCurveSixArgs();
			}
			break;
		}
	}

	/// <summary>
	/// Builds fresh recorder, curve builder and path recorder. The CurveData component spanning the
	/// document bounds is added only when the tree has none, so the repeat calls from DrawLine and
	/// DrawCurveWithHandles add no duplicates.
	/// </summary>
	private void Initialize()
	{
		recorder = new GeometryRecorder(model);
		curveBuilder = new CurveSegmentBuilder(this);
		pathRecorder = new PathRecorder3();
		if (!document.GetDocumentTree().GetComponents().ContainsType(typeof(CurveData)))
		{
			CurveData value = new CurveData(document.GetDocument().GetBounds().GetLeft(), document.GetDocument().GetBounds().GetTop(), document.GetDocument().GetBounds().GetRight(), document.GetDocument().GetBounds().GetBottom());
			document.GetDocumentTree().GetComponents().Add(value);
		}
	}

	public DrawingModel GetHost()
	{
		return model;
	}

	public void ClearDrawing()
	{
		recorder.DiscardPath();
	}

	public void DrawLine()
	{
		// On refusal nothing is popped and an error is reported instead of drawing.
		if (countGate.HasItems())
		{
			// Top of stack is the end x and the value under it the start x, both on y = 0: pushing
			// 2 then 7 draws from (2,0) to (7,0).
			double num = GetTextures().Pop();
			double num2 = GetTextures().Pop();
			// Re-creating the helpers here starts this move on a new recorder and builder, so
			// earlier builder state is not carried into the path.
			Initialize();
			GetPathState().GetCurrentPoint().Set(new PointD2(num2, 0.0));
			recorder.MoveTo(num2, 0.0);
			recorder.LineTo(num, 0.0);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void DrawCurveBetween()
	{
		// Pops five operands with no gate check: the top two are table keys and the next three are
		// offsets.
		double num = GetTextures().Pop();
		double num2 = GetTextures().Pop();
		double num3 = GetTextures().Pop();
		double num4 = GetTextures().Pop();
		double num5 = GetTextures().Pop();
		// The page list holds keys currently being rendered; returning when either is present
		// stops a key's rendering from re-entering itself, and the finally block removes both keys
		// even if Render throws.
		if (document.GetPageList().Contains(num) || document.GetPageList().Contains(num2))
		{
			return;
		}
		document.GetPageList().Add(num);
		document.GetPageList().Add(num2);
		try
		{
			EquatableKey data = new StringToken(table[(ushort)num]);
			DrawingModel converted = document.Render(data, null);
			EquatableKey data2 = new StringToken(table[(ushort)num2]);
			DrawingModel converted2 = document.Render(data2, null);
			if (converted != null)
			{
				// Only the first rendering is shifted: minX 10, num4 5, num5 2 and maxY 40, num3 3
				// give offsets (13, 43); the second is added untransformed.
				double xOffset = GetHost().GetMinX() + num4 - num5;
				double yOffset = GetHost().GetMaxY() + num3;
				recorder.AddTransformedPaths(converted.GetShapes(), xOffset, yOffset);
			}
			if (converted2 != null)
			{
				recorder.AddPaths(converted2.GetShapes());
			}
		}
		finally
		{
			document.GetPageList().Remove(num);
			document.GetPageList().Remove(num2);
		}
	}

	public void DrawCurveWithHandles()
	{
		// Four operands pushed as start x, start y, end x, end y; the current point is set to the
		// start before the line is drawn.
		if (countGate.HasAtLeast(4))
		{
			double num = GetTextures().Pop();
			double num2 = GetTextures().Pop();
			double num3 = GetTextures().Pop();
			double num4 = GetTextures().Pop();
			Initialize();
			GetPathState().GetCurrentPoint().Set(new PointD2(num4, num3));
			recorder.MoveTo(num4, num3);
			recorder.LineTo(num2, num);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddFromTemplate()
	{
		PairedMeasure arcMode = CanvasPathHelper.FindLastPoint(this);
		recorder.AddEllipse(arcMode);
	}

	public void AddArc()
	{
		// One operand, passed as the first offset with zero as the second; AddArcSingle passes it
		// as the second and AddPolarArc takes both.
		if (countGate.HasPendingItems())
		{
			double num = GetTextures().Pop();
			CoordinatePair arc = CanvasPathHelper.AddPointOffset(this, num, 0.0);
			recorder.AddCircle(arc);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddOrExtendChain()
	{
		if (countGate.HasPendingItems())
		{
			double offset = GetTextures().Pop();
			// While the curve builder is collecting points, the relative point goes to it instead
			// of straight to the recorder.
			if (!curveBuilder.IsBuilding())
			{
				DoublePair line = CanvasPathHelper.AddPointRelative(this, offset, 0.0);
				recorder.AddPoint(line);
			}
			else
			{
				curveBuilder.AddPoint(offset, 0.0);
			}
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddSixParamShape()
	{
		if (countGate.HasAtLeast(4))
		{
			double y = GetTextures().Pop();
			double x = GetTextures().Pop();
			double num = GetTextures().Pop();
			double num2 = GetTextures().Pop();
			// Popped in reverse, so the call receives the four values in push order with zeros in
			// the second and fifth slots.
			AffineTransform2 converted = CanvasPathHelper.AddCurve(this, num2, 0.0, num, x, 0.0, y);
			recorder.AddArc(converted);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddPolarArc()
	{
		if (countGate.HasItems())
		{
			// The value pushed first becomes the first offset argument.
			double num = GetTextures().Pop();
			double y = GetTextures().Pop();
			CoordinatePair arc = CanvasPathHelper.AddPointOffset(this, y, num);
			recorder.AddCircle(arc);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void ExtendChain()
	{
		if (countGate.HasItems())
		{
			double offsetY = GetTextures().Pop();
			double offsetX = GetTextures().Pop();
			if (!curveBuilder.IsBuilding())
			{
				DoublePair line = CanvasPathHelper.AddPointRelative(this, offsetX, offsetY);
				recorder.AddPoint(line);
			}
			else
			{
				curveBuilder.AddPoint(offsetX, offsetY);
			}
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddCurveSixArgs()
	{
		if (countGate.HasAtLeast(6))
		{
			double num = GetTextures().Pop();
			double y = GetTextures().Pop();
			double x = GetTextures().Pop();
			double num2 = GetTextures().Pop();
			double num3 = GetTextures().Pop();
			double num4 = GetTextures().Pop();
			AffineTransform2 converted = CanvasPathHelper.AddCurve(this, num4, num3, num2, x, y, num);
			recorder.AddArc(converted);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddCurveFourArgs()
	{
		if (countGate.HasAtLeast(4))
		{
			double num = GetTextures().Pop();
			double y = GetTextures().Pop();
			double x = GetTextures().Pop();
			double num2 = GetTextures().Pop();
			// Here the zeros fill the first and last slots, unlike the second and fifth in
			// AddSixParamShape.
			AffineTransform2 converted = CanvasPathHelper.AddCurve(this, 0.0, num2, x, y, num, 0.0);
			recorder.AddArc(converted);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddArcSingle()
	{
		if (countGate.HasPendingItems())
		{
			double num = GetTextures().Pop();
			CoordinatePair arc = CanvasPathHelper.AddPointOffset(this, 0.0, num);
			recorder.AddCircle(arc);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void AddChainSingle()
	{
		if (countGate.HasPendingItems())
		{
			double offset = GetTextures().Pop();
			if (!curveBuilder.IsBuilding())
			{
				DoublePair line = CanvasPathHelper.AddPointRelative(this, 0.0, offset);
				recorder.AddPoint(line);
			}
			else
			{
				curveBuilder.AddPoint(0.0, offset);
			}
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void Placeholder()
	{
	}

	public void AddLineSegment()
	{
		if (countGate.HasItems())
		{
			double x = GetTextures().Pop();
			double y = GetTextures().Pop();
			// Arguments are passed back in push order: the value pushed first goes first.
			recorder.AddLineSegment(y, x);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void ConsumeValues()
	{
		// Removes six operands and uses none of them, so nothing is drawn.
		double num = GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
	}

	public void AddMirror()
	{
		if (countGate.HasItems())
		{
			double x = GetTextures().Pop();
			double y = GetTextures().Pop();
			// Same operand order as AddLineSegment, but handed to AddCurveSegment.
			recorder.AddCurveSegment(y, x);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void ConsumeValuesShort()
	{
		// Same six-value discard as ConsumeValues.
		double num = GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
		GetTextures().Pop();
	}

	public void AddScaledPoint()
	{
		if (countGate.HasItems())
		{
			// The top value is the divisor: pushing 10 then 4 leaves 2.5 on the stack in place of
			// both.
			double a = GetTextures().Pop();
			double v = Arithmetic.Divide(GetTextures().Pop(), a);
			GetTextures().Push(v);
		}
		else
		{
			GetLayers().ReportError(ResourceStrings2.GetString(-923717633));
		}
	}

	public void ProcessCommandCode()
	{
		if (!countGate.HasItems())
		{
			return;
		}
		// The code is the top value and the one below it is a count used only by modes 12 and 13;
		// every code consumes both, and unlisted codes do nothing more.
		int mode = (int)GetTextures().Pop();
		double num = GetTextures().Pop();
		if (mode == 3)
		{
			recorder.FlushPath();
			return;
		}
		if (mode == 1)
		{
			// Mode 1 starts collecting relative points in the builder; mode 0 turns them into
			// segments and adds each to the recorder as an arc.
			curveBuilder.Begin();
			return;
		}
		if (mode == 0)
		{
			curveBuilder.BuildSegments();
			foreach (AffineTransform2 item in curveBuilder.GetSegments())
			{
				recorder.AddArc(item);
			}
			return;
		}
		if (mode == 12 || mode == 13)
		{
			int count = (int)num;
			// Pops up to count more values, stopping early when the gate reports none pending:
			// pushing a, b, c, 3, 13 pops c, b, a into the path recorder. Mode 12 only
			// accumulates; mode 13 also stops the recorder and emits both row sets as contours.
			for (int i = 0; i < count && countGate.HasPendingItems(); i++)
			{
				pathRecorder.Add(GetTextures().Pop());
			}
			if (mode == 13)
			{
				pathRecorder.Stop();
				recorder.AddContours(pathRecorder.GetPrimaryRows(), pathRecorder.GetSecondaryRows());
			}
		}
	}

	public void RunSubCommand()
	{
		// An index outside the viewport item array is popped and then ignored.
		int index = (int)GetTextures().Pop();
		if (index < 0 || index >= GetViewports().Items.Length)
		{
			return;
		}
		try
		{
			// The item's bytes go into the shared buffer, which is handed to SetRoot; the finally
			// block rewinds it even if SetRoot throws, so the next call starts from a rewound
			// buffer.
			buffer.Append(GetViewports().Items[index].GetBytes());
			SetRoot(buffer);
		}
		finally
		{
			buffer.Rewind();
		}
	}

	public void SetValueFromInput()
	{
		// Pops and re-pushes the same value, so the stack ends as it began.
		double num = GetTextures().Pop();
		GetTextures().Push(num);
	}

	public void Reset()
	{
	}

	public void SkipValue()
	{
		// Removes the top two values without using them.
		double num = GetTextures().Pop();
		GetTextures().Pop();
	}
}

/*
 * Groups five types of image and vector-format code. MaskingSession runs a raster masking
 * operation through a one-way state sequence (0, then 1 while decomposing, then 2 once
 * decomposed). It creates that operation lazily, can save and restore itself through a stream, and
 * its nested tasks run the same core methods asynchronously. EmfPlusMultiplyWorldTransformCodec
 * reads and writes the matrix of one EMF+ record type, and CmxPathBuilder splits a CMX point list
 * into a closed and an open path, optionally shortening the first and last line segments.
 * RectangleSplitter cuts a rectangle into strips aligned to multiples of 8 * rowFactor rows.
 * CdrStyleReader parses a CDR style record by first collecting attribute tables by id and then
 * resolving each style's references into CdrStyle objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.AsyncTask;
using SelneNo.FileFormats.Cdr.Objects;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.Masking;
using SelneNo.Masking.Exceptions;
using SelneNo.Masking.Options;
using SelneNo.Masking.Result;
using SelneNo.ProgressManagement;
using Aspose.Rendering;
using PointF = System.Drawing.PointF;
using Rectangle = SelneNo.Rectangle;
/// <summary>
/// Public calls check disposal and state, then go through DecomposeCore or ImproveCore;
/// decomposition is only allowed from state 0 and improvement only at state 2, so a session
/// decomposes at most once but can be improved many times.
/// </summary>
internal sealed class MaskingSession : DisposableObject, IMaskingSession, System.IDisposable
{
	private readonly RasterImage image;

	private readonly MaskingOptions options;

	/// <summary>
	/// Created on first need by EnsureOperation or restored by the stream constructor, and disposed
	/// in ReleaseManagedResources; the object itself also serves as the lock that serializes
	/// decompose and improve work.
	/// </summary>
	private MaskingOperationBase operation;

	/// <summary>
	/// Guards only the lazy creation of the operation in EnsureOperation.
	/// </summary>
	private object syncRoot = new object();

	/// <summary>
	/// 0 before decomposition, 1 once BeginDecomposition has claimed it, 2 after DecomposeCore has
	/// computed its mask.
	/// </summary>
	private int state;

	/// <summary>
	/// Runs once before the type is first used, so option types are registered before any
	/// constructor deserializes or receives options.
	/// </summary>
	static MaskingSession()
	{
		MaskingOptionsRegistrar.RegisterMaskingOptions();
	}

	public MaskingSession(RasterImage image, MaskingOptions options)
	{
		this.image = image;
		this.options = options;
		state = 0;
	}

	/// <summary>
	/// The operation is restored here, so EnsureOperation will not build a new one, and the
	/// restored state decides whether Decompose or ImproveDecomposition is allowed next.
	/// </summary>
	public MaskingSession(RasterImage image, Stream stream)
	{
		this.image = image;
		BinaryReader binaryReader = new BinaryReader(stream);
		options = (MaskingOptions)TypedObjectSerializer.Deserialize(typeof(MaskingOptions), binaryReader);
		operation = MaskingFactory.Read(this.image, options, binaryReader);
		state = binaryReader.ReadInt32();
	}

	public MaskingResult Decompose()
	{
		return DecomposeCore(new NullTaskState());
	}

	public IMaskingAsyncTask DecomposeAsync()
	{
		VerifyNotDisposed();
		// This early check rejects a second decomposition before a task exists; the atomic check
		// in BeginDecomposition still runs when the task executes, since another call may start
		// decomposing in between.
		if (state != 0)
		{
			throw new ImageMaskingException(StringTable.GetString(1522791517));
		}
		return new DecomposeTask(this);
	}

	public MaskingResult ImproveDecomposition(IMaskingArgs args)
	{
		return ImproveCore(args, new NullTaskState());
	}

	public IMaskingAsyncTask ImproveDecompositionAsync(IMaskingArgs args)
	{
		VerifyNotDisposed();
		// Checked here so a missing decomposition is reported to the caller before any task is
		// created.
		EnsureDecomposed();
		return new ImproveTask(this, args);
	}

	/// <summary>
	/// Writes options, operation type name and state in the order the stream constructor reads
	/// them.
	/// </summary>
	public void Save(Stream stream)
	{
		VerifyNotDisposed();
		EnsureOperation();
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		TypedObjectSerializer.Serialize(options, typeof(MaskingOptions), binaryWriter);
		operation.WriteTypeName(binaryWriter);
		binaryWriter.Write(state);
	}

	public void Save(string fileName)
	{
		using (System.IO.Stream stream = System.IO.File.OpenWrite(fileName))
		{
			Save(stream);
		}
	}

	protected override void ReleaseManagedResources()
	{
		// Exchange swaps in null atomically, so repeated or concurrent disposal disposes the
		// operation only once.
		MaskingOperationBase obj = System.Threading.Interlocked.Exchange(ref operation, (MaskingOperationBase)null);
		if (obj != null)
		{
			obj.Dispose();
		}
		base.ReleaseManagedResources();
	}

	private void BeginDecomposition()
	{
		// Only the caller that moves state from 0 to 1 continues; any other value, including 1
		// during a running decomposition, throws.
		if (System.Threading.Interlocked.CompareExchange(ref state, 1, 0) != 0)
		{
			throw new ImageMaskingException(StringTable.GetString(1522791517));
		}
	}

	private void EnsureDecomposed()
	{
		if (state != 2)
		{
			throw new ImageMaskingException(StringTable.GetString(1522791455));
		}
	}

	private MaskingResult DecomposeCore(IAsyncTaskState taskState)
	{
		VerifyNotDisposed();
		BeginDecomposition();
		EnsureOperation();
		// Locking the operation keeps a decomposition and an improvement from running on it at the
		// same time.
		lock (operation)
		{
			operation.LoadAllTiles();
			// Called with true here and with false in ImproveCore.
			operation.aqqy(taskState, true);
			MaskingResult result = operation.ComputeMask();
			// Set only after ComputeMask returns; if any step above throws, state stays 1, so
			// later decompose and improve calls both throw.
			state = 2;
			return result;
		}
	}

	private MaskingResult ImproveCore(IMaskingArgs args, IAsyncTaskState taskState)
	{
		VerifyNotDisposed();
		EnsureDecomposed();
		EnsureOperation();
		lock (operation)
		{
			// The new arguments are applied before recomputing, under the same lock as
			// decomposition.
			operation.SetMaskingArgs(args);
			operation.aqqy(taskState, false);
			return operation.ComputeMask();
		}
	}

	private void EnsureOperation()
	{
		// Lock-free fast path; the test is repeated inside the lock so two threads cannot both
		// create an operation. With a null image or options no operation is created.
		if (operation != null || image == null || options == null)
		{
			return;
		}
		lock (syncRoot)
		{
			if (operation == null && image != null && options != null)
			{
				ProgressHelper.HasEvent((IProgressSource2)image, EventType.PreProcessing);
				// Graph-cut options take arguments from the image before the factory builds the
				// operation from them.
				AutoMaskingGraphCutOptions autoMaskingGraphCutOptions = options as AutoMaskingGraphCutOptions;
				if (autoMaskingGraphCutOptions != null)
				{
					autoMaskingGraphCutOptions.MergeArgs(image);
				}
				operation = MaskingFactory.Create(image, options);
			}
		}
	}

	/// <summary>
	/// Runs DecomposeCore with the task's state and stores the result for ComputeResult.
	/// </summary>
	private sealed class DecomposeTask : MaskingTaskBase
	{
		public DecomposeTask(MaskingSession session)
			: base(session)
		{
		}

		protected override void Execute(IAsyncTaskState taskState)
		{
			SetResultValue(session.DecomposeCore(taskState));
		}
	}

	/// <summary>
	/// Subclasses store their result in Execute through SetResultValue; ComputeResult returns that
	/// stored value, and GetMaskingResult casts the base Result back to MaskingResult.
	/// </summary>
	private abstract class MaskingTaskBase : AsyncTaskBase, IMaskingAsyncTask, IAsyncTask, IAsyncResult, IDisposable
	{
		protected readonly MaskingSession session;

		private object resultValue;

		protected MaskingTaskBase(MaskingSession session)
		{
			this.session = session;
		}

		protected object GetResultValue()
		{
			return resultValue;
		}

		protected void SetResultValue(object value)
		{
			resultValue = value;
		}

		protected override object ComputeResult()
		{
			return GetResultValue();
		}

		public MaskingResult GetMaskingResult()
		{
			return (MaskingResult)Result;
		}

		public string GetError()
		{
			return Error.ToString();
		}
	}

	/// <summary>
	/// Keeps the arguments given to ImproveDecompositionAsync and passes them to ImproveCore when
	/// it executes.
	/// </summary>
	private sealed class ImproveTask : MaskingTaskBase
	{
		private readonly IMaskingArgs args;

		public ImproveTask(MaskingSession session, IMaskingArgs args)
			: base(session)
		{
			this.args = args;
		}

		protected override void Execute(IAsyncTaskState taskState)
		{
			SetResultValue(session.ImproveCore(args, taskState));
		}
	}
}
/// <summary>
/// ReadRecord replaces the generic record with a typed EmfPlusMultiplyWorldTransform carrying the
/// matrix read from the stream, and InitializeWrite writes that matrix back with the same
/// serializer.
/// </summary>
internal sealed class EmfPlusMultiplyWorldTransformCodec : EmfPlusRecordSerializer
{
	public override bool ReadRecord(ref EmfPlusRecord newEmfPlusRecord, BinaryReader reader, EmfPlusObjectState objectState)
	{
		EmfPlusMultiplyWorldTransform emfPlusMultiplyWorldTransform = new EmfPlusMultiplyWorldTransform(newEmfPlusRecord);
		emfPlusMultiplyWorldTransform.MatrixData = MatrixSerializer2.ReadMatrix(reader);
		newEmfPlusRecord = emfPlusMultiplyWorldTransform;
		// Replacing the ref argument hands the caller the typed record; returning true reports
		// that a record was read.
		return true;
	}

	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		MatrixSerializer2.WriteMatrix((record as EmfPlusMultiplyWorldTransform).MatrixData, writer);
	}
}
internal sealed partial class CmxPathBuilder
{
	private readonly CmxPathSpec pathSpec;

	/// <summary>
	/// Distance applied to the start of the first line segment when positive.
	/// </summary>
	private readonly float startOffset;

	/// <summary>
	/// Distance applied to the end of a line segment that is the last point when positive.
	/// </summary>
	private readonly float endOffset;

	/// <summary>
	/// Stays null when no closed figure is started.
	/// </summary>
	private GarmenixPath closedPath;

	private GarmenixPath openPath;

	public CmxPathBuilder(CmxPathSpec pathSpec, float startOffset, float endOffset)
	{
		this.pathSpec = pathSpec;
		this.startOffset = startOffset;
		this.endOffset = endOffset;
	}

	public GarmenixPath GetClosedPath()
	{
		return closedPath;
	}

	public GarmenixPath GetOpenPath()
	{
		return openPath;
	}

	/// <summary>
	/// Walks the points once and keeps in list the points not yet consumed: the current start point
	/// plus any Bezier support points. A MoveTo starts a figure in the closed or open path
	/// according to its closed flag; LineTo needs exactly one pending point and BezierTo exactly
	/// three, otherwise an exception is thrown. Both paths are reset first, so a call rebuilds them
	/// from scratch.
	/// </summary>
	public void BuildPaths()
	{
		closedPath = null;
		openPath = null;
		// pointCount and pointIndex locate the first segment and the last point for the offsets.
		int pointCount = pathSpec.Points.Length;
		int pointIndex = 0;
		FigureState figureState = FigureState.None;
		GarmenixPathFigure garmenixPathFigure = null;
		List<CmxPathPointSpec> list = new List<CmxPathPointSpec>();
		CmxPathPointSpec[] points = pathSpec.Points;
		foreach (CmxPathPointSpec cmxPathPointSpec in points)
		{
			if (cmxPathPointSpec.JumpType == SelneNo.FileFormats.Cmx.ObjectModel.Enums.PathJumpTypes.MoveTo)
			{
				if (cmxPathPointSpec.IsClosedPath)
				{
					figureState = FigureState.Closed;
					if (closedPath == null)
					{
						closedPath = new GarmenixPath();
					}
					garmenixPathFigure = new GarmenixPathFigure();
					closedPath.AddChild(garmenixPathFigure);
				}
				else
				{
					figureState = FigureState.Open;
					if (openPath == null)
					{
						openPath = new GarmenixPath();
					}
					garmenixPathFigure = new GarmenixPathFigure();
					openPath.AddChild(garmenixPathFigure);
				}
			}
			else if (figureState == FigureState.None)
			{
				// A drawing point before any MoveTo, or after a figure was closed, ends the walk;
				// figures built so far are kept.
				return;
			}
			switch (cmxPathPointSpec.JumpType)
			{
			case SelneNo.FileFormats.Cmx.ObjectModel.Enums.PathJumpTypes.BezierSupport:
				list.Add(cmxPathPointSpec);
				break;
			case SelneNo.FileFormats.Cmx.ObjectModel.Enums.PathJumpTypes.MoveTo:
				list.Clear();
				list.Add(cmxPathPointSpec);
				break;
			case SelneNo.FileFormats.Cmx.ObjectModel.Enums.PathJumpTypes.LineTo:
			{
				CmxPathPointSpec[] array = list.ToArray();
				if (array.Length != 1)
				{
					throw new Exception(StringTable.GetString(1522912519));
				}
				PointF pt = CmxPathPointConverter.ToDrawingPoint(array[0]);
				PointF pt2 = CmxPathPointConverter.ToDrawingPoint(cmxPathPointSpec);
				// Example: with points MoveTo, LineTo, LineTo, the LineTo at index 1 is shortened
				// at its start and the one at index 2 (pointCount - 1) at its end.
				if (pointIndex == 1 && startOffset > 0f)
				{
					pt = Shorten(pt, pt2, startOffset);
				}
				if (pointIndex == pointCount - 1 && endOffset > 0f)
				{
					pt2 = Shorten(pt2, pt, endOffset);
				}
				garmenixPathFigure.AddPolyLine(new PointF[2] { pt, pt2 });
				list.Clear();
				// A closing point ends the figure, so the next point must be a MoveTo or the walk
				// stops.
				if (cmxPathPointSpec.IsClosedPath)
				{
					garmenixPathFigure.SetClosed(true);
					garmenixPathFigure = null;
					figureState = FigureState.None;
				}
				else
				{
					// The end point becomes the start of the next segment.
					list.Add(cmxPathPointSpec);
				}
				break;
			}
			case SelneNo.FileFormats.Cmx.ObjectModel.Enums.PathJumpTypes.BezierTo:
			{
				CmxPathPointSpec[] array = list.ToArray();
				if (array.Length != 3)
				{
					throw new Exception(StringTable.GetString(1522912706));
				}
				garmenixPathFigure.AddBeziers(new PointF[4]
				{
					CmxPathPointConverter.ToDrawingPoint(array[0]),
					CmxPathPointConverter.ToDrawingPoint(array[1]),
					CmxPathPointConverter.ToDrawingPoint(array[2]),
					CmxPathPointConverter.ToDrawingPoint(cmxPathPointSpec)
				});
				list.Clear();
				if (cmxPathPointSpec.IsClosedPath)
				{
					garmenixPathFigure.SetClosed(true);
					garmenixPathFigure = null;
					figureState = FigureState.None;
				}
				else
				{
					list.Add(cmxPathPointSpec);
				}
				break;
			}
			default:
				break;
			}
			// Counts every point, including MoveTo and Bezier support points.
			pointIndex++;
		}
	}

	/// <summary>
	/// Builds the vector from start to end, passes it through Rotate(0, offset) and adds the result
	/// to start; callers pass the segment's other end as end, so either endpoint moves along its
	/// own segment.
	/// </summary>
	private static PointF Shorten(PointF start, PointF end, float offset)
	{
		Vector2 vector = new Vector2(end.X - start.X, end.Y - start.Y);
		vector = vector.Rotate(0f, offset);
		return new PointF(start.X + vector.X, start.Y + vector.Y);
	}
}
internal sealed class RectangleSplitter
{
	/// <summary>
	/// Strips are 8 * rowFactor rows tall and aligned to multiples of that height; the first strip
	/// starts at bounds.Y and the last ends at bounds.Bottom. Example: rowFactor 2, Y 10, Bottom 50
	/// gives strip 0 at y 10 height 6, strip 1 at y 16 height 16, strip 2 (last) at y 32 height 18.
	/// </summary>
	public static Rectangle SplitRectangle(int index, int lastIndex, int rowFactor, Rectangle bounds)
	{
		int stripHeight = 8 * rowFactor;
		int firstIndex = bounds.Y / stripHeight;
		int y = ((index == firstIndex) ? bounds.Y : (index * stripHeight));
		int height = stripHeight;
		if (index == lastIndex)
		{
			// When the bounds fit in one strip, first and last coincide and the height is the
			// whole bounds height.
			height = ((index != firstIndex) ? (bounds.Bottom - index * stripHeight) : (bounds.Bottom - bounds.Y));
		}
		else if (index == firstIndex)
		{
			height = (index + 1) * stripHeight - bounds.Y;
		}
		return new Rectangle(bounds.X, y, bounds.Width, height);
	}
}
internal sealed class CdrStyleReader : RecordProcessorBase
{
	/// <summary>
	/// Reads tables of fills, outlines, fonts, alignments and indents keyed by id, skips several
	/// blocks, then reads one entry per style. Each style's reference ids are resolved against
	/// those tables and the document's fonts, fills and outlines, and the resulting CdrStyle is
	/// added to Document.Styles under its id.
	/// </summary>
	protected override void ProcessRecord(CdrBinaryReader reader, CdrReader cdrReader, CdrObject target, int length)
	{
		CdrStyle parentStyle = target as CdrStyle;
		if (parentStyle == null)
		{
			return;
		}
		// Start of the record, kept so a failed version 800 parse can be rerun from here.
		long position = reader.GetStream().Position;
		int styleCount = reader.ReadInt32();
		// With no styles, nothing further in the record is read.
		if (styleCount == 0)
		{
			return;
		}
		// A fill entry is id, 4 skipped bytes and an index, plus 48 bytes from version 1300.
		// Example: 120 bytes left at version 1300 allow at most 2 entries of 60 bytes.
		int fillRecordSize = 12 + ((cdrReader.Version >= 1300) ? 48 : 0);
		int fillCount = reader.ReadInt32();
		// Counts are clamped to what the remaining bytes can hold, so a large count cannot drive
		// reads past the data.
		if (fillCount > reader.GetRemainingLength() / fillRecordSize)
		{
			fillCount = (int)(reader.GetRemainingLength() / fillRecordSize);
		}
		int index = 0;
		Dictionary<int, int> fillIndexes = new Dictionary<int, int>();
		for (index = 0; index < fillCount; index++)
		{
			int fillId = reader.ReadInt32();
			reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
			// Add throws on a repeated id; this code is outside the try block below, so such
			// failures are not retried.
			fillIndexes.Add(fillId, reader.ReadInt32());
			if (cdrReader.Version >= 1300)
			{
				reader.GetStream().Seek(48L, System.IO.SeekOrigin.Current);
			}
		}
		int outlineCount = reader.ReadInt32();
		if (outlineCount > reader.GetRemainingLength() / 12)
		{
			outlineCount = (int)(reader.GetRemainingLength() / 12);
		}
		Dictionary<int, int> outlineIndexes = new Dictionary<int, int>();
		for (index = 0; index < outlineCount; index++)
		{
			int outlineId = reader.ReadInt32();
			reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
			outlineIndexes.Add(outlineId, reader.ReadInt32());
		}
		int fontCount = reader.ReadInt32();
		// Estimated entry size, used only to clamp fontCount.
		int fontRecordSize = 16 + ((cdrReader.BitDepth == 16) ? 2 : 4) + 2 * ((cdrReader.Version >= 1000) ? 20 : 12);
		if (fontCount > reader.GetRemainingLength() / fontRecordSize)
		{
			fontCount = (int)(reader.GetRemainingLength() / fontRecordSize);
		}
		Dictionary<int, int> fontIndexes = new Dictionary<int, int>();
		Dictionary<int, short> charsets = new Dictionary<int, short>();
		Dictionary<int, double> fontSizes = new Dictionary<int, double>();
		for (index = 0; index < fontCount; index++)
		{
			int fontId = reader.ReadInt32();
			if (cdrReader.Version >= 1000)
			{
				reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
			}
			else
			{
				reader.GetStream().Seek(12L, System.IO.SeekOrigin.Current);
			}
			fontIndexes.Add(fontId, reader.ReadInt16());
			short value = reader.ReadInt16();
			charsets.Add(fontId, value);
			reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
			if (cdrReader.Version >= 1300)
			{
				int rawSize = reader.ReadInt32();
				// 42333 selects a length read through ReadLength; any other value is the size
				// itself divided by 254000 (508000 gives 2.0), followed by 4 skipped bytes.
				if (rawSize == 42333)
				{
					fontSizes.Add(fontId, reader.ReadLength(cdrReader.BitDepth));
				}
				else
				{
					fontSizes.Add(fontId, (float)rawSize / 254000f);
					reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
				}
			}
			else
			{
				fontSizes.Add(fontId, reader.ReadLength(cdrReader.BitDepth));
				reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
			}
			if (cdrReader.Version >= 1000)
			{
				reader.GetStream().Seek(16L, System.IO.SeekOrigin.Current);
			}
			else
			{
				reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
			}
		}
		int alignCount = reader.ReadInt32();
		if (alignCount > reader.GetRemainingLength() / 12)
		{
			alignCount = (int)(reader.GetRemainingLength() / 12);
		}
		Dictionary<int, int> alignments = new Dictionary<int, int>();
		for (index = 0; index < alignCount; index++)
		{
			int alignId = reader.ReadInt32();
			reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
			alignments.Add(alignId, reader.ReadInt32());
		}
		// These three blocks have fixed entry sizes and are skipped whole; their counts are not
		// clamped.
		int shortBlockCount = reader.ReadInt32();
		reader.GetStream().Seek(52 * shortBlockCount, System.IO.SeekOrigin.Current);
		int mediumBlockCount = reader.ReadInt32();
		reader.GetStream().Seek(152 * mediumBlockCount, System.IO.SeekOrigin.Current);
		int longBlockCount = reader.ReadInt32();
		reader.GetStream().Seek(784 * longBlockCount, System.IO.SeekOrigin.Current);
		int extraCount = reader.ReadInt32();
		for (index = 0; index < extraCount; index++)
		{
			// Stops skipping once fewer than 16 bytes remain.
			if (reader.GetRemainingLength() < 16)
			{
				break;
			}
			reader.GetStream().Seek(40L, System.IO.SeekOrigin.Current);
			if (cdrReader.Version > 1300)
			{
				reader.GetStream().Seek(4L, System.IO.SeekOrigin.Current);
			}
			if (cdrReader.Version >= 1300)
			{
				// From version 1300 this type field sets the rest of the entry: 12 bytes for type
				// 0, 64 for type 17 in version 1400, 68 otherwise.
				int extraType = reader.ReadInt32();
				if (extraType != 0)
				{
					if (cdrReader.Version == 1400 && extraType == 17)
					{
						reader.GetStream().Seek(64L, System.IO.SeekOrigin.Current);
					}
					else
					{
						reader.GetStream().Seek(68L, System.IO.SeekOrigin.Current);
					}
				}
				else
				{
					reader.GetStream().Seek(12L, System.IO.SeekOrigin.Current);
				}
				continue;
			}
			reader.GetStream().Seek(20L, System.IO.SeekOrigin.Current);
			if (cdrReader.Version >= 1000)
			{
				reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
			}
			// Older versions carry 8 extra bytes when this field is nonzero.
			if (reader.ReadInt32() != 0)
			{
				reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
			}
			reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
		}
		int indentCount = reader.ReadInt32();
		int indentRecordSize = 4 + 12 + 3 * ((cdrReader.BitDepth == 16) ? 2 : 4);
		if (indentCount > reader.GetRemainingLength() / indentRecordSize)
		{
			indentCount = (int)(reader.GetRemainingLength() / indentRecordSize);
		}
		Dictionary<int, double> rightIndents = new Dictionary<int, double>();
		Dictionary<int, double> firstIndents = new Dictionary<int, double>();
		Dictionary<int, double> leftIndents = new Dictionary<int, double>();
		for (index = 0; index < indentCount; index++)
		{
			int indentId = reader.ReadInt32();
			reader.GetStream().Seek(12L, System.IO.SeekOrigin.Current);
			SetOrAdd(rightIndents, indentId, reader.ReadLength(cdrReader.BitDepth));
			SetOrAdd(firstIndents, indentId, reader.ReadLength(cdrReader.BitDepth));
			SetOrAdd(leftIndents, indentId, reader.ReadLength(cdrReader.BitDepth));
		}
		int entryCount = reader.ReadInt32();
		long entrySize = 32L;
		if (cdrReader.Version >= 1300)
		{
			entrySize += 4;
		}
		long skipSize;
		// A negative or oversized skip ends processing without adding any styles.
		if ((skipSize = entrySize * entryCount) < 0 || skipSize > length)
		{
			return;
		}
		reader.GetStream().Seek(skipSize, System.IO.SeekOrigin.Current);
		int recordCount = reader.ReadInt32();
		long remaining;
		if (recordCount < 0 || recordCount > (remaining = reader.GetRemainingLength()) / 28)
		{
			return;
		}
		reader.GetStream().Seek(28 * recordCount, System.IO.SeekOrigin.Current);
		try
		{
			bool hasExtraField = false;
			// Versions above 800 carry a palette block to skip and a fifth value in the second
			// field group.
			if (cdrReader.Version > 800)
			{
				hasExtraField = true;
				int paletteCount = reader.ReadInt32();
				remaining = reader.GetRemainingLength();
				if ((skipSize = paletteCount * 12) < 0 || remaining < skipSize)
				{
					return;
				}
				reader.GetStream().Seek(12 * paletteCount, System.IO.SeekOrigin.Current);
			}
			Dictionary<int, MetricsBlock> styleBlocks = new Dictionary<int, MetricsBlock>();
			// Stops early once fewer than 32 bytes remain.
			for (index = 0; index < styleCount && reader.GetRemainingLength() >= 32; index++)
			{
				int groupCount = reader.ReadInt32();
				int styleId = reader.ReadInt32();
				MetricsBlock metrics = new MetricsBlock();
				metrics.SetValue1(reader.ReadInt32());
				reader.GetStream().Seek(8L, System.IO.SeekOrigin.Current);
				int nameLength = reader.ReadInt32();
				// From version 1200 the name length is doubled before skipping.
				if (cdrReader.Version >= 1200)
				{
					nameLength *= 2;
				}
				reader.GetStream().Seek(nameLength, System.IO.SeekOrigin.Current);
				metrics.SetValue2(reader.ReadInt32());
				metrics.SetValue3(reader.ReadInt32());
				// groupCount sets how many field groups follow the first: a second when above 1, a
				// third when above 2.
				if (groupCount > 1)
				{
					metrics.SetValue4(reader.ReadInt32());
					metrics.SetValue5(reader.ReadInt32());
					metrics.SetValue6(reader.ReadInt32());
					metrics.SetValue7(reader.ReadInt32());
					if (hasExtraField)
					{
						metrics.SetValue8(reader.ReadInt32());
					}
				}
				if (groupCount > 2)
				{
					metrics.SetValue9(reader.ReadInt32());
					metrics.SetValue10(reader.ReadInt32());
					metrics.SetValue11(reader.ReadInt32());
					metrics.SetValue12(reader.ReadInt32());
					metrics.SetValue13(reader.ReadInt32());
				}
				metrics.SetValue14(styleId);
				// Indexer assignment, so a repeated style id keeps its last entry.
				styleBlocks[styleId] = metrics;
			}
			foreach (KeyValuePair<int, MetricsBlock> item in styleBlocks)
			{
				CdrStyle cdrStyle = new CdrStyle();
				// The font table maps this reference to an index into Document.Fonts for name and
				// encoding; the style's own charset entry, when present, overrides that encoding.
				int fontRef = item.Value.GetValue4();
				if (fontRef != 0)
				{
					if (fontIndexes.ContainsKey(fontRef))
					{
						int fontIndex = fontIndexes[fontRef];
						if (cdrReader.Document.Fonts.ContainsKey(fontIndex))
						{
							CdrFont cdrFont = cdrReader.Document.Fonts[fontIndex];
							cdrStyle.FontName = cdrFont.FontName;
							cdrStyle.Charset = cdrFont.Encoding;
						}
					}
					if (charsets.ContainsKey(fontRef))
					{
						cdrStyle.Charset = charsets[fontRef];
					}
					if (fontSizes.ContainsKey(fontRef))
					{
						cdrStyle.FontSize = fontSizes[fontRef];
					}
				}
				// Alignment, indent, fill, outline and parent references come from the value slots
				// filled in the read loop above; a zero reference means none.
				int alignRef = item.Value.GetValue5();
				if (alignRef != 0 && alignments.ContainsKey(alignRef))
				{
					cdrStyle.Align = alignments[alignRef];
				}
				int indentRef = item.Value.GetValue11();
				if (indentRef != 0)
				{
					if (rightIndents.ContainsKey(indentRef))
					{
						cdrStyle.RightIndent = rightIndents[indentRef];
					}
					if (firstIndents.ContainsKey(indentRef))
					{
						cdrStyle.FirstIndent = firstIndents[indentRef];
					}
					if (leftIndents.ContainsKey(indentRef))
					{
						cdrStyle.LeftIndent = leftIndents[indentRef];
					}
				}
				int fillRef = item.Value.GetValue2();
				if (fillRef != 0 && fillIndexes.ContainsKey(fillRef))
				{
					int fillIndex = fillIndexes[fillRef];
					cdrStyle.Fill = cdrReader.Document.Fills[fillIndex];
				}
				int outlineRef = item.Value.GetValue3();
				if (outlineRef != 0 && outlineIndexes.ContainsKey(outlineRef))
				{
					int outlineIndex = outlineIndexes[outlineRef];
					cdrStyle.OutLine = cdrReader.Document.OutLines[outlineIndex];
				}
				int parentId = item.Value.GetValue1();
				if (parentId != 0)
				{
					cdrStyle.ParentId = parentId;
				}
				cdrStyle.Id = item.Value.GetValue14();
				cdrReader.Document.Styles.Add(cdrStyle.Id, cdrStyle);
			}
		}
		catch
		{
			// A failure in this part at version 800 is retried once as version 801 from the saved
			// start; at 801 a second failure is rethrown, as are failures at other versions.
			if (cdrReader.Version == 800)
			{
				cdrReader.Version = 801;
				reader.GetStream().Seek(position, System.IO.SeekOrigin.Begin);
				ApplyWithState(reader, cdrReader, parentStyle, length);
				return;
			}
			throw;
		}
	}

	/// <summary>
	/// Overwrites an existing key where Dictionary.Add would throw, so a repeated indent id keeps
	/// its last values.
	/// </summary>
	private void SetOrAdd(Dictionary<int, double> values, int key, double value)
	{
		if (values.ContainsKey(key))
		{
			values[key] = value;
		}
		else
		{
			values.Add(key, value);
		}
	}
}

/*
 * Holds several small internal types. ChunkedTextState collects characters until it reaches a
 * length supplied by the source's transform, then installs a fixed-length reader. GlbExportOptions
 * binds write settings to a sink callback and writes glTF JSON or GLB binary after a preprocessing
 * pass that checks images, may clone and merge, and may validate. MarkerConverter turns a directed
 * point into a projected two-point line. The remaining types are holders, factories and token or
 * formatter selectors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Memory;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

/// <summary>
/// Appends each character to a buffer until it reaches the transform's length, then hands the
/// source a FixedLengthStringReader sized from that buffer.
/// </summary>
internal sealed class ChunkedTextState : StreamHandlerBase2
{
	/// <summary>
	/// Read once in the constructor, so later changes to the transform do not move the target.
	/// </summary>
	private int length;
	/// <summary>
	/// Starts out holding the constructor's text, so those characters count toward the length.
	/// </summary>
	private string buffer = string.Empty;

	internal ChunkedTextState(CodecBase codec, string text)
		: base(codec)
	{
		this.buffer += text;

		// Checked before the length lookup, so a missing transform fails with this message instead
		// of a null dereference.
		if (GetSource().GetTransform() == null)
		{
			throw new Exception("The `GeoJsonStreamProcessor.m_builder` is null.");
		}

		this.length = GetSource().GetTransform().__ndfde97dc268f3f0b1e791c81();
	}

	internal override bool IsAtEnd()
	{
		// This state never reports its end itself; input moves on only through the brush set in
		// Accept.
		return false;
	}

	internal override void Accept(char value)
	{
		this.buffer += value.ToString();
		// Example: with length 4 and constructor text "ab", the first accepted char gives 3 < 4
		// and returns; the second gives 4 and falls through.
		if (this.buffer.Length < this.length)
		{
			return;
		}

		if (GetSource().GetTransform() == null)
		{
			throw new Exception("The `GeoJsonStreamProcessor.m_builder` is null.");
		}

		// The transform turns the whole buffer into the count that sizes the next reader.
		int count = GetSource().GetTransform().__n3d6abc6136fa6aafcb957b83(this.buffer);
		GetSource().SetBrush(new FixedLengthStringReader(GetSource(), count));
	}
}

internal sealed partial class GlbExportOptions : WriteSettings
{
	/// <summary>
	/// Called with a name and bytes for every output chunk; the factories bind it to a stream, a
	/// dictionary or a directory capture.
	/// </summary>
	private readonly ChunkHandler writer;
	private DirectoryInfo directory;
	/// <summary>
	/// Set only by ForSharedOutput; when true, Preprocess throws instead of cloning for a merge.
	/// </summary>
	private bool isShared = false;
	/// <summary>
	/// True from FromWriter on; only ForSharedOutput clears it, which makes Preprocess skip fvmb.
	/// </summary>
	private bool shouldValidate = true;

	private GlbExportOptions(ChunkHandler bind)
	{
		this.writer = bind;
	}

	/// <summary>
	/// Every other factory goes through here, so each instance starts with validation on.
	/// </summary>
	public static GlbExportOptions FromWriter(ChunkHandler bind)
	{
		ArgumentGuard.allc(bind, "bind");
		GlbExportOptions instance = new GlbExportOptions(bind);
		instance.SetShouldValidate(true);
		return instance;
	}

	public static GlbExportOptions FromFilePath(string path)
	{
		ArgumentGuard.alky(path, "path", string.Empty);
		// Only the containing directory is kept, so "out/model" gives the same options as the
		// "out" directory.
		FileInfo info = new FileInfo(path);
		return FromDirectory(info.Directory);
	}

	public static GlbExportOptions FromDirectory(DirectoryInfo path)
	{
		// The directory sits in a capture object, and its dtpn member becomes the writer callback.
		DirectoryCapture capture = new DirectoryCapture();
		capture.Directory = path;

		ArgumentGuard.allc(capture.Directory, "directory");
		ArgumentGuard.allb(capture.Directory, "directory", string.Empty);

		GlbExportOptions instance = FromWriter(new ChunkHandler(capture.dtpn));
		// Default stays until WithSatelliteImages or WithBufferViews maps it to a concrete mode;
		// WriteGlb merges images only for BufferView.
		instance.ImageWriting = ResourceWriteMode.Default;
		instance.JsonIndented = true;
		instance.SetDirectory(capture.Directory);
		return instance;
	}

	public static GlbExportOptions FromEntries(IDictionary<string, ArraySegment<byte>> resources)
	{
		DictionaryCapture capture = new DictionaryCapture();
		// Entries are set by name, so a second chunk with the same name replaces the first.
		capture.Entries = resources;
		ArgumentGuard.allc(capture.Entries, "resources");

		GlbExportOptions instance = FromWriter(new ChunkHandler(capture.StoreEntry));
		instance.ImageWriting = ResourceWriteMode.SatelliteFile;
		// Buffers stay separate, so each can become its own entry.
		instance.MergeBuffers = false;
		instance.JsonIndented = false;
		return instance;
	}

	public static GlbExportOptions FromStream(Stream destStream)
	{
		StreamCapture capture = new StreamCapture();
		capture.Output = destStream;

		ArgumentGuard.allc(capture.Output, "destStream");
		ArgumentGuard.alll(capture.Output.CanWrite, "destStream", string.Empty);
		// The stream sink ignores chunk names and writes bytes in call order.
		GlbExportOptions instance = FromWriter(new ChunkHandler(capture.WriteChunk));
		instance.ImageWriting = ResourceWriteMode.Default;
		instance.MergeBuffers = true;
		instance.JsonIndented = false;
		return instance.WithBufferViews();
	}

	/// <summary>
	/// Default and BufferView become SatelliteFile; other modes are kept. Returns the same instance
	/// for chaining.
	/// </summary>
	public GlbExportOptions WithSatelliteImages()
	{
		if (this.ImageWriting == ResourceWriteMode.Default)
		{
			this.ImageWriting = ResourceWriteMode.SatelliteFile;
		}

		if (this.ImageWriting == ResourceWriteMode.BufferView)
		{
			this.ImageWriting = ResourceWriteMode.SatelliteFile;
		}

		return this;
	}

	/// <summary>
	/// Default and EmbeddedAsBase64 become BufferView; other modes are kept. Always forces merged
	/// buffers and compact JSON, overriding earlier settings.
	/// </summary>
	public GlbExportOptions WithBufferViews()
	{
		if (this.ImageWriting == ResourceWriteMode.Default)
		{
			this.ImageWriting = ResourceWriteMode.BufferView;
		}

		if (this.ImageWriting == ResourceWriteMode.EmbeddedAsBase64)
		{
			this.ImageWriting = ResourceWriteMode.BufferView;
		}

		this.MergeBuffers = true;
		this.JsonIndented = false;

		return this;
	}

	public GlbExportOptions ApplySettings(WriteSettings settings)
	{
		// A null argument leaves this instance unchanged.
		settings?.CopyTo(this);

		return this;
	}

	/// <summary>
	/// Turns validation off, marks the options shared and stops buffer merging. After this,
	/// Preprocess throws whenever a merge is still requested.
	/// </summary>
	internal GlbExportOptions ForSharedOutput()
	{
		this.SetShouldValidate(false);
		this.SetShared(true);
		this.MergeBuffers = false;
		return this;
	}

	public DirectoryInfo GetDirectory()
	{
		return this.directory;
	}

	private void SetDirectory(DirectoryInfo value)
	{
		this.directory = value;
	}

	internal bool ShouldValidate()
	{
		return this.shouldValidate;
	}

	private void SetShouldValidate(bool value)
	{
		this.shouldValidate = value;
	}

	internal bool IsShared()
	{
		return this.isShared;
	}

	private void SetShared(bool value)
	{
		this.isShared = value;
	}

	public void AddEntry(string name, ArraySegment<byte> content)
	{
		this.writer(name, content);
	}

	/// <summary>
	/// Uses the resolver from fxgt when there is one. Otherwise it uses a shared default that
	/// writes the image bytes as an entry and returns the name unchanged.
	/// </summary>
	public string ResolveImageName(string name, MemoryImage image)
	{
		TextureNameResolver resolver = fxgt();
		if (resolver == null)
		{
			// Created lazily on first use and then shared by every instance.
			if (EmbeddedImageHandler.Resolver == null)
			{
				EmbeddedImageHandler.Resolver = new TextureNameResolver(EmbeddedImageHandler.Instance.EmbedImage);
			}

			resolver = EmbeddedImageHandler.Resolver;
		}

		return resolver(this, name, image);
	}

	/// <summary>
	/// Emits the ".gltf" entry and passes the same base name to fvmm and fvmo for the other
	/// resources. Images merge only in BufferView mode; buffer merging and the size cap come from
	/// the settings.
	/// </summary>
	public void WriteGlb(string filePath, GlbData gltfData)
	{
		ArgumentGuard.alkw(filePath, "filePath", string.Empty);
		ArgumentGuard.alky(filePath, "filePath", string.Empty);
		// Names are relative keys for the sink, so rooted paths are rejected.
		if (Path.IsPathRooted(filePath))
		{
			throw new ArgumentException("Only non-rooted filenames are allowed.", "filePath");
		}

		ArgumentGuard.allc(gltfData, "gltfData");

		bool mergeImage = this.ImageWriting == ResourceWriteMode.BufferView;
		gltfData = this.Preprocess(gltfData, mergeImage, this.MergeBuffers, this.BuffersMaxSize);
		// Checked again because Preprocess may return a clone rather than its input.
		ArgumentGuard.allc(gltfData, "gltfData");
		gltfData.fvmm(this, filePath);
		gltfData.fvmo(this, filePath, false, ResourceWriteMode.SatelliteFile);
		this.dtpi(gltfData);

		using (var jsonStream = new MemoryStream())
		{
			var opp = this.fxgv();
			gltfData.fvml(jsonStream, opp, JsonPostprocessor);
			this.AddEntry(filePath + ".gltf", FloatChecker.dmdo(jsonStream));
		}

		gltfData.fvmq();
	}

	/// <summary>
	/// Writes one ".glb" entry. Images merge unless the mode is SatelliteFile, and buffers are
	/// always merge-requested with no size cap. With ForSharedOutput set, this throws when there
	/// are images to merge or more than one buffer.
	/// </summary>
	public void WriteGlbBinary(string filePath, GlbData gltfData)
	{
		ArgumentGuard.alkw(filePath, "filePath", string.Empty);
		ArgumentGuard.alky(filePath, "filePath", string.Empty);
		if (Path.IsPathRooted(filePath))
		{
			throw new ArgumentException("Only non-rooted filenames are allowed.", "filePath");
		}

		ArgumentGuard.allc(gltfData, "gltfData");

		bool bufferView = !(this.ImageWriting == ResourceWriteMode.SatelliteFile);
		// int.MaxValue makes Preprocess call the MergeBuffers overload with no size argument.
		gltfData = this.Preprocess(gltfData, bufferView, true, int.MaxValue);

		ArgumentGuard.allc(gltfData, "gltfData");
		// ereq returns a problem rather than throwing, and it is thrown here before anything
		// reaches the sink.
		Exception ex = StreamUtil.ereq(gltfData);
		if (ex != null)
		{
			throw ex;
		}

		gltfData.fvmn();
		gltfData.fvmo(this, filePath, true, ResourceWriteMode.BufferView);
		this.dtpi(gltfData);
		using (var gltfBinary = new MemoryStream())
		{
			// Disposing the writer flushes its output before the bytes are taken.
			using (var binWriter = new BinaryWriter(gltfBinary))
			{
				StreamUtil.erer(binWriter, gltfData);
			}

			this.AddEntry(filePath + ".glb", FloatChecker.dmdo(gltfBinary));
		}

		gltfData.fvmq();
	}

	/// <summary>
	/// Checks the images, cancels merges that would do nothing, clones only when a merge remains,
	/// merges, then validates if enabled. Example: no images, one buffer and both merges requested:
	/// both flags clear, nothing is cloned and the input comes back.
	/// </summary>
	private GlbData Preprocess(GlbData gltfData, bool imagesMerge, bool buffersMerge, int buffersMaxSize)
	{
		ArgumentGuard.allc(gltfData, "gltfData");
		foreach (ImageGlb image in gltfData.LogicalImages)
		{
			// Any image failing fvpi aborts before cloning or merging.
			if (!image.fvpi())
			{
				throw new ZenviNor.FileFormats.GLB.Validation.DataException(image, "The image format must be either JPEG or PNG.");
			}
		}

		if (gltfData.LogicalImages.Count == 0)
		{
			imagesMerge = false;
		}

		if (gltfData.LogicalBuffers.Count <= 1 && !imagesMerge)
		{
			buffersMerge = false;
		}

		// Merges act on a deep clone, so the caller's data keeps its layout; shared options throw
		// here instead.
		if (buffersMerge || imagesMerge)
		{
			if (this.IsShared())
			{
				throw new InvalidOperationException("Operation cannot be performed on a read-only glTF.");
			}

			gltfData = gltfData.DeepClone();
		}

		if (imagesMerge)
		{
			gltfData.MergeImages();
		}

		if (buffersMerge)
		{
			if (buffersMaxSize == int.MaxValue)
			{
				gltfData.MergeBuffers();
			}
			else
			{
				gltfData.MergeBuffers(buffersMaxSize);
			}
		}

		if (this.ShouldValidate())
		{
			gltfData.fvmb();
		}

		return gltfData;
	}

	private sealed class StreamCapture
	{
		public Stream Output;

		internal void WriteChunk(string name, ArraySegment<byte> content)
		{
			// The name is ignored; only the bytes reach the stream.
			this.Output.Write(content.Array, content.Offset, content.Count);
		}
	}

	private sealed class DictionaryCapture
	{
		public IDictionary<string, ArraySegment<byte>> Entries;

		internal void StoreEntry(string name, ArraySegment<byte> content)
		{
			this.Entries[name] = content;
		}
	}

	[Serializable]
	private sealed class EmbeddedImageHandler
	{
		public static TextureNameResolver Resolver;
		public static readonly EmbeddedImageHandler Instance = new EmbeddedImageHandler();

		/// <summary>
		/// Returns the name unchanged, so the image reference matches the entry name.
		/// </summary>
		internal string EmbedImage(GlbExportOptions self, string file, MemoryImage memoryImage)
		{
			self.AddEntry(file, memoryImage.fvys());
			return file;
		}
	}

	private sealed partial class DirectoryCapture
	{
		public DirectoryInfo Directory;
	}
}

internal sealed class MarkerConverter : PathOrderOptimizer
{
	/// <summary>
	/// Draws a line from the start point to start + end × width, so the end point acts as a
	/// direction. Example: start (1,2,0), end (0,1,0), width 3 gives outer (1,5,0).
	/// </summary>
	public override ShapeGroup BuildSurface(ValueNode node, Dictionary<int, ValueNode> entities, Matrix4 view, Matrix4 projection, ModelGraph graph, CadRenderer renderer, TransformEntry transform, RasterizationQualityValue rasterizationQuality)
	{
		DirectedPointEntity entity = (DirectedPointEntity)node;
		ShapeGroup output = new ShapeGroup();
		Point3D outerPoint = new Point3D(entity.GetStartPoint().X + entity.GetEndPoint().X * entity.GetWidth(),
			entity.GetStartPoint().Y + entity.GetEndPoint().Y * entity.GetWidth(),
			entity.GetStartPoint().Z + entity.GetEndPoint().Z * entity.GetWidth(), 1.0);
		// A copy, so the projection and view calls below change only this point and not the
		// entity's start point.
		Point3D centre = entity.GetStartPoint().Copy();
		centre.gjmq(projection);
		centre.gjmr(view);
		Vector3D2 pointFromCentre = PointQuantizer2.Quantize(centre, rasterizationQuality);
		// The outer point uses the overload that takes view and projection, while the centre was
		// transformed beforehand.
		Vector3D2 pointFromOuter = PointQuantizer2.Quantize(outerPoint, view, projection, rasterizationQuality);

		PathGeometry3 section = new PathGeometry3();
		section.AddLine(pointFromCentre, pointFromOuter);
		output.__n9eb54ca4a111363b43bf8d40(section);

		// The entity's list holds only the two points of the latest call.
		entity.GetPoints().Clear();
		entity.GetPoints().Add(pointFromCentre);
		entity.GetPoints().Add(pointFromOuter);

		return output;
	}
}

/// <summary>
/// The surface can be replaced later; the style provider and resource loader are fixed at
/// construction.
/// </summary>
internal sealed class Item2
{
	private FloatRect2 surface;
	private readonly CharacterMapEntry styleProvider;
	private readonly CacheEntry2 resourceLoader;

	public Item2(FloatRect2 surface, CharacterMapEntry styleProvider, CacheEntry2 resourceLoader)
	{
		this.SetSurface(surface);
		this.styleProvider = styleProvider;
		this.resourceLoader = resourceLoader;
	}

	public FloatRect2 GetSurface()
	{
		return this.surface;
	}

	public void SetSurface(FloatRect2 value)
	{
		this.surface = value;
	}

	public CharacterMapEntry GetStyleProvider()
	{
		return this.styleProvider;
	}

	public CacheEntry2 GetResourceLoader()
	{
		return this.resourceLoader;
	}
}

/// <summary>
/// Font source base whose factories both build HandleReference6 and set the style flags.
/// </summary>
internal abstract class CacheSource
{
	/// <summary>
	/// Protected so subclasses can set it; neither factory here assigns it directly.
	/// </summary>
	protected IShapeDocument fontFace;
	private bool loaded;
	private FontFlags2 styleFlags;
	private bool substituted;

	internal abstract GeometryBuilderBase __nfecc7e60cb992934649cf7b1(PadMap p0);

	public bool IsLoaded()
	{
		return this.loaded;
	}

	public void SetLoaded(bool value)
	{
		this.loaded = value;
	}

	internal FontFlags2 GetStyleFlags()
	{
		return this.styleFlags;
	}

	private void SetStyleFlags(FontFlags2 value)
	{
		this.styleFlags = value;
	}

	internal bool IsSubstituted()
	{
		return this.substituted;
	}

	private void SetSubstituted(bool value)
	{
		this.substituted = value;
	}

	internal IShapeDocument GetFontFace()
	{
		return this.fontFace;
	}

	/// <summary>
	/// Leaves substituted false; only CreateFromFace sets it, from ignoreShapeFile.
	/// </summary>
	public static CacheSource CreateFromName(string name, FontFlags2 style)
	{
		HandleReference6 source = new HandleReference6(name, style);
		source.SetStyleFlags(style);
		return source;
	}

	public static CacheSource CreateFromFace(IShapeDocument textStyle, FontFlags2 style, bool ignoreShapeFile)
	{
		HandleReference6 source = new HandleReference6(textStyle);
		source.SetStyleFlags(style);
		source.SetSubstituted(ignoreShapeFile);
		return source;
	}

	/// <summary>
	/// Example: Bold|Italic maps to Bold|Italic; flags with neither bit map to Regular, because an
	/// empty result is replaced.
	/// </summary>
	public static FontStyle2 ToFontStyle(FontFlags2 flags)
	{
		FontStyle2 fontStyle = 0;
		if ((flags & FontFlags2.Bold) == FontFlags2.Bold)
		{
			fontStyle |= FontStyle2.Bold;
		}

		if ((flags & FontFlags2.Italic) == FontFlags2.Italic)
		{
			fontStyle |= FontStyle2.Italic;
		}

		if (fontStyle == 0)
		{
			fontStyle = FontStyle2.Regular;
		}

		return fontStyle;
	}
}

internal sealed class ParseToken : IReadinessChecker
{
	[System.Runtime.CompilerServices.SpecialName]
	public bool IsReady()
	{
		return false;
	}

	/// <summary>
	/// Picks a formatter from the top name on the state's stack. It returns false when the stack is
	/// null or the top name is unrecognised. An empty stack installs OperandPopper.
	/// </summary>
	public bool TryRead(ParseState3 state, ref HandlerChain chain)
	{
		if (state.GetNames() == null)
		{
			return false;
		}

		if (state.GetNames().Count <= 0)
		{
			state.SetFormatter(new OperandPopper());
			return true;
		}

		string top = state.GetNames().Peek();
		// Substring tests run in this order, so a name holding several markers takes the first
		// match; "{circle_x" still counts as a circle.
		if (top.Contains("{surface_to_surface_intersection"))
		{
			state.SetFormatter(new KeyValueLineParser());
		}
		else if (top.Contains("{circle"))
		{
			state.SetFormatter(new BlockStartHandler());
		}
		else if (top.Contains("{surface_curve"))
		{
			state.SetFormatter(new ClosingTagRule());
		}
		else
		{
			return false;
		}

		return true;
	}
}

internal static class ByteKindChecks
{
	/// <summary>
	/// Each helper returns true only for its listed token types; any other value gives false from
	/// all three.
	/// </summary>
	internal static bool IsClosingKind(JsonTokenType tokenType)
	{
		switch (tokenType)
		{
			case JsonTokenType.EndObject:
			case JsonTokenType.EndArray:
			case JsonTokenType.EndConstructor:
				return true;

			default:
				return false;
		}
	}

	internal static bool IsOpeningKind(JsonTokenType tokenType)
	{
		switch (tokenType)
		{
			case JsonTokenType.StartObject:
			case JsonTokenType.StartArray:
			case JsonTokenType.StartConstructor:
				return true;

			default:
				return false;
		}
	}

	internal static bool IsTerminalKind(JsonTokenType tokenType)
	{
		switch (tokenType)
		{
			case JsonTokenType.Integer:
			case JsonTokenType.Float:
			case JsonTokenType.String:
			case JsonTokenType.Boolean:
			case JsonTokenType.Null:
			case JsonTokenType.Undefined:
			case JsonTokenType.Date:
			case JsonTokenType.Bytes:
				return true;

			default:
				return false;
		}
	}
}

internal sealed class TextTarget
{
	private string[] noticeLines;
	private string noticeTitle;
	private float offsetX;
	private float offsetY;

	internal string[] GetNoticeLines()
	{
		return this.noticeLines;
	}

	internal string GetNoticeTitle()
	{
		return this.noticeTitle;
	}

	internal float GetOffsetX()
	{
		return this.offsetX;
	}

	internal float GetOffsetY()
	{
		return this.offsetY;
	}

	/// <summary>
	/// Fills in default notice values: three lines, the last being the current local year formatted
	/// as digits, with both offsets set to zero.
	/// </summary>
	internal static TextTarget Create()
	{
		var target = new TextTarget();
		string[] lines = new string[3];
		lines[0] = "File header";
		lines[1] = "Tag: none";
		// DateTime.Now reads the local clock at call time, so the line can differ between runs.
		lines[2] = string.Format("{0}", DateTime.Now.Year.ToString("D"));
		target.noticeLines = lines;
		target.noticeTitle = "Aspose";
		target.offsetX = 0f;
		target.offsetY = 0f;
		return target;
	}

	internal void Assign(string[] header, string tag, float offsetX, float offsetY)
	{
		// Stores the array reference itself, so later edits to the caller's array show through
		// GetNoticeLines.
		this.noticeLines = header;
		this.noticeTitle = tag;
		this.offsetX = offsetX;
		this.offsetY = offsetY;
	}
}

internal sealed class NullOwner : IScopeProvider
{
	/// <summary>
	/// Returns its argument unchanged.
	/// </summary>
	public T __nbf7c4b8f6a693c75f495dbac<T>(T a) where T : class
	{
		return a;
	}

	public System.IDisposable CreateScope()
	{
		// Returns no scope; a C# using statement accepts null, but direct callers must check for
		// it.
		return null;
	}
}

/*
 * Holds a mix of small internal types: a graphics-state cache of bitmap masks, one-line factories
 * that each return a new IFC entity or type object, a case-insensitive name key, a sharpening
 * kernel builder, a 16-bit packed field, a sample buffer, and a loader that turns a parsed fixed
 * page into drawables. In ImageDataCache, patternIndex selects the slot in the masks dictionary
 * that SetDashPattern fills, SetFilled and Flush touch, and FindBrush reads for custom pens, so it
 * must be set before those calls. FixedPageLoader parses on construction and builds drawables only
 * from what that parse produced.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// State is masks keyed by patternIndex, currentMask as the active brush, and pen as the last
/// non-Current pen kind; Initialize starts with a solid ColorFill, the Solid pen and lineWidth 300.
/// </summary>
internal class ImageDataCache : IGraphicsState
{
	/// <summary>
	/// Does nothing when there is no current mask, for example after PushState.
	/// </summary>
	public virtual void SetDepth(int depth) {
		if (this.currentMask != null) {
			this.currentMask.SetWeight(depth);
		}
	}
	
	public virtual bool IsStroked() {
		return this.stroked;
	}
	
	public virtual void SetStroked(bool value) {
		this.stroked = value;
	}
	
	/// <summary>
	/// Only affects the mask stored under the current patternIndex; without one the call is
	/// ignored.
	/// </summary>
	public virtual void SetFilled(bool value) {
		if (this.masks.ContainsKey(this.patternIndex)) {
			this.masks[this.patternIndex].SetApplyMask(value);
		}
	}
	
	public virtual int GetFontSize() {
		return this.patternIndex;
	}
	
	public virtual void SetFontSize(int value) {
		this.patternIndex = value;
	}
	
	public virtual BitmapMask GetMask() {
		return this.currentMask;
	}
	
	public virtual void SetBrush(BitmapMask value) {
		this.currentMask = value;
	}
	
	public virtual int GetLineWidth() {
		return this.lineWidth;
	}
	
	public virtual void SetLineWidth(int value) {
		this.lineWidth = value;
	}
	
	public virtual AlignmentKind3 GetPen() {
		return this.pen;
	}
	
	/// <summary>
	/// Current keeps the stored pen but still re-resolves the brush; pen is never set to Current
	/// here, in SetDashPattern or in Initialize, so FindBrush's Current case recurses exactly once.
	/// </summary>
	public virtual void SetPen(AlignmentKind3 value) {
		if (value != AlignmentKind3.Current) {
			this.pen = value;
		}
		this.currentMask = this.FindBrush(value);
	}
	
	/// <summary>
	/// The header is a kind byte, three skipped bytes, then big-endian rows and width (8 bytes);
	/// kind 20 appends big-endian X and Y resolutions (12 bytes), otherwise both resolutions fall
	/// back to lineWidth.
	/// </summary>
	public virtual void SetDashPattern(byte[] pattern) {
		if (pattern != null) {
			BinaryStreamReader reader = new BinaryStreamReader(new System.IO.MemoryStream(pattern));
			byte kind = (byte)(reader.ReadByte() & 255);
			reader.ReadByte(); reader.ReadByte(); reader.ReadByte(); int rowsInBytes = reader.ReadBigEndianUInt16(); int width = reader.ReadBigEndianUInt16();
			int headerSize = 8;
			int dpiX = this.lineWidth;
			int dpiY = this.lineWidth;
			if (kind == 20) {
				dpiX = reader.ReadBigEndianUInt16();
				dpiY = reader.ReadBigEndianUInt16();
				headerSize += 4;
			} byte[] data = reader.ReadBytes(pattern.Length - headerSize);
			// Width is rounded up to whole bytes: 13 gives widthInBytes 2 and width 16.
			int widthInBytes = width / 8;
			if (widthInBytes * 8 < width) { widthInBytes++; }
			width = widthInBytes * 8;
			// Short data is zero-padded to the full bitmap size, e.g. 16 wide by 10 rows needs 20
			// bytes.
			if (data.Length < width * rowsInBytes / 8) {
				byte[] array = new byte[width * rowsInBytes / 8];
				for (int i = 0; i < data.Length; i++) { array[i] = data[i]; }
				data = array;
			}
			if (kind == 20) {
				// The scale maps the given resolution onto 300; a resolution of 600 gives 0.5 on
				// that axis.
				if (dpiX != 300 || dpiY != 300) {
					float xscale = (float)300 / dpiX; float yscale = (float)300 / dpiY;
					data = BitConverterUtil.ResampleAndRepack(data, width, rowsInBytes, xscale, yscale);
				}
			} BitmapMask value = new RasterItem(this.patternIndex, width, rowsInBytes, data);
			if (this.masks.ContainsKey(this.patternIndex)) {
				this.masks[this.patternIndex] = value;
			} else {
				this.masks.Add(this.patternIndex, value);
			} this.pen = AlignmentKind3.Custom;
		}
	}
	
	public virtual void SetScale(float x, float y) {
		if (this.currentMask != null) {
			this.currentMask.SetPosition(new Offset2D(x, y));
		}
	}
	
	/// <summary>
	/// Drops every stored mask and the current brush; GetMask and Transform see null until SetBrush
	/// or SetPen runs.
	/// </summary>
	public virtual void PushState() {
		this.masks.Clear();
		this.currentMask = null;
	}
	
	public virtual void RemoveMasked() {
		// Keys are gathered first because removing from a Dictionary while enumerating its Keys
		// throws InvalidOperationException.
		IList<int> list = new List<int>(this.masks.Count);
		foreach (int key in this.masks.Keys)
		{
			if (!this.masks[key].GetApplyMask())
			{
				continue;
			}
			list.Add(key);
		}
		foreach (int key in list)
		{
			this.masks.Remove(key);
		}
		// currentMask may be null here, for example after PushState.
		if (this.currentMask != null && this.currentMask.GetApplyMask())
		{
			this.currentMask = null;
		}
	}
	
	/// <summary>
	/// Removes the slot for patternIndex; the current brush is cleared only when its GetBitDepth
	/// matches that index.
	/// </summary>
	public virtual void Flush() {
		this.masks.Remove(this.patternIndex);
		if (this.currentMask != null && this.currentMask.GetBitDepth() == this.patternIndex)
		{
			this.currentMask = null;
		}
	}
	
	/// <summary>
	/// Returns the live dictionary, so changes made by callers change this cache.
	/// </summary>
	public virtual IDictionary<int, BitmapMask> GetMasks() {
		return this.masks;
	}
	
	public virtual BitmapMask GetColor(int index) {
		if (this.masks.ContainsKey(index))
		{
			return this.masks[index];
		}
		return null;
	}
	
	/// <summary>
	/// Solid and Hollow return a fresh ColorFill without touching visibility; other kinds get
	/// SetIsVisible(stroked), and a null result falls back to a plain ColorFill.
	/// </summary>
	public virtual BitmapMask FindBrush(AlignmentKind3 kind) {
		BitmapMask result = null;
		if (kind.Equals(AlignmentKind3.Solid))
		{
			result = new ColorFill();
		} else if (kind.Equals(AlignmentKind3.Hollow)) {
			result = new ColorFill(true);
		} else {
			switch (kind)
			{
			case AlignmentKind3.Keyed:
				result = KeyedCipherFactory.CreateCipher(this.patternIndex);
				break;
			case AlignmentKind3.Block:
				result = BlockCipherFactory.CreateBlock(this.patternIndex);
				break;
			case AlignmentKind3.Custom:
				result = this.masks[this.patternIndex];
				break;
			// Also replaces currentMask as a side effect, resolving it from the stored pen.
			case AlignmentKind3.Current:
				this.currentMask = this.FindBrush(this.pen);
				result = this.currentMask;
				break;
			}
			if (result == null)
			{
				result = new ColorFill();
			} else {
				result.SetIsVisible(this.stroked);
			}
		}
		return result;
	}
	
	/// <summary>
	/// Requires a current mask; after PushState this dereferences null.
	/// </summary>
	public virtual Color5 Transform(Color5 color) {
		this.currentMask.SetBrush(color);
		return this.currentMask.GetBrush();
	}
	private int lineWidth;
	private int patternIndex;
	private bool stroked;
	private IDictionary<int, BitmapMask> masks = new Dictionary<int, BitmapMask>();
	private BitmapMask currentMask;
	private AlignmentKind3 pen;
	internal ImageDataCache()
	{
		Initialize();
	}
	
	private void Initialize() {
		this.lineWidth = 300;
		this.currentMask = new ColorFill();
		this.pen = AlignmentKind3.Solid;
	}
}
/// <summary>
/// Each factory returns a new entity instance per call, so callers never share one.
/// </summary>
internal sealed class CivilElementEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCivilElement4();
	}
}
internal sealed class EdgeLoopEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcEdgeLoop4();
	}
}
internal sealed class OuterBoundaryCurveEntityFactory2 : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOuterBoundaryCurve4();
	}
}
internal sealed class WallElementedCaseEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcWallElementedCase4();
	}
}
internal sealed class ElectricFlowStorageDeviceEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricFlowStorageDevice4();
	}
}
internal sealed class ClassificationNotationFacetFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcClassificationNotationFacet2X3();
	}
}
internal sealed class OpenShellEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcOpenShell2X3();
	}
}
internal sealed class ObjectiveEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcObjective2X3();
	}
}
internal sealed class RelAssignsToResourceEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssignsToResource4X3();
	}
}
internal sealed class RelDefinesByTemplateEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelDefinesByTemplate4X3();
	}
}
internal sealed class IrregularTimeSeriesValueEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcIrregularTimeSeriesValue4X3();
	}
}
internal sealed class PropertyBoundedValueEntityFactory : IEntityProvider2 {
	public IIfcEntity GetEntity() {
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertyBoundedValue4X3();
	}
}
/// <summary>
/// Name comparison is case-insensitive, and null and empty names count as equal to each other.
/// </summary>
internal sealed class NameKey : INamed3, System.IEquatable<NameKey>{
	private string name;
	public NameKey(string name) {
		this.SetName(name);
	}
	
	public string GetName3() {
		return this.name;
	}
	
	public void SetName(string value) {
		this.name = value;
	}
	
	/// <summary>
	/// Builds a display string by passing two resource strings and the name to string.Format with a
	/// third resource string as the format.
	/// </summary>
	public string GetName() {
		string text = ResourceStrings2.GetString(-923404857);
		string text2 = ResourceStrings2.GetString(-923407418);
		string text3 = ResourceStrings2.GetString(-923407556);
		string result = string.Format(text, text2, text3, this.GetName3());
		return result;
	}
	
	public bool Equals(NameKey other) {
		if (other == null)
		{
			return false;
		}
		if (this.GetName3() == other.GetName3())
		{
			return true;
		}
		// Covers null versus empty, which the == check above does not match.
		if (string.IsNullOrEmpty(this.GetName3()) && string.IsNullOrEmpty(other.GetName3()))
		{
			return true;
		}
		return !string.IsNullOrEmpty(this.GetName3()) && !string.IsNullOrEmpty(other.GetName3()) && this.GetName3().Equals(other.GetName3(), StringComparison.OrdinalIgnoreCase);
	}
	
	public override bool Equals(object obj) {
		if (obj == null)
		{
			return false;
		}
		bool result = this.Equals(obj as NameKey);
		return result;
	}
	
	/// <summary>
	/// Null and empty names add nothing to the hash, and names are lower-cased first, so keys equal
	/// by Equals, like "Abc" and "abc", hash alike.
	/// </summary>
	public override int GetHashCode() {
		int hash = 13 + ResourceStrings2.GetString(-923404893).GetHashCode();
		if (!string.IsNullOrEmpty(this.GetName3()))
		{
			hash += this.GetName3().ToLower().GetHashCode();
		}
		return hash;
	}
	
	internal NameKey Clone() {
		NameKey result = new NameKey(this.GetName3());
		return result;
	}
}
/// <summary>
/// Builds a sharpening kernel from a Gaussian: weights are scaled so the corner is 1, clamped at
/// 65535 and truncated to integers; then every off-center weight is negated and the center becomes
/// 2*sum minus itself, so the signed total equals sum.
/// </summary>
internal sealed class SharpenKernel : KernelFilter{
	protected override double[,] CreateKernel() {
		DimensionPair2 dimensions;
		double[,] kernel;
		int size, center, row, col, i, j, k, m, total;
		dimensions = (DimensionPair2)this.Parameters;
		total = 0;
		// With a count of 0 the shared SmoothingKernel is used as is, and its total comes from
		// SumKernel cast to int.
		if (dimensions.GetCount() == 0)
		{
			kernel = GaussianKernel.SmoothingKernel;
			size = kernel.GetLength(0);
			total = (int)GaussianKernel.SumKernel(kernel);
		}
		else
		{
			size = dimensions.GetCount();
			int sum;
			double weight;
			double scale = dimensions.GetScale2();
			double corner;
			double norm;
			kernel = GaussianKernel.CreateGaussianKernel(size, scale, out norm);
			corner = kernel[0, 0];
			sum = 0;
			row = 0;
			while (row < size)
			{
				col = 0;
				while (col < size)
				{
					weight = kernel[row, col] / corner;
					if (weight > 65535.0)
					{
						weight = 65535.0;
					}
					kernel[row, col] = (int)weight;
					sum += (int)kernel[row, col];
					col++;
				}
				row++;
			}
			center = size >> 1;
			i = 0;
			while (i < size)
			{
				j = 0;
				while (j < size)
				{
					if (i == center && j == center)
					{
						// For a 3x3 with corners 1, edges 2 and center 4, sum is 16; the center
						// becomes 28, the others -1 and -2, and total is 16.
						kernel[i, j] = 2 * sum - kernel[i, j];
					}
					else
					{
						kernel[i, j] = -kernel[i, j];
					}
					total += (int)kernel[i, j];
					j++;
				}
				i++;
			}
		}
		k = 0;
		while (k < size)
		{
			m = 0;
			while (m < size)
			{
				// Dividing by total makes the entries add up to 1; the example above gives center
				// 1.75, edges -0.125 and corners -0.0625.
				kernel[k, m] = kernel[k, m] / total;
				m++;
			}
			k++;
		}
		return kernel;
	}
}
/// <summary>
/// Splits 16 bits into a 3-bit low field (bits 0-2), a 12-bit middle field (bits 3-14) and a 1-bit
/// high field (bit 15); for 0x8015, low is 5, middle 2 and high 1.
/// </summary>
internal struct PackedFlags8 {
	private ushort bits;

	public ushort GetLowBits() {
		return (ushort)(ushort)((int)this.bits & 0x07);
	}
	
	/// <summary>
	/// Setters mask the incoming value to the field width, so extra bits are dropped instead of
	/// spilling into neighbouring fields.
	/// </summary>
	public void SetLowBits(ushort value) {
		this.bits = (ushort)((int)this.bits & unchecked((int)0xFFF8) | (int)value & 0x07);
	}
	
	public ushort GetMiddleBits() {
		return (ushort)(ushort)(((int)this.bits & 0x7FF8) >> 0x03);
	}
	
	public void SetMiddleBits(ushort value) {
		this.bits = (ushort)((int)this.bits & unchecked((int)0x8007) | ((int)value << 0x03 & 0x7FF8));
	}
	
	public ushort GetHighBit() {
		return (ushort)(ushort)(((int)this.bits & 0x8000) >> 0x0F);
	}
	
	public void SetHighBit(ushort value) {
		this.bits = (ushort)((int)this.bits & unchecked((int)0x7FFF) | ((int)value << 0x0F & 0x8000));
	}
	
	/// <summary>
	/// Mutates this instance and returns a copy, so it must be called on a variable; called on a
	/// readonly copy, the read value would be lost.
	/// </summary>
	public PackedFlags8 ReadFrom(System.IO.BinaryReader reader) {
		this.bits = reader.ReadUInt16();
		return this;
	}
}
internal sealed class FloatSampleBuffer : PathEntityBase{
	private float[] samples;
	/// <summary>
	/// The copy shares the source's sample array instead of cloning it.
	/// </summary>
	internal FloatSampleBuffer(FloatSampleBuffer source) : base(source) {
		this.SetSamples(source.GetSamples());
	}
	
	internal float[] GetSamples() {
		return this.samples;
	}
	
	internal void SetSamples(float[] value) {
		this.samples = value;
	}
	
	internal override BoundedDrawable2 CreateContext() {
		return null;
	}
	
	/// <summary>
	/// The kind code is the character 'Q', byte 81.
	/// </summary>
	internal override byte GetKind() {
		return System.Convert.ToByte('Q');
	}
}
internal sealed class FixedPageLoader {
	private ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.FixedPage fixedPage;
	private List<TreeNode8> visuals;
	/// <summary>
	/// Rewinds the stream before parsing; when TryParse fails, fixedPage stays null and
	/// CollectDrawables returns null.
	/// </summary>
	internal FixedPageLoader(System.IO.Stream stream) {
		stream.Position = 0L;
		ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.FixedPageFileParser fixedPageFileParser = new ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.FixedPageFileParser();
		if (fixedPageFileParser.TryParse(stream))
		{
			this.fixedPage = fixedPageFileParser.GetFixedPage();
		}
		this.visuals = new List<TreeNode8>();
	}
	
	internal ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.FixedPage GetFixedPage() {
		return this.fixedPage;
	}
	
	internal IEnumerable<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> CollectDrawables(Dictionary<string, TreeNode8> nodes, string canvasName) {
		if (this.fixedPage == null)
		{
			return null;
		}
		foreach (object item in this.fixedPage.Items)
		{
			// An item is kept when no canvas name is given, when it is not a Canvas, or when it is
			// a Canvas with exactly that name.
			if (string.IsNullOrEmpty(canvasName) || !(item is ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Canvas) || !(((ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Canvas)item).Name != canvasName))
			{
				// visuals is never cleared, so repeated calls accumulate items from earlier calls.
				this.AddVisual(item);
			}
		}
		return this.BuildDrawables(nodes);
	}
	
	private void AddVisual(object item) {
		TreeNode8 node = VisualFactory.CreateVisual(item, null);
		if (node != null)
		{
			this.visuals.Add(node);
			CanvasElement canvasElement = node as CanvasElement;
			if (canvasElement != null)
			{
				canvasElement.NormalizeTransforms();
			}
		}
	}
	
	/// <summary>
	/// Returns a one-element list: a single root group holding the drawables of those ElementBase2
	/// visuals that produced one.
	/// </summary>
	private IEnumerable<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> BuildDrawables(Dictionary<string, TreeNode8> nodes) {
		List<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable> list = new List<ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable>();
		DrawableGroup group = new DrawableGroup(null);
		list.Add(group);
		foreach (TreeNode8 node in this.visuals)
		{
			ElementBase2 element = node as ElementBase2;
			if (element != null)
			{
				ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable.DwfWhipDrawable dwfWhipDrawable = element.BuildDrawable();
				if (dwfWhipDrawable != null)
				{
					group.AddChild(dwfWhipDrawable);
				}
			}
		}
		return list;
	}
}
/// <summary>
/// Returns a new IFC type object per call.
/// </summary>
internal sealed class ElectricConductanceMeasureTypeFactory : IIfcTypeProvider{
	public IIfcType GetIfcType() {
		return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcElectricConductanceMeasure4X3();
	}
}
internal sealed class SizeSelectTypeFactory : IIfcTypeProvider{
	public IIfcType GetIfcType() {
		return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcSizeSelect2X3();
	}
}

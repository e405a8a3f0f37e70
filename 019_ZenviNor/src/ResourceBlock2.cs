using System;
using System.Collections.Generic;
using System.Text;
using ZenviNor.CadExceptions.ImageFormats;

[StringValue]
internal abstract class ResourceBlock2 {
	
	private readonly OutputMode kind;
	
	private readonly int version;
	
	private string name;
	
	private Guid uniqueId;
	
	private string title;
	
	private string comment;
	
	private bool hasDetails;
	
	private IntegerRecord firstValue;
	
	private IntegerRecord secondValue;
	
	private string text;
	
	private double ratio;
	
	private bool smooth;
	
	private bool locked;
	
	internal readonly Dictionary<string, ContainerSegment> items = new Dictionary<string, ContainerSegment>(10);
	
	/// <param name="imageResourceBlockType">Type of file format resource.</param>
	internal ResourceBlock2(OutputMode imageResourceBlockType) {
		this.kind = imageResourceBlockType;
		this.version = 7;
		this.hasDetails = false;
		this.name = string.Empty;
		this.text = string.Empty;
		this.CreateLayerId(0, 0);
		switch (imageResourceBlockType) {
			case OutputMode.None:
			case OutputMode.FirstMode:
				return;
			case OutputMode.SecondMode:
				this.ApplyUnlockedKeys();
				return;
			case OutputMode.ThirdMode:
				throw new NotImplementedException("Undefined, block type can be only \'liF*\'.");
			default:
				throw new ArgumentOutOfRangeException("imageResourceBlockType", string.Format("OutputMode \'{0}\' is invalid OutputMode for the PSD image.", imageResourceBlockType));
		}
	}
	
	/// <param name="imageResourceBlockType">Format of file resource block.</param>
	/// <param name="version">File resource block version.</param>
	/// <param name="id">File resource blocks ID.</param>
	/// <param name="name">File resource blocks name.</param>
	/// <param name="signature">File resource blocks signature.</param>
	/// <param name="key">File resource blocks comment.</param>
	internal ResourceBlock2(OutputMode imageResourceBlockType, int version, Guid id, string name, string signature, string key) : this(imageResourceBlockType) {
		this.version = version;
		this.uniqueId = id;
		this.name = name;
		this.title = signature;
		this.SetComment(key);
	}
	
	internal static readonly List<string> ReservedKeys = new List<string>{"iCCP", "Thmb", "tCOL", "vmsk"};
	
	/// <summary>
	/// Gets file resource block type.
	/// </summary>
	/// <returns>File resource block type.</returns>
	public OutputMode GetKind() {
		return this.kind;
	}
	
	/// <summary>
	/// Gets file resource block ID.
	/// </summary>
	/// <returns>A file resource block ID.</returns>
	public Guid GetUniqueId() {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no ID.");
		}
		return this.uniqueId;
	}
	
	internal void SetUniqueId(Guid value) {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no ID.");
		}
		this.uniqueId = value;
	}
	
	/// <summary>
	/// Gets file resource blocks version.
	/// </summary>
	/// <returns>A file resource block version.</returns>
	public int GetVersion() {
		return this.version;
	}
	
	/// <summary>
	/// Gets file resource blocks name.
	/// </summary>
	/// <returns>A file resource block name.</returns>
	public string GetName() {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no name.");
		}
		return this.name;
	}
	
	internal void SetName(string value) {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no name.");
		}
		this.name = value;
	}
	
	/// <summary>
	/// Gets file resource blocks signature.
	/// </summary>
	/// <returns>A file resource block signature.</returns>
	public string GetTitle() {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no signature.");
		}
		return this.title;
	}
	
	/// <summary>
	/// Sets file resource blocks signature.
	/// </summary>
	/// <param name="value">A file resource block signature.</param>
	public void SetTitle(string value) {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException("Header resource blocks has no signature.");
		}
		this.title = value;
	}
	
	/// <summary>
	/// Gets file resource blocks comment.
	/// </summary>
	/// <returns>A file resource block comment.</returns>
	public string GetComment() {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException(ResourceStrings2.GetString(-923789098));
		}
		return this.comment;
	}
	
	/// <summary>
	/// Sets file resource blocks comment.
	/// </summary>
	/// <param name="value">A file resource block comment.</param>
	public void SetComment(string value) {
		if (this.GetKind() == OutputMode.None) {
			throw new PsdImageException(ResourceStrings2.GetString(-923789098));
		}
		this.comment = value;
	}
	
	/// <summary>
	/// Gets file resource blocks key.
	/// </summary>
	/// <returns>A file resource block key.</returns>
	public string GetText() {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 5) {
			throw new PsdImageException("PSD version 4 has no key.");
		}
		return this.text;
	}
	
	/// <summary>
	/// Sets file resource blocks key.
	/// </summary>
	/// <param name="value">A file resource block key.</param>
	public void SetText(string value) {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 5) {
			throw new PsdImageException("PSD version 4 has no key.");
		}
		this.text = value;
	}
	
	/// <summary>
	/// Gets opacity of lsrs
	/// </summary>
	/// <returns>A file resource block opacity.</returns>
	public double GetRatio() {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 6) {
			throw new PsdImageException("Only PSD version 5 lsrs have opacity.");
		}
		return this.ratio;
	}
	
	/// <summary>
	/// Sets opacity of lsrs.
	/// </summary>
	/// <param name="value">A file resource block opacity.</param>
	public void SetRatio(double value) {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 6) {
			throw new PsdImageException("Only PSD version 5 lsrs have opacity.");
		}
		this.ratio = value;
	}
	
	/// <summary>
	/// Gets whether lsrs is clipping.
	/// </summary>
	/// <returns>A file resource block is clipping value.</returns>
	public bool IsSmooth() {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 7) {
			throw new PsdImageException("Only PSD version 5 lsrs have clipping.");
		}
		return this.smooth;
	}
	
	/// <summary>
	/// Sets whether lsrs is clipping.
	/// </summary>
	/// <param name="value">A file resource block is clipping value.</param>
	public void SetSmooth(bool value) {
		if (this.GetKind() != OutputMode.SecondMode && this.GetKind() != OutputMode.FirstMode || this.GetVersion() < 7) {
			throw new PsdImageException("Only PSD version 5 lsrs have clipping.");
		}
		this.smooth = value;
	}
	
	/// <summary>
	/// Gets whether psd is WriteableDocument.
	/// </summary>
	/// <returns>A psd WriteableDocument has value.</returns>
	public bool IsLocked() {
		return this.locked;
	}
	
	/// <summary>
	/// Setting true is only allowed for SecondMode at version 6 or higher; setting the current
	/// value does nothing.
	/// </summary>
	internal void SetLocked(bool value) {
		if (value) {
			if (this.GetKind() != OutputMode.SecondMode || this.GetVersion() < 6) {
				throw new PsdImageException("Only PSD version 5 lsrs have WritableDocument.");
			}
		}
		if (value != this.locked) {
			if (value) {
				this.ApplyLockedKeys();
			}
			else {
				this.ApplyUnlockedKeys();
			}
		}
	}
	
	/// <summary>
	/// Gets file resource blocks full length.
	/// </summary>
	/// <returns>A file resource block's length.</returns>
	public long GetSize() {
		return StreamPaddingHelper.Align(this.CalculateSize());
	}
	
	/// <summary>
	/// Gets lsrs layer id.
	/// </summary>
	/// <returns>A layer's layer id.</returns>
	public int GetFirstValue() {
		// The layer id is readable only after a setter, SetHasDetails or an "lyid" registration
		// has set the flag.
		if (this.hasDetails == false) {
			throw new PsdImageException("This file resource block has no layer id.");
		}
		return this.firstValue.GetValue();
	}
	
	public void SetFirstValue(int value) {
		this.hasDetails = true;
		this.firstValue.SetValue(value);
	}
	
	/// <summary>
	/// Gets lsrs save layer id.
	/// </summary>
	/// <returns>A layer's save layer id.</returns>
	public int GetSecondValue() {
		if (this.hasDetails == false) {
			throw new PsdImageException("This file resource block has no save layer id.");
		}
		return this.secondValue.GetValue();
	}
	
	internal void SetSecondValue(int value) {
		this.hasDetails = true;
		this.secondValue.SetValue(value);
	}
	
	/// <summary>
	/// Gets lsrs has save layer id.
	/// </summary>
	/// <returns>A layer's has save layer id.</returns>
	public bool HasDetails() {
		return this.hasDetails;
	}
	
	/// <summary>
	/// Set lsrs has save layer id.
	/// </summary>
	/// <param name="value">A layer's has save layer id.</param>
	public void SetHasDetails(bool value) {
		this.hasDetails = value;
	}
	
	internal virtual int GetHeaderSize() {
		return 0;
	}
	
	[System.Runtime.CompilerServices.IndexerName("Item")]
	internal ContainerSegment this[string key] {
		get {
			return this.items[key];
		}
	}
	
	internal void WriteRecord(ZenviNor.StreamContainer stream) {
		long intermediate0 = stream.Position;
		long intermediate1 = this.CalculateSize();
		// The end position is fixed before writing so the block can be zero-padded afterward; it
		// adds the 8-byte length prefix to the unpadded size and its padding.
		long num = intermediate0 + intermediate1 + 8L + StreamPaddingHelper.GetPaddingLength(intermediate1);
		OutputMode tempBlock = this.kind;
		// The length written excludes this 8-byte prefix and the trailing padding, matching
		// CalculateSize rather than GetSize.
		stream.Write(BigEndianConverter.Int64ToBigEndianBytes(intermediate1));
		PsdStreamHelper.WriteFixedString(stream, tempBlock.ToString(), 4);
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(this.version));
		PsdStreamHelper.WritePascalString(stream, this.uniqueId.ToString());
		// The name is written with a trailing null character, so an empty name still produces one
		// character.
		PsdStreamHelper.WriteLengthPrefixedUnicode(stream, this.name + "\0");
		PsdStreamHelper.WriteFixedString(stream, this.title, 4);
		PsdStreamHelper.WriteFixedString(stream, this.comment, 4);
		int intermediate2 = this.GetHeaderSize();
		stream.Write(BigEndianConverter.Int64ToBigEndianBytes(intermediate2));
		if (this.hasDetails) {
			stream.WriteByte(1);
		}
		else {
			stream.WriteByte(0);
		}
		// The layer id descriptor is written only when the flag byte above is 1, so the flag and
		// this section must stay in step.
		if (this.hasDetails) {
			this.WriteDescriptor(stream, "keyd", new string[] { "lyid" });
		}
		if (tempBlock == OutputMode.FirstMode || tempBlock == OutputMode.SecondMode) {
			this.WriteContent(stream);
			this.WriteOptionalFields(stream);
		}
		else if (tempBlock == OutputMode.ThirdMode) {
			// ThirdMode blocks carry an 8-byte zero in place of content and version-dependent
			// fields.
			stream.Write(BigEndianConverter.Int64ToBigEndianBytes(0L));
		}
		else {
			throw new ArgumentOutOfRangeException("imageResourceBlockType", string.Format("OutputMode \'{0}\' is invalid OutputMode for the PSD image.", tempBlock));
		}
		// Fills from the current position up to the precomputed end; if CalculateSize undercounts
		// what was written, this length is negative and the array allocation throws.
		long fragmentLength = num - stream.Position;
		stream.Write(new byte[fragmentLength]);
	}
	
	internal virtual void WriteContent(ZenviNor.StreamContainer stream) {
	}
	
	/// <summary>
	/// Fields are cumulative by version: 5 adds the key, 6 adds the double, 7 adds one byte, in
	/// that order.
	/// </summary>
	internal void WriteOptionalFields(ZenviNor.StreamContainer stream) {
		int temp = this.version;
		if (temp >= 5) {
			PsdStreamHelper.WriteLengthPrefixedUnicode(stream, this.GetText() + "\0");
		}
		if (temp >= 6) {
			stream.Write(BigEndianConverter.DoubleToBigEndianBytes(this.GetRatio()));
		}
		if (temp >= 7) {
			stream.WriteByte(this.IsSmooth() ? (byte)1 : (byte)0);
		}
	}
	
	/// <summary>
	/// Writes a fixed 16, an empty Unicode name, the identifier, then the count, followed by each
	/// named item looked up by key, so every id must already be in items.
	/// </summary>
	internal void WriteDescriptor(ZenviNor.StreamContainer stream, string identifier, string[] ids) {
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(16));
		PsdStreamHelper.WriteLengthPrefixedUnicode(stream, "\0");
		CadName tempStr = new CadName(identifier);
		tempStr.WriteTo(stream);
		stream.Write(BigEndianConverter.Int32ToBigEndianBytes(ids.Length));
		foreach (string id in ids) {
			this[id].Load(stream);
		}
	}
	
	/// <summary>
	/// A key is added when it is new or stored with a different type; a reserved key instead
	/// switches to the locked key set and then overwrites the entry.
	/// </summary>
	internal void RegisterItem(ContainerSegment txtType) {
		string _txtTypeKey = txtType.GetHeader().GetString2();
		if (this.items.ContainsKey(_txtTypeKey) == false || this.items[_txtTypeKey].GetType() != txtType.GetType()) {
			if (ReservedKeys.Contains(_txtTypeKey)) {
				if (!this.locked) {
					this.ApplyLockedKeys();
				}
			}
			else {
				this.items[_txtTypeKey] = txtType;
				return;
			}
		}
		this.items[_txtTypeKey] = txtType;
		// Replacing "lyid" also rebinds the two value records to the new block's children.
		if (_txtTypeKey == "lyid") {
			this.hasDetails = true;
			this.SetLayerId((PsdResourceBlock)txtType);
		}
	}
	
	/// <summary>
	/// Must mirror WriteRecord field by field; any change to one needs the same change here or the
	/// padding length goes wrong.
	/// </summary>
	internal long CalculateSize() {
		long length = 61 + this.GetHeaderSize();
		length += PsdStreamHelper.MeasureUnicodeString(this.name + "\0");
		length += 1;
		int i;
		if (this.hasDetails && this.items.TryGetValue("lyid", out ContainerSegment gpuLayerId)) {
			length += 22;
			length += gpuLayerId.GetRecordCount();
		}
		i = this.version;
		// For SecondMode, e.g. version 7 with no extra items: 34 + 16 + 8 = 58 bytes on top of the
		// base.
		if (this.kind == OutputMode.SecondMode) {
			length += 34;
			foreach (ContainerSegment TxtType in this.items.Values) {
				if (TxtType != null && TxtType.GetHeader().GetString2() != "lyid") {
					length += TxtType.GetRecordCount();
				}
			}
			if (i >= 3) {
				length += 16;
			}
			length += 8;
		}
		// The same version thresholds as WriteOptionalFields; GetText throws for versions below 5,
		// so it is only reached at 5 or above.
		if (i >= 5) {
			length += PsdStreamHelper.MeasureUnicodeString(this.GetText() + "\0");
		}
		if (i >= 6) {
			length += 8L;
		}
		if (i >= 7) {
			length++;
		}
		return length;
	}
	
	/// <summary>
	/// With fewer than 2 items the base pair is added first; at 6 or more the locked keys are
	/// dropped before the unlocked pair is added.
	/// </summary>
	private void ApplyUnlockedKeys() {
		this.locked = false;
		if (this.items.Count < 2) {
			this.AddItem(new IntegerRecord(new CadName("bounds")));
			this.AddItem(new NamedRecord(new CadName("null"), String.Empty));
		}
		else if (this.items.Count >= 6) {
			this.items.Remove("iCCP");
			this.items.Remove("Thmb");
			this.items.Remove("tCOL");
			this.items.Remove("vmsk");
		}
		// AddItem uses Dictionary.Add, so calling this when "bki " or "kyid" is already present
		// throws.
		this.AddItem(new NamedRecord(new CadName("bki "), String.Empty));
		this.AddItem(new NamedRecord(new CadName("kyid"), String.Empty));
	}
	
	/// <summary>
	/// Mirrors ApplyUnlockedKeys: with 2 or more items the unlocked pair is dropped, then the four
	/// reserved keys are added.
	/// </summary>
	private void ApplyLockedKeys() {
		this.locked = true;
		if (this.items.Count < 2) {
			this.AddItem(new IntegerRecord(new CadName("bounds")));
			this.AddItem(new NamedRecord(new CadName("null"), String.Empty));
		}
		else {
			this.items.Remove("kyid");
			this.items.Remove("bki ");
		}
		this.AddItem(new NamedRecord(new CadName("iCCP"), String.Empty));
		this.AddItem(new NamedRecord(new CadName("Thmb"), String.Empty));
		this.AddItem(new NamedRecord(new CadName("tCOL"), String.Empty));
		this.AddItem(new NamedRecord(new CadName("vmsk"), String.Empty));
	}
	
	private void AddItem(ContainerSegment value) {
		this.items.Add(value.GetHeader().GetString2(), value);
	}
	
	/// <summary>
	/// Called from the constructor, so every block starts with a "lyid" item holding Xpos and Ypos,
	/// and firstValue/secondValue point into it.
	/// </summary>
	private void CreateLayerId(int positionX, int positionY) {
		IntegerRecord xPos = new IntegerRecord(new CadName("Xpos"));
		xPos.SetValue(positionX);
		this.firstValue = xPos;
		IntegerRecord yPos = new IntegerRecord(new CadName("Ypos"));
		yPos.SetValue(positionY);
		this.secondValue = yPos;
		ContainerSegment[] structures = new ContainerSegment[] {this.firstValue, this.secondValue};
		PsdResourceBlock tysy = new PsdResourceBlock(new CadName("lyid"), new CadName("keyd"), "\0", structures);
		this.AddItem(tysy);
	}
	
	/// <summary>
	/// Both Xpos and Ypos children are required; a block lacking either is rejected before any
	/// field is changed.
	/// </summary>
	private void SetLayerId(PsdResourceBlock value) {
		IntegerRecord PositionX = null;
		IntegerRecord PositionY = null;
		foreach (ContainerSegment GpuType in value.GetChildren()) {
			if (GpuType is IntegerRecord) {
				switch (GpuType.GetHeader().GetString2()) {
					case "Xpos":
						PositionX = (IntegerRecord)GpuType;
						break;
					case "Ypos":
						PositionY = (IntegerRecord)GpuType;
						break;
				}
			}
		}
		if (PositionX == null || PositionY == null) {
			throw new FormatException("Can not find child structures. Layer id type:" + value.GetNestedData().GetString2());
		}
		this.firstValue = PositionX;
		this.secondValue = PositionY;
		this.items["lyid"] = value;
	}
}

/*
 * Deserializes one large fixed-layout binary record into a mutable struct. ReadFrom fills every
 * field strictly in declaration order from a BinaryReader. Composite fields are read by the
 * ReadFrom, Read, ReadBits or ReadMatrix method of a freshly constructed nested type, and every
 * array is allocated at a fixed length and then filled element by element. The method never
 * branches on FormatVersion or RecordSize, so the bytes must match this exact order and count.
 * Because HeaderBlock is a value type, the caller receives a copy holding the parsed values.
 */
using System;
using System.IO;

internal struct HeaderBlock
{
	/// <summary>
	/// FormatVersion and RecordSize are the first eight bytes of the record; ReadFrom stores them
	/// but uses neither to choose or limit what it reads next.
	/// </summary>
	public uint FormatVersion;
	public uint RecordSize;
	public PackedFlags35 Flags;
	public CadFlagBits CadFlags;
	public BitFlags16 Options;
	public BitFlags322 FormatData;
	public StatusFlags2 Bounds;
	public double Duration;
	public uint FrameCount;
	public uint FrameStep;
	public double MinX;
	public double MinY;
	public double MinZ;
	public double MaxX;
	public double MaxY;
	public double MaxZ;
	public double Bias;
	public double Origin;
	public double Tolerance;
	/// <summary>
	/// Holds exactly four doubles after ReadFrom, read directly after Tolerance.
	/// </summary>
	public double[] Coefficients;
	public Point3D5 Transform;
	public Point3D5 InverseTransform;
	public uint Channel;
	public SizeRecord Rotation;
	public uint Stride;
	public short Layer;
	public PackedFlags162 Tint;
	public BoundedRecord Placement;
	public double Influence;
	public BitFlags162 CurrentPose;
	public short Priority;
	public int Index2;
	public double[] Scales;
	public FileHeader2 FileHeader;
	public uint FileOffset;
	public ushort SlotCount;
	public ushort Slot;
	public uint[] Ranges;
	public double[] Levels;
	public ulong Seed;
	public uint Hash;
	public ushort Width;
	public ushort Height;
	public ushort Depth;
	public ushort Columns;
	public ushort Rows;
	public ushort Mip;
	public ushort Face;
	public byte Quality;
	public byte Compression;
	public short Offset;
	public ushort Tag;
	public ValueReader Clock;
	public ushort Sequence;
	public ushort[] Frames;
	public double[] Weights;
	public BinaryRecord6 UvMapping;
	/// <summary>
	/// PrimaryBuffer, SecondaryBuffer, TertiaryBuffer and Scratch each hold 1024 raw bytes; only
	/// the first two are adjacent in the stream, because Gamma separates the second from the third.
	/// </summary>
	public byte[] PrimaryBuffer;
	public byte[] SecondaryBuffer;
	public double Gamma;
	public byte[] TertiaryBuffer;
	public double Attack;
	public double Decay;
	public double Sustain;
	public double Release;
	public double Threshold;
	public double Radius;
	public int Mode;
	public ushort Phase;
	public byte[] Scratch;
	public PackedFlags36 Falloff;
	public double Drop;
	public double Lift;
	public double Spread;
	public double Turbulence;
	public Matrix4x3 Orientation;
	public double Speed;
	public double Accel;
	public double Damping;
	public double Elasticity;
	public double Friction;
	public double Restitution;
	public uint Sides;
	public uint Segments;
	public double[] Anchors;
	public uint Bits;
	public uint Mask;
	public double Alpha;
	public double Beta;
	public double Delta;
	public double Eta;
	public double Theta;
	public double Phi;
	public double Omega;
	public double Iota;
	public double Kappa;
	public double Lambda;
	public double Mu;
	public double Nu;
	public double Xi;
	public double Pi;
	public double Rho;
	public double Sigma;
	public double Upsilon;
	public double Chi;
	public double Psi;
	public short Pitch;
	public short Yaw;
	public short Roll;
	public short Bank;
	public short Heading;
	public byte ColorR;
	public byte ColorG;
	public byte ColorB;
	public byte ColorA;
	public PackedFlags16 PackedOptions;
	public Point3D5 Center;
	public Matrix3x3 Basis;
	public double[] Harmonics;
	public PackedFlags37 RenderFlags;
	public Outline2 Outline;
	public RecordTag Marker;
	public PackedFlags38 ExtraFlags;
	public uint ItemCount;
	public double Span;
	public Point3D5 Pivot;
	public Point3D5 Target;
	public Coordinate3D Axis1;
	public double Length1;
	public Coordinate3D Axis2;
	public double Length2;
	public Coordinate3D Axis3;
	public double Length3;
	public double Near;
	public double Far;
	public double Aspect;
	public Coordinate3D Up;
	public double FieldOfView;
	public double Zoom;
	public short ViewMode;
	public short RenderMode;
	public int Generation;
	public double Exposure;
	public double Contrast;
	public double[] Kernel;
	public uint LowWord;
	public uint HighWord;
	public byte[] Palette;
	public byte[] Lookup;
	public DesignRecord Design;
	public RecordHeader3 Header;
	public FileSection2 Digest;
	public SequencedPayload Payload;
	public Fingerprint Signature;
	public uint Created;
	public uint Modified;
	public ulong Token;
	public BitFieldRecord Latch;
	public byte Status;
	/// <summary>
	/// Reserved holds the 63 bytes after the one-byte Status, so together they span 64 bytes before
	/// Crc.
	/// </summary>
	public byte[] Reserved;
	/// <summary>
	/// Crc and Checksum are only stored; ReadFrom does not compare them with the bytes it has read.
	/// </summary>
	public uint Crc;
	public uint Checksum;
	public ushort MajorVersion;
	public ushort MinorVersion;
	public PairRecord2 Pair;
	public uint StartIndex;
	public uint EndIndex;
	public double ScaleX;
	public double ScaleY;
	public double ScaleZ;
	/// <summary>
	/// Parameters ends the record with 67 doubles, 536 bytes.
	/// </summary>
	public double[] Parameters;

	/// <summary>
	/// Mutates this instance field by field and returns this, so new HeaderBlock().ReadFrom(rdr)
	/// yields a filled copy. Multi-byte primitives use BinaryReader's little-endian encoding. If
	/// the stream runs short, BinaryReader throws EndOfStreamException part-way, and the fields
	/// assigned so far stay set on the instance the method was called on.
	/// </summary>
	public HeaderBlock ReadFrom(BinaryReader rdr)
	{
		FormatVersion = rdr.ReadUInt32();
		RecordSize = rdr.ReadUInt32();
		// Each nested record consumes however many bytes its own reader takes, so a size change in
		// any nested type shifts the offset of every field read after it.
		Flags = new PackedFlags35().ReadFrom(rdr);
		CadFlags = new CadFlagBits().Read(rdr);
		Options = new BitFlags16().ReadFrom(rdr);
		FormatData = new BitFlags322().ReadFrom(rdr);
		Bounds = new StatusFlags2().Read(rdr);
		Duration = rdr.ReadDouble();
		FrameCount = rdr.ReadUInt32();
		FrameStep = rdr.ReadUInt32();
		MinX = rdr.ReadDouble();
		MinY = rdr.ReadDouble();
		MinZ = rdr.ReadDouble();
		MaxX = rdr.ReadDouble();
		MaxY = rdr.ReadDouble();
		MaxZ = rdr.ReadDouble();
		Bias = rdr.ReadDouble();
		Origin = rdr.ReadDouble();
		Tolerance = rdr.ReadDouble();
		// Arrays are allocated anew on every call, so calling ReadFrom twice on the same instance
		// replaces the arrays instead of refilling the old ones.
		Coefficients = new double[4];
		for (int i = 0; i < 4; i++)
		{
			Coefficients[i] = rdr.ReadDouble();
		}
		// Transform and InverseTransform are two consecutive Point3D5 records, read in that order.
		Transform = new Point3D5().Read(rdr);
		InverseTransform = new Point3D5().Read(rdr);
		Channel = rdr.ReadUInt32();
		Rotation = new SizeRecord().Read(rdr);
		Stride = rdr.ReadUInt32();
		Layer = rdr.ReadInt16();
		Tint = new PackedFlags162().ReadBits(rdr);
		Placement = new BoundedRecord().ReadFrom(rdr);
		Influence = rdr.ReadDouble();
		CurrentPose = new BitFlags162().ReadFrom(rdr);
		Priority = rdr.ReadInt16();
		Index2 = rdr.ReadInt32();
		// Three doubles, 24 bytes, between Index2 and the nested FileHeader.
		Scales = new double[3];
		for (int i = 0; i < 3; i++)
		{
			Scales[i] = rdr.ReadDouble();
		}
		FileHeader = new FileHeader2().ReadFrom(rdr);
		FileOffset = rdr.ReadUInt32();
		SlotCount = rdr.ReadUInt16();
		Slot = rdr.ReadUInt16();
		// Two 4-byte values (8 bytes) for Ranges, followed by four doubles (32 bytes) for Levels.
		Ranges = new uint[2];
		for (int i = 0; i < 2; i++)
		{
			Ranges[i] = rdr.ReadUInt32();
		}
		Levels = new double[4];
		for (int i = 0; i < 4; i++)
		{
			Levels[i] = rdr.ReadDouble();
		}
		Seed = rdr.ReadUInt64();
		Hash = rdr.ReadUInt32();
		Width = rdr.ReadUInt16();
		Height = rdr.ReadUInt16();
		Depth = rdr.ReadUInt16();
		Columns = rdr.ReadUInt16();
		Rows = rdr.ReadUInt16();
		Mip = rdr.ReadUInt16();
		Face = rdr.ReadUInt16();
		Quality = rdr.ReadByte();
		Compression = rdr.ReadByte();
		Offset = rdr.ReadInt16();
		Tag = rdr.ReadUInt16();
		// Clock is a nested ValueReader record placed between Tag and Sequence.
		Clock = new ValueReader().Read(rdr);
		Sequence = rdr.ReadUInt16();
		Frames = new ushort[2];
		for (int i = 0; i < 2; i++)
		{
			Frames[i] = rdr.ReadUInt16();
		}
		// Fourteen doubles, 112 bytes, read after the two-element Frames array.
		Weights = new double[14];
		for (int i = 0; i < 14; i++)
		{
			Weights[i] = rdr.ReadDouble();
		}
		UvMapping = new BinaryRecord6().Read(rdr);
		// Reading byte by byte means a short stream throws EndOfStreamException instead of leaving
		// part of the array unfilled, so PrimaryBuffer has 1024 stream bytes once this loop
		// completes.
		PrimaryBuffer = new byte[1024];
		for (int i = 0; i < 1024; i++)
		{
			PrimaryBuffer[i] = rdr.ReadByte();
		}
		SecondaryBuffer = new byte[1024];
		for (int i = 0; i < 1024; i++)
		{
			SecondaryBuffer[i] = rdr.ReadByte();
		}
		Gamma = rdr.ReadDouble();
		// TertiaryBuffer starts right after the 8-byte Gamma.
		TertiaryBuffer = new byte[1024];
		for (int i = 0; i < 1024; i++)
		{
			TertiaryBuffer[i] = rdr.ReadByte();
		}
		Attack = rdr.ReadDouble();
		Decay = rdr.ReadDouble();
		Sustain = rdr.ReadDouble();
		Release = rdr.ReadDouble();
		Threshold = rdr.ReadDouble();
		Radius = rdr.ReadDouble();
		Mode = rdr.ReadInt32();
		Phase = rdr.ReadUInt16();
		// Scratch follows the 4-byte Mode and the 2-byte Phase.
		Scratch = new byte[1024];
		for (int i = 0; i < 1024; i++)
		{
			Scratch[i] = rdr.ReadByte();
		}
		Falloff = new PackedFlags36().Read(rdr);
		Drop = rdr.ReadDouble();
		Lift = rdr.ReadDouble();
		Spread = rdr.ReadDouble();
		Turbulence = rdr.ReadDouble();
		Orientation = new Matrix4x3().Read(rdr);
		Speed = rdr.ReadDouble();
		Accel = rdr.ReadDouble();
		Damping = rdr.ReadDouble();
		Elasticity = rdr.ReadDouble();
		Friction = rdr.ReadDouble();
		Restitution = rdr.ReadDouble();
		Sides = rdr.ReadUInt32();
		Segments = rdr.ReadUInt32();
		Anchors = new double[2];
		for (int i = 0; i < 2; i++)
		{
			Anchors[i] = rdr.ReadDouble();
		}
		Bits = rdr.ReadUInt32();
		Mask = rdr.ReadUInt32();
		// Nineteen consecutive doubles from Alpha through Psi, 152 bytes; their order here is the
		// order in the stream.
		Alpha = rdr.ReadDouble();
		Beta = rdr.ReadDouble();
		Delta = rdr.ReadDouble();
		Eta = rdr.ReadDouble();
		Theta = rdr.ReadDouble();
		Phi = rdr.ReadDouble();
		Omega = rdr.ReadDouble();
		Iota = rdr.ReadDouble();
		Kappa = rdr.ReadDouble();
		Lambda = rdr.ReadDouble();
		Mu = rdr.ReadDouble();
		Nu = rdr.ReadDouble();
		Xi = rdr.ReadDouble();
		Pi = rdr.ReadDouble();
		Rho = rdr.ReadDouble();
		Sigma = rdr.ReadDouble();
		Upsilon = rdr.ReadDouble();
		Chi = rdr.ReadDouble();
		Psi = rdr.ReadDouble();
		// Five signed 16-bit values, 10 bytes, followed by four single-byte colour channels in R,
		// G, B, A order.
		Pitch = rdr.ReadInt16();
		Yaw = rdr.ReadInt16();
		Roll = rdr.ReadInt16();
		Bank = rdr.ReadInt16();
		Heading = rdr.ReadInt16();
		ColorR = rdr.ReadByte();
		ColorG = rdr.ReadByte();
		ColorB = rdr.ReadByte();
		ColorA = rdr.ReadByte();
		PackedOptions = new PackedFlags16().ReadFrom(rdr);
		Center = new Point3D5().Read(rdr);
		Basis = new Matrix3x3().ReadMatrix(rdr);
		// Sixteen doubles, 128 bytes.
		Harmonics = new double[16];
		for (int i = 0; i < 16; i++)
		{
			Harmonics[i] = rdr.ReadDouble();
		}
		RenderFlags = new PackedFlags37().Read(rdr);
		Outline = new Outline2().Read(rdr);
		Marker = new RecordTag().ReadFrom(rdr);
		ExtraFlags = new PackedFlags38().ReadFrom(rdr);
		ItemCount = rdr.ReadUInt32();
		Span = rdr.ReadDouble();
		Pivot = new Point3D5().Read(rdr);
		Target = new Point3D5().Read(rdr);
		// Each axis is a Coordinate3D followed immediately by its own double length, repeated
		// three times.
		Axis1 = new Coordinate3D().ReadFrom(rdr);
		Length1 = rdr.ReadDouble();
		Axis2 = new Coordinate3D().ReadFrom(rdr);
		Length2 = rdr.ReadDouble();
		Axis3 = new Coordinate3D().ReadFrom(rdr);
		Length3 = rdr.ReadDouble();
		Near = rdr.ReadDouble();
		Far = rdr.ReadDouble();
		Aspect = rdr.ReadDouble();
		Up = new Coordinate3D().ReadFrom(rdr);
		FieldOfView = rdr.ReadDouble();
		Zoom = rdr.ReadDouble();
		ViewMode = rdr.ReadInt16();
		RenderMode = rdr.ReadInt16();
		Generation = rdr.ReadInt32();
		Exposure = rdr.ReadDouble();
		Contrast = rdr.ReadDouble();
		// Nineteen doubles, 152 bytes.
		Kernel = new double[19];
		for (int i = 0; i < 19; i++)
		{
			Kernel[i] = rdr.ReadDouble();
		}
		LowWord = rdr.ReadUInt32();
		HighWord = rdr.ReadUInt32();
		// Palette and Lookup are two 256-byte tables read back to back after the LowWord/HighWord
		// pair.
		Palette = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			Palette[i] = rdr.ReadByte();
		}
		Lookup = new byte[256];
		for (int i = 0; i < 256; i++)
		{
			Lookup[i] = rdr.ReadByte();
		}
		// Five nested records in a row; a size change in any of them moves Created and everything
		// after it.
		Design = new DesignRecord().ReadFrom(rdr);
		Header = new RecordHeader3().ReadFrom(rdr);
		Digest = new FileSection2().ReadFrom(rdr);
		Payload = new SequencedPayload().ReadFrom(rdr);
		Signature = new Fingerprint().ReadFrom(rdr);
		// Created and Modified are 4-byte values and Token is 8 bytes, read in that order before
		// the nested Latch.
		Created = rdr.ReadUInt32();
		Modified = rdr.ReadUInt32();
		Token = rdr.ReadUInt64();
		Latch = new BitFieldRecord().ReadFrom(rdr);
		Status = rdr.ReadByte();
		Reserved = new byte[63];
		for (int i = 0; i < 63; i++)
		{
			Reserved[i] = rdr.ReadByte();
		}
		// Crc, Checksum and the two version halves are 12 bytes read in that order after Reserved.
		Crc = rdr.ReadUInt32();
		Checksum = rdr.ReadUInt32();
		MajorVersion = rdr.ReadUInt16();
		MinorVersion = rdr.ReadUInt16();
		Pair = new PairRecord2().Read(rdr);
		StartIndex = rdr.ReadUInt32();
		EndIndex = rdr.ReadUInt32();
		ScaleX = rdr.ReadDouble();
		ScaleY = rdr.ReadDouble();
		ScaleZ = rdr.ReadDouble();
		// Last read of the record; afterwards the reader sits just past its final byte.
		Parameters = new double[67];
		for (int i = 0; i < 67; i++)
		{
			Parameters[i] = rdr.ReadDouble();
		}
		// Returns a copy of the struct, because HeaderBlock is a value type.
		return this;
	}
}

/*
 * Holds the settings for a raw decoding step: the raw data, a decode callback, ten channel slot
 * sets and a tag set. The callback and a RotationIndex are kept in step in both directions.
 * SetCallback records the matching index. Setting the index picks the matching LoadStage method,
 * builds a callback and passes it back through SetCallback. The index carries the [Serialized]
 * mark and the callback field does not, so the index setter is what rebuilds the callback when the
 * index is restored.
 */
using SelneNo.FileFormats.Dng.Decoder;

[Configuration(FormatKind.Binary)]
internal sealed partial class DngDecoderOptions
{
	[Serialized]
	private RawData rawData;

	private RawDecodeCallback callback;

	private RotationIndex decoderIndex;

	[Serialized]
	private IntegerSlots[] channels = new IntegerSlots[10];

	[Serialized]
	private TagSet tags = new TagSet();

	[DefaultConstructor]
	public DngDecoderOptions()
	{
		rawData = new RawData();
		// The field initializer only creates an array of ten null references; this loop fills each
		// slot, so a new instance has no null channel entries.
		for (int i = 0; i < channels.Length; i++)
		{
			channels[i] = new IntegerSlots();
		}
	}

	public RawData GetRawData()
	{
		return rawData;
	}

	public void SetRawData(RawData data)
	{
		rawData = data;
	}

	public RawDecodeCallback GetCallback()
	{
		return callback;
	}

	public void SetCallback(RawDecodeCallback value)
	{
		callback = value;
		UpdateIndex(value);
	}

	[Serialized]
	private RotationIndex DecoderIndex
	{
		get
		{
			return decoderIndex;
		}
		set
		{
			ApplyIndex(value);
		}
	}

	public IntegerSlots[] GetChannels()
	{
		return channels;
	}

	public void SetChannels(IntegerSlots[] value)
	{
		channels = value;
	}

	public TagSet GetTags()
	{
		return tags;
	}

	public void SetTags(TagSet value)
	{
		tags = value;
	}

	private void UpdateIndex(RawDecodeCallback value)
	{
		// Each test builds a new delegate for one LoadStage method and relies on delegate
		// equality, which compares the bound method and target rather than the delegate instance.
		// A callback built from LoadRaw3 therefore gives Index3.
		if (value == new RawDecodeCallback(LoadStage.LoadRaw0))
		{
			decoderIndex = RotationIndex.Index0;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw1))
		{
			decoderIndex = RotationIndex.Index1;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw2))
		{
			decoderIndex = RotationIndex.Index2;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw3))
		{
			decoderIndex = RotationIndex.Index3;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw4))
		{
			decoderIndex = RotationIndex.Index4;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw5))
		{
			decoderIndex = RotationIndex.Index5;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw6))
		{
			decoderIndex = RotationIndex.Index6;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw7))
		{
			decoderIndex = RotationIndex.Index7;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw8))
		{
			decoderIndex = RotationIndex.Index8;
		}
		else if (value == new RawDecodeCallback(LoadStage.LoadRaw9))
		{
			decoderIndex = RotationIndex.Index9;
		}
		else
		{
			// A null or unmatched callback stays stored, while the index falls back to Index0.
			// Applying that index later through ApplyIndex would replace the callback with
			// LoadRaw0.
			decoderIndex = RotationIndex.Index0;
		}
	}

	/// <summary>
	/// A value outside Index0 to Index9 matches no case and leaves both the callback and the index
	/// unchanged.
	/// </summary>
	private void ApplyIndex(RotationIndex index)
	{
		switch (index)
		{
		case RotationIndex.Index0:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw0));
			break;
		case RotationIndex.Index1:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw1));
			break;
		case RotationIndex.Index2:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw2));
			break;
		case RotationIndex.Index3:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw3));
			break;
		case RotationIndex.Index4:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw4));
			break;
		case RotationIndex.Index5:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw5));
			break;
		case RotationIndex.Index6:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw6));
			break;
		case RotationIndex.Index7:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw7));
			break;
		case RotationIndex.Index8:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw8));
			break;
		case RotationIndex.Index9:
			SetCallback(new RawDecodeCallback(LoadStage.LoadRaw9));
			break;
		}
	}
}

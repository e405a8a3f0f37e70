internal static partial class MatroskaSchema
{
	/// <summary>
	/// These seven header descriptors all pass 0 as the first argument and
	/// ElementOccurrence.Unique, the only entries in this class with that occurrence. Each ends
	/// with a default: an int literal for the unsigned-integer entries and the string "matroska"
	/// for DOCTYPE. The array is not wrapped by Describe here. RootElement passes it in whole as
	/// the children of "_Header", and because it is declared first it is already built when
	/// RootElement's initializer runs. readonly fixes only the field's reference, not the array's
	/// slots.
	/// </summary>
	public static readonly DocumentSettingsBase[] HeaderElements = new DocumentSettingsBase[7] {
		Describe(0, "EBMLVERSION", 17030L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 1),
		Describe(0, "EBMLREADVERSION", 17143L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 1),
		Describe(0, "EBMLMAXIDLENGTH", 17138L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 4),
		Describe(0, "EBMLMAXSIZELENGTH", 17139L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 8),
		Describe(0, "DOCTYPE", 17026L, ElementOccurrence.Unique, ElementDataType.String, "matroska"),
		Describe(0, "DOCTYPEVERSION", 17031L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 1),
		Describe(0, "DOCTYPEREADVERSION", 17029L, ElementOccurrence.Unique, ElementDataType.UnsignedInteger, 1)
	};

	/// <summary>
	/// Inside Segment, each nested entry takes its parent's first argument plus one: SeekHead is 1,
	/// Seek 2, and SeekID and SeekPosition 3. The same rule holds all the way down to
	/// ChapProcessData at 6, and a new child must follow it. Masters are built by the Describe
	/// overload that takes a DocumentSettingsBase[] in place of a data type. The resulting
	/// MasterElementDescriptor can sit in such an array, as Segment's own children show. Leaves
	/// like the two here pass no trailing default.
	/// </summary>
	public static readonly MasterElementDescriptor SeekHeadElement = Describe(1, "SeekHead", 290298740L, ElementOccurrence.Multiple, new DocumentSettingsBase[1] { Describe(2, "Seek", 19899L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[2]
	{
		Describe(3, "SeekID", 21419L, ElementOccurrence.Mandatory, ElementDataType.Binary),
		Describe(3, "SeekPosition", 21420L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger)
	}) });

	/// <summary>
	/// Info has fourteen children. C# requires the length in new DocumentSettingsBase[14] to equal
	/// the number of initializers, so adding or removing an entry without changing the number fails
	/// to compile; the same holds for every sized array in this class. ChapterTranslate is the only
	/// master here, so its three children sit at depth 3. TimestampScale is the only Info child
	/// given a trailing value, 1000000.
	/// </summary>
	public static readonly MasterElementDescriptor InfoElement = Describe(1, "Info", 357149030L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[14]
	{
		Describe(2, "SegmentUID", 29604L, ElementOccurrence.Optional, ElementDataType.Binary),
		Describe(2, "SegmentFilename", 29572L, ElementOccurrence.Optional, ElementDataType.Utf8),
		Describe(2, "PrevUID", 3979555L, ElementOccurrence.Optional, ElementDataType.Binary),
		Describe(2, "PrevFilename", 3965867L, ElementOccurrence.Optional, ElementDataType.Utf8),
		Describe(2, "NextUID", 4110627L, ElementOccurrence.Optional, ElementDataType.Binary),
		Describe(2, "NextFilename", 4096955L, ElementOccurrence.Optional, ElementDataType.Utf8),
		Describe(2, "SegmentFamily", 17476L, ElementOccurrence.Multiple, ElementDataType.Binary),
		Describe(2, "ChapterTranslate", 26916L, ElementOccurrence.Multiple, new DocumentSettingsBase[3]
		{
			Describe(3, "ChapterTranslateEditionUID", 27132L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger),
			Describe(3, "ChapterTranslateCodec", 27071L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
			Describe(3, "ChapterTranslateID", 27045L, ElementOccurrence.Mandatory, ElementDataType.Binary)
		}),
		Describe(2, "TimestampScale", 2807729L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1000000),
		Describe(2, "Duration", 17545L, ElementOccurrence.Multiple, ElementDataType.Float),
		Describe(2, "DateUTC", 17505L, ElementOccurrence.Multiple, ElementDataType.Date),
		Describe(2, "Title", 31657L, ElementOccurrence.Multiple, ElementDataType.Utf8),
		Describe(2, "MuxingApp", 19840L, ElementOccurrence.Mandatory, ElementDataType.Utf8),
		Describe(2, "WritingApp", 22337L, ElementOccurrence.Mandatory, ElementDataType.Utf8)
	});

	/// <summary>
	/// Cluster has six children, two of them masters: SilentTracks wraps a single repeatable
	/// SilentTrackNumber, and BlockGroup holds a mandatory binary Block plus an optional
	/// BlockDuration. Timestamp is the only Mandatory child, and no child carries a trailing value.
	/// Cluster is MandatoryMultiple like Info and Tracks, so among Segment's seven children only
	/// SeekHead, Attachments, Chapters and Tags use another occurrence.
	/// </summary>
	public static readonly MasterElementDescriptor ClusterElement = Describe(1, "Cluster", 524531317L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[6]
	{
		Describe(2, "Timestamp", 231L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
		Describe(2, "SilentTracks", 22612L, ElementOccurrence.Optional, new DocumentSettingsBase[1] { Describe(3, "SilentTrackNumber", 22743L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger) }),
		Describe(2, "Position", 167L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
		Describe(2, "PrevSize", 171L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
		Describe(2, "SimpleBlock", 163L, ElementOccurrence.Multiple, ElementDataType.Binary),
		Describe(2, "BlockGroup", 160L, ElementOccurrence.Multiple, new DocumentSettingsBase[2]
		{
			Describe(3, "Block", 161L, ElementOccurrence.Mandatory, ElementDataType.Binary),
			Describe(3, "BlockDuration", 155L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger)
		})
	});

	/// <summary>
	/// This is the widest branch: TrackEntry has 22 children, Video 16 and Audio 4, and Colour
	/// under Video reaches depth 5. Defaults mix int literals, the float 8000f for
	/// SamplingFrequency and the string "eng" for Language. TrackOffset is the only SignedInteger
	/// entry in the class, and ColourSpace is the only Binary entry under Video.
	/// </summary>
	public static readonly MasterElementDescriptor TracksElement = Describe(1, "Tracks", 374648427L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[1]
	{
		Describe(2, "TrackEntry", 174L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[22]
		{
			Describe(3, "TrackNumber", 215L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
			Describe(3, "TrackUID", 29637L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
			Describe(3, "TrackType", 131L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
			Describe(3, "FlagEnabled", 185L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
			Describe(3, "FlagDefault", 136L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
			Describe(3, "FlagForced", 21930L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
			Describe(3, "FlagLacing", 156L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
			Describe(3, "MinCache", 28135L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
			Describe(3, "MaxCache", 28152L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
			Describe(3, "DefaultDuration", 2352003L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
			Describe(3, "DefaultDecodedFieldDuration", 2313850L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
			Describe(3, "TrackTimestampScale", 2306383L, ElementOccurrence.Mandatory, ElementDataType.Float, 1),
			Describe(3, "TrackOffset", 21375L, ElementOccurrence.Optional, ElementDataType.SignedInteger, 0),
			Describe(3, "MaxBlockAdditionID", 21998L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
			Describe(3, "Name", 21358L, ElementOccurrence.Optional, ElementDataType.Utf8),
			Describe(3, "Language", 2274716L, ElementOccurrence.Optional, ElementDataType.String, "eng"),
			Describe(3, "LanguageIETF", 2274717L, ElementOccurrence.Mandatory, ElementDataType.String),
			Describe(3, "CodecID", 134L, ElementOccurrence.Mandatory, ElementDataType.String),
			Describe(3, "CodecPrivate", 25506L, ElementOccurrence.Optional, ElementDataType.Binary),
			Describe(3, "CodecName", 2459272L, ElementOccurrence.Mandatory, ElementDataType.Utf8),
			Describe(3, "Video", 224L, ElementOccurrence.Optional, new DocumentSettingsBase[16]
			{
				Describe(4, "FlagInterlaced", 154L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
				Describe(4, "FieldOrder", 157L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 2),
				Describe(4, "StereoMode", 21432L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "AlphaMode", 21440L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
				Describe(4, "PixelWidth", 176L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
				Describe(4, "PixelHeight", 186L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "PixelCropBottom", 21674L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "PixelCropTop", 21691L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "PixelCropLeft", 21708L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "PixelCropRight", 21725L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "DisplayWidth", 21680L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "DisplayHeight", 21690L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "DisplayUnit", 21682L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "AspectRatioType", 21683L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
				Describe(4, "ColourSpace", 3061028L, ElementOccurrence.Optional, ElementDataType.Binary),
				Describe(4, "Colour", 21936L, ElementOccurrence.Optional, new DocumentSettingsBase[2]
				{
					Describe(5, "MatrixCoefficients", 21937L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 2),
					Describe(5, "BitsPerChannel", 21938L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0)
				})
			}),
			Describe(3, "Audio", 225L, ElementOccurrence.Optional, new DocumentSettingsBase[4]
			{
				Describe(4, "SamplingFrequency", 181L, ElementOccurrence.Mandatory, ElementDataType.Float, 8000f),
				Describe(4, "OutputSamplingFrequency", 30901L, ElementOccurrence.Optional, ElementDataType.Float),
				Describe(4, "Channels", 159L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
				Describe(4, "BitDepth", 25188L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger)
			})
		})
	});

	/// <summary>
	/// Attachments is Optional, but its single child AttachedFile is MandatoryMultiple and holds
	/// eight leaf entries with no trailing values. FileName, FileMimeType, FileData and FileUID are
	/// Mandatory, and the other four are Optional. FileMimeType is typed String, while FileName and
	/// FileDescription use Utf8, the two text types this schema tells apart. Depths run 1, 2 and 3
	/// under the nesting rule.
	/// </summary>
	public static readonly MasterElementDescriptor AttachmentsElement = Describe(1, "Attachments", 423732329L, ElementOccurrence.Optional, new DocumentSettingsBase[1] { Describe(2, "AttachedFile", 24999L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[8]
	{
		Describe(3, "FileDescription", 18046L, ElementOccurrence.Optional, ElementDataType.Utf8),
		Describe(3, "FileName", 18030L, ElementOccurrence.Mandatory, ElementDataType.Utf8),
		Describe(3, "FileMimeType", 18016L, ElementOccurrence.Mandatory, ElementDataType.String),
		Describe(3, "FileData", 18012L, ElementOccurrence.Mandatory, ElementDataType.Binary),
		Describe(3, "FileUID", 18094L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
		Describe(3, "FileReferral", 18037L, ElementOccurrence.Optional, ElementDataType.Binary),
		Describe(3, "FileUsedStartTime", 18017L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
		Describe(3, "FileUsedEndTime", 18018L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger)
	}) });

	/// <summary>
	/// This is the deepest branch: EditionEntry, ChapterAtom, ChapProcess and ChapProcessCommand
	/// nest down to ChapProcessTime and ChapProcessData at depth 6. ChapterAtom has 12 children,
	/// three of them masters: ChapterTrack, ChapterDisplay and ChapProcess. ChapLanguage is the
	/// only MandatoryMultiple entry in the class with a trailing value, "eng". The flag entries
	/// default to 0, except ChapterFlagEnabled, which defaults to 1.
	/// </summary>
	public static readonly MasterElementDescriptor ChaptersElement = Describe(1, "Chapters", 272869232L, ElementOccurrence.Optional, new DocumentSettingsBase[1]
	{
		Describe(2, "EditionEntry", 17849L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[5]
		{
			Describe(3, "EditionUID", 17852L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
			Describe(3, "EditionFlagHidden", 17853L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
			Describe(3, "EditionFlagDefault", 17883L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
			Describe(3, "EditionFlagOrdered", 17885L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 0),
			Describe(3, "ChapterAtom", 182L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[12]
			{
				Describe(4, "ChapterUID", 29636L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
				Describe(4, "ChapterStringUID", 22100L, ElementOccurrence.Optional, ElementDataType.Utf8),
				Describe(4, "ChapterTimeStart", 145L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
				Describe(4, "ChapterTimeEnd", 146L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "ChapterFlagHidden", 152L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 0),
				Describe(4, "ChapterFlagEnabled", 17816L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
				Describe(4, "ChapterSegmentUID", 28263L, ElementOccurrence.Optional, ElementDataType.Binary),
				Describe(4, "ChapterSegmentEditionUID", 28348L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "ChapterPhysicalEquiv", 25539L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger),
				Describe(4, "ChapterTrack", 143L, ElementOccurrence.Optional, new DocumentSettingsBase[1] { Describe(5, "ChapterTrackNumber", 137L, ElementOccurrence.MandatoryMultiple, ElementDataType.UnsignedInteger) }),
				Describe(4, "ChapterDisplay", 128L, ElementOccurrence.Multiple, new DocumentSettingsBase[4]
				{
					Describe(5, "ChapString", 133L, ElementOccurrence.Mandatory, ElementDataType.Utf8),
					Describe(5, "ChapLanguage", 17276L, ElementOccurrence.MandatoryMultiple, ElementDataType.String, "eng"),
					Describe(5, "ChapLanguageIETF", 17277L, ElementOccurrence.Optional, ElementDataType.String),
					Describe(5, "ChapCountry", 17278L, ElementOccurrence.Multiple, ElementDataType.String)
				}),
				Describe(4, "ChapProcess", 26948L, ElementOccurrence.Multiple, new DocumentSettingsBase[3]
				{
					Describe(5, "ChapProcessCodecID", 26965L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
					Describe(5, "ChapProcessPrivate", 17677L, ElementOccurrence.Optional, ElementDataType.Binary),
					Describe(5, "ChapProcessCommand", 26897L, ElementOccurrence.Multiple, new DocumentSettingsBase[2]
					{
						Describe(6, "ChapProcessTime", 26914L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger),
						Describe(6, "ChapProcessData", 26931L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger)
					})
				})
			})
		})
	});

	/// <summary>
	/// Tags is Multiple. Each Tag holds a Targets master marked Mandatory and a SimpleTag master
	/// marked MandatoryMultiple. The four UID entries under Targets are the only Multiple entries
	/// in the class with a trailing value, each 0, and TargetTypeValue passes 50. Under SimpleTag,
	/// TagLanguage passes "und" and TagDefault passes 1, while TagString and TagBinary are both
	/// Optional.
	/// </summary>
	public static readonly MasterElementDescriptor TagsElement = Describe(1, "Tags", 307544935L, ElementOccurrence.Multiple, new DocumentSettingsBase[1] { Describe(2, "Tag", 29555L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[2]
	{
		Describe(3, "Targets", 25536L, ElementOccurrence.Mandatory, new DocumentSettingsBase[6]
		{
			Describe(4, "TargetTypeValue", 26826L, ElementOccurrence.Optional, ElementDataType.UnsignedInteger, 50),
			Describe(4, "TargetType", 25546L, ElementOccurrence.Optional, ElementDataType.String),
			Describe(4, "TagTrackUID", 25541L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger, 0),
			Describe(4, "TagEditionUID", 25545L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger, 0),
			Describe(4, "TagChapterUID", 25540L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger, 0),
			Describe(4, "TagAttachmentUID", 25542L, ElementOccurrence.Multiple, ElementDataType.UnsignedInteger, 0)
		}),
		Describe(3, "SimpleTag", 26568L, ElementOccurrence.MandatoryMultiple, new DocumentSettingsBase[6]
		{
			Describe(4, "TagName", 17827L, ElementOccurrence.Mandatory, ElementDataType.Utf8),
			Describe(4, "TagLanguage", 17530L, ElementOccurrence.Mandatory, ElementDataType.String, "und"),
			Describe(4, "TagLanguageIETF", 17531L, ElementOccurrence.Optional, ElementDataType.String),
			Describe(4, "TagDefault", 17540L, ElementOccurrence.Mandatory, ElementDataType.UnsignedInteger, 1),
			Describe(4, "TagString", 17543L, ElementOccurrence.Optional, ElementDataType.Utf8),
			Describe(4, "TagBinary", 17541L, ElementOccurrence.Optional, ElementDataType.Binary)
		})
	}) });

	/// <summary>
	/// Static initializers run in textual order, so every descriptor referenced here must be
	/// declared above this line. Moving Segment above SeekHead, Info, Cluster, Tracks, Attachments, Chapters
	/// or Tags would capture null children. The leading 0 puts Segment at the top depth, next to
	/// the header group.
	/// </summary>
	public static readonly MasterElementDescriptor SegmentElement = Describe(0, "Segment", 408125543L, ElementOccurrence.Mandatory, new DocumentSettingsBase[7] { SeekHeadElement, InfoElement, ClusterElement, TracksElement, AttachmentsElement, ChaptersElement, TagsElement });

	/// <summary>
	/// This must follow both HeaderElements and SegmentElement; placed earlier, it would read them
	/// while they are still null. "_Total" and "_Header" are the only entries whose third argument
	/// is 0L. Unlike Segment's children, the header entries keep depth 0 under "_Header" instead of
	/// taking one more than their parent. The tree therefore has two branches: the header group
	/// first, then Segment.
	/// </summary>
	public static readonly MasterElementDescriptor RootElement = Describe(0, "_Total", 0L, ElementOccurrence.Optional, new DocumentSettingsBase[2]
	{
		Describe(0, "_Header", 0L, ElementOccurrence.Optional, HeaderElements),
		SegmentElement
	});
}

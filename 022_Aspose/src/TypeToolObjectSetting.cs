using System;
using System.IO;
using System.Text;

/// <summary>
/// Represents type tool object settings read from binary data.
/// </summary>
internal sealed class TypeToolObjectSetting
{
    #region Variables

    private uint version;
    private uint revision;
    private TextOrientation2 orientation;
    private HeaderFlags justification;
    private ByteAccessor transform;
    private AntiAliasMode antiAlias;
    private bool isBoxed;
    private WarpStyleKind warpStyle;
    private TextEngineKind engineType;
    private uint language;
    private HeaderFlags alignment;
    private string text;
    private uint scriptCode;
    private uint textSize;
    private string fontFileName;
    private string fontPostScriptName;
    private string fontStyleName;
    private uint warpType;
    private string fontFamily;
    private string fontVersion;
    private uint[] textBounds;
    private uint[] warpBounds;
    private uint[] origin;

    #endregion

    #region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="TypeToolObjectSetting"/> class.
	/// </summary>
	/// <param name="br">Value BinaryReader.</param>
	internal TypeToolObjectSetting(BinaryReader br)
	{
		if (br != null)
		{
			this.Read(br);
		}
	}

    /// <summary>
    /// Constructs empty instance of the <see cref="TypeToolObjectSetting"/> class.
    /// </summary>
    internal TypeToolObjectSetting()
        : this(null)
    {
    }

    #endregion
        
    #region Properties

	/// <summary>
	/// Gets or sets the version.
	/// </summary>
	/// <value>The version.</value>
	public uint Version
	{
		get { return this.version; }
		set { this.version = value; }
	}

	/// <summary>
	/// Gets or sets the revision.
	/// </summary>
	/// <value>The revision.</value>
	public uint Revision
	{
		get { return this.revision; }
		set { this.revision = value; }
	}

	/// <summary>
	/// Gets or sets the orientation.
	/// </summary>
	/// <value>The orientation.</value>
	public TextOrientation2 Orientation
	{
		get { return this.orientation; }
		set { this.orientation = value; }
	}

	/// <summary>
	/// Gets or sets the justification.
	/// </summary>
	/// <value>The justification.</value>
	public HeaderFlags Justification
	{
		get { return this.justification; }
		set { this.justification = value; }
	}

	/// <summary>
	/// Gets or sets the transform.
	/// </summary>
	/// <value>The transform.</value>
	public ByteAccessor Transform
	{
		get { return this.transform; }
		set { this.transform = value; }
	}

	/// <summary>
	/// Gets or sets the anti-alias mode.
	/// </summary>
	/// <value>The anti-alias mode.</value>
	public AntiAliasMode AntiAlias
	{
		get { return this.antiAlias; }
		set { this.antiAlias = value; }
	}

	/// <summary>
	/// Gets or sets a value indicating whether the text is boxed.
	/// </summary>
	/// <value>
	/// 	<c>true</c> if the text is boxed; otherwise, <c>false</c>.
	/// </value>
	public bool IsBoxed
	{
		get { return this.isBoxed; }
		set { this.isBoxed = value; }
	}

	/// <summary>
	/// Gets or sets the warp style.
	/// </summary>
	/// <value>The warp style.</value>
	public WarpStyleKind WarpStyle
	{
		get { return this.warpStyle; }
		set { this.warpStyle = value; }
	}

	/// <summary>
	/// Gets or sets the engine type.
	/// </summary>
	/// <value>The engine type.</value>
	public TextEngineKind EngineType
	{
		get { return this.engineType; }
		set { this.engineType = value; }
	}

	/// <summary>
	/// Gets or sets the text bounds, stored as the array of 4 values.
	/// </summary>
	/// <value>The text bounds.</value>
	public uint[] TextBounds
	{
		get { return this.textBounds; }
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (value.Length != 4)
			{
				throw new ArgumentException("value");
			}

			this.textBounds = value;
		}
	}

	/// <summary>
	/// Gets or sets the origin, stored as the array of 2 values.
	/// </summary>
	/// <value>The origin.</value>
	public uint[] Origin
	{
		get { return this.origin; }
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (value.Length != 2)
			{
				throw new ArgumentException("value");
			}

			this.origin = value;
		}
	}

	/// <summary>
	/// Gets or sets the warp type.
	/// </summary>
	/// <value>The warp type.</value>
	public uint WarpType
	{
		get { return this.warpType; }
		set { this.warpType = value; }
	}

	/// <summary>
	/// Gets or sets the warp bounds, stored as the array of 4 values.
	/// </summary>
	/// <value>The warp bounds.</value>
	public uint[] WarpBounds
	{
		get { return this.warpBounds; }
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}

			if (value.Length != 4)
			{
				throw new ArgumentException("value");
			}

			this.warpBounds = value;
		}
	}

	/// <summary>
	/// Gets or sets the font family.
	/// </summary>
	/// <value>The font family.</value>
	public string FontFamily
	{
		get { return this.fontFamily; }
		set { this.fontFamily = value; }
	}

	/// <summary>
	/// Gets or sets the font version.
	/// </summary>
	/// <value>The font version.</value>
	public string FontVersion
	{
		get { return this.fontVersion; }
		set { this.fontVersion = value; }
	}

	/// <summary>
	/// Gets or sets the font PostScript name.
	/// </summary>
	/// <value>The font PostScript name.</value>
	public string FontPostScriptName
	{
		get { return this.fontPostScriptName; }
		set { this.fontPostScriptName = value; }
	}

	/// <summary>
	/// Gets or sets the font style name.
	/// </summary>
	/// <value>The font style name.</value>
	public string FontStyleName
	{
		get { return this.fontStyleName; }
		set { this.fontStyleName = value; }
	}

	/// <summary>
	/// Gets or sets the font file name.
	/// </summary>
	/// <value>The font file name.</value>
	public string FontFileName
	{
		get { return this.fontFileName; }
		set { this.fontFileName = value; }
	}

	/// <summary>
	/// Gets or sets the text size.
	/// </summary>
	/// <value>The text size.</value>
	public uint TextSize
	{
		get { return this.textSize; }
		set { this.textSize = value; }
	}

	/// <summary>
	/// Gets or sets the script code.
	/// </summary>
	/// <value>The script code.</value>
	public uint ScriptCode
	{
		get { return this.scriptCode; }
		set { this.scriptCode = value; }
	}

	/// <summary>
	/// Gets or sets the text.
	/// </summary>
	/// <value>The text.</value>
	public string Text
	{
		get { return this.text; }
		set { this.text = value; }
	}

	/// <summary>
	/// Gets or sets the alignment.
	/// </summary>
	/// <value>The alignment.</value>
	public HeaderFlags Alignment
	{
		get { return this.alignment; }
		set { this.alignment = value; }
	}

	/// <summary>
	/// Gets or sets the language.
	/// </summary>
	/// <value>The language.</value>
	public uint Language
	{
		get { return this.language; }
		set { this.language = value; }
	}

    #endregion

    #region Methods

    internal void Read(BinaryReader br)
	{
		if (br == null)
		{
			throw new ArgumentNullException("br");
		}

		this.Version = br.ReadUInt32();
		this.Revision = br.ReadUInt32();
		this.Orientation = (TextOrientation2)br.ReadUInt32();
		this.Justification = (HeaderFlags)br.ReadUInt32();
		this.Transform = new ByteAccessor(br.ReadBytes(10));
		this.AntiAlias = (AntiAliasMode)br.ReadByte();
		this.IsBoxed = br.ReadByte() == 1;
		this.WarpStyle = (WarpStyleKind)br.ReadUInt32();
		this.EngineType = (TextEngineKind)br.ReadUInt16();

		if (br.ReadUInt16() != 20556)
		{
			throw new InvalidOperationException(StringTable.DecodeString(2109485128));
		}

		this.TextBounds = ReadUInt32Array(br, 4);
		this.Origin = ReadUInt32Array(br, 2);
		this.WarpType = br.ReadUInt32();
		this.WarpBounds = ReadUInt32Array(br, 4);

		if (br.ReadUInt16() != 0)
		{
			throw new InvalidOperationException("IndexSpace Configuration version doesn't equal 0.");
		}

		this.FontFamily = this.ReadUnicodeString(br);

		if (br.ReadUInt16() != 0)
		{
			throw new InvalidOperationException("IndexSpace Configuration version doesn't equal 0.");
		}

		this.FontVersion = this.ReadUnicodeString(br);

		if (br.ReadUInt16() != 0)
		{
			throw new InvalidOperationException("IndexSpace Configuration version doesn't equal 0.");
		}

	    this.FontPostScriptName = this.ReadUnicodeString(br);

		if (br.ReadUInt16() != 0)
		{
			throw new InvalidOperationException("IndexSpace Configuration version doesn't equal 0.");
		}

		this.FontStyleName = this.ReadUnicodeString(br);
		
		if (this.Orientation.Major == 2)
		{
			if (br.ReadUInt16() != 0)
			{
				throw new InvalidOperationException("NamedColorsConfiguration version doesn't equal 0.");
			}

			ushort strLength = br.ReadUInt16();
			byte[] str = br.ReadBytes(strLength);
			this.FontFileName = DecodeUnicode(str);

			if (this.Orientation.Minor == 2)
			{
				this.TextSize = br.ReadUInt32();

				if (this.TextSize != CalculateChecksum(str))
				{
					throw new InvalidOperationException("IndexSpace Configuration IccProfileFileSignature segments don't match.");
				}

				this.ScriptCode = br.ReadUInt32();

                if (br.ReadUInt16() != 0)
                {
                    throw new InvalidOperationException("IccProfileDeviceAttributes Configuration version doesn't equal 0.");
                }

                this.Text = this.ReadUnicodeString(br);
                this.Alignment = (HeaderFlags)br.ReadUInt32();
                this.Language = br.ReadUInt32();
            }
        }
	}

    private static uint CalculateChecksum(byte[] profile)
    {
        uint sum = 0;
        for (int i = 0; i < profile.Length; i++)
        {
            sum += profile[i];
        }

        return sum ^ 1346851650u;
    }

	private static string DecodeUnicode(byte[] strBytes)
	{
		string resultString = Encoding.Unicode.GetString(strBytes);

		if (resultString.Length > 0 && resultString[resultString.Length - 1] == 0)
			resultString = resultString.Substring(0, resultString.Length - 1);

		return resultString;
	}

	private string ReadUnicodeString(BinaryReader br)
	{
		ushort strLength = br.ReadUInt16();

		byte[] str = br.ReadBytes(strLength);

		return DecodeUnicode(str);
	}

	private static uint[] ReadUInt32Array(BinaryReader br, int count)
	{
		uint[] result = new uint[count];

		for (int i = 0; i < count; i++)
		{
			result[i] = br.ReadUInt32();
		}

		return result;
	}

    #endregion
}

using System;
using System.IO;

/// <summary>
/// Reads a byte stream made of two-letter commands. Each complete command is handed to
/// ExecuteCommand, which looks up a record through CreateHandler and runs it with Execute. The key
/// strings and the record types behind them are filled in by Register.
/// </summary>
internal sealed class ResourceResolver : PluginLoaderBase
{
	/// <summary>
	/// Holds state shared across one parse. ReadLabel stops a label at the byte given by
	/// settings.GetFirstValue(), and ReadTerminator sets that state through settings.IndexOf. Each
	/// label record also receives settings.CloneState() in ExecuteCommand, so a terminator command
	/// affects only the labels that come after it.
	/// </summary>
	private CodePairSettings settings;

	public ResourceResolver()
	{
		Initialize();
	}

	public ResourceResolver(FileExportJob job)
		: base(job)
	{
		Initialize();
	}

	/// <summary>
	/// Both constructors call this, so every instance starts with its own new settings and no
	/// terminator state carries over from another instance.
	/// </summary>
	private void Initialize()
	{
		settings = new CodePairSettings();
	}

	/// <summary>
	/// Takes the byte already read by the caller as current. It returns false as soon as the first
	/// two characters are not letters, or have no handler. It throws StringValue when the stream
	/// does not begin with two letters and also does not begin with an escape byte. Otherwise it
	/// returns true, both after reaching the end of the stream and after an I/O failure has been
	/// reported.
	/// </summary>
	public override bool TryWriteSection(int current, Stream stream)
	{
		bool flag;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		try
		{
			char c = (char)current;
			while (char.IsWhiteSpace(c) || c == '\0')
			{
				c = (char)stream.ReadByte();
			}
			stringBuilder.Append(c);
			// This position is just after the first character. If that character is ESC (27), the
			// stream is rewound here so that TryReadModeSwitch reads the byte that follows the
			// escape.
			long position = stream.Position;
			stringBuilder.Append((char)stream.ReadByte());
			if (!char.IsLetter(stringBuilder[0]) || !char.IsLetter(stringBuilder[1]))
			{
				if (stringBuilder[0] != '\x1b')
				{
					throw new StringValue(new string(new char[2]
					{
						stringBuilder[0],
						stringBuilder[1]
					}));
				}
				stream.Seek(position, SeekOrigin.Begin);
				// If no mode switch is recognised, the code falls through to the main loop. The
				// builder still holds both characters while the stream has been rewound, so the
				// second byte is read a second time.
				if (TryReadModeSwitch(stream))
				{
					return true;
				}
			}
			// flag is set right after a command has run. It tells the end of the loop to start a
			// new builder that holds only the current byte.
			flag = false;
			string letterArgumentKeyword = ResourceStrings2.GetString(-922800784);
			// The loop ends at end of stream (-1) or by break after an escape sequence has been
			// handled. The continue branches skip the append at the bottom of the loop.
			while (current != -1)
			{
				// Whitespace between bytes is dropped, so "P A" builds the same mnemonic as "PA".
				do
				{
					current = stream.ReadByte();
					c = (char)current;
				}
				while (char.IsWhiteSpace(c));
				if (stringBuilder.Length > 1 && char.IsLetter((char)current) && !stringBuilder.ToString().Equals(ResourceStrings2.GetString(-922801028)) && !stringBuilder.ToString().Equals(ResourceStrings2.GetString(-922801391)) && !stringBuilder.ToString().Equals(letterArgumentKeyword))
				{
					stream.Seek(-1L, SeekOrigin.Current);
					// A letter right after a complete two-letter mnemonic starts the next command,
					// so the letter is pushed back and the current one is treated as if a ';' (59)
					// ended it. The excluded keywords are the label and encoded-polyline forms and
					// the one taking a letter argument, whose arguments may begin with letters.
					current = 59;
				}
				// The builder is empty only after a reset. Here an ESC byte is tried first as a
				// mode switch and then as a percent directive.
				if (stringBuilder.Length == 0)
				{
					if (current == 27 && (TryReadModeSwitch(stream) || TryReadPercentDirective(stream)))
					{
						break;
					}
				}
				else if (stringBuilder.Length == 1)
				{
					// A single separator or digit left over from the last command, followed by a
					// letter or ESC, marks a boundary. ExecuteCommand ignores text shorter than
					// two characters, so the effect is the reset through flag. For example,
					// builder ";" with current 'P' runs nothing and leaves the builder as "P".
					if ((char.IsLetter((char)current) || current == 27) && (stringBuilder[0] == ' ' || stringBuilder[0] == '\t' || stringBuilder[0] == ';' || char.IsDigit(stringBuilder[0])))
					{
						ExecuteCommand(stringBuilder.ToString(), stream);
						flag = true;
						if (current == 27 && TryReadModeSwitch(stream))
						{
							break;
						}
					}
				}
				else
				{
					// An ESC in the middle of a command ends that command before the escape
					// sequence is examined.
					if (current == 27)
					{
						ExecuteCommand(stringBuilder.ToString(), stream);
						flag = true;
						if (TryReadModeSwitch(stream))
						{
							break;
						}
					}
					// After "LB", ReadLabel reads the rest of the label itself. The builder is
					// reset and continue skips the append, so the label's bytes never reach the
					// checks below.
					if (stringBuilder[0] == 'L' || stringBuilder[0] == 'l')
					{
						if (stringBuilder[1] == 'B' || stringBuilder[1] == 'b')
						{
							ReadLabel(current, stream);
							stringBuilder = new System.Text.StringBuilder();
							continue;
						}
					}
					// After "DT", ReadTerminator reads everything up to ';' and passes it to
					// settings. Labels read later stop at the new terminator.
					if (stringBuilder[0] == 'D' || stringBuilder[0] == 'd')
					{
						if (stringBuilder[1] == 'T' || stringBuilder[1] == 't')
						{
							ReadTerminator(current, stream);
							stringBuilder = new System.Text.StringBuilder();
							continue;
						}
					}
					// After "PE", ReadEncodedPolyline reads everything up to ';' itself, since
					// that argument may hold letters and other bytes that would otherwise split
					// the command.
					if (stringBuilder[0] == 'P' || stringBuilder[0] == 'p')
					{
						if (stringBuilder[1] == 'E' || stringBuilder[1] == 'e')
						{
							ReadEncodedPolyline(current, stream);
							stringBuilder = new System.Text.StringBuilder();
							continue;
						}
					}
					if (char.IsLetter((char)current) && char.IsLetter(stringBuilder[0]) && char.IsLetter(stringBuilder[1]) && !stringBuilder.ToString().Equals(letterArgumentKeyword))
					{
						ExecuteCommand(stringBuilder.ToString(), stream);
						flag = true;
					}
					else if (current == 59)
					{
						ExecuteCommand(stringBuilder.ToString(), stream);
						stringBuilder = new System.Text.StringBuilder();
						continue;
					}
					else if (current == 34)
					{
						// A quoted argument is copied raw, including whitespace and ';', up to the
						// closing quote. That quote is appended at the bottom of the loop. For
						// example, AB"x;y" builds AB"x;y" as one command.
						stringBuilder.Append((char)current);
						while ((current = stream.ReadByte()) != 34 && current != -1)
						{
							stringBuilder.Append((char)current);
						}
					}
				}
				if (flag)
				{
					stringBuilder = new System.Text.StringBuilder();
					stringBuilder.Append((char)current);
					flag = false;
				}
				else
				{
					stringBuilder.Append((char)current);
					// Only the first two characters are checked, and they are checked again on
					// every append. This is how a stream that is not in this format is rejected
					// early, with false.
					if (stringBuilder.Length >= 2)
					{
						if (!char.IsLetter(stringBuilder[0]) || !char.IsLetter(stringBuilder[1]))
						{
							return false;
						}
						string text = stringBuilder.ToString().Substring(0, 2);
						if (CreateHandler(text) == null)
						{
							return false;
						}
					}
				}
			}
		}
		catch (IOException ex)
		{
			// I/O errors are passed to Fail instead of being thrown, and the method then returns
			// true.
			Fail(ex);
		}
		catch (UnauthorizedAccessException ex2)
		{
			Fail(ex2);
		}
		return true;
	}

	/// <summary>
	/// The lookup key is the first two characters. A command that starts with '%' instead uses a
	/// fixed prefix plus its last character, so "%1A" and "%0A" both map to the same key.
	/// </summary>
	private void ExecuteCommand(string command, Stream stream)
	{
		if (command.Length < 2)
		{
			return;
		}
		string text = command.Substring(0, 2);
		if (command[0] == '%')
		{
			text = ResourceStrings2.GetString(-923332447) + command.Substring(command.Length - 1);
		}
		IBinaryRecord record = CreateHandler(text);
		// The comparison is made after ToUpper on both sides, so label commands in either case get
		// the current settings state before they run.
		if (text.ToUpper().Equals(ResourceStrings2.GetString(-922801391).ToUpper()))
		{
			((StepStringValue)record).ApplySettings(settings.CloneState());
		}
		if (record != null)
		{
			Execute(record, command, stream);
		}
	}

	/// <summary>
	/// Collects the bytes from current up to the terminator byte held in settings, or up to the end
	/// of the stream. The terminator is consumed but not kept. The label keyword is put back in
	/// front, so the handler sees a full command text.
	/// </summary>
	private void ReadLabel(int current, Stream stream)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		stringBuilder.Append((char)current);
		while ((current = stream.ReadByte()) != settings.GetFirstValue() && current != -1)
		{
			stringBuilder.Append((char)current);
		}
		ExecuteCommand(ResourceStrings2.GetString(-922801391) + stringBuilder.ToString(), stream);
	}

	/// <summary>
	/// Collects the bytes from current up to ';' or the end of the stream. The ';' is consumed but
	/// not kept. If current is already ';', an empty string is passed to settings.IndexOf.
	/// </summary>
	private void ReadTerminator(int current, Stream stream)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		if (current != 59)
		{
			while (true)
			{
				stringBuilder.Append((char)current);
				current = stream.ReadByte();
				if (current == 59 || current == -1)
				{
					break;
				}
			}
		}
		settings.IndexOf(stringBuilder.ToString());
	}

	/// <summary>
	/// Works like ReadTerminator, but a fixed keyword is put in front and the text goes through
	/// ExecuteCommand. That keyword is the same key registered for TiffPrefixTag.
	/// </summary>
	private void ReadEncodedPolyline(int current, Stream stream)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		if (current != 59)
		{
			stringBuilder.Append((char)current);
			while ((current = stream.ReadByte()) != 59 && current != -1)
			{
				stringBuilder.Append((char)current);
			}
		}
		ExecuteCommand(ResourceStrings2.GetString(-922801028) + stringBuilder.ToString(), stream);
	}

	private bool TryReadPercentDirective(Stream stream)
	{
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		bool result = false;
		long position = stream.Position;
		int num = stream.ReadByte();
		if (num == 37)
		{
			stringBuilder.Append((char)num);
			for (int i = 0; i < 7; i++)
			{
				stringBuilder.Append((char)stream.ReadByte());
			}
			if (stringBuilder.ToString() == ResourceStrings2.GetString(-922796937))
			{
				result = true;
				ExecuteCommand(stringBuilder.ToString(), stream);
			}
		}
		if (!result)
		{
			stream.Seek(position, SeekOrigin.Begin);
		}
		return result;
	}

	/// <summary>
	/// Recognises '%', then '0' or '1', then 'A' or 'B'. Any other sequence rewinds the stream to
	/// where it started and returns false.
	/// </summary>
	private bool TryReadModeSwitch(Stream stream)
	{
		bool result = false;
		System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
		long position = stream.Position;
		int num = stream.ReadByte();
		if (num == 37)
		{
			stringBuilder.Append((char)num);
			num = stream.ReadByte();
			if (num == 48 || num == 49)
			{
				stringBuilder.Append((char)num);
				num = stream.ReadByte();
				if (num == 65)
				{
					result = true;
					stringBuilder.Append((char)num);
					// For example, "%1A" is run as it is. ExecuteCommand maps it through the
					// percent prefix with the last character 'A'.
					ExecuteCommand(stringBuilder.ToString(), stream);
				}
				else if (num == 66)
				{
					result = true;
					ExecuteCommand(ResourceStrings2.GetString(-922793521), stream);
					// The position was taken just after the ESC byte, so position - 1 is the ESC
					// byte itself. The escape sequence is left unread, and the caller breaks out
					// with true.
					stream.Seek(position - 1, SeekOrigin.Begin);
				}
			}
		}
		if (!result)
		{
			stream.Seek(position, SeekOrigin.Begin);
		}
		return result;
	}

	/// <summary>
	/// Pairs each key string with the record type used for that command. Three of these keys are
	/// also used directly by the parser: the one for StepStringValue in ReadLabel and
	/// ExecuteCommand, the one for TiffPrefixTag in ReadEncodedPolyline, and the one for CharOption
	/// as letterArgumentKeyword.
	/// </summary>
	internal override void Register()
	{
		handlerTypes.Add(ResourceStrings2.GetString(-922801341), typeof(EmptyNode));
		handlerTypes.Add(ResourceStrings2.GetString(-922801328), typeof(FloatArrayValue4));
		handlerTypes.Add(ResourceStrings2.GetString(-922801369), typeof(FloatArrayValue2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801362), typeof(FloatVectorEntry));
		handlerTypes.Add(ResourceStrings2.GetString(-922800676), typeof(CounterValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922800727), typeof(PatternDescriptor));
		handlerTypes.Add(ResourceStrings2.GetString(-922801606), typeof(CaptionProperty));
		handlerTypes.Add(ResourceStrings2.GetString(-922801598), typeof(TitledText));
		handlerTypes.Add(ResourceStrings2.GetString(-922796960), typeof(MarkerEntry));
		handlerTypes.Add(ResourceStrings2.GetString(-922801000), typeof(FloatArraySetting));
		handlerTypes.Add(ResourceStrings2.GetString(-922801291), typeof(CommandRecord1));
		handlerTypes.Add(ResourceStrings2.GetString(-922801079), typeof(TextValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922801021), typeof(NamedItem3));
		handlerTypes.Add(ResourceStrings2.GetString(-922800978), typeof(TextSetting2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801228), typeof(LabelOption));
		handlerTypes.Add(ResourceStrings2.GetString(-922801157), typeof(TextValueProperty));
		handlerTypes.Add(ResourceStrings2.GetString(-922800892), typeof(LabelItem));
		handlerTypes.Add(ResourceStrings2.GetString(-922800409), typeof(IdSetting));
		handlerTypes.Add(ResourceStrings2.GetString(-922800849), typeof(CaptionProvider));
		handlerTypes.Add(ResourceStrings2.GetString(-923662025), typeof(StringReferenceRecord));
		handlerTypes.Add(ResourceStrings2.GetString(-922800842), typeof(StringValueStyle));
		handlerTypes.Add(ResourceStrings2.GetString(-922800885), typeof(TextItem));
		handlerTypes.Add(ResourceStrings2.GetString(-922801072), typeof(LabelRecord));
		handlerTypes.Add(ResourceStrings2.GetString(-922800835), typeof(DisplayNamed));
		handlerTypes.Add(ResourceStrings2.GetString(-923301292), typeof(CaptionOption));
		handlerTypes.Add(ResourceStrings2.GetString(-922800957), typeof(CommandRecord2));
		handlerTypes.Add(ResourceStrings2.GetString(-922800720), typeof(NamedValue3));
		handlerTypes.Add(ResourceStrings2.GetString(-923662075), typeof(HeadingText));
		handlerTypes.Add(ResourceStrings2.GetString(-922800900), typeof(TitleOption));
		handlerTypes.Add(ResourceStrings2.GetString(-922800878), typeof(DisplayNameHolder));
		handlerTypes.Add(ResourceStrings2.GetString(-922801221), typeof(CommandRecord3));
		handlerTypes.Add(ResourceStrings2.GetString(-923662018), typeof(BoundingBoxEntry));
		handlerTypes.Add(ResourceStrings2.GetString(-922801627), typeof(ClipBounds));
		handlerTypes.Add(ResourceStrings2.GetString(-922801620), typeof(StepCartesianPoint2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801613), typeof(EllipseCommand));
		handlerTypes.Add(ResourceStrings2.GetString(-922801663), typeof(FloatArrayParameter2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801656), typeof(FloatListRecord));
		handlerTypes.Add(ResourceStrings2.GetString(-922801171), typeof(FloatPairValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922800985), typeof(FloatArraySetting2));
		handlerTypes.Add(ResourceStrings2.GetString(-922800971), typeof(FloatArrayValue3));
		handlerTypes.Add(ResourceStrings2.GetString(-922801014), typeof(FloatArrayValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922801007), typeof(FloatArrayParameter));
		handlerTypes.Add(ResourceStrings2.GetString(-922801028), typeof(TiffPrefixTag));
		handlerTypes.Add(ResourceStrings2.GetString(-922801178), typeof(MessageTemplate));
		handlerTypes.Add(ResourceStrings2.GetString(-922801214), typeof(PropertyHandler2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801185), typeof(FloatPairStyle));
		handlerTypes.Add(ResourceStrings2.GetString(-922801242), typeof(Point2DValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922801235), typeof(CommandRecord4));
		handlerTypes.Add(ResourceStrings2.GetString(-922801278), typeof(ModeEntry));
		handlerTypes.Add(ResourceStrings2.GetString(-922801271), typeof(PointCommand));
		handlerTypes.Add(ResourceStrings2.GetString(-922801264), typeof(CoordinatePair2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801298), typeof(Point3DValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922801041), typeof(CounterNode));
		handlerTypes.Add(ResourceStrings2.GetString(-922800784), typeof(CharOption));
		handlerTypes.Add(ResourceStrings2.GetString(-923319584), typeof(FloatPair2));
		handlerTypes.Add(ResourceStrings2.GetString(-922801305), typeof(LevelsAdjustment));
		handlerTypes.Add(ResourceStrings2.GetString(-922800907), typeof(IndexedColorSetting));
		handlerTypes.Add(ResourceStrings2.GetString(-923661626), typeof(SlotParameter));
		handlerTypes.Add(ResourceStrings2.GetString(-923319561), typeof(IndexPairEntry));
		handlerTypes.Add(ResourceStrings2.GetString(-922800964), typeof(PenSetting));
		handlerTypes.Add(ResourceStrings2.GetString(-922801111), typeof(MonochromeBitmap));
		handlerTypes.Add(ResourceStrings2.GetString(-922800754), typeof(LineWidthOption));
		handlerTypes.Add(ResourceStrings2.GetString(-923505786), typeof(DepthOption));
		handlerTypes.Add(ResourceStrings2.GetString(-923661668), typeof(LevelValuesOption));
		handlerTypes.Add(ResourceStrings2.GetString(-922800395), typeof(RecordToken));
		handlerTypes.Add(ResourceStrings2.GetString(-922801547), typeof(PairedFloatSetting));
		handlerTypes.Add(ResourceStrings2.GetString(-922801570), typeof(NamedToken));
		handlerTypes.Add(ResourceStrings2.GetString(-922801633), typeof(IntPairToken));
		handlerTypes.Add(ResourceStrings2.GetString(-922801355), typeof(PlotWindowCommand));
		handlerTypes.Add(ResourceStrings2.GetString(-922801348), typeof(ModeSettings));
		handlerTypes.Add(ResourceStrings2.GetString(-922801405), typeof(MeasurePair));
		handlerTypes.Add(ResourceStrings2.GetString(-922801398), typeof(ScaleFactor));
		handlerTypes.Add(ResourceStrings2.GetString(-922801391), typeof(StepStringValue));
		handlerTypes.Add(ResourceStrings2.GetString(-923661569), typeof(ValueTag2));
		handlerTypes.Add(ResourceStrings2.GetString(-922800914), typeof(CodePairSettings));
		handlerTypes.Add(ResourceStrings2.GetString(-922800683), typeof(OffsetPair2));
		handlerTypes.Add(ResourceStrings2.GetString(-922800761), typeof(ScriptStatement));
		handlerTypes.Add(ResourceStrings2.GetString(-922800741), typeof(BlockTypeDescriptor));
		handlerTypes.Add(ResourceStrings2.GetString(-922800798), typeof(StringTokenValue));
		handlerTypes.Add(ResourceStrings2.GetString(-923661689), typeof(SemicolonStatement));
		handlerTypes.Add(ResourceStrings2.GetString(-922800791), typeof(NullTag));
		handlerTypes.Add(ResourceStrings2.GetString(-922801164), typeof(AffineMatrixSetting));
		handlerTypes.Add(ResourceStrings2.GetString(-923706219), typeof(CommandRecord5));
		handlerTypes.Add(ResourceStrings2.GetString(-922800944), typeof(ShapeRecord2));
		handlerTypes.Add(ResourceStrings2.GetString(-922796936), typeof(IndexedItem4));
		handlerTypes.Add(ResourceStrings2.GetString(-922800402), typeof(IntArrayValue));
		handlerTypes.Add(ResourceStrings2.GetString(-922800819), typeof(CommandRecord6));
		handlerTypes.Add(ResourceStrings2.GetString(-923455177), typeof(NumericArrayValue));
		handlerTypes.Add(ResourceStrings2.GetString(-923454737), typeof(FloatArrayElement));
	}
}

/// <summary>
/// Converts three ConverterMode values to fixed strings and back again. Any other value, in either
/// direction, ends in an ArgumentException with the same message.
/// </summary>
internal sealed class ConverterModeConverter : EnumConverterBase<ConverterMode>
{
	public override string Encode(ConverterMode value)
	{
		switch (value)
		{
		case ConverterMode.ExactArc:
			return ResourceStrings2.GetString(-923525056);
		case ConverterMode.True:
			return ResourceStrings2.GetString(-923524275);
		case ConverterMode.False:
			return ResourceStrings2.GetString(-923524271);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out ConverterMode result)
	{
		// The input is lowercased before it is compared, and a null value fails at ToLower.
		// TryParse never returns false, because an unmatched string throws instead.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923525056))
		{
			result = ConverterMode.ExactArc;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524275))
		{
			result = ConverterMode.True;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923524271))
		{
			result = ConverterMode.False;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}

/// <summary>
/// Converts the three ConverterKind values to and from fixed strings, in the same way as
/// ConverterModeConverter.
/// </summary>
internal sealed class ConverterKindConverter : EnumConverterBase<ConverterKind>
{
	public override string Encode(ConverterKind value)
	{
		switch (value)
		{
		case ConverterKind.Nocycle:
			return ResourceStrings2.GetString(-923519747);
		case ConverterKind.Parallel:
			return ResourceStrings2.GetString(-923519808);
		case ConverterKind.Cycle:
			return ResourceStrings2.GetString(-923326288);
		default:
			throw new ArgumentException(ResourceStrings2.GetString(-923334613));
		}
	}

	public override bool TryParse(string value, out ConverterKind result)
	{
		// As above, the input is lowercased before comparison, and any unmatched text throws
		// ArgumentException instead of returning false.
		string text = value.ToLower();
		if (text == ResourceStrings2.GetString(-923519747))
		{
			result = ConverterKind.Nocycle;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923519808))
		{
			result = ConverterKind.Parallel;
			return true;
		}
		if (text == ResourceStrings2.GetString(-923326288))
		{
			result = ConverterKind.Cycle;
			return true;
		}
		throw new ArgumentException(ResourceStrings2.GetString(-923334613));
	}
}

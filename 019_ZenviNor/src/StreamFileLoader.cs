/*
 * Parses control sequences that begin with byte 27 from a stream and dispatches each one to an
 * IBinaryRecord handler through the inherited Execute. TryWriteSection reads the bytes after the
 * lead byte into a sequence string. HandleSequence either picks a handler type from that string's
 * prefix or derives a key and calls CreateHandler with it. Register fills the inherited baoo table
 * with keys and handler types. Some sections are handed on to the ResourceResolver that is built
 * around baon. Main only checks SequencePattern against fixed strings.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class StreamFileLoader : PluginLoaderBase {
	/// <summary>
	/// Decides whether a sequence whose second byte is 33 to 47 counts as recognized. A recognized
	/// sequence gets a two-character key, and the byte that follows it goes to the resolver.
	/// </summary>
	private static readonly System.Text.RegularExpressions.Regex SequencePattern;
	/// <summary>
	/// ShortKeyPattern and EdgeKeyPattern only affect keys of unrecognized sequences in
	/// HandleSequence. EdgeKeyPattern is tested last, so it wins when both match.
	/// </summary>
	private static readonly System.Text.RegularExpressions.Regex ShortKeyPattern;
	private static readonly System.Text.RegularExpressions.Regex EdgeKeyPattern;
	/// <summary>
	/// Created from baon in both constructors. SetResolver can replace it, and TryWriteSection
	/// hands certain sections to whichever instance is current.
	/// </summary>
	private ResourceResolver resolver;

	public StreamFileLoader() {
		InitializeResolver();
	}

	public StreamFileLoader(FileExportJob job):base(job)
	{
		InitializeResolver();
	}

	/// <summary>
	/// The three patterns are built once from resource strings, before any instance is created or
	/// Main runs.
	/// </summary>
	static StreamFileLoader()
	{
		SequencePattern=new System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-922793416));
		ShortKeyPattern=new System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-922793449));
		EdgeKeyPattern=new System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-922793018));
	}

	private void InitializeResolver() {
		resolver=new ResourceResolver(baon);
	}

	public ResourceResolver GetResolver() {
		return resolver;
	}

	public void SetResolver(ResourceResolver value) {
		resolver=value;
	}

	/// <summary>
	/// Expects code to be the byte just read, with the stream positioned after it. Every path that
	/// returns gives true. A code other than 27 throws ArgumentException, and IO or access errors
	/// are passed to Fail instead of propagating.
	/// </summary>
	public override bool TryWriteSection(int code,System.IO.Stream stream) {
		var sequence = default(System.Text.StringBuilder);
		var start = stream.Position;
		// Special case for a stream that has consumed only one byte, 3. A fixed sequence is
		// handled as recognized, the resolver executes a fixed handler, and the resolver then
		// receives section code 0.
		if(start==1L)
		{
			if(code==3)
			{
				HandleSequence(ResourceStrings2.GetString(-922793006),stream,true);
				var handler=resolver.CreateHandler(ResourceStrings2.GetString(-922801000));
				resolver.Execute(handler,ResourceStrings2.GetString(-922793049),stream);
				resolver.TryWriteSection(0,stream);
				return true;
			}
		}
		if(code!=27)
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-922793035));
		}
		sequence=new System.Text.StringBuilder();
		try
		{
			// At end of stream ReadByte gives -1, which falls into the final else-if and returns
			// true with nothing handled.
			code=stream.ReadByte();
			sequence.Append((char)code);
			if(code>47 && code<127)
			{
				// A second byte in 48 to 126 is kept only when it equals the first character of
				// one of five keys that Register also uses. Otherwise it is pushed back so the
				// next call reads it.
				if(code!=ResourceStrings2.GetString(-923320014)[0] && code!=ResourceStrings2.GetString(-923526744)[0] && code!=ResourceStrings2.GetString(-923302744)[0] && code!=ResourceStrings2.GetString(-923333573)[0] && code!=ResourceStrings2.GetString(-923333629)[0])
				{
					stream.Seek(stream.Position-1L,System.IO.SeekOrigin.Begin);
					return true;
				}
			}
			else if(code>32 && code<48)
			{
				// For a second byte of 33 to 47, reading continues until one of these: a byte of
				// 64 to 94, a byte 45 right after a digit character, another 27, or end of stream.
				// For example, 38, 49, 45 stops at 45 because 49 is a digit.
				var finished=false;
				while(!finished)
				{
					code=stream.ReadByte();
					if(code==-1)
					{
						return true;
					}
					sequence.Append((char)code);
					if((code>63 && code<95) || (code==45 && sequence.Length>1 && char.IsDigit(sequence[sequence.Length-2])))
					{
						finished=true;
					}
					else if(code==27)
					{
						// A new lead byte does not belong to this sequence. It is removed from the
						// text and the stream moves back so that it starts the next section.
						finished=true;
						sequence.Remove(sequence.Length-1,1);
						stream.Seek(stream.Position-1L,System.IO.SeekOrigin.Begin);
					}
				}
				// Recognized sequences skip the fallback below and pass the following byte to the
				// resolver, with byte 59 replaced by 0.
				if(SequencePattern.Match(sequence.ToString()).Success)
				{
					HandleSequence(sequence.ToString(),stream,true);
					code=stream.ReadByte();
					if(code==59)
					{
						code=0;
					}
					resolver.TryWriteSection(code,stream);
					return true;
				}
			}
			else if(code!=27)
			{
				// Bytes up to 32 and from 127 upward, other than 27, end the section with nothing
				// handled.
				return true;
			}
			else
			{
				// A second 27 is pushed back by returning to start, which leaves a one-character
				// sequence for HandleSequence.
				stream.Seek(start,System.IO.SeekOrigin.Begin);
			}
			// Three cases reach this call with recognized false: unrecognized 33-to-47 sequences,
			// the five accepted single characters, and a repeated 27.
			HandleSequence(sequence.ToString(),stream,false);
		}
		catch(System.IO.IOException ex)
		{
			Fail(ex);
		}
		catch(System.UnauthorizedAccessException ex2)
		{
			Fail(ex2);
		}
		return true;
	}

	/// <summary>
	/// Returns the Execute result of the chosen handler. It returns 0 when no handler is chosen or
	/// when a branch executes its own handlers. Texts longer than four characters with more than
	/// two letters are matched by prefix in a fixed order, so the first matching prefix wins. Other
	/// texts use the derived key.
	/// </summary>
	private int HandleSequence(string text,System.IO.Stream stream,bool recognized) {
		var handler = default(IBinaryRecord);
	
		var key=text.Substring(0,1);
		// Key rules: a recognized text keeps its first and last characters. An unrecognized text
		// keeps its first two and its last, so abcdZ gives abZ. If that last character is a digit
		// the whole text is used instead, and a matching pattern overrides both.
		if(text.Length>1)
		{
			if(recognized)
			{
				key=text.Substring(0,1)+text.Substring(text.Length-1);
			}
			else
			{
				key=text.Substring(0,2)+text.Substring(text.Length-1);
				if(char.IsDigit(key[key.Length-1]))
				{
					key=text;
				}
				if(ShortKeyPattern.Match(text).Success)
				{
					key=text.Substring(0,1);
				}
				if(EdgeKeyPattern.Match(text).Success)
				{
					key=text.Substring(0,1)+text.Substring(text.Length-1);
				}
			}
		}
		handler=null;
		// Several of the prefixes tested below are also keys that Register maps to the same
		// handler types.
		if(text.Length>4)
		{
			if(HasMoreThanTwoLetters(text))
			{
				if(text.StartsWith(ResourceStrings2.GetString(-922797438)))
				{
					handler=new AttributeBuilder();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922802358)) || text.StartsWith(ResourceStrings2.GetString(-922802351)))
				{
					handler=new TextFormatSpec();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922797240)))
				{
					handler=new LayerTag();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922802485)))
				{
					handler=new CoordinateValue();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922802567)))
				{
					// A trailing X means the text packs several sub-sequences, which
					// RegisterDynamicSequence executes one at a time.
					if(text[text.Length-1]=='X')
					{
						RegisterDynamicSequence(text);
						return 0;
					}
					handler=new SequenceCodeEntry();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922802848)))
				{
					handler=new ParsedCodeSpec();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922797270)))
				{
					handler=new TimingCode();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922797300)))
				{
					handler=new RasterSettings();
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922802492)))
				{
					// RotateCommand.esvc decides between RotateCommand and PositionSpec for this
					// prefix.
					if(RotateCommand.esvc.Match(text).Success)
					{
						handler=new RotateCommand(true);
					}
					else
					{
						handler=new PositionSpec();
					}
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922803088)))
				{
					var last = text[text.Length-1];
					// A last character above I, other than S, takes the single TokenSettings
					// handler. All other last characters are split by the pattern below.
					if(last>'I' && last!='S')
					{
						handler=new TokenSettings();
					}
					else
					{
						var pattern = new System.Text.RegularExpressions.Regex(ResourceStrings2.GetString(-922793113));
						var match = pattern.Match(text);
						// Each match is executed with a ShapeParameters handler. The text is then
						// rebuilt from the prefix plus whatever follows the first match-length
						// characters, and matched again until the pattern fails.
						while(match.Success)
						{
							var fontName = match.Value;
							text=string.Format(ResourceStrings2.GetString(-923346521),ResourceStrings2.GetString(-922803088),text.Substring(fontName.Length,text.Length-fontName.Length));
							handler=new ShapeParameters();
							Execute(handler,fontName,stream);
							match=pattern.Match(text);
						}
						return 0;
					}
				}
				else if(text.StartsWith(ResourceStrings2.GetString(-922803032)))
				{
					var last = text[text.Length-1];
					// The final character picks the handler: Q, G or W gives PlotCommand, H, V, A,
					// B or P gives TileSpec, and anything else gives lbb.
					if(last=='Q' || last=='G' || last=='W')
					{
						handler=new PlotCommand();
					}
					else if(last=='H' || last=='V' || last=='A' || last=='B' || last=='P')
					{
						handler=new TileSpec();
					}
					else
					{
						handler=new lbb();
					}
				}
				else
				{
					// Unknown prefix: when the second and third letters repeat, the shortened text
					// is handled again from the start.
					var collapsed=CollapseRepeatedLetter(text);
					if(collapsed!=null)
					{
						return HandleSequence(collapsed,stream,recognized);
					}
					// Otherwise the key is added to the shared UnknownNames under syncRoot, and a
					// DescriptiveException is added to a collection from the current request. The
					// handler stays null.
					lock(PluginLoaderBase.syncRoot)
					{
						PluginLoaderBase.UnknownNames.Add(key);
					}
					baon.GetCurrentRequest().__nbd2ed00d3d04c232c080e98a().Add(new DescriptiveException(key));
				}
			}
			else
			{
				// A long text with two letters or fewer is resolved by key alone.
				handler=CreateHandler(key);
			}
		}
		else
		{
			// In short texts, one exact text maps to RotateCommand, and one key is renamed before
			// CreateHandler is called.
			if(text.Equals(ResourceStrings2.GetString(-922793137)))
			{
				handler=new RotateCommand(true);
			}
			else
			{
				if(key.Equals(ResourceStrings2.GetString(-922793132)))
				{
					key=ResourceStrings2.GetString(-922802769);
				}
				handler=CreateHandler(key);
			}
		}
		// A null handler here comes from CreateHandler or from an unknown prefix, and gives 0.
		if(handler==null)
		{
			return 0;
		}
		return Execute(handler,text,stream);
	}

	private static bool HasMoreThanTwoLetters(string text) {
		var count=0;
		foreach(var character in text.ToCharArray())
		{
			if(char.IsLetter(character))
			{
				count++;
			}
		}
		return count>2;
	}

	/// <summary>
	/// Of the letters, the first is skipped and the second and third are kept; five or more letters
	/// give null. When the second and third match ignoring case, it returns the first two
	/// characters, then the text after the last occurrence of the second letter up to the
	/// next-to-last character, then the third letter. For example, #sPP3Q gives lastIndex 3, tail 3
	/// and result #s3P.
	/// </summary>
	private static string CollapseRepeatedLetter(string text) {
		var letters=new char[2];
		var count=0;
	
		var builder = default(System.Text.StringBuilder);
	
		var lastIndex = default(int);
	
		var end = default(int);
	
		var tail = default(string);
		foreach(var character in text.ToCharArray())
		{
			if(char.IsLetter(character))
			{
				if(count>0 && count<3)
				{
					letters[count-1]=character;
				}
				else
				{
					if(count>3)
					{
						return null;
					}
				}
				count++;
			}
		}
		// With fewer than three letters both slots keep their default value and compare equal.
		// HandleSequence calls this only for texts with more than two letters.
		if(char.ToLower(letters[0])==char.ToLower(letters[1]))
		{
			builder=new System.Text.StringBuilder(text.Substring(0,2));
			lastIndex=text.LastIndexOf(letters[0]);
			end=text.Length-2;
			tail=text.Substring(lastIndex+1,end-lastIndex);
			builder.Append(tail);
			builder.Append(letters[1]);
			return builder.ToString();
		}
		return null;
	}

	/// <summary>
	/// Skips the first two characters, then collects digits until a letter and executes the prefix
	/// plus those digits plus that letter. The digits reset after every letter. For example, a
	/// remainder of 12x3Y runs 12x with ActionCommand and 3Y with NumericAttributeValue. Letters
	/// other than x, y and s are skipped, and the stream argument is null.
	/// </summary>
	private void RegisterDynamicSequence(string text) {
		text=text.Substring(2);
		var handler = default(IBinaryRecord);
	
		var digits = new System.Text.StringBuilder();
		foreach(var character in text.ToCharArray())
		{
			if(char.IsLetter(character))
			{
				var sequence = string.Concat(ResourceStrings2.GetString(-922802567),digits.ToString(),character.ToString());
				handler=null;
				if(character=='x' || character=='X')
				{
					handler=new ActionCommand();
				}
				else
				{
					if(character=='y' || character=='Y')
					{
						handler=new NumericAttributeValue();
					}
					else
					{
						if(character=='s' || character=='S')
						{
							handler=new PageNumberTag();
						}
					}
				}
				if(handler!=null)
				{
					Execute(handler,sequence,null);
				}
				digits=new System.Text.StringBuilder();
			}
			else
			{
				if(char.IsDigit(character))
				{
					digits.Append(character);
				}
			}
		}
	}

	/// <summary>
	/// Fills baoo with key-to-handler-type pairs. Some of these strings also serve as prefixes in
	/// HandleSequence and as the single characters that TryWriteSection accepts, so changing a
	/// string here affects those paths too.
	/// </summary>
	internal override void Register() {
		baoo.Add(ResourceStrings2.GetString(-922798063),typeof(IndexedObjectRef));
		baoo.Add(ResourceStrings2.GetString(-922798037),typeof(NumberedValue));
		baoo.Add(ResourceStrings2.GetString(-922798074),typeof(FloatParameter));
		baoo.Add(ResourceStrings2.GetString(-922797588),typeof(SingleValueField));
		baoo.Add(ResourceStrings2.GetString(-922797625),typeof(NumberedIntItem));
		baoo.Add(ResourceStrings2.GetString(-922802624),typeof(IndexedKeyword));
		baoo.Add(ResourceStrings2.GetString(-922796960),typeof(MarkerEntry));
		baoo.Add(ResourceStrings2.GetString(-922802578),typeof(LevelSetting));
		baoo.Add(ResourceStrings2.GetString(-922797614),typeof(NullDataItem));
		baoo.Add(ResourceStrings2.GetString(-922797608),typeof(NoOpTextNode));
		baoo.Add(ResourceStrings2.GetString(-922807624),typeof(NumberedItem));
		baoo.Add(ResourceStrings2.GetString(-923526744),typeof(DocumentSyncHandler));
		baoo.Add(ResourceStrings2.GetString(-922797322),typeof(FloatParameter3));
		baoo.Add(ResourceStrings2.GetString(-922797375),typeof(CounterField));
		baoo.Add(ResourceStrings2.GetString(-922797348),typeof(NumericSetting));
		baoo.Add(ResourceStrings2.GetString(-922797385),typeof(HandleReference2));
		baoo.Add(ResourceStrings2.GetString(-922797438),typeof(AttributeBuilder));
		baoo.Add(ResourceStrings2.GetString(-922797466),typeof(SequenceNumberTag));
		baoo.Add(ResourceStrings2.GetString(-922797455),typeof(EntityHandle));
		baoo.Add(ResourceStrings2.GetString(-922797492),typeof(LevelCommand));
		baoo.Add(ResourceStrings2.GetString(-922797548),typeof(RotateCommand));
		baoo.Add(ResourceStrings2.GetString(-922797073),typeof(IndexedItem3));
		baoo.Add(ResourceStrings2.GetString(-922797062),typeof(IntegerValue2));
		baoo.Add(ResourceStrings2.GetString(-922797099),typeof(CountValue2));
		baoo.Add(ResourceStrings2.GetString(-922797152),typeof(abin));
		baoo.Add(ResourceStrings2.GetString(-922802185),typeof(EntityReference3));
		baoo.Add(ResourceStrings2.GetString(-922802238),typeof(IndexedStatement));
		baoo.Add(ResourceStrings2.GetString(-922802211),typeof(IntValueRecord));
		baoo.Add(ResourceStrings2.GetString(-922802264),typeof(ValueTag));
		baoo.Add(ResourceStrings2.GetString(-922802301),typeof(PlaceholderSerializer2));
		baoo.Add(ResourceStrings2.GetString(-922802295),typeof(NumberedSwitchItem));
		baoo.Add(ResourceStrings2.GetString(-922802332),typeof(IndexedEntry2));
		baoo.Add(ResourceStrings2.GetString(-922802305),typeof(NumberedRecord));
		baoo.Add(ResourceStrings2.GetString(-923423722),typeof(TextFormatSpec));
		baoo.Add(ResourceStrings2.GetString(-922802344),typeof(ScaleSetting3));
		baoo.Add(ResourceStrings2.GetString(-922802381),typeof(LineWeight3));
		baoo.Add(ResourceStrings2.GetString(-922802418),typeof(FontSizeOption));
		// Each character from CharsetLookup.GetKeyEndChars yields two keys, one per prefix, mapped
		// to TextEntry and StringValueNode.
		foreach(var character in CharsetLookup.GetKeyEndChars())
		{
			baoo.Add(string.Concat(ResourceStrings2.GetString(-923333573),character.ToString()),typeof(TextEntry));
			baoo.Add(string.Concat(ResourceStrings2.GetString(-923333629),character.ToString()),typeof(StringValueNode));
		}
		baoo.Add(ResourceStrings2.GetString(-922802407),typeof(IndexedColorRecord));
		baoo.Add(ResourceStrings2.GetString(-922797834),typeof(ParenthesisTokenSpec));
		baoo.Add(ResourceStrings2.GetString(-922797828),typeof(CountedLabel));
		baoo.Add(ResourceStrings2.GetString(-922797865),typeof(OffsetCode));
		baoo.Add(ResourceStrings2.GetString(-922797918),typeof(FlaggedCodePoint));
		baoo.Add(ResourceStrings2.GetString(-922797891),typeof(LineStyleItem));
		baoo.Add(ResourceStrings2.GetString(-922797944),typeof(IndexRecord));
		baoo.Add(ResourceStrings2.GetString(-922797981),typeof(DscLevelBlock));
		baoo.Add(ResourceStrings2.GetString(-922797954),typeof(NamedCodePoint));
		baoo.Add(ResourceStrings2.GetString(-922798007),typeof(LayerIndex));
		baoo.Add(ResourceStrings2.GetString(-922798044),typeof(NamedStringItem));
		baoo.Add(ResourceStrings2.GetString(-922797125),typeof(IntegerValue4));
		baoo.Add(ResourceStrings2.GetString(-922797162),typeof(FloatValue5));
		baoo.Add(ResourceStrings2.GetString(-922797215),typeof(OptionalFloat));
		baoo.Add(ResourceStrings2.GetString(-922797188),typeof(ClosePathOp));
		baoo.Add(ResourceStrings2.GetString(-922797246),typeof(EmptyDescriptor));
		baoo.Add(ResourceStrings2.GetString(-922797240),typeof(LayerTag));
		baoo.Add(ResourceStrings2.GetString(-922797217),typeof(IndexedRecord2));
		baoo.Add(ResourceStrings2.GetString(-922797270),typeof(TimingCode));
		baoo.Add(ResourceStrings2.GetString(-922797300),typeof(RasterSettings));
		baoo.Add(ResourceStrings2.GetString(-922797263),typeof(ColorSpaceOp));
		baoo.Add(ResourceStrings2.GetString(-922797293),typeof(LineWeightRecord));
		baoo.Add(ResourceStrings2.GetString(-922796818),typeof(IndexedRecord5));
		baoo.Add(ResourceStrings2.GetString(-922796807),typeof(ObjectIndex));
		baoo.Add(ResourceStrings2.GetString(-922796844),typeof(IndexSettingValue));
		baoo.Add(ResourceStrings2.GetString(-922796881),typeof(ShortIndexItem));
		baoo.Add(ResourceStrings2.GetString(-922796870),typeof(IntegerParameter));
		baoo.Add(ResourceStrings2.GetString(-922803088),typeof(TokenSettings));
		baoo.Add(ResourceStrings2.GetString(-922797671),typeof(ModeCommand));
		baoo.Add(ResourceStrings2.GetString(-922797708),typeof(IntTag));
		baoo.Add(ResourceStrings2.GetString(-922797745),typeof(FlagSetting));
		baoo.Add(ResourceStrings2.GetString(-922797734),typeof(IndentCommand));
		baoo.Add(ResourceStrings2.GetString(-922797771),typeof(ModeRecord));
		baoo.Add(ResourceStrings2.GetString(-922797824),typeof(GraphicsStateOp));
		baoo.Add(ResourceStrings2.GetString(-922797797),typeof(PositiveIntTag));
		baoo.Add(ResourceStrings2.GetString(-922803032),typeof(PlotCommand));
		baoo.Add(ResourceStrings2.GetString(-922802953),typeof(IndexedRecord3));
		baoo.Add(ResourceStrings2.GetString(-922803006),typeof(FloatValueRecord2));
		baoo.Add(ResourceStrings2.GetString(-922802979),typeof(PenWidthOperation));
		baoo.Add(ResourceStrings2.GetString(-922803009),typeof(NonNegativeFloatValue));
		baoo.Add(ResourceStrings2.GetString(-922803062),typeof(LineWeightValue));
		baoo.Add(ResourceStrings2.GetString(-922802492),typeof(PositionSpec));
		baoo.Add(ResourceStrings2.GetString(-922802485),typeof(CoordinateValue));
		baoo.Add(ResourceStrings2.GetString(-923302744),typeof(EmptyTemplateNode));
		baoo.Add(ResourceStrings2.GetString(-922802478),typeof(SignedScaleOperator));
		baoo.Add(ResourceStrings2.GetString(-922802515),typeof(SignedFloatTag));
		baoo.Add(ResourceStrings2.GetString(-922802504),typeof(CadIntegerValue));
		baoo.Add(ResourceStrings2.GetString(-922802541),typeof(IndexOption));
		baoo.Add(ResourceStrings2.GetString(-922802597),typeof(PageNumberTag));
		baoo.Add(ResourceStrings2.GetString(-922802634),typeof(RelativeSizeValue));
		baoo.Add(ResourceStrings2.GetString(-922802687),typeof(FloatValueRecord));
		baoo.Add(ResourceStrings2.GetString(-922802660),typeof(IntegerValue3));
		baoo.Add(ResourceStrings2.GetString(-922796936),typeof(IndexedItem4));
		baoo.Add(ResourceStrings2.GetString(-922797051),typeof(BoundedFloatParameter));
		baoo.Add(ResourceStrings2.GetString(-922796971),typeof(LineWidthItem));
		baoo.Add(ResourceStrings2.GetString(-922797011),typeof(ScaleSetting2));
		baoo.Add(ResourceStrings2.GetString(-922797040),typeof(NamedTagHandler));
		baoo.Add(ResourceStrings2.GetString(-922796565),typeof(BandTag));
		baoo.Add(ResourceStrings2.GetString(-922796552),typeof(LineWeightTag));
		baoo.Add(ResourceStrings2.GetString(-922796907),typeof(ChannelSetting));
		baoo.Add(ResourceStrings2.GetString(-923320014),typeof(ActionTextNode));
		baoo.Add(ResourceStrings2.GetString(-922803099),typeof(IndexTag));
		baoo.Add(ResourceStrings2.GetString(-922803129),typeof(ScalarFloatValue));
		baoo.Add(ResourceStrings2.GetString(-922803155),typeof(CadFloatValue));
		baoo.Add(ResourceStrings2.GetString(-922803118),typeof(RealValue));
		baoo.Add(ResourceStrings2.GetString(-922803144),typeof(TagInstruction));
		baoo.Add(ResourceStrings2.GetString(-922803181),typeof(IndexedSegment));
		baoo.Add(ResourceStrings2.GetString(-922802706),typeof(IndexedOperand));
		baoo.Add(ResourceStrings2.GetString(-922802695),typeof(OffsetTag));
		baoo.Add(ResourceStrings2.GetString(-922802732),typeof(IndexedTokenValue));
		baoo.Add(ResourceStrings2.GetString(-922802769),typeof(IndexToken));
		baoo.Add(ResourceStrings2.GetString(-922802758),typeof(FloatValue8));
		baoo.Add(ResourceStrings2.GetString(-922802795),typeof(HandleReference5));
		baoo.Add(ResourceStrings2.GetString(-922802848),typeof(ParsedCodeSpec));
		baoo.Add(ResourceStrings2.GetString(-922802825),typeof(IndexedLabel));
		baoo.Add(ResourceStrings2.GetString(-922802878),typeof(IndexValue));
		baoo.Add(ResourceStrings2.GetString(-922802851),typeof(gbb));
		baoo.Add(ResourceStrings2.GetString(-922802904),typeof(PenSelectCommand));
		baoo.Add(ResourceStrings2.GetString(-922802941),typeof(lba));
		baoo.Add(ResourceStrings2.GetString(-922802914),typeof(IndexedCode));
		baoo.Add(ResourceStrings2.GetString(-922802455),typeof(TypeTagRecord));
		baoo.Add(ResourceStrings2.GetString(-922797645),typeof(ActionCommand));
		baoo.Add(ResourceStrings2.GetString(-922797682),typeof(NumericAttributeValue));
	}

	/// <summary>
	/// Self-check: SequencePattern must match three fixed strings and must not match three others,
	/// or a SystemException is thrown. The third string it must match is the one TryWriteSection
	/// handles as recognized for code 3 at stream position 1.
	/// </summary>
	[STAThread]
	public static void Main(string[] args) {
		if(!SequencePattern.Match(ResourceStrings2.GetString(-922793126)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922793184));
		}
		if(!SequencePattern.Match(ResourceStrings2.GetString(-922792735)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922792713));
		}
		if(!SequencePattern.Match(ResourceStrings2.GetString(-922793006)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922792792));
		}
		if(SequencePattern.Match(ResourceStrings2.GetString(-922792856)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922792834));
		}
		if(SequencePattern.Match(ResourceStrings2.GetString(-922792909)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922792903));
		}
		if(SequencePattern.Match(ResourceStrings2.GetString(-922792450)).Success)
		{
			throw new System.SystemException(ResourceStrings2.GetString(-922792508));
		}
	}
}

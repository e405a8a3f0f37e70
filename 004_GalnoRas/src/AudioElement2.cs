/*
 * Models an audio element whose src, autoplay, controls, loop and muted attributes are held in
 * typed fields rather than in the attribute collection. FromAttributes parses an incoming
 * collection into those fields, turning an extractable base64 data URI into an embedded Mp3Audio,
 * and copies every other attribute into the element's context. AddChild later writes the fields
 * back into the attributes, so values changed through the setters reach the attributes only after
 * it runs. Clone duplicates the fields and the remaining context attributes the same way.
 */
using System;
using System.Diagnostics;
using GalnoRas.Editor.HtmlCss.Resources.Audio;

internal sealed class AudioElement2 : ElementNode4
{
	public override string GetName2()
	{
		return TagName;
	}

	/// <summary>
	/// Flow, phrasing and embedded always apply; interactive is added only while controls is true,
	/// so SetControls changes the result.
	/// </summary>
	public override ContentCategories CreateWriter()
	{
		ContentCategories contentCategoryFlag = ContentCategories.Flow | ContentCategories.Phrasing | ContentCategories.Embedded;
		if (this.controls)
		{
			contentCategoryFlag |= ContentCategories.Interactive;
		}
		return contentCategoryFlag;
	}

	protected internal override ContentCategories GetContentCategory()
	{
		return ContentCategories.None;
	}

	/// <summary>
	/// Only children named "audio" or "video" are refused, by an exact case-sensitive comparison,
	/// and the refusal comes back as a failure result rather than an exception; any other name
	/// gives Success, and a null child throws.
	/// </summary>
	public override OperationResult ValidateChild<T>(T a)
	{
		if (Validator.IsNull(a))
		{
			throw new ArgumentNullException("childElement");
		}
		if (a.GetName2() != "audio")
		{
			T t = a;
			string text = t.GetName2();
			if (text != "video")
			{
				return OperationResult.Success;
			}
		}
		return new OperationResult("AUDIO and VIDEO elements cannot be children of the parent AUDIO element");
	}

	public override DocumentNode Clone()
	{
		AudioElement2 copy = new AudioElement2();
		copy.autoplay = this.autoplay;
		copy.controls = this.controls;
		copy.loop = this.loop;
		copy.muted = this.muted;
		copy.source = this.source;
		copy.audioFile = this.audioFile;
		// The five names excluded here are carried by the fields copied just above, so only the
		// remaining context attributes are copied.
		NamedItemCollection2.CopyAllExcept(this.GetContext(), copy.GetContext(), new string[]
		{
			"src",
			"autoplay",
			"controls",
			"loop",
			"muted"
		});
		return copy;
	}

	protected internal override void AddChild(IStringAttributes stylesContainer)
	{
		// An embedded audioFile takes precedence over source; with neither, src is written as an
		// empty string.
		string text;
		if (this.audioFile == null)
		{
			if (TextDirectionAlt.IsNullOrEmpty(this.source))
			{
				text = string.Empty;
			}
			else
			{
				text = this.source;
			}
		}
		else if (stylesContainer.GetIsUnderlined())
		{
			AudioType audioType = this.audioFile.Type;
			text = string.Format("data:{0};base64,{1}", audioType.MimeCode, this.audioFile.TextContent);
		}
		else
		{
			text = PathHelper2.Combine(stylesContainer.GetBackground(), this.audioFile.FilenameWithExtension);
		}
		this.attributes.Set("src", text);
		// A flag is written when it is true or when the attribute already exists, so an attribute
		// parsed earlier is overwritten with the current value, while a false flag that was never
		// present is left out.
		if (this.attributes.Contains("autoplay") || this.autoplay)
		{
			this.attributes.Set(new NamedFlag2("autoplay", this.autoplay));
		}
		if (this.attributes.Contains("controls") || this.controls)
		{
			this.attributes.Set(new NamedFlag2("controls", this.controls));
		}
		if (this.attributes.Contains("loop") || this.loop)
		{
			this.attributes.Set(new NamedFlag2("loop", this.loop));
		}
		if (this.attributes.Contains("muted") || this.muted)
		{
			this.attributes.Set(new NamedFlag2("muted", this.muted));
		}
	}

	public bool GetAutoplay()
	{
		return this.autoplay;
	}

	public void SetAutoplay(bool a)
	{
		this.autoplay = a;
	}

	public bool GetControls()
	{
		return this.controls;
	}

	public void SetControls(bool a)
	{
		this.controls = a;
	}

	public bool GetLoop()
	{
		return this.loop;
	}

	public void SetLoop(bool a)
	{
		this.loop = a;
	}

	public bool GetMuted()
	{
		return this.muted;
	}

	public void SetMuted(bool a)
	{
		this.muted = a;
	}

	public string GetSource()
	{
		return this.source;
	}

	/// <summary>
	/// Null or empty input is stored as null, so an empty string is never kept as the source.
	/// </summary>
	public void SetSource(string a)
	{
		if (TextDirectionAlt.IsNullOrEmpty(a))
		{
			this.source = null;
			return;
		}
		this.source = a;
	}

	public Mp3Audio GetAudioFile()
	{
		return this.audioFile;
	}

	public void SetAudioFile(Mp3Audio a)
	{
		this.audioFile = a;
	}

	/// <summary>
	/// A collection with no items yields a default element: all flags false, no source and no
	/// copied attributes.
	/// </summary>
	internal static AudioElement2 FromAttributes(NamedItemCollection2 a)
	{
		AudioElement2 element = new AudioElement2();
		if (SequenceUtilities.IsNullOrEmpty<IEquatableCssValue>(a))
		{
			return element;
		}
		string text = a.GetValue("src");
		if (!TextDirectionAlt.IsNullOrEmpty(text))
		{
			// A data URI whose base64 payload cannot be extracted is kept verbatim as source;
			// otherwise the payload is decoded into a new MemoryStream and wrapped in an Mp3Audio
			// named with a fresh GUID, leaving source null.
			if (text.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
			{
				string text2 = DataUriHelper.ExtractBase64FromDataUri(text);
				if (text2 == null)
				{
					element.source = text;
				}
				else
				{
					System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
					DataUriHelper.DecodeFromBase64(text2, memoryStream, true);
					Guid guid = Guid.NewGuid();
					Mp3Audio mp3Audio = new Mp3Audio(guid.ToString(), memoryStream);
					element.audioFile = mp3Audio;
				}
			}
			else
			{
				element.source = text;
			}
		}
		// These attributes count as set by presence alone, so muted="false" still sets muted to
		// true.
		element.autoplay = a.Contains("autoplay");
		element.controls = a.Contains("controls");
		element.loop = a.Contains("loop");
		element.muted = a.Contains("muted");
		NamedItemCollection2.CopyAllExcept(a, element.GetContext(), new string[]
		{
			"src",
			"autoplay",
			"controls",
			"loop",
			"muted"
		});
		return element;
	}

	public const string TagName = "audio";

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool autoplay;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool controls;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool loop;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool muted;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string source;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Mp3Audio audioFile;
}

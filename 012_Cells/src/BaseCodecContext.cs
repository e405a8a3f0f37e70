/*
 * Negotiation state for a codec handshake. Setters store the scope, level, offered codes, byte
 * alphabet and peer option dictionary. Getters then pick a level, a code and a kind, build a reply
 * dictionary, and resolve a block codec through Provider. GetVersion reads Negotiated, and
 * GetDictionary and CreateHandle read ChosenCode, so their producers must run first. Subclasses
 * supply GetCodes, GetSource and GetStore and may override the level bounds and the IsEnabled and
 * ShouldRemove switches. Failures throw ProtocolException2 with a numeric code.
 */
using System.Collections;

internal abstract class BaseCodecContext : fdl, IConfigStore, dof
{
	protected ListOwner Provider;

	protected hnf Scope;

	protected Channel Level;

	protected int[] Codes;

	protected byte[] Alphabet;

	protected IDictionary Options;

	protected bool IsFlagged;

	protected short Selector;

	protected bool UsesMarker;

	protected IList Extensions;

	protected bool HasSpecialCodes;

	protected int[] PeerCodes;

	protected byte[] PeerFormats;

	protected byte[] SentFormats;

	protected Channel Negotiated;

	protected int ChosenCode;

	protected byte Selected;

	protected IDictionary Result;

	public BaseCodecContext(ListOwner provider)
	{
		Provider = provider;
	}

	protected virtual bool IsEnabled()
	{
		return true;
	}

	protected virtual bool ShouldRemove()
	{
		return false;
	}

	/// <summary>
	/// Result is created once and then reused, so each GetDictionary step writes into the same
	/// dictionary. GetDictionary returns Result unchanged if no step called this.
	/// </summary>
	protected virtual IDictionary PrepareDictionary()
	{
		return Result = DictionaryCodec.DictionaryOrEmpty(Result);
	}

	protected abstract int[] GetCodes();

	/// <summary>
	/// The probe holds a single 0 byte, so GetKind only ever looks for byte 0.
	/// </summary>
	protected byte[] GetProbe()
	{
		return new byte[1];
	}

	protected virtual Channel GetMinimumLevel()
	{
		return Channel.nyf;
	}

	protected virtual Channel GetMaximumLevel()
	{
		return Channel.nye;
	}

	public abstract ValueNode GetSource();

	public abstract IDocumentSerializer GetStore();

	/// <summary>
	/// A null codes array defers to ect.argw(). Otherwise the result is true on the first code that
	/// passes ayim and either fails ayin or passes argz.
	/// </summary>
	protected virtual bool CheckCodes(int[] codes, byte[] formats)
	{
		if (codes == null)
		{
			return ect.argw();
		}
		for (int i = 0; i < codes.Length; i++)
		{
			int code = codes[i];
			if (fec.ayim(code) && (!fec.ayin(code) || ect.argz(code)))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void SetOptions(hnf scope)
	{
		Scope = scope;
	}

	public virtual void SetProfile(Channel level)
	{
		Level = level;
	}

	public virtual void SetEnabled(bool enabled)
	{
		// Enabling throws error 86 when the maximum level passes the nym test against the
		// configured Level.
		if (enabled && GetMaximumLevel().nym(Level))
		{
			throw new ProtocolException2(86);
		}
	}

	public virtual void SetIndices(int[] codes)
	{
		Codes = codes;
		// HasSpecialCodes is recomputed on every call.
		HasSpecialCodes = ect.argx(Codes);
	}

	public virtual void SetBytes(byte[] alphabet)
	{
		Alphabet = alphabet;
	}

	/// <summary>
	/// A null dictionary leaves the previously parsed fields as they were. The Extensions check
	/// reads Level, so SetProfile has to run first for the intended level to apply.
	/// </summary>
	public virtual void SetDictionary(IDictionary options)
	{
		Options = options;
		if (options != null)
		{
			IsFlagged = DictionaryCodec.HasEmptyMarkerA(options);
			Selector = DictionaryCodec.GetShortValue(options);
			// Only non-negative selectors are validated; a negative one means none was given.
			if (Selector >= 0 && !grf.bhjn((byte)Selector))
			{
				throw new ProtocolException2(47);
			}
			UsesMarker = DictionaryCodec.HasEmptyMarkerC(options);
			Extensions = StreamIO.azdz(options);
			if (Extensions != null && !StreamIO.azeb(Level))
			{
				throw new ProtocolException2(47);
			}
			PeerCodes = ect.argw(options);
			PeerFormats = ect.argx(options);
		}
	}

	/// <summary>
	/// Level must sit at or above the minimum; within the maximum it is kept, otherwise the maximum
	/// is used. Anything else throws error 70. The outcome is saved in Negotiated, which GetVersion
	/// reads, so this must run first.
	/// </summary>
	public virtual Channel GetProfile()
	{
		if (GetMinimumLevel().nyl(Level))
		{
			Channel maximum = GetMaximumLevel();
			if (Level.nyl(maximum))
			{
				return Negotiated = Level;
			}
			if (Level.nym(maximum))
			{
				return Negotiated = maximum;
			}
		}
		throw new ProtocolException2(70);
	}

	/// <summary>
	/// Codes are tried in the subclass's GetCodes order. The first one that is also in Codes,
	/// allowed by the special-code rule, valid for Negotiated, and in the supported list wins.
	/// Error 40 is thrown when none qualify.
	/// </summary>
	public virtual int GetVersion()
	{
		IList supported = StreamIO.azea(Extensions);
		bool allowSpecial = CheckCodes(PeerCodes, PeerFormats);
		int[] codes = GetCodes();
		foreach (int code in codes)
		{
			if (ByteUtil.mha(Codes, code) && (allowSpecial || !ect.argy(code)) && StreamIO.azdz(code, Negotiated) && StreamIO.azdz(code, supported))
			{
				return ChosenCode = code;
			}
		}
		throw new ProtocolException2(40);
	}

	/// <summary>
	/// Error 40 is thrown when Alphabet lacks the probed byte.
	/// </summary>
	public virtual byte GetKind()
	{
		byte[] probe = GetProbe();
		for (int i = 0; i < probe.Length; i++)
		{
			if (ByteUtil.mha(Alphabet, probe[i]))
			{
				return Selected = probe[i];
			}
		}
		throw new ProtocolException2(40);
	}

	public virtual IDictionary GetDictionary()
	{
		if (IsFlagged && IsEnabled() && StreamIO.azeg(ChosenCode))
		{
			DictionaryCodec.SetEmptyMarkerA(PrepareDictionary());
		}
		if (Selector >= 0 && StreamIO.azec(Selector) && grf.bhjn((byte)Selector))
		{
			DictionaryCodec.SetRawByte(PrepareDictionary(), (byte)Selector);
		}
		if (UsesMarker && ShouldRemove())
		{
			DictionaryCodec.SetEmptyMarkerC(PrepareDictionary());
		}
		// The format list sent back is the fixed {0,1,2}. It goes out only when the peer sent
		// formats and the chosen code passes argy.
		if (PeerFormats != null && ect.argy(ChosenCode))
		{
			SentFormats = new byte[3] { 0, 1, 2 };
			ect.argw(PrepareDictionary(), SentFormats);
		}
		return Result;
	}

	public virtual IList GetList()
	{
		return null;
	}

	public virtual TaggedValue GetSchema()
	{
		return null;
	}

	public virtual DataPacket GetSegment()
	{
		return null;
	}

	/// <summary>
	/// Only a null list is accepted; SetEntry always rejects its input with error 80.
	/// </summary>
	public virtual void SetList(IList list)
	{
		if (list != null)
		{
			throw new ProtocolException2(10);
		}
	}

	public virtual void SetEntry(ItemCollection12 entry)
	{
		throw new ProtocolException2(80);
	}

	public override Codec CreateDefaultContent()
	{
		// Only the 0 kind is accepted for default content.
		if (Selected != 0)
		{
			throw new ProtocolException2(80);
		}
		return new PassthroughFilter();
	}

	/// <summary>
	/// ChosenCode is split by azel and azen into the two values Provider resolves against Scope.
	/// Without a prior GetVersion call, ChosenCode is 0.
	/// </summary>
	public override IBlockCodec CreateHandle()
	{
		int first = StreamIO.azel(ChosenCode);
		int second = StreamIO.azen(ChosenCode);
		return Provider.Resolve(Scope, first, second);
	}

	public virtual bze GetState()
	{
		return new bze(0L, StreamIO.azds);
	}
}

/*
 * Owns lazily built parsers, format options and evaluation contexts for one workbook, and decides
 * when to dispose them using two flag sets. Callers record what they need with SetState or
 * MergeState, take objects through the Get methods, and hand flags back with ReleaseFlags or
 * ClearFlags. Those two dispose an object group once its flag group is no longer wanted. Each
 * object is built with the mode in effect when it is first requested and is reused until disposed.
 * Dispose clears all flags with release turned on.
 */
using System;
using System.Diagnostics;

internal sealed class ChangeNotifier : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private readonly Workbook workbook;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HandleToken requestedFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HandleToken activeFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ParseMode2 mode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FormulaParser sender;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FormulaParser alternateSender;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FormatOptions2 receiver;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private FormatOptions2 alternateReceiver;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EvalContext agreement;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private EvalContext probe;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal static int ActiveCount;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object state;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly byte[] buffer;

	internal HandleToken GetRequestedFlags()
	{
		return requestedFlags;
	}

	internal HandleToken GetActiveFlags()
	{
		return activeFlags;
	}

	internal ParseMode2 GetMode()
	{
		return mode;
	}

	/// <summary>
	/// requestedFlags is replaced while activeFlags only gains bits, so bits added earlier stay
	/// active until they are released or cleared.
	/// </summary>
	internal void SetState(HandleToken flags, ParseMode2 newMode)
	{
		requestedFlags = flags;
		activeFlags |= flags;
		mode = newMode;
	}

	internal void MergeState(HandleToken flags, ParseMode2 newMode)
	{
		activeFlags |= flags;
		mode = newMode;
	}

	/// <summary>
	/// With release set, each object group named in flags is disposed whatever is still requested.
	/// The flags then leave requestedFlags, and activeFlags is reset to it, which also drops bits
	/// added only through MergeState.
	/// </summary>
	internal void ClearFlags(HandleToken flags, bool release)
	{
		if (release)
		{
			if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkfu))
			{
				if (receiver != null)
				{
					receiver.Dispose();
					receiver = null;
				}
				if (alternateReceiver != null)
				{
					alternateReceiver.Dispose();
					alternateReceiver = null;
				}
			}
			if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkhd))
			{
				if (sender != null)
				{
					sender.Dispose();
					sender = null;
				}
				if (alternateSender != null)
				{
					alternateSender.Dispose();
					alternateSender = null;
				}
			}
			if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkiv) && agreement != null)
			{
				agreement.Dispose();
				agreement = null;
			}
			if (FlagHelper.IsMarked(flags) && probe != null)
			{
				probe.Dispose();
				probe = null;
			}
		}
		requestedFlags = (HandleToken)((int)requestedFlags & ~(int)flags);
		activeFlags = requestedFlags;
	}

	/// <summary>
	/// A group is disposed only when it is named in flags and is no longer in requestedFlags.
	/// requestedFlags itself is left as it is; only activeFlags loses the given bits.
	/// </summary>
	internal void ReleaseFlags(HandleToken flags)
	{
		if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkfu) && !FlagHelper.HasAnyFlag(requestedFlags, LayoutFlags.pkfu))
		{
			if (receiver != null)
			{
				receiver.Dispose();
				receiver = null;
			}
			if (alternateReceiver != null)
			{
				alternateReceiver.Dispose();
				alternateReceiver = null;
			}
		}
		if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkhd) && !FlagHelper.HasAnyFlag(requestedFlags, LayoutFlags.pkhd))
		{
			if (sender != null)
			{
				sender.Dispose();
				sender = null;
			}
			if (alternateSender != null)
			{
				alternateSender.Dispose();
				alternateSender = null;
			}
		}
		if (FlagHelper.HasAnyFlag(flags, LayoutFlags.pkiv) && !FlagHelper.HasAnyFlag(requestedFlags, LayoutFlags.pkiv) && agreement != null)
		{
			agreement.Dispose();
			agreement = null;
		}
		if (FlagHelper.IsMarked(flags) && !FlagHelper.IsMarked(requestedFlags) && probe != null)
		{
			probe.Dispose();
			probe = null;
		}
		activeFlags = (HandleToken)((int)activeFlags & ~(int)flags);
	}

	internal bool IsOwnReceiver(FormatOptions2 candidate)
	{
		if (candidate != receiver)
		{
			return candidate == alternateReceiver;
		}
		return true;
	}

	internal bool IsOwnSender(FormulaParser candidate)
	{
		if (candidate != sender)
		{
			return candidate == alternateSender;
		}
		return true;
	}

	/// <summary>
	/// Besides identity with agreement or probe, a candidate also counts as owned when it shares
	/// the same akqh instance with either of them.
	/// </summary>
	internal bool IsOwnAgreement(EvalContext candidate)
	{
		if (candidate != agreement && candidate != probe)
		{
			if (agreement != null && object.ReferenceEquals(candidate.akqh, agreement.akqh))
			{
				return true;
			}
			if (probe != null && object.ReferenceEquals(candidate.akqh, probe.akqh))
			{
				return true;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Mode is read only at creation: in modes pvax and pvaw the new object gets bkyh false. A
	/// later mode change does not rebuild an existing receiver, and GetSender follows the same
	/// rule.
	/// </summary>
	internal FormatOptions2 GetReceiver(bool alternate)
	{
		if (alternate)
		{
			if (alternateReceiver == null)
			{
				alternateReceiver = new FormatOptions2(workbook, mode, true);
				if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
				{
					alternateReceiver.bkyh = false;
				}
			}
			return alternateReceiver;
		}
		if (receiver == null)
		{
			receiver = new FormatOptions2(workbook, mode, false);
			if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
			{
				receiver.bkyh = false;
			}
		}
		return receiver;
	}

	internal FormulaParser GetSender(bool alternate)
	{
		if (alternate)
		{
			if (alternateSender == null)
			{
				alternateSender = new FormulaParser(workbook, mode, true);
				if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
				{
					alternateSender.bkyh = false;
				}
			}
			return alternateSender;
		}
		if (sender == null)
		{
			sender = new FormulaParser(workbook, mode, false);
			if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
			{
				sender.bkyh = false;
			}
		}
		return sender;
	}

	/// <summary>
	/// An existing context is kept when its akqh.yuq.caqt accepts the new options, and yvj is then
	/// called on its akqh. Otherwise it is disposed and rebuilt with the new options.
	/// </summary>
	internal EvalContext GetAgreement(CalculationOptions options)
	{
		if (agreement == null)
		{
			agreement = new EvalContext(workbook, ContextKind.pnpf, options);
			if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
			{
				agreement.bkyh = false;
			}
		}
		else if (!agreement.akqh.yuq.caqt(options))
		{
			agreement.Dispose();
			agreement = new EvalContext(workbook, ContextKind.pnpf, options);
			if (mode == ParseMode2.pvax || mode == ParseMode2.pvaw)
			{
				agreement.bkyh = false;
			}
		}
		else
		{
			agreement.akqh.yvj();
		}
		return agreement;
	}

	internal bool HasActiveFlags()
	{
		return FlagHelper.IsMarked(activeFlags);
	}

	/// <summary>
	/// The probe ignores caller options and is built with caqg true and caqh false, without the
	/// mode check the other getters apply. On reuse, yvj is called on its akqh, as in GetAgreement.
	/// </summary>
	internal EvalContext GetProbe()
	{
		if (probe == null)
		{
			CalculationOptions options = new CalculationOptions();
			options.caqg = true;
			options.caqh = false;
			probe = new EvalContext(workbook, ContextKind.pnpf, options);
		}
		else
		{
			probe.akqh.yvj();
		}
		return probe;
	}

	/// <summary>
	/// Only the low 20 bits of flags count, and all of them must be active. Example: flags
	/// 0x00300003 give mask 0x3, so bits 0 and 1 must both be set.
	/// </summary>
	internal bool HasFlags(ModeKind4 flags)
	{
		int mask = (int)flags & 0xFFFFF;
		return ((int)activeFlags & mask) == mask;
	}

	/// <summary>
	/// Only the top 12 bits take part (-1048576 is 0xFFF00000), and one shared bit is enough.
	/// Example: active 0x00100001 with flags 0x00100000 gives true; with flags 0x00000001 it gives
	/// false.
	/// </summary>
	internal bool HasMaskedFlags(LayoutFlags flags)
	{
		return ((int)activeFlags & -1048576 & (int)flags) != 0;
	}

	public void Dispose()
	{
		ClearFlags((HandleToken)(-1), true);
	}

	/// <summary>
	/// This method and the ones below pack the instance and their argument into an object array and
	/// pass it, with a fixed key, to the handler from EmbeddedResourceLoader. The result is cast to
	/// the declared return type, so a result of any other type throws InvalidCastException.
	/// </summary>
	internal string ComputeTag(byte[] input)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = input;
		return (string)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "IRH[q5sRfW", args);
	}

	private bool IsSet(int index)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = index;
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "mR0Q75sRfX", args);
	}

	internal bool[] GetFlagArray(int count)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = count;
		return (bool[])EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "P!hf05sRfU", args);
	}

	internal CryptoContext CreateContext()
	{
		object[] args = new object[1];
		args[0] = this;
		return (CryptoContext)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "7RTa95sRfY", args);
	}

	internal string GetNameAt(int index)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = index;
		return (string)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), "#=M'O5sRfZ", args);
	}

	/// <summary>
	/// Uses bjmc instead of bjlw and returns nothing.
	/// </summary>
	internal void Publish(object message)
	{
		object[] args = new object[2];
		args[0] = this;
		args[1] = message;
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), "-q$Qp5sRf_", args);
	}
}

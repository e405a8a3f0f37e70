/// <summary>
/// Turns the mode code from StreamIO.GetModeCode(Mode) into a source or a store object. GetSource
/// returns null for codes 11 and 20 and sends four other code groups to parameterless hooks that
/// throw ProtocolException2 unless a subclass overrides them. GetStore sends its own code groups to
/// the int-taking factories, which pass Entries with either the fallback owner or Validator and the
/// two options, and builds a PayloadContainer for code 1. The two overload sets share names but are
/// reached from different codes; for example, code 3 means leading for a source and trailing for a
/// store. Any unlisted code throws.
/// </summary>
abstract class SequenceBuilderBase : BaseCodecContext
{
	protected virtual IDigestProvider CreateLeading()
	{
		throw new ProtocolException2((byte)80);
	}
	
	protected virtual IDigestProvider CreateTrailing()
	{
		throw new ProtocolException2((byte)80);
	}
	
	protected virtual ITransformer CreateSeparator()
	{
		throw new ProtocolException2((byte)80);
	}
	
	protected virtual IDigestProvider CreateTerminal()
	{
		throw new ProtocolException2((byte)80);
	}
	
	protected virtual CodeSpec GetFallbackOwner()
	{
		return StyleCatalog.DuodenaryStyle;
	}
	
	public override ValueNode GetSource()
	{
		switch (StreamIO.GetModeCode(Mode))
		{
			case 11:
			case 20:
			{
				return null;
			}
			
			case 3:
			{
				return CreateLeading();
			}
			
			case 17:
			{
				return CreateTrailing();
			}
			
			case 1:
			{
				return CreateSeparator();
			}
			
			case 5:
			case 19:
			{
				return CreateTerminal();
			}
			
			default:
			{
				throw new ProtocolException2((byte)80);
			}
		}
	}
	
	public override IDocumentSerializer GetStore()
	{
		int mode = StreamIO.GetModeCode(Mode);
		
		switch (mode)
		{
			case 7:
			case 9:
			case 11:
			{
				return CreateLeading(mode);
			}
			
			case 3:
			case 5:
			{
				return CreateTrailing(mode);
			}
			
			case 16:
			case 18:
			case 20:
			{
				return CreateTerminal(mode);
			}
			
			case 17:
			case 19:
			{
				return CreateSeparator(mode);
			}
			
			case 1:
			{
				return CreateEmptyEnumerator();
			}
			
			case 2:
			case 4:
			case 6:
			case 8:
			case 10:
			case 12:
			case 13:
			case 14:
			case 15:
			default:
			{
				throw new ProtocolException2((byte)80);
			}
		}
	}
	
	protected virtual IDocumentSerializer CreateLeading(int mode)
	{
		return new ResponseHandler(mode, Entries, null, GetFallbackOwner());
	}
	
	protected virtual IDocumentSerializer CreateTrailing(int mode)
	{
		return new SecureEnvelope(mode, Entries, null, GetFallbackOwner());
	}
	
	protected virtual IDocumentSerializer CreateTerminal(int mode)
	{
		return new GroupResult(mode, Entries, Validator, FirstOption, SecondOption);
	}
	
	protected virtual IDocumentSerializer CreateSeparator(int mode)
	{
		return new OrderResult(mode, Entries, Validator, FirstOption, SecondOption);
	}
	
	protected virtual IDocumentSerializer CreateEmptyEnumerator()
	{
		return new PayloadContainer(Entries);
	}
}

/// <summary>
/// Maps algorithm names to handler objects built once in the static constructor. Each dispatch
/// method passes the caller's name through Base64Codec.aeep, takes the matching entry and calls its
/// vsq: true for a request, false for a response. It then casts the result to ArchiveStore or
/// ResponseResult, and a name with no entry raises ArgumentException.
/// </summary>
internal sealed class HandlerRegistry
{
	private static readonly System.Collections.IDictionary handlers;

	static HandlerRegistry()
	{
		// The static constructor fills the table before either dispatch method can run.
		handlers = StreamUtil.CreateDictionary();
		handlers.Add((object)StringPool.Lookup(-188374419), (object)new ContextFactory(StringTags.tagNine));
		handlers.Add((object)StringPool.Lookup(-188374441), (object)new ContextFactory(AesAlgorithms.axbo));
		handlers.Add((object)StringPool.Lookup(-188374469), (object)new ContextFactory(AesAlgorithms.axbl));
		handlers.Add((object)StringPool.Lookup(-188374289), (object)new ContextFactory(AesAlgorithms.axbm));
		handlers.Add((object)StringPool.Lookup(-188374317), (object)new ContextFactory(AesAlgorithms.axbn));
	}

	public static ArchiveStore DispatchRequest(string algorithm, CipherParameters parameters)
	{
		// Lookup uses the aeep form of the name, not the raw string.
		CommandHandler handler = (CommandHandler)handlers[(object)Base64Codec.aeep(algorithm)];
		if (handler == null)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188374393) + algorithm + StringPool.Lookup(-188374370));
		}
		// The flag selects the request path; DispatchResponse sends false to the same handler.
		return (ArchiveStore)handler.vsq(true, parameters);
	}

	public static ResponseResult DispatchResponse(string algorithm, CipherParameters parameters)
	{
		CommandHandler handler = (CommandHandler)handlers[(object)Base64Codec.aeep(algorithm)];
		if (handler == null)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188374393) + algorithm + StringPool.Lookup(-188373641));
		}
		return (ResponseResult)handler.vsq(false, parameters);
	}
}

/*
 * Holds an immutable set of session inputs, validated once in the constructor and exposed through
 * getters. Only version 1 is accepted. Every argument except name must be non-null, and a
 * ConnectionOptions buffer is derived from the key store at construction.
 */
using System;

internal sealed class SessionContext
{
	private readonly int version;

	private readonly EncodingSpec keyStore;

	private readonly ConnectionOptions buffer;

	private readonly DataStream sourceStream;

	private readonly HyhCollection transformOptions;

	private readonly string name;

	private readonly ItemCollection4 settings;

	private readonly Logger logger;

	internal SessionContext(int version, EncodingSpec keyStore, DataStream sourceStream, HyhCollection transformOptions, string name, ItemCollection4 settings, Logger logger)
	{
		// Any version other than 1 is rejected, with the version number as the exception text.
		if (version != 1)
		{
			throw new ArgumentErrorException(StringFormatter.FormatIntText(version));
		}
		if (keyStore == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187774694));
		}
		if (sourceStream == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187774481));
		}
		if (transformOptions == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187774480));
		}
		if (settings == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187774523));
		}
		if (logger == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-187774514));
		}
		this.version = version;
		this.keyStore = keyStore;
		// Derived from keyStore with a fixed 24, so the buffer always corresponds to the key store
		// given here.
		buffer = new ConnectionOptions(keyStore, 24);
		this.sourceStream = sourceStream;
		this.transformOptions = transformOptions;
		// name is the only argument not checked and may be null.
		this.name = name;
		this.settings = settings;
		this.logger = logger;
	}

	internal int GetVersion()
	{
		return version;
	}

	internal EncodingSpec GetKeyStore()
	{
		return keyStore;
	}

	internal ConnectionOptions GetBuffer()
	{
		return buffer;
	}

	internal DataStream GetSourceStream()
	{
		return sourceStream;
	}

	internal HyhCollection GetTransformOptions()
	{
		return transformOptions;
	}

	internal string GetName()
	{
		return name;
	}

	internal ItemCollection4 GetSettings()
	{
		return settings;
	}

	internal Logger GetLogger()
	{
		return logger;
	}

	public override string ToString()
	{
		// The text is a pooled prefix followed by the version number.
		return StringPool.Lookup(-187774509) + version;
	}
}

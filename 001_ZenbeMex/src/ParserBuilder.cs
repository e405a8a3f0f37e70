/*
 * Collects a body path, an encoding or encryption setting and extra resources, then ReadDocument
 * packs them with a stream and optional metadata into a SignedDocument. The string overload wraps
 * the path in a ResourceKey2, key overloads resolve it to a CertificateChain through the
 * IPathResolver, and every overload ends in the CertificateChain version with three arguments.
 * Setters are meant to be called before reading, since values are read from the fields at that
 * point.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using ZenbeMex;
using ZenbeMex.Saving;

internal sealed class ParserBuilder
{
	private readonly IPathResolver mFileAttributes;
	private ResourceKey2 mBodyPath;
	private FontSource mLobFallbackPolicy;

	/// <summary>
	/// Without an argument the resolver is PropertyRegistry.Instance.
	/// </summary>
	public ParserBuilder() : this((IPathResolver)PropertyRegistry.Instance)
	{
	}
	private readonly OrderedEntryStore mOptions = new OrderedEntryStore();
	public ParserBuilder(IPathResolver dualWriterProvider)
	{
		// Rejecting null here means later ResolveByKey calls need no check.
		if (dualWriterProvider == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077847709));
		}

		mFileAttributes = dualWriterProvider;
	}
	public void SetFileName(ResourceKey2 id)
	{
		mBodyPath = id;
	}
	public void SetFileName(string path)
	{
		SetFileName(new ResourceKey2(path));
	}
	public void SetEncoding(FontSource id)
	{
		mLobFallbackPolicy = id;
	}
	/// <summary>
	/// The flag is turned into a FontSource and stored in the same field as SetEncoding, so
	/// whichever of the two is called last wins.
	/// </summary>
	public void SetIsEncrypted(bool value)
	{
		SetEncoding(FontSource.FromBoolean(value));
	}
	/// <summary>
	/// Both AddResource overloads feed the same store, whose contents reach every later
	/// ReadDocument call.
	/// </summary>
	public void AddResource(ResourceKey2 path, bool abortOnFail, NodeBase2 md)
	{
		mOptions.AddOrUpdate(path, abortOnFail, md);
	}
	public void AddResource(ResourceKey2 path, bool abortOnFail, byte[] md)
	{
		mOptions.AddOrUpdate(path, abortOnFail, md);
	}

	public SignedDocument ReadDocument(string path, byte[] subStream)
	{
		return ReadDocument(path, subStream, null);
	}
	public SignedDocument ReadDocument(string path, byte[] subStream, BigNumber metaData)
	{
		// Checked before building the ResourceKey2; the ResourceKey2 overloads do no null check of
		// their own.
		if (path == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077847656));
		}

		return ReadDocument(new ResourceKey2(path), subStream, metaData);
	}

	public SignedDocument ReadDocument(ResourceKey2 path, byte[] subStream)
	{
		return ReadDocument(path, subStream, null);
	}

	public SignedDocument ReadDocument(ResourceKey2 path, byte[] subStream, BigNumber metaData)
	{
		return ReadDocument(mFileAttributes.ResolveByKey(path), subStream, metaData);
	}

	public SignedDocument ReadDocument(CertificateChain outStream, byte[] subStream)
	{
		return ReadDocument(outStream, subStream, null);
	}

	public SignedDocument ReadDocument(CertificateChain outStream, byte[] subStream, BigNumber metaData)
	{
		if (outStream == null)
		{
			throw new System.ArgumentNullException(StringTable2.Lookup(-2077847659));
		}

		omn subStreamFmt = new omn(outStream, subStream);
		// Missing metadata gives a null header, and an empty store gives a null template rather
		// than an empty snapshot.
		HeaderBlock rt = metaData == null ? null : new HeaderBlock(metaData);
		OrderedMap2 template = mOptions.IsEmpty() ? null : mOptions.GetSnapshot();
		// The body path and encoding keep their default values if their setters were never called.
		return new SignedDocument(new SerializedState2(subStreamFmt, mBodyPath, rt, mLobFallbackPolicy, template));
	}
}

/*
 * Holds at most one metadata bridge per handled type and per metadata kind, indexing each one in
 * two dictionaries under a shared lock. The Register methods wrap a source in the matching handler
 * and pass it to AddBridge, GetBridge looks a bridge up by type, and ProcessStream reloads the
 * modified bridges from a single stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalnoRas.Metadata;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Audio;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Formats.Video;
using GalnoRas.Metadata.Standards.Exif;
using GalnoRas.Metadata.Standards.Iptc;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class MetadataBridgeRegistry
{
	public MetadataBridgeRegistry()
	{
		this.bridgesByType = new Dictionary<Type, MetadataReaderBase>();
		this.bridgesByKind = new Dictionary<MetadataType, MetadataReaderBase>();
	}

	public void RegisterAviHeader(AviHeaderSource a)
	{
		this.AddBridge<AviHeader>(new AviHeaderExtractor(a));
	}

	public void RegisterXmpPacket(IXmpHolder a)
	{
		this.AddBridge<XmpPacketWrapper>(new XmpMetadataHandler2(a));
	}

	public void RegisterExif(IExifHolder a)
	{
		this.AddBridge<ExifPackage>(new ExifBridge(a));
	}

	public void RegisterIptc(IIptcSource a)
	{
		this.AddBridge<IptcRecordSet>(new IptcRecordSetWrapper(a));
	}

	public void RegisterImageResources(IImageResources a)
	{
		this.AddBridge<ImageResourcePackage>(new ImageResourceBlockHandler(a));
	}

	public void RegisterId3Tags(IId3Source a)
	{
		// ID3 sources get a handler chosen by their reported version; any other metadata type
		// throws InvalidOperationException and registers nothing.
		if (a.GetMetadataType() == MetadataType.ID3V1)
		{
			this.AddBridge<ID3V1Tag>(new Id3V1Handler(a));
			return;
		}
		if (a.GetMetadataType() == MetadataType.ID3V2)
		{
			this.AddBridge<ID3V2Tag>(new Id3V2TagHandler(a));
			return;
		}
		throw new InvalidOperationException("Incorrect container type");
	}

	public void RegisterLyrics(IMetadataTag a)
	{
		this.AddBridge<LyricsTag>(new LyricsTagAccessor(a.MetadataType(), a));
	}

	public void RegisterApe(IApeMetadata a)
	{
		this.AddBridge<ApePackage>(new ApePackageHandler(a.Kind(), a));
	}

	public void RegisterMov(IMovieMetadata a)
	{
		this.AddBridge<MovPackage>(new MovMetadataHandler(a));
	}

	public void ProcessStream(Stream a)
	{
		// Holds the same lock as registration, so no bridge can be added while loading. Only
		// bridges whose IsModified is true call Load, each on the same stream in the dictionary's
		// enumeration order, with no position reset between them here.
		object obj = this.syncRoot;
		bool flag = false;
		try
		{
			Monitor.Enter(obj, ref flag);
			foreach (MetadataReaderBase metadataBridge in this.bridgesByKind.Values)
			{
				if (metadataBridge.IsModified())
				{
					metadataBridge.Load(a);
				}
			}
		}
		finally
		{
			if (flag)
			{
				Monitor.Exit(obj);
			}
		}
	}

	/// <summary>
	/// Returns null when no bridge was registered for T.
	/// </summary>
	public ProviderBase2<T> GetBridge<T>()
	{
		Type typeFromHandle = typeof(T);
		object obj = this.syncRoot;
		ProviderBase2<T> result;
		lock (obj)
		{
			if (!this.bridgesByType.ContainsKey(typeFromHandle))
			{
				result = null;
			}
			else
			{
				result = (ProviderBase2<T>)this.bridgesByType[typeFromHandle];
			}
		}
		return result;
	}

	public void AddBridge<T>(ProviderBase2<T> a)
	{
		Type typeFromHandle = typeof(T);
		object obj = this.syncRoot;
		lock (obj)
		{
			// Both keys are checked before either Add, so a duplicate kind or type throws and
			// leaves the registry unchanged; the same object is then stored under both keys.
			if (this.bridgesByKind.ContainsKey(a.MetadataKind()) || this.bridgesByType.ContainsKey(typeFromHandle))
			{
				throw new GalnoRasMetadataException("Metadata bridge already exists: " + a.MetadataKind().ToString());
			}
			this.bridgesByType.Add(typeFromHandle, (MetadataReaderBase)a);
			this.bridgesByKind.Add(a.MetadataKind(), (MetadataReaderBase)a);
		}
	}

	private readonly Dictionary<Type, MetadataReaderBase> bridgesByType;

	private readonly Dictionary<MetadataType, MetadataReaderBase> bridgesByKind;

	private readonly object syncRoot = new object();
}

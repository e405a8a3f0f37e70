/*
 * Writes a MetaImage through a StreamContainer. When the container is owned, output first goes to
 * a temporary file, which is then compressed into the original container under an entry named from
 * the image's file format. Save swaps the containers, runs the write step, and always calls
 * Dispose from its finally block to restore the original.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;
using SelneNo.FileFormats.Emf;
internal abstract class MetaImageContainerBase : haj<MetaImage>, IDisposable
{
	/// <summary>
	/// Holds the caller's container while Save writes to the temporary one; it is null outside
	/// Save.
	/// </summary>
	private StreamContainer previousContainer;

	private MetaImage metaImage;

	private StreamContainer container;

	private bool isOwned;

	public MetaImageContainerBase(MetaImage image, StreamContainer streamContainer, bool owned)
	{
		SetMetaImage(image);
		SetContainer(streamContainer);
		SetIsOwned(owned);
	}

	public MetaImage GetMetaImage()
	{
		return metaImage;
	}

	public void SetMetaImage(MetaImage value)
	{
		metaImage = value;
	}

	public StreamContainer GetContainer()
	{
		return container;
	}

	public void SetContainer(StreamContainer value)
	{
		container = value;
	}

	public bool GetIsOwned()
	{
		return isOwned;
	}

	public void SetIsOwned(bool value)
	{
		isOwned = value;
	}

	public static void Log(MetaImage image, MetaImageContainerBase owner)
	{
		BridgeInvoker invoker = Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd();
		invoker.cxyk(Resources.OpenResource(), StringDecoder.DecodeString(312611232), image, owner);
	}

	public void Dispose()
	{
		// For an owned container, this disposes the current one and puts back the container Save
		// stashed; an unowned container is left untouched.
		if (GetIsOwned())
		{
			GetContainer()?.Dispose();
			SetContainer(previousContainer);
			previousContainer = null;
		}
	}

	public void Save()
	{
		try
		{
			if (GetIsOwned())
			{
				previousContainer = GetContainer();
				SetContainer(new StreamContainer(new TempFileStream((string)null, true, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None), true));
			}
			__na04d5e5a5dee531e0976757f(GetMetaImage());
			if (GetIsOwned())
			{
				GetContainer().Position = 0L;
				FileFormat fileFormat = GetMetaImage().FileFormat;
				string entryName = StringDecoder.DecodeString(312996728) + fileFormat.ToString().ToLower();
				StreamContainerHelper.WriteCompressed(GetContainer().Stream, previousContainer.Stream, entryName);
			}
		}
		finally
		{
			Dispose();
		}
	}
}

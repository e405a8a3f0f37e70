/// <summary>
/// Caches the XMP packet of an IXmpHolder and tracks whether it was replaced or edited, so that
/// changes can be written back. GetPackage and Package fetch the packet lazily the first time;
/// unless GetCachedFlag returns true, that first load keeps only the first two packages before
/// calling CommitStore. After loading, HasPackage answers from the cache instead of asking the
/// holder. SetPackage and IsReadOnly both mark the handler changed through ReplacePacket,
/// IsReadOnly with null. Load(Stream) does nothing without changes; otherwise it binds an
/// IAtomContainer holder to the stream, writes the packet, resets the stream, accepts changes only
/// if the active stream is still the given one, and wraps any failure in GalnoRasMetadataException.
/// </summary>
internal class XmpMetadataHandler2 : ProviderBase2<GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper>
{
	private readonly IXmpHolder xmpHolder;
	private bool isLoaded;
	private bool isChanged;
	private GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper packet;
	public XmpMetadataHandler2(IXmpHolder holder)
	{
	    xmpHolder = holder;
	}
	public override GalnoRas.Metadata.Common.MetadataType MetadataKind()
	{
	    return GalnoRas.Metadata.Common.MetadataType.Xmp;
	}
	public IXmpHolder GetPackageSource()
	{
	    return xmpHolder;
	}
	public override GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper GetPackage()
	{
	    return LoadPacket(false);
	}
	public override GalnoRas.Metadata.Common.MetadataPackage Package()
	{
	    return LoadPacket(false);
	}
	public override bool HasPackage()
	{
	    if (isLoaded)
	    {
	        return packet != null;
	    }
	    return xmpHolder.HasXmpPacket();
	}
	public override bool SetPackage(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper package)
	{
	    ReplacePacket(package);
	    return true;
	}
	public override bool IsReadOnly()
	{
	    ReplacePacket(null);
	    return true;
	}
	public override bool HasChanges()
	{
	    if (isChanged)
	    {
	        return true;
	    }
	    if (packet == null)
	    {
	        return false;
	    }
	    return packet.HasPendingChanges();
	}
	public override void Load(System.IO.Stream stream)
	{
	    if (!HasChanges())
	    {
	        return;
	    }
	    try
	    {
	        IAtomContainer container = xmpHolder as IAtomContainer;
	        if (container != null)
	        {
	            container.SetStream(stream);
	        }
	        WritePacket();
	        if (container != null)
	        {
	            container.ResetStream();
	            if ((object)container.ActiveStream() == (object)stream)
	            {
	                AcceptChanges();
	            }
	        }
	    }
	    catch
	    {
	        throw new GalnoRas.Metadata.Exceptions.GalnoRasMetadataException("Could not apply changes");
	    }
	}
	protected void WritePacket()
	{
	    if (packet != null && packet.GetPackageCount() > 0)
	    {
	        xmpHolder.SetXmpPacket(packet);
	        return;
	    }
	    xmpHolder.IsXmpDirty();
	}
	protected void AcceptChanges()
	{
	    isChanged = false;
	    if (packet != null)
	    {
	        packet.CommitStore();
	    }
	}
	protected void Reset()
	{
	    isLoaded = false;
	    isChanged = false;
	    packet = null;
	}
	private GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper CreateEmptyPacket()
	{
	    GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper wrapper = new GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper();
	    wrapper.CommitStore();
	    return wrapper;
	}
	private GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper LoadPacket(bool createIfMissing)
	{
	    if (!isLoaded)
	    {
	        packet = xmpHolder.XmpPacket();
	        isLoaded = true;
	        if (packet != null)
	        {
	            if (!GetCachedFlag())
	            {
	                TrimPackages(packet, 2);
	            }
	            packet.CommitStore();
	        }
	    }
	    if (packet == null & createIfMissing)
	    {
	        packet = CreateEmptyPacket();
	    }
	    return packet;
	}
	private void ReplacePacket(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper package)
	{
	    isLoaded = true;
	    isChanged = true;
	    packet = package;
	    if (packet != null)
	    {
	        packet.CommitStore();
	        packet.ReplaceAll();
	    }
	}
	private void TrimPackages(GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper wrapper, int keepCount)
	{
	    GalnoRas.Metadata.Standards.Xmp.XmpPackage[] packages = wrapper.Packages;
	    for (int i = packages.Length - 1; i > keepCount - 1; i--)
	    {
	        wrapper.RemovePackage(packages[i]);
	    }
	}
}

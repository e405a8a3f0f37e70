/// <summary>
/// Holds one service node's settings: its node index, the index of the node with the log sink, its
/// search services, and its host and port. The settings can be built from values, read from a
/// binary stream or read from XML. The setters are private, so the values are fixed once a
/// constructor has run. The binary reader and Serialize both use the order node index, log-sink
/// index, service count, each service, nullable host string, port. The XML reader and SaveTo share
/// the element names, with services under Services/Service. AsReadOnly wraps the list without
/// copying it, so a caller's later changes show through.
/// </summary>
internal sealed class ServiceNodeConfig
{
    private int _nodeIndex;
    private int _nodeIndexWithLogSink;
    private System.Collections.ObjectModel.ReadOnlyCollection<SearchService> _services;
    private string _hostNameOrAddress;
    private int _port;

    internal ServiceNodeConfig(
        int nodeIndex,
        int nodeIndexWithLogSink,
        System.Collections.Generic.List<SearchService> services,
        string hostNameOrAddress,
        int port)
    {
        setNodeIndex(nodeIndex);
        setNodeIndexWithLogSink(nodeIndexWithLogSink);
        setServices(services.AsReadOnly());
        setHostNameOrAddress(hostNameOrAddress);
        setPort(port);
    }

    internal ServiceNodeConfig(System.IO.Stream sourceStream)
    {
        setNodeIndex(BinarySerializer.ReadVarInt(sourceStream));
        setNodeIndexWithLogSink(BinarySerializer.ReadVarInt(sourceStream));
        int count = BinarySerializer.ReadVarInt(sourceStream);
        System.Collections.Generic.List<SearchService> services = new System.Collections.Generic.List<SearchService>();
        for (int idx = 0; idx < count; idx++)
        {
            SearchService service = SearchService.ReadFromStream(sourceStream);
            services.Add(service);
        }

        setServices(services.AsReadOnly());
        setHostNameOrAddress(BinarySerializer.ReadNullableString(sourceStream));
        setPort(BinarySerializer.ReadVarInt(sourceStream));
    }

    internal ServiceNodeConfig(XmlElementReader reader)
    {
        setNodeIndex(reader.GetRequiredInt("NodeIndex"));
        setNodeIndexWithLogSink(reader.GetRequiredInt("NodeIndexWithLogSink"));
        System.Collections.Generic.List<SearchService> services = new System.Collections.Generic.List<SearchService>();
        foreach (XmlElementReader serviceReader in reader.FindChild("Services").GetChildren("Service"))
        {
            SearchService service = SearchService.CreateFromSettings(serviceReader);
            services.Add(service);
        }

        setServices(services.AsReadOnly());
        setHostNameOrAddress(reader.GetRequiredString("HostNameOrAddress"));
        setPort(reader.GetRequiredInt("Port"));
    }

    internal int NodeIndex()
    {
        return this._nodeIndex;
    }

    private void setNodeIndex(int value)
    {
        this._nodeIndex = value;
    }

    internal int NodeIndexWithLogSink()
    {
        return this._nodeIndexWithLogSink;
    }

    private void setNodeIndexWithLogSink(int value)
    {
        this._nodeIndexWithLogSink = value;
    }

    internal System.Collections.ObjectModel.ReadOnlyCollection<SearchService> Services()
    {
        return this._services;
    }

    private void setServices(System.Collections.ObjectModel.ReadOnlyCollection<SearchService> value)
    {
        this._services = value;
    }

    internal string HostNameOrAddress()
    {
        return this._hostNameOrAddress;
    }

    private void setHostNameOrAddress(string value)
    {
        this._hostNameOrAddress = value;
    }

    internal int Port()
    {
        return this._port;
    }

    private void setPort(int value)
    {
        this._port = value;
    }

    internal void SaveTo(XmlElementWriter writer)
    {
        writer.AddIntChild("NodeIndex", NodeIndex());
        writer.AddIntChild("NodeIndexWithLogSink", NodeIndexWithLogSink());
        XmlElementWriter servicesWriter = writer.AddChild("Services");
        foreach (SearchService service in Services())
        {
            XmlElementWriter serviceWriter = servicesWriter.AddChild("Service");
            service.SaveSettings(serviceWriter);
        }

        writer.AddTextChild("HostNameOrAddress", HostNameOrAddress());
        writer.AddIntChild("Port", Port());
    }

    internal void Serialize(System.IO.Stream targetStream)
    {
        BinarySerializer.WriteVarInt(NodeIndex(), targetStream);
        BinarySerializer.WriteVarInt(NodeIndexWithLogSink(), targetStream);
        BinarySerializer.WriteVarInt(Services().Count, targetStream);
        for (int idx = 0; idx < Services().Count; idx++)
        {
            Services()[idx].WriteToStream(targetStream);
        }

        BinarySerializer.WriteNullableString(HostNameOrAddress(), targetStream);
        BinarySerializer.WriteVarInt(Port(), targetStream);
    }
}

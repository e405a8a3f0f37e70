/*
 * Exposes the messages of a PST mail store as container items. The store is loaded from the input
 * stream once in the constructor. It is then shared by enumeration and item extraction until
 * disposal releases it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using GalnoRas.Parser.Data;

internal sealed class PstContainerReader : DocumentParserBase, IContainerStream
{
    private PersonalStorage personalStorage;

    public PstContainerReader(ParserInput input, ParserContext context) : base(input, context)
    {
        personalStorage = MailFileLoader.LoadPersonalStorage(input.OpenStream());
    }

    public override bool SupportsFeature(string featureName)
    {
        return featureName == "Container";
    }

    public override IEnumerable<ContainerItem> GetContainers()
    {
        return new ContainerItemEnumerable(this);
    }

    public Stream OpenItemStream(ContainerItem item)
    {
        // Looks the message up by the item's name and writes it into a fresh memory stream. The
        // stream is rewound to 0 so the caller reads from the start; a message that is not found
        // gives null.
        MemoryStream stream = new MemoryStream();
        MapiMessage message = personalStorage.ExtractMessage(item.Name);
        if (message == null)
        {
            return null;
        }
        message.Save(PassThroughStreams.ReturnStreamCopy(stream));
        stream.Position = 0L;
        return stream;
    }

    protected override void DisposeResources(bool disposing)
    {
        if (disposing && personalStorage != null)
        {
            personalStorage.Dispose();
            // Clearing the field makes a second disposal skip the store.
            personalStorage = null;
        }
        base.DisposeResources(disposing);
    }

    private sealed class ContainerItemEnumerable : IEnumerable<ContainerItem>
    {
        private readonly PstContainerReader reader;

        public ContainerItemEnumerable(PstContainerReader reader)
        {
            this.reader = reader;
        }

        public IEnumerator<ContainerItem> GetEnumerator()
        {
            // The store is read from the reader whenever an enumerator is made, not when
            // GetContainers is called.
            return new MessageEnumerator(reader.personalStorage, reader);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

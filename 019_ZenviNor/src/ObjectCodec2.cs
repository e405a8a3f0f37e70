/*
 * Reads and attaches named binary records. ReadEntity fills a NamedBlobRecord from the handler's
 * header in this order: a one-byte name length, that many name characters, a 16-bit data length
 * and that many data bytes. ProcessEntity adds the record to the container of the top stack entry
 * before handing it to the base processing.
 */
using System;

internal sealed class ObjectCodec2 : CodecBase4
{
    /// <summary>
    /// Creates a new record instance.
    /// </summary>
    internal override StyledElement CreateEntity()
    {
        return new NamedBlobRecord();
    }

    /// <summary>
    /// Reads the record name and data.
    /// </summary>
    /// <param name="handler">The handler.</param>
    /// <param name="context">The context.</param>
    /// <returns><c>true</c> if the record was read.</returns>
    internal override bool ReadEntity(IRenderState2 handler, StyledElement context)
    {
        NamedBlobRecord record;
        if (handler == null) return false;
        if ((record = context as NamedBlobRecord) == null) return false;

        if (handler.GetHeader() == null) return false;

        // Any exception turns into false, but a name already set stays on the record when the
        // later data read fails.
        try
        {
            byte nameLength = handler.GetHeader().ReadBytes(1)[0];
            record.SetName(handler.GetHeader().ReadString((int) nameLength));

            ushort dataLength = handler.GetHeader().ReadUInt16();
            record.SetData(handler.GetHeader().ReadBytes(dataLength));
        }
        catch (Exception)
        {
            return false;
        }
        return true;
    }

    internal override bool ProcessEntity( IRenderState2 handler, StyledElement context )
    {
        NamedBlobRecord record;

        if( handler == null )
        {
            return false;
        }

        if ((record = context as NamedBlobRecord) == null)
        {
            return false;
        }

        // With an empty stack the record is not added to any container, but base processing still
        // runs.
        if ( handler.GetStack().Count > 0 )
        {
            handler.GetStack().Peek().GetContainer().Add( record);
        }

        return base.ProcessEntity( handler, context );
    }
}

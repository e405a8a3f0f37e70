/*
 * Copies a value between a container's header and an ebv element. ReadEntity stores the header's
 * value as a uint, and ProcessEntity writes the stored value back as the container's offset.
 */
using System;

internal sealed class UIntHandleSerializer : CodecBase4
{
    internal override StyledElement __n9a9ccbee3cfe3e7b9e39a480()
    {
        return new ebv();
    }

    internal override bool ReadEntity(IRenderState2 container, StyledElement options)
    {
        if (container == null)
        {
            return false;
        }

        ebv rend = options as ebv;
        if (rend == null)
        {
            return false;
        }

        if (container.GetHeader() == null)
        {
            return false;
        }

        // Any exception while reading the header value becomes a false result instead of
        // propagating.
        try
        {
            rend.bcbg((uint)container.GetHeader().__nb8657ea6b4170abd9ef9976c());
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    internal override bool ProcessEntity(IRenderState2 container, StyledElement options)
    {
        // Unlike ReadEntity, a null container throws here rather than returning false.
        if (container == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923393497));
        }
        ebv rend = options as ebv;
        if (rend == null)
        {
            return false;
        }

        container.SetOffset((int)rend.bcbf());
        return true;
    }
}

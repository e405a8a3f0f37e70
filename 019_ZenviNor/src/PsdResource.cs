/*
 * Holds one PSD image resource as an ID, an optional name and its raw bytes; the values are
 * checked once in the constructor and cannot be reassigned from outside afterwards.
 */
using System;

internal sealed class PsdResource
{
    private short m_resourceId;
    private string m_name;
    private byte[] m_rawData;

    internal PsdResource(short resourceId, string name, byte[] rawData)
    {
        // The range is inclusive, so 1000 and 10000 pass while 999 or 10001 throw; the name is
        // never checked and may be null.
        if (resourceId < 1000 || resourceId > 10000)
        {
            throw new ArgumentException("Invalid PSD image resource ID: " + resourceId);
        }

        if (rawData == null)
        {
            throw new ArgumentNullException("rawData");
        }

        SetResourceId(resourceId);
        SetResourceData(rawData);
        SetResourceName(name);
    }

    internal short ResourceId()
    {
        return m_resourceId;
    }

    private void SetResourceId(short value)
    {
        m_resourceId = value;
    }

    internal string ResourceName()
    {
        return m_name;
    }

    private void SetResourceName(string value)
    {
        m_name = value;
    }

    internal byte[] ResourceData()
    {
        // Returns the stored array itself, not a copy.
        return m_rawData;
    }

    private void SetResourceData(byte[] value)
    {
        m_rawData = value;
    }
}

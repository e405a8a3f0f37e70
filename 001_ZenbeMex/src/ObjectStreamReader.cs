/*
 * Reads Certificate2 values from a stream one per ParseNext call, keeping the stream, a saved list
 * and an index so later calls on the same stream resume from the list. A first byte of 0x30 goes
 * to the sequence parser and any other to CONST_ANS1_OID's azny; a sequence led by StyleKeys.cbys
 * yields a list returned entry by entry. ParseAll calls ParseNext until null, and the byte-array
 * methods wrap the bytes in a read-only MemoryStream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Aspose;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class ObjectStreamReader
{
	AlgorithmParameters _artList;
	int _index;
	Stream _curArt;
	public ObjectStreamReader() 
	{
	}
	static readonly ObjectDeserializer CONST_ANS1_OID = 
		new ObjectDeserializer(StringTable.cgza(1246133754));

    private Certificate2 ParseSequence(Asn1Reader asnNode)
    {
        ValueList2 tag = (ValueList2)asnNode.dlyo();
        if (tag.Count > 1 && tag[0] is ItemKey2 && tag[0].Equals((object)StyleKeys.cbys))
        {
            _artList = DomainParameters.FromObject(ValueList2.brye((ValueSource2)tag[1], true)).GetSeed();
            return ParseNextFromList();
        }
        return new Certificate2(ObjectConverter.eioy(tag));
    }

    /// <summary>
    /// Skips entries until one whose data handle is a ValueSource2 with bqrp() of 2; skipped
    /// entries are not revisited, and a null or used-up list gives null.
    /// </summary>
    Certificate2 ParseNextFromList()
    {
        if (null != _artList)
        while (_index < _artList.Count)
        {
            ValueSource2 art2 = _artList[_index++].GetDataHandle() as ValueSource2;
            if (null != art2 && art2.bqrp() == 2)
            {
                return new Certificate2(ObjectConverter.eioy(ValueList2.brye(art2, false)));
            }
        }

        return null;
    }

    Certificate2 ParseRaw(Stream content)
    {
        ValueList2 data = CONST_ANS1_OID.azny(content);
		if (data != null)
		{
			return new Certificate2(ObjectConverter.eioy(data));
		}

        return null;
    }
    public Certificate2 ParseBytes(byte[] content)
    {
        return ParseNext(new MemoryStream(content, /*writable*/false));
    }
    public IList<Certificate2> ParseAllBytes(byte[] content)
    {
        return ParseAll(new MemoryStream(content, /*writable*/false));
    }
    public Certificate2 ParseNext(Stream content)
    {
        if (null == content)
        {
            throw new ArgumentNullException(StringTable.cgza(1246205479));
        }

        if (!content.CanRead)
        {
            throw new ArgumentException(StringTable.cgza(1246205468), StringTable.cgza(1246205427));
        }

        // A new stream drops the saved list and index, so the state belongs to one stream at a
        // time.
        if (null == _curArt)
        {
            _curArt = content;
            _artList = null;
            _index = 0;
        }
        else
        if (_curArt != content)
        {
            _curArt = content;
            _artList = null;
            _index = 0;
        }

        try
        {
            if (null != _artList)
            {
                // A used-up list clears the state and returns null without reading the stream.
                if (_index == _artList.Count)
                {
                    _artList = null;
                    _index = 0;
                    return null;
                }
            
                return ParseNextFromList();
            }

            int lByte = content.ReadByte();
            if (-1 == lByte)
                return null;
            // The byte is only peeked: a seekable stream steps back one, otherwise the stream is
            // wrapped in a RewindableStream given the byte through ennv.
            if (content.CanSeek)
                content.Seek(-1, SeekOrigin.Current);
            else
            {
                RewindableStream read = new RewindableStream(content);
                read.ennv(lByte);
                content = read;
            }

            if (lByte != 0x30)
                return ParseRaw(content);
            return ParseSequence(new Asn1Reader(content));
        }
        catch (DocumentException2)
        {
            throw;
        }
        catch (Exception e)
        {
            throw new DocumentException2(e.ToString());
        }
    }
    public IList<Certificate2> ParseAll(Stream content)
    {
        IList<Certificate2> arts = new List<Certificate2>();
        for (Certificate2 art; null != (art = ParseNext(content)); )
        {
            arts.Add(art);
        }
        return arts;
    }
}

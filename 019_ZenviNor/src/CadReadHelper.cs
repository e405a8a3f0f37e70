/*
 * Reads a drawing stream by picking a reader implementation for the file format and then building
 * entity objects from its code/value pairs. CreateEntityByName maps a type name to a
 * CadEntityTypeName and asks CadObjectRegistry for an instance. ReadEntity then lets that instance
 * consume pairs through ReadCodeValue. When reading stops on code 100, it may switch to a subclass
 * object that copies the fields read so far and keeps reading. The alternateMode flag picks the
 * registry factory, the object read method, and whether the result goes through
 * CadEntityHelper.AdoptEntity.
 */
using System;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadParameters;

internal static class CadReadHelper
{
    public static ICadFileFormatInfo CreateReader(Stream stream, CadFileFormat format, CodePageSettings codePage)
    {
        switch (format)
        {
            case CadFileFormat.Ascii:
                return new AsciiCodeReader(stream, codePage);
            default:
                // Any format other than Ascii or Binary throws, with the format value appended to
                // the message.
                if (format != CadFileFormat.Binary)
                    throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923300858) + format);
                byte[] bytes = new byte[2];
                // The stream must support seeking, because Position is set here and again before
                // each reader is built.
                stream.Position = 22;
                // Reads two bytes at offset 22. For example, bytes 0 and 5 choose
                // ColorIndexReader, while 0 and 0, a nonzero first byte or a short read choose
                // CadBinaryCodeReader. In every case the stream is rewound to 0.
                if (stream.Read(bytes, 0, 2) == 2 && bytes[0] == 0 && bytes[1] != 0)
                {
                    stream.Position = 0;
                    return new ColorIndexReader(new StreamContainer(stream, false), codePage);
                }

                stream.Position = 0;
                return new CadBinaryCodeReader(new StreamContainer(stream, false), codePage);
        }
    }

    public static CadEntityBase CreateEntityByName(string name, bool alternateMode,
        out CadEntityTypeName entityType)
    {
        entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.NONE;
        // Four names are matched against fixed resource strings before the general enum lookup.
        if (name == ResourceStrings2.GetString(-923319785))
            entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.SOLID3D;
        else if (name == ResourceStrings2.GetString(-923319732))
            entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.FACE3D;
        else if (name == ResourceStrings2.GetString(-923300412))
            entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.MULTILEADER;
        else if (name == ResourceStrings2.GetString(-923319533))
            entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.COORDINATIONMODEL;

        if (entityType == ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.NONE)
            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric strings. A null or
                // unmatched name throws, and the catch leaves NONE.
                entityType = (ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName) Enum.Parse(
                    typeof(ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName), name);
            }
            catch (Exception)
            {
                entityType = ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName.NONE;
            }

        // The registry may return null, for example for NONE, and ReadEntity relies on that to
        // detect unknown types.
        var entity = !alternateMode
            ? CadObjectRegistry.dupq(entityType)
            : CadObjectRegistry.dupr(entityType);
        return entity;
    }

    internal static CadCodeValue ReadCodeValue(
        CadObjectBase cadObject,
        ICadFileFormatInfo reader,
        bool alternateMode)
    {
        // Reads with no subclass name and Cad000 as the attribute.
        return CadReadHelper.ReadCodeValue(cadObject, reader, string.Empty, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad000, alternateMode);
    }

    internal static CadCodeValue ReadCodeValue(
        CadObjectBase cadObject,
        ICadFileFormatInfo reader,
        string subclassName,
        ZenviNor.FileFormats.Cad.CadEntityAttribute attribute, bool alternateMode)
    {
        var entityReader = new CadEntityReader(reader, subclassName, attribute);
        if (alternateMode)
        {
            cadObject.__nab840bbb962c5e3a2fc0dc29(entityReader);
        }
        else
        {
            // In the default mode a read failure is printed to the console and then rethrown
            // unchanged, so callers still see the original exception.
            try
            {
                cadObject.__n832b2ed14da4542e2b11e22b(entityReader);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

        // The returned pair is the one at which the object stopped reading, and callers inspect it
        // to decide the next step.
        return entityReader.GetCodeValue();
    }

    internal static CadEntityBase ReadEntity(
        ICadFileFormatInfo reader,
        ref CadCodeValue codeValue,
        bool alternateMode, bool skipUnknown)
    {
        var entity = CadReadHelper.CreateEntityByName(codeValue.Value, alternateMode, out ZenviNor.FileFormats.Cad.CadConsts.CadEntityTypeName entityType);
        if (entity == null)
        {
            // With skipUnknown, pairs are discarded until the next code-0 pair, which codeValue
            // then holds. Without it, codeValue still holds the name pair.
            if (skipUnknown)
                do
                    codeValue = reader.GetVersion();
                while (codeValue.Code != 0);

            return null;
        }

        codeValue = CadReadHelper.ReadCodeValue(entity, reader, alternateMode);
        // Code 100 is where reading stopped, and its value selects a subclass object to continue
        // with.
        if (codeValue.Code == 100)
        {
            if (codeValue.Value == ResourceStrings2.GetString(-923319377))
            {
                // For one fixed marker, a fixed subclass type is tried first. It takes a copy of
                // the fields read so far and then reads on.
                var subclassEntity = CadObjectRegistry.dupu(ResourceStrings2.GetString(-923318324));
                if (subclassEntity != null)
                {
                    subclassEntity.CopyFrom(entity);
                    codeValue = CadReadHelper.ReadCodeValue(subclassEntity, reader, ResourceStrings2.GetString(-923318324),
                        ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad000, alternateMode);
                    // If reading stops on that type's own name, that subclass is kept and reads
                    // again. Otherwise a type named by the first marker takes over a copy of what
                    // was read.
                    if (codeValue.Value == ResourceStrings2.GetString(-923318324))
                    {
                        entity = subclassEntity;
                        codeValue = CadReadHelper.ReadCodeValue(entity, reader, ResourceStrings2.GetString(-923318324),
                            ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad000, alternateMode);
                    }
                    else
                    {
                        var fallbackEntity = CadObjectRegistry.dupu(ResourceStrings2.GetString(-923319377));
                        fallbackEntity.CopyFrom(subclassEntity);
                        entity = fallbackEntity;
                    }
                }
            }
            else
            {
                // For any other marker, the registry type with that name takes a copy and
                // continues. If no type has that name, the original entity is kept.
                var subclassEntity = CadObjectRegistry.dupu(codeValue.Value);
                if (subclassEntity != null)
                {
                    subclassEntity.CopyFrom(entity);
                    codeValue = CadReadHelper.ReadCodeValue(subclassEntity, reader, codeValue.Value,
                        ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad000, alternateMode);
                    entity = subclassEntity;
                }
            }
        }

        // Only the alternate mode passes the result through AdoptEntity, whose return value
        // replaces the entity.
        if (alternateMode)
            entity = CadEntityHelper.AdoptEntity(entity);

        return entity;
    }
}

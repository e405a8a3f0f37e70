/*
 * Serializes a document's macro data to a binary writer as tagged sections between a leading 255
 * byte and a trailing 64 byte. The sections share state: Serialize_VBAReferences and
 * Serialize_Modules append to the blob accumulator, and Serialize_Modules fills the module name
 * list. The later blob and module-name sections write out what was gathered, so the call order in
 * WriteMacros must be kept. Each section writes nothing when its condition or data is absent.
 */
using System.Collections.Generic;
using System.IO;

using ZenbeMex;

internal sealed class MacroStreamWriter
{
    /// <summary>
    /// Document with macros.
    /// </summary>
    private Document mDocument;

    /// <summary>
    /// Stream where the data should be written to.
    /// </summary>
    private BinaryWriter mBinWriter;

    /// <summary>
    /// Accumulator of the stored blobs.
    /// </summary>
    private readonly ByteChunkList mBlobs = new ByteChunkList();

    /// <summary>
    /// List of upper-case module names.
    /// </summary>
    private readonly List<string> mModuleNames = new List<string>();

    public MacroStreamWriter()
    {
    }

    /// <summary>
    /// Serializes macro records of the document.
    /// </summary>
    internal int WriteMacros(Document doc, BinaryWriter writer)
    {
        // Returns 0 without writing anything when the document has no macros and fdbt() is false.
        if (!doc.HasMacros && !doc.fdbt())
        {
            return 0;
        }

        mDocument = doc;
        mBinWriter = writer;
        // The start position is kept so that the result is the byte count of the whole block,
        // framing bytes included; for example, running from position 100 to 160 returns 60.
        int num = (int)writer.BaseStream.Position;
        writer.Write((byte)255);
        Serialize_ProjectLink();
        Serialize_VBAReferences();
        Serialize_Modules();
        Serialize_Blobs();
        Serialize_ModuleNames();
        Serialize_Project();
        writer.Write((byte)64);
        return (int)writer.BaseStream.Position - num;
    }

    private void Serialize_ProjectLink()
    {
        if (!mDocument.fdbw())
        {
            return;
        }

        mBinWriter.Write((byte)4);
        mBinWriter.Write(mDocument.fdcd().Count);
        foreach (ListLevel3 level in mDocument.fdcd())
        {
            ListLevelRecord record = new ListLevelRecord(level, mModuleNames);
            record.bldg(mBinWriter);
        }
    }

    private void Serialize_VBAReferences()
    {
        if (!mDocument.fdbv())
        {
            return;
        }

        mBinWriter.Write((byte)2);
        mBinWriter.Write(mDocument.fdcc().Count);
        foreach (CipherSettings2 settings in mDocument.fdcc())
        {
            RecordHeader5 header = new RecordHeader5();
            // A default key marks an empty reference: only the header, with cena set, is written,
            // and no blob is stored.
            header.cena = settings.key == default(ElementKind2);
            if (!header.cena)
            {
                header.type = settings.key;
                // cemy gets the blob count before AddBlob runs, which is the position the iv blob
                // then takes.
                header.cemy = mBlobs.GetCount();
                mBlobs.AddBlob(settings.iv);
            }

            header.Write(mBinWriter);
        }
    }

    private void Serialize_Modules()
    {
        if (mDocument.VbaProject == null)
        {
            return;
        }

        IList<string> names = mDocument.VbaProject.fjhz();
        if (names == null || names.Count == 0)
        {
            return;
        }

        mBinWriter.Write((byte)1);
        mBinWriter.Write(names.Count);
        foreach (string name in names)
        {
            // Each module records the index its upper-cased name will have in mModuleNames, and
            // the blob position of its original-case text.
            StringRef reference = new StringRef { eizr = mModuleNames.Count };
            mModuleNames.Add(name.ToUpper());
            reference.eizs = mBlobs.GetCount();
            mBlobs.AddText(name);
            reference.eizt(mBinWriter);
        }
    }

    private void Serialize_Blobs()
    {
        if (mBlobs.GetCount() == 0)
        {
            return;
        }

        mBinWriter.Write((byte)16);
        mBlobs.WriteBlobs(mBinWriter);
    }

    private void Serialize_ModuleNames()
    {
        int count = mModuleNames.Count;
        if (count == 0)
        {
            return;
        }

        mBinWriter.Write((byte)17);
        // The count and each index are written as ushort, so a value above 65535 wraps.
        mBinWriter.Write((ushort)count);
        int num = 0;
        foreach (string mModuleName in mModuleNames)
        {
            mBinWriter.Write((ushort)num++);
            StringEncoder.bamx(mModuleName, 255, mBinWriter, true, true);
        }
    }

    private void Serialize_Project()
    {
        EmbeddedBlock block = new EmbeddedBlock();
        // cwai receives the current stream position, and a null result leaves the project section
        // out.
        byte[] array = block.cwai(mDocument.fdca(), (int)mBinWriter.BaseStream.Position);
        if (array == null)
        {
            return;
        }

        mBinWriter.Write(array);
    }
}

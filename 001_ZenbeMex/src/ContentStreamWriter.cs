/*
 * Writes generated content to output streams under names assigned while the content was produced.
 * Each ResolveName override takes the base-class name, and RegisterResource then builds a bbk
 * entry, lets the options' mky callback inspect it, picks the final name and records it in two
 * maps. WriteEntries later looks up each builder in csjh() and each byte block in csjl() by that
 * name in entriesByName, opens a stream through OpenStream and writes to it. Every name being
 * written must therefore have gone through RegisterResource first.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class ContentStreamWriter : lyt
{
    private readonly ObjectOptions options;
    private readonly mky resourceCallback;
    private readonly StringKeyedDictionary<bbk> entriesByName = new StringKeyedDictionary<bbk>();
    private readonly StringKeyedDictionary<string> namesBySource = new StringKeyedDictionary<string>();

    internal ContentStreamWriter(ObjectOptions options) : base(options.bbxb(), options.ewik(), options.evcc(), false)
    {
        this.options = options;
        this.resourceCallback = options.ewil();
    }

    internal override void WriteEntries()
    {
        // When neither source has anything to write, the method returns before the output folder
        // is checked or created.
        if (this.csjh().Count <= 0 && this.csjl().bzwr() <= 0)
        {
            return;
        }
        foreach (KeyValuePair<string, Builder> pair in this.csjh())
        {
            Builder builder = pair.Value;
            bbk entry = this.entriesByName[pair.Key];
            Stream stream = this.OpenStream(entry);
            // When entry.ahgc() is true the stream is written but not disposed here; otherwise the
            // using block closes it after the write.
            if (entry.ahgc())
            {
                builder.absu(stream);
            }
            else
            {
                using (stream)
                {
                    builder.absu(stream);
                }
            }
        }

        for (int i = 0; i < this.csjl().bzwr(); i++)
        {
            anr content = this.csjl().bzwk(i);
            bbk entry2 = this.entriesByName[content.adzb()];
            Stream stream2 = this.OpenStream(entry2);
            if (entry2.ahgc())
            {
                stream2.Write(content.adzd(), 0, content.adzd().Length);
            }
            else
            {
                using (stream2)
                {
                    stream2.Write(content.adzd(), 0, content.adzd().Length);
                }
            }
        }
    }

    private Stream OpenStream(bbk entry)
    {
        Stream outputStream;
        // An entry that supplies its own stream through ahgb/ahga is used as it is. Only the file
        // path needs the output folder, which is checked and created on demand, and
        // FileMode.Create replaces any existing file of the same name.
        if (entry.ahgb())
        {
            outputStream = entry.ahga();
        }
        else
        {
            this.CheckOutputFolder();
            if (!Directory.Exists(this.options.bbxa()))
            {
                Directory.CreateDirectory(this.options.bbxa());
            }
            outputStream = new FileStream(Path.Combine(this.options.bbxa(), entry.ahfx()), FileMode.Create);
        }
        return outputStream;
    }

    private void CheckOutputFolder()
    {
        if (!StringHelper.dwlf(this.options.bbxa()))
        {
            throw new System.InvalidOperationException(StringTable.cgza(1247207472));
        }
    }

    protected override string ResolveName(TextRunProperties properties)
    {
        string text = base.ResolveName(properties);
        return this.RegisterResource(text);
    }

    protected override string ResolveName(byte[] data)
    {
        string text = base.ResolveName(data);
        return this.RegisterResource(text);
    }

    private string RegisterResource(string source)
    {
        // A lookup for an unseen source returns null. A source registered before therefore reuses
        // its first name, and the callback runs once per source.
        if (this.namesBySource[source] != null)
        {
            return this.namesBySource[source];
        }
        bbk textureFileName = new bbk(Path.GetFileName(source), source);
        this.resourceCallback.cuug(textureFileName);
        string name;
        // The callback may set a name on the entry (ahfz/ahfy). If it does not, the base's csjg
        // derives a name from the entry's file name.
        if (textureFileName.ahfz())
        {
            name = textureFileName.ahfy();
        }
        else
        {
            name = this.csjg(textureFileName.ahfx());
        }
        this.entriesByName[name] = textureFileName;
        this.namesBySource[source] = name;
        return name;
    }

    internal override bool IsBuffered()
    {
        return false;
    }

    internal ObjectOptions GetOptions()
    {
        return this.options;
    }
}

/// <summary>
/// Holds a content type, a file name, a size and an optional IYa details object. It is filled by a
/// constructor, by copying from a u2a source, or by e reading an element's attributes and then its
/// children; f writes it back out. l and i derive further values from the file name through TYa.
/// </summary>
internal sealed class NYa
{
    private string contentType;

    private string fileName;

    private int size;

    private IYa details;

    internal NYa()
    {
    }

    internal NYa(string contentType, string fileName)
    {
        this.contentType = contentType;
        this.fileName = fileName;
    }

    internal NYa(u2a source)
    {
        this.fileName = source.d();
        this.contentType = source.e();
        // Size comes from the source stream's Length cast to int.
        this.size = (int)source.f().Length;
    }

    /// <summary>
    /// Attributes are matched by name in any order and unknown ones are skipped; child elements are
    /// read only after every attribute has been consumed.
    /// </summary>
    internal void e(X0a element)
    {
        V0a reader = element.nb();
        while (reader.r())
        {
            string name = reader.z();
            if (name == iEb.i(-612471482))
            {
                this.fileName = reader.B();
                continue;
            }
            if (name == iEb.i(-612471003))
            {
                this.contentType = reader.B();
                continue;
            }
            if (name != iEb.i(-613144014))
            {
                continue;
            }
            this.size = reader.G();
        }
        this.ReadChildren(reader);
    }

    /// <summary>
    /// Size and details are written only when details exist, so a size held without details is not
    /// written.
    /// </summary>
    internal void f(rGa writer)
    {
        writer.vJ1RIb(iEb.i(-612384717));
        writer.vJ1RIn(iEb.i(-612384739), this.contentType);
        writer.i(iEb.i(-612384761), this.fileName);
        if (this.h())
        {
            writer.n(iEb.i(-612384658), this.size);
            this.details.j(writer);
        }
        writer.vJ1RIc(iEb.i(-612384717));
    }

    private void ReadChildren(Lua reader)
    {
        // Only a child with the details key creates an IYa, replacing any earlier one; every other
        // child is skipped through Lua1RIg.
        while (reader.d(iEb.i(-612384686)))
        {
            string name = reader.z();
            if (name == iEb.i(-612378799))
            {
                this.details = new IYa();
                this.details.g(reader);
            }
            else
            {
                reader.Lua1RIg();
            }
        }
    }

    internal bool h()
    {
        return this.details != null;
    }

    internal IYa j()
    {
        return this.details;
    }

    internal void k(IYa value)
    {
        this.details = value;
    }

    internal string l()
    {
        return TYa.Y(this.n());
    }

    internal bool i()
    {
        return TYa.r(this.l());
    }

    internal string m()
    {
        return this.contentType;
    }

    internal string n()
    {
        return this.fileName;
    }

    internal int o()
    {
        return this.size;
    }
}

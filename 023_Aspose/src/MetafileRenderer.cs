using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Plays metafile records onto a graphics object through one ValueSink kept for the renderer's
/// lifetime. The constructor seeds the sink with a new RenderState and a RefTable sized from the
/// context, and stores the context at key 0 of lci(). LoadBitmap binds a bitmap and a region
/// covering all of it. Play loads the graphics and the matrix into the sink and then runs one
/// handler per record.
/// </summary>
internal abstract class MetafileRenderer : BitmapConverter
{
    private ValueSink sink;

    protected MetafileRenderer(ActionContext context, ActionOwner owner) : base(context, owner)
    {
        RenderState state = new RenderState();
        this.sink = new ValueSink(state);
        this.sink.d(new RefTable((int)context.d().d().mme()));
        this.sink.lci().Set(0U, (Record4)context);
    }

    public override void LoadBitmap(Bitmap bitmap)
    {
        this.sink.d(bitmap);
        this.sink.c(new Region(new Rectangle(0, 0, bitmap.Width, bitmap.Height)));
    }

    public override void Play(object graphics, Matrix matrix)
    {
        this.sink.d(this.aU7iFd());
        this.sink.d(graphics);
        this.ApplyMatrix(matrix, this.sink);
        // Each record's type selects a handler from vU4. An unknown type aborts with
        // ArchiveException naming that type, and the EOF record ends playback after its handler
        // runs, so later records are ignored.
        foreach (ReadContext record in kvo().d())
        {
            K1 handler = vU4.d(record.ncm());
            if (handler != null)
            {
                handler.d(record, this.sink);
                if (record.ncm() == EmfRecordType.EmfEof)
                {
                    break;
                }
            }
            else
            {
                throw new ArchiveException(string.Concat(ResourceStrings.GetString(-1405799242), record.ncm().ToString(), ResourceStrings.GetString(-1405799228)));
            }
        }
    }

    protected abstract void ApplyMatrix(Matrix matrix, ValueSink sink);
}

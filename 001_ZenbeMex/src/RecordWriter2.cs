/// <summary>
/// Applies effects to a texture brush's image bytes and replaces them with the re-encoded result.
/// Effects are built from the layout elements and the source's effect options; with none, the brush
/// is left untouched. The block kind is detected once from the original bytes and passed, with the
/// path holder, to every processor. Encoding runs an isolated first processor in its own pass when
/// no later processor is shared, then seeds a fresh encoder with that output for the rest,
/// recursively.
/// </summary>
internal sealed class RecordWriter2 : IRecordWriter
{
    public RecordWriter2()
    {
    }
    public void WriteRecords(TextureBrush brush, IBoundsSource source, System.Collections.Generic.IList<LayoutElement> elements)
    {
        Bitmap2 bitmap;
        System.Collections.Generic.ICollection<ImageEffect> effects;
        effects = SortedResultBuilder.BuildResults(elements, source.GetEffectOptions());
        if (effects.Count == 0)
        {
            return;
        }
        ImageEncoder encoder;
        IProcessor[] processors;
        int index;
        BlockKind3 kind = ByteTransform.DetectBlockKind(brush.GetImageBytes());
        IPathHolder pathHolder = source.GetPathHolder();
        bitmap = null;
        try
        {
            bitmap = new Bitmap2(brush);
        }
        catch
        {
            if (bitmap != null)
            {
                bitmap.Dispose();
            }
            // If no bitmap can be made from the brush, the brush keeps its original bytes.
            return;
        }
        encoder = new ImageEncoder(bitmap);
        try
        {
            processors = new IProcessor[effects.Count];
            index = 0;
            // Processors keep the order in which the effect collection yields them.
            foreach (ImageEffect effect in effects)
            {
                processors[index++] = effect;
            }
            brush.SetImageBytes(Encode(encoder, processors, kind, pathHolder));
        }
        finally
        {
            ((System.IDisposable)encoder).Dispose();
        }
        bitmap.Dispose();
    }
    private byte[] Encode(ImageEncoder encoder, IProcessor[] processors, BlockKind3 kind, IPathHolder pathHolder)
    {
        if (NeedsSeparatePass(processors))
        {
            processors[0].Process(encoder, kind, pathHolder);
            encoder.Complete();
            // The next pass starts from the finished bytes of this pass.
            ImageEncoder nextEncoder = new ImageEncoder(encoder.GetBytes());
            IProcessor[] remaining;
            try
            {
                remaining = new IProcessor[processors.Length - 1];
                for (int i = 1; i < processors.Length; i++)
                {
                    remaining[i - 1] = processors[i];
                }
                // The inner encoder is disposed once the recursion has returned its bytes; the
                // outermost encoder is disposed by WriteRecords.
                return Encode(nextEncoder, remaining, kind, pathHolder);
            }
            finally
            {
                ((System.IDisposable)nextEncoder).Dispose();
            }
        }
        else
        {
            foreach (IProcessor processor in processors)
            {
                processor.Process(encoder, kind, pathHolder);
            }
            encoder.Complete();
            return encoder.GetBytes();
        }
    }
    private static bool NeedsSeparatePass(IProcessor[] processors)
    {
        // A single processor never needs a separate pass.
        if (processors.Length < 2)
        {
            return false;
        }
        if (processors[0].Process() != ProcessorKind.Isolated)
        {
            return false;
        }
        // For example, [Isolated, Other, Isolated] returns true. The recursion then checks [Other,
        // Isolated], which runs in one pass. [Isolated, Shared] returns false.
        for (int i = 1; i < processors.Length; i++)
        {
            if (processors[i].Process() == ProcessorKind.Shared)
            {
                return false;
            }
        }
        return true;
    }
}

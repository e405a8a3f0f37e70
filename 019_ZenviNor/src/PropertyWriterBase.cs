/*
 * Base for writers that emit handle references through a file sink. Expression creation and
 * default creation both throw NotSupportedException. Subclasses implement the abstract ApplyBorder
 * and can use the two protected helpers, one for a single handle and one for a list.
 */
using System;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.Dictionaries.ImageObjects;
abstract class PropertyWriterBase : OperandBuilder
{
    public abstract void ApplyBorder(StyleResolver template, IFileSink objectWriter, IValueAccessor objectHandle, bool isSoftReference);

    public override CodedValue CreateExpression(IValueAccessor handle, StyleResolver resolver)
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923505559));
    }

    public override CodedValue CreateDefault()
    {
        throw new NotSupportedException(ResourceStrings2.GetString(-923505559));
    }

    protected void ApplyBorder(
        IFileSink objectWriter,
        string className,
        IValueAccessor objectHandle,
        bool isSoftReference)
    {
        objectWriter.WriteFile(className, objectHandle, isSoftReference);
    }

    protected void ApplyBorder(
        IFileSink objectWriter,
        string className,
        System.Collections.Generic.IList<IValueAccessor> imageHandles,
        bool isSoftReference)
    {
        // An empty list writes nothing; otherwise exactly one handle is written, the one that
        // ChildCollector.bwvl(imageHandles).GetNext() yields.
        if(0 == imageHandles.Count)
        {
            return;
        }
        objectWriter.WriteFile(className, ChildCollector.bwvl(imageHandles).GetNext(), isSoftReference);
    }
}

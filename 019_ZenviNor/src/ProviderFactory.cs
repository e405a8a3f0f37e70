/*
 * Maps a StyledElement to an IFormatReader by testing its runtime type against a fixed list of
 * classes and creating the matching reader. Each reader is cached under the element's GetKind
 * byte. Later calls with the same kind return the cached reader without any type test, so two
 * element classes that report the same kind share whichever reader was created first.
 */
using System.Collections.Generic;

internal sealed class ProviderFactory : IEntityConverter
{
    /// <summary>
    /// Handlers created so far, by element kind.
    /// </summary>
    private readonly Dictionary<byte, IFormatReader> handlers = new Dictionary<byte, IFormatReader>();

    /// <summary>
    /// If imageCompression is null, the first GetKind call throws before any type test.
    /// </summary>
    public IFormatReader Convert(StyledElement imageCompression)
    {
        if (this.handlers.ContainsKey(imageCompression.GetKind()))
        {
            return this.handlers[imageCompression.GetKind()];
        }

        // The type tests run in this order, so an element that is an instance of more than one
        // listed class gets the reader of the earliest match.
        if (imageCompression is PlaneRectangle)
        {
            IFormatReader handler = new FormatValidator();
            // Add cannot meet a duplicate key here, because the lookup above has already returned
            // for any kind the dictionary holds.
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is MarkerOneSource)
        {
            IFormatReader handler = new VectorFileValidator();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is CloseParenToken)
        {
            IFormatReader handler = new CobFormatDetector();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is ArgbColorSource)
        {
            IFormatReader handler = new HeaderWriter10();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is LabeledSegment)
        {
            IFormatReader handler = new LineTerminatorDetector();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is ebv)
        {
            IFormatReader handler = new ImageFormatDetector2();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is GeometryRecord3)
        {
            IFormatReader handler = new bdt();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is TextToken2)
        {
            IFormatReader handler = new StringEncoder();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is SampleBuffer6)
        {
            IFormatReader handler = new PayloadValidator();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is WrapperEntryHandler)
        {
            IFormatReader handler = new RecordWriter17();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        if (imageCompression is FormatRecord)
        {
            IFormatReader handler = new StreamValidator();
            this.handlers.Add(imageCompression.GetKind(), handler);
            return handler;
        }

        // Nothing is cached for an unsupported element, so each later call with it throws again.
        // The message names this factory's type, not the type of the element.
        throw new System.ArgumentException(this.GetType() + " not supported type");
    }
}

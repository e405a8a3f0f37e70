/*
 * Adds a stream-to-pipe copy that rejects null arguments, returns an already-cancelled task when
 * cancellation was requested, and otherwise hands the work to the destination; also defines a
 * frame whose left margin falls back to its bounds' height.
 */
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using ZenbeMex; 
 
internal static class StreamExtensions 
{ 
    public static Task CopyStreamAsync(this Stream source, PipeWriterBase destination, CancellationToken cancellationToken) 
    { 
        if (source == null) 
            ArgumentGuard2.ThrowArgumentNull(ArgNames.source); 
        if (destination == null) 
            ArgumentGuard2.ThrowArgumentNull(ArgNames.destination); 
        if (cancellationToken.IsCancellationRequested) 
            return Task.FromCanceled(cancellationToken); 
        return destination.CopyFromStreamAsync(source, cancellationToken); 
    } 
} 
 
internal sealed class AutoHeightLine : MarginedFrame 
{ 
	
	internal AutoHeightLine(Collection2 items, DocumentContext5 context, LayoutMetrics metrics, IFontMetrics fontMetrics) : base(items, context, metrics, fontMetrics) { } 
	 
	internal override MarginedFrame ResolveLeftMargin() 
	{ 
		base.ResolveLeftMargin(); 
		 
		// A margin still 0 after the base rule takes the bounds' height when the bounds are not
		// default.
		if (LeftMargin() == 0f) 
		{ 
			System.Drawing.RectangleF rectangleF; 
			if ((rectangleF = GetBounds()) != default(System.Drawing.RectangleF)) 
			{ 
				rectangleF = GetBounds(); 
				LeftMargin(rectangleF.Height); 
			} 
		} 
		return this; 
	} 
}

using System;

namespace ZenviNor
{  
	
    /// <summary>
    /// Class AppendVisitor.
    /// Implements the <see cref="ZenviNor.NamedReference" />
    /// </summary>
    /// <seealso cref="ZenviNor.NamedReference" />
    internal sealed class AppendVisitor : NamedReference
    {
		/// <summary>
		/// Pushes the X and Y values of the current context's vector to the reader.
		/// </summary>
		/// <param name="a">The reader.</param>
        internal override void Accept(DocumentReader3 a)
        {
            // A null reader is ignored, but a reader without a vector throws.
            if (a == null)
                return;

            var vector = a.GetCurrentContext().cqpy();
            if (vector == null)
                throw new Exception(ResourceStrings2.GetString(-923440978));

            // X is pushed before Y; a reader popping from the top sees Y first.
            a.PushItem(new DoubleValue(vector.GetX()));
            a.PushItem(new DoubleValue(vector.GetY()));
        }
    }
}

/*
 * Keeps an array copy of a list of image operations and prints them as one bracketed string.
 */
using System.Collections.Generic;
using System.Text;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;

internal sealed partial class CompositeNode2 : ImageOperationBase
{
    private ImageOperationBase[] children;

    public CompositeNode2(List<ImageOperationBase> operations)
    {
        this.giq(operations.ToArray());
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('[');
        // Each child's ToString is joined with no separator: two children give "[AB]" and an empty
        // list gives "[]".
        for (int index = 0; index < this.giq().Length; index++)
        {
            builder.Append(this.giq()[index].ToString());
        }

        builder.Append(']');
        return builder.ToString();
    }
}

using System.Collections.Generic;

/// <summary>
/// A list of strings that writes itself as a braced, comma separated list.
/// </summary>
/// <seealso cref="System.Collections.Generic.List{System.String}" />
internal sealed class StringListWriter : List<string>
{
#pragma warning disable SA1201 // Elements should appear in the correct order
    /// <summary>
    /// Each item is followed by the separator, including the last one; an empty list writes only
    /// the opening and closing marks.
    /// </summary>
    internal void WriteItems(PdfWriter container)
#pragma warning restore SA1201 // Elements should appear in the correct order
    {
        container.WriteRaw(ResourceStrings2.GetString(-923276259));
        for (int i = 0; i < this.Count; i++)
        {
            container.WriteRaw(this[i]);
            container.WriteRaw(ResourceStrings2.GetString(-923334665));
        }

        container.WriteRaw(ResourceStrings2.GetString(-923330056));
    }
}

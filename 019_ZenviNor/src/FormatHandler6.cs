using System;

/// <summary>Creates records and groups for the handled structure format.</summary>
[StringValue]
internal sealed class FormatHandler6 : PsdStructureReader
{
    /// <summary>Checks whether the identifier and data header belong to the handled format.</summary>
    /// <param name="identifier">The identifier.</param>
    /// <param name="dataHeader">The data header.</param>
    /// <returns>true if the format is handled.</returns>
    internal override bool CheckTag(int identifier, int dataHeader)
    {
        // Both the identifier and the data header must match. Either identifier is accepted with
        // the same header.
        if (identifier == 943868237 || identifier == 943863348)
        {
            return dataHeader == 1819175749;
        }

        return false;
    }

    /// <summary>Creates a record.</summary>
    /// <param name="type">The output mode.</param>
    /// <param name="index">The index.</param>
    /// <param name="guid">The guid.</param>
    /// <param name="renderingStroke">The first text value.</param>
    /// <param name="optimizedGlyph">The second text value.</param>
    /// <param name="parameters">The parameters.</param>
    internal override ResourceBlock2 CreateRecord(OutputMode type, int index, Guid guid, string renderingStroke, string optimizedGlyph, string parameters)
    {
        // Only SecondMode records are supported. Any other mode throws FormatException.
        if (type != OutputMode.SecondMode)
        {
            throw new FormatException(ResourceStrings2.GetString(-923785675));
        }

        return new PsdDocumentInfo(index, guid, renderingStroke, optimizedGlyph, parameters);
    }

    /// <summary>Creates an empty group.</summary>
    internal override ResourceList CreateEmptyGroup()
    {
        // A null block array is used for a group with no blocks.
        return new ResourceGroup(null);
    }

    /// <summary>Creates a group of the given blocks.</summary>
    /// <param name="renderingOperations">The blocks of the group.</param>
    internal override ResourceList CreateGroup(ResourceBlock2[] renderingOperations)
    {
        return new ResourceGroup(renderingOperations);
    }
}

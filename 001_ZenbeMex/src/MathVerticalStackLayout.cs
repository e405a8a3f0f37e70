using ZenbeMex.Math;

/// <summary>
/// A layout element that stacks a group character above or below its content.
/// </summary>
internal class MathVerticalStackLayout : MathArrayNode
{
    /// <summary>
    /// A node of the OfficeMath tree that corresponds to this layout node.
    /// </summary>
    private readonly GroupCharacterNode groupCharacter;

    /// <summary>
    /// The glyph of the group character.
    /// </summary>
    private readonly CombiningMarkGlyph glyph;

    /// <summary>
    /// The row that holds the group character.
    /// </summary>
    private readonly FormFieldBase characterRow;

    /// <summary>
    /// The row that holds the content.
    /// </summary>
    private readonly FormFieldBase content;

    /// <summary>
    /// Creates the layout node based on the <see cref="GroupCharacterNode"/>.
    /// </summary>
    internal MathVerticalStackLayout(MathContext context, OfficeMath officeMath)
        : base(context, officeMath)
    {
        groupCharacter = (GroupCharacterNode)officeMath.fhfc();

        // Create and initialize children nodes.
        content = new FormFieldBase(context, officeMath);
        characterRow = new FormFieldBase(context, officeMath);
        // Element order sets the stacking: for Bottom the content comes first and the character
        // row second.
        if (groupCharacter.coca() == VerticalPosition.Bottom)
        {
            // base.AddElement is used because this class's override sends every node into the
            // content row.
            base.AddElement(content);
            base.AddElement(characterRow);
        }
        else
        {
            base.AddElement(characterRow);
            base.AddElement(content);
        }

        // Create the glyph of the group character.
        glyph = new CombiningMarkGlyph(context, groupCharacter.cobz(), officeMath.fhfd());
        characterRow.AddElement(glyph);
    }

    /// <summary>
    /// Adds a node to the content.
    /// </summary>
    internal override void AddElement(FormFieldBase node)
    {
        content.AddElement(node);
    }

    /// <summary>
    /// Calculates the layout size.
    /// </summary>
    internal override void ArrangeRows()
    {
        // Scale down the content when the character is on the same side as the alignment.
        if ((groupCharacter.coca() == VerticalPosition.Bottom && groupCharacter.cocb() == LabelAlignment.Bottom) ||
            (groupCharacter.coca() == VerticalPosition.Top && groupCharacter.cocb() == LabelAlignment.Top))
        {
            // When position and alignment are on the same side, each content child is laid out
            // once and then given the 0.72 factor.
            foreach (FormFieldBase child in content.bcqt())
            {
                child.bcpx();
                child.bcqe(bcpx(0.72f));
            }
        }

        // Get the width of the content first.
        content.bcpx();
        // The glyph takes the content width, so content must be laid out before the character row.
        glyph.SetMarkWidth(content.bcsb().Width);

        // Now we can lay out the character row.
        characterRow.bcpx();

        // Calculate the baseline of the node according to the child nodes.
        if (groupCharacter.coca() == VerticalPosition.Top && groupCharacter.cocb() == LabelAlignment.Top)
        {
            // Character above and aligned to the top: the baseline follows the character row.
            fjwz = characterRow.fjwz;
        }
        else if (groupCharacter.coca() == VerticalPosition.Top && groupCharacter.cocb() == LabelAlignment.Bottom)
        {
            // Character above, aligned to the bottom: the baseline is the character row height
            // plus the content baseline.
            fjwz = characterRow.bcsb().Height + content.fjwz;
        }
        else if (groupCharacter.coca() == VerticalPosition.Bottom && groupCharacter.cocb() == LabelAlignment.Top)
        {
            fjwz = content.fjwz;
        }
        else if (groupCharacter.coca() == VerticalPosition.Bottom && groupCharacter.cocb() == LabelAlignment.Bottom)
        {
            // Character below, aligned to the bottom: the baseline is the content height plus the
            // character row baseline.
            fjwz = characterRow.fjwz + content.bcsb().Height;
        }

        // Runs after the baseline is set so the base arrangement uses it.
        base.ArrangeRows();
    }
}

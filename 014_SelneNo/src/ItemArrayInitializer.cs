/// <summary>
/// Builds the child rules from the typed blocks of a record.
/// </summary>
internal sealed class ItemArrayInitializer : FlaggedFilterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ItemArrayInitializer"/> class.
    /// </summary>
    /// <param name="context">The <see cref="RecordBase2"/>.</param>
    /// <param name="options">The <see cref="RuleOptions"/>.</param>
    internal ItemArrayInitializer(RecordBase2 context, RuleOptions options) : base(context, options)
    {
    }

    /// <summary>
    /// Builds the child rules.
    /// </summary>
    protected override void BuildChildRules()
    {
        // One slot per child, so the indexes of childRules and of the children stay aligned.
        this.childRules = new GlyphStep[this.ruleContext.GetChildren().Count];

        for (int i = 0; i < this.ruleContext.GetChildren().Count; i++)
        {
            // Only object type 1 is accepted; any other type stops the whole build with an
            // exception, leaving later slots empty.
            if (this.ruleContext.GetChildren()[i].GetObjectType() == 1)
            {
                TypedBlock originalImage = this.ruleContext.GetChildren()[i] as TypedBlock;

                // A child reporting type 1 that is not a TypedBlock is treated as a malformed
                // record.
                if (originalImage == null)
                {
                    throw new PipelineException(
                        string.Format(StringTable.GetString(1522872191),
                            this.ruleContext.GetFlags()));
                }

                this.childRules[i] = new SegmentReader(originalImage, this.ruleContext);
            }
            else
            {
                // The message carries the record's flags and the rejected type so the failing
                // child can be identified.
                throw new UnsupportedTypeException(
                    string.Format(StringTable.GetString(1522872131),
                        this.ruleContext.GetFlags(),
                        this.ruleContext.GetChildren()[i].GetObjectType()));
            }
        }
    }
}

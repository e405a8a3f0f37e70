/// <summary>
/// Writes a frame's option values as numbered tags through the packed writer base and skips each
/// value that still holds its default or sentinel. Flush writes the leading tags and one reference
/// tag first, then the remaining tags in a fixed order. Most values come from the frame options
/// given at construction. Tag 18 is the exception: whether it is written depends on the container
/// reference.
/// </summary>
internal sealed class TagWriter : PackedWriter, IFlushable
{
    private FrameOptions options;
    private ContainerRef container;
    /// <summary>
    /// Both arguments are only stored; nothing is written until Flush.
    /// </summary>
    public TagWriter(ContainerRef container, FrameOptions options, BigEndianWriter writer)
        : base(writer)
    {
        this.options = options;
        this.container = container;
    }
    public void Flush()
    {
        FrameOptions frameOptions = this.options;
        // The leading tags come first, so their place in the output does not depend on which later
        // values are set.
        this.WriteLeadingTags(frameOptions);
        // The four values go out as tag 5 only when they differ from TableConstants.chef. Each one
        // is narrowed to int by a cast before writing.
        if (!frameOptions.chhh().bsab(TableConstants.chef))
        {
            this.WriteIntArray(new int[]
            {
                (int)frameOptions.chhh().brzt(),
                (int)frameOptions.chhh().brzv(),
                (int)frameOptions.chhh().brzx(),
                (int)frameOptions.chhh().brzz()
            }, 5, false);
        }

        if (frameOptions.chhn() != 0L)
        {
            this.WriteInteger(frameOptions.chhn(), 15, false);
        }

        if (frameOptions.chhp() != 0L)
        {
            this.WriteInteger(frameOptions.chhp(), 16, false);
        }

        // Here long.MinValue is the sentinel, so zero and negative values are still written.
        if (frameOptions.chhr() != long.MinValue)
        {
            this.WriteInteger(frameOptions.chhr(), 17, false);
        }

        // The check is on the container reference rather than the options, but the two values
        // written come from the options.
        if (this.container.cjsi() != null)
        {
            this.WriteIntArray(new int[]
            {
                (int)frameOptions.chht(),
                (int)frameOptions.chhv()
            }, 18, false);
        }

        if (frameOptions.chid() != -1)
        {
            this.WriteSmallInt(frameOptions.chid(), 21, true);
        }

        if (frameOptions.chgs() != 0L)
        {
            this.WriteInteger(frameOptions.chgs(), 2, true);
        }

        // Tag 7 carries six doubles and is written only when they differ from TableConstants.chee.
        if (!frameOptions.chhc().oko(TableConstants.chee))
        {
            this.WriteDoubleArray(new double[]
            {
                frameOptions.chhc().ojv(),
                frameOptions.chhc().ojx(),
                frameOptions.chhc().ojz(),
                frameOptions.chhc().okb(),
                frameOptions.chhc().okd(),
                frameOptions.chhc().okf()
            }, 7, true);
        }

        // Each tag has its own default: tag 3 is skipped at -100, tag 4 at 50 and tag 6 at 2.
        // Those exact values therefore never appear in the output.
        if (frameOptions.chgu() != -100L)
        {
            this.WriteInteger(frameOptions.chgu(), 3, true);
        }

        if (frameOptions.chgw() != 50L)
        {
            this.WriteInteger(frameOptions.chgw(), 4, true);
        }

        if (frameOptions.chha() != 2)
        {
            this.WriteInteger((long)frameOptions.chha(), 6, true);
        }

        if (frameOptions.chhz() != -1)
        {
            this.WriteSmallInt(frameOptions.chhz(), 22, true);
        }

        if (frameOptions.chge() != -1)
        {
            this.WriteSmallInt(frameOptions.chge(), 0, false);
        }

        if (frameOptions.chgi() != -1)
        {
            this.WriteSmallInt(frameOptions.chgi(), 0, true);
        }

        if (frameOptions.chgk() != -1)
        {
            this.WriteSmallInt(frameOptions.chgk(), 2, false);
        }

        if (frameOptions.chgm() != -1)
        {
            this.WriteSmallInt(frameOptions.chgm(), 3, false);
        }

        // Only a true flag is written; false is represented by the tag being absent.
        if (frameOptions.chgq())
        {
            this.WriteBool(frameOptions.chgq(), 1, true);
        }

        if (frameOptions.chgy() != 0)
        {
            this.WriteInteger((long)frameOptions.chgy(), 5, true);
        }

        if (frameOptions.chhf() != -1)
        {
            this.WriteInteger((long)frameOptions.chhf(), 13, false);
        }

        if (frameOptions.chhj() != 0)
        {
            this.WriteInteger((long)frameOptions.chhj(), 8, true);
        }

        if (frameOptions.chha() != 2)
        {
            this.WriteInteger((long)frameOptions.chha(), 6, true);
        }

        // Tag 34 is skipped when it holds its default of 8720.
        if (frameOptions.chir() != 8720)
        {
            this.WriteInteger((long)frameOptions.chir(), 34, true);
        }

        if (frameOptions.chiv() != int.MinValue)
        {
            this.WriteInteger((long)frameOptions.chiv(), 36, true);
        }

        if (frameOptions.chix() != int.MinValue)
        {
            this.WriteInteger((long)frameOptions.chix(), 37, true);
        }

        if (frameOptions.chiz() != -1)
        {
            this.WriteSmallInt(frameOptions.chiz(), 38, true);
        }

        if (frameOptions.chil() != 0)
        {
            this.WriteInteger((long)frameOptions.chil(), 31, true);
        }

        if (frameOptions.chin() != 0)
        {
            this.WriteInteger((long)frameOptions.chin(), 32, true);
        }

        if (frameOptions.chip() != 0)
        {
            this.WriteInteger((long)frameOptions.chip(), 33, true);
        }

        // The final tag ends the method early when it holds the -1 sentinel.
        if (frameOptions.chit() == -1)
        {
            return;
        }

        this.WriteInteger((long)frameOptions.chit(), 36, true);
    }
    private void WriteLeadingTags(FrameOptions frameOptions)
    {
        // When chgc is set, the three-int tag 30 is written instead of tag 20, and tag 20 is never
        // written.
        if (frameOptions.chgc())
        {
            this.WriteIntArray(new int[]
            {
                frameOptions.chif(),
                frameOptions.chih(),
                frameOptions.chij()
            }, 30, true);
            this.WriteReferenceTag(frameOptions);
            return;
        }

        if (frameOptions.chhx() != long.MinValue)
        {
            this.WriteInteger(frameOptions.chhx(), 20, true);
        }

        this.WriteReferenceTag(frameOptions);
    }
    private void WriteReferenceTag(FrameOptions frameOptions)
    {
        // chgg takes precedence over chgo. When chgg is set, tag 1 is written and chgo is ignored,
        // so at most one of tags 1 and 4 appears.
        if (frameOptions.chgg() != -1)
        {
            this.WriteSmallInt(frameOptions.chgg(), 1, false);
            return;
        }

        if (frameOptions.chgo() != -1)
        {
            this.WriteSmallInt(frameOptions.chgo(), 4, false);
        }
    }
}

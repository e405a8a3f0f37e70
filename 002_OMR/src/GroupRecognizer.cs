/*
 * Builds GroupResult elements from each GroupBlock on the page: one per subgroup and one for the
 * whole group. Bubbles matched from each cell region are aligned by the shared BubbleAligner,
 * recognized with o and passed to BubbleBatch.daf. They are then added to both the subgroup result
 * and the group result, so both hold the same Bubble objects. Recalculate later reprocesses every
 * GroupResult already in the result, either fully or by thresholding only.
 */
using Aspose.OMR;
using Aspose.OMR.Model;
using System.Collections.Generic;
using System.Linq;
using Aspose.OMR.OMRFile;
using Aspose.OMR.Recognition.Recognizers.Elements;

internal sealed class GroupRecognizer : BaseRecognizer
{
    /// <summary>
    /// The same aligner is also handed to the base class and is kept here for direct ejo calls.
    /// </summary>
    private BubbleAligner _bubbleAligner;

    #region #### Constructor ####

    /// <summary>
    /// Конструктор.
    /// </summary>
    public GroupRecognizer(OmrPage page,
        TemplateMatcher matcher,
        BubbleAligner bubbleAligner,
        double[] localTransformVector)
        : base(page, matcher, bubbleAligner, localTransformVector)
    {
        _bubbleAligner = bubbleAligner;
    }

    #endregion

    #region #### Protected methods ####

    internal override bool CanExtract(IOmrElement a)
    {
        return a is GroupResult;
    }

    internal override bool CanRecognize(OmrElement a)
    {
        return a is GroupBlock;
    }

    internal override IEnumerable<Bubble> ExtractBubbles(IOmrElement a)
    {
        var groupResult = a as GroupResult;
        if (groupResult != null)
        {
            foreach (var bubble in groupResult.erx())
            {
                yield return bubble;
            }
        }
    }

    internal override void Recalculate(ref RecognitionResult a, int o, bool x)
    {
        // Subgroup and group results both match, and because they share Bubble objects, each
        // bubble is processed once through its subgroup and again through its group.
        var results = a.OmrElements.Where(q => q is GroupResult);
        foreach (GroupResult result in results)
        {
            var bubbles = result.erx().ToArray();
            // When x is true, bubbles go through dag, alignment, recognition and daf; otherwise
            // only ThresholdBubbles runs with o.
            if (x)
            {
                BubbleBatch.dag(bubbles);
                _bubbleAligner.ejo(bubbles);
                RecognizeBubbles(bubbles, o);
                BubbleBatch.daf(bubbles);
            }
            else
            {
                ThresholdBubbles(bubbles, o);
            }
        }
    }

    internal override void Recognize(ref RecognitionResult a, int o)
    {
        var groups = Page.Elements.Where(q => q is GroupBlock).Select(q => q as GroupBlock);
        foreach (var group in groups)
        {
            var groupResult = new GroupResult(group.Name + ErrorMessages.czg(-88420377));
            groupResult.ery(new List<BubbleItem>());
            // Only the whole-group result gets this weight; subgroup results keep their default.
            groupResult.SortWeight = 99;
            foreach (SubgroupBlock subgroup in group.hak)
            {
                var subgroupResult = new GroupResult(subgroup.Name + ErrorMessages.czg(-88420377));
                subgroupResult.ery(new List<BubbleItem>());
                foreach (CellRegion region in subgroup.hbx)
                {
                    // Matcher.gqk is a region counter shared with other recognizers; with dpl 10,
                    // once it reaches 11 and dpw() is false, the method returns at once and the
                    // subgroup and group being built are never added.
                    if (!ProcessingLimits.dpw() && Matcher.gqk > ProcessingLimits.dpl) return;
                    var bubbles = Matcher.gqs(region.har, region.haq, region.hap, region.Name, TransformVector).ToArray();
                    _bubbleAligner.ejo(bubbles);
                    RecognizeBubbles(bubbles, o);
                    BubbleBatch.daf(bubbles);
                    // Only the first region.har.Count bubbles are kept, which needs gqs to have
                    // returned at least that many.
                    for (int i = 0; i < region.har.Count; i++)
                    {
                        var bubble = bubbles[i];
                        subgroupResult.erx().Add(bubble);
                        groupResult.erx().Add(bubble);
                    }
                    Matcher.gqk++;
                }
                // Subgroup results are added before their group result, so the group follows its
                // subgroups in the list.
                a.OmrElements.Add(subgroupResult);
            }
            a.OmrElements.Add(groupResult);
        }
    }

    #endregion
}

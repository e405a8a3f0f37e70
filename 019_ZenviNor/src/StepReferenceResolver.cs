/*
 * Turns STEP instances into StepItemHolder objects and delivers each through a callback, choosing
 * the handling by the instance's runtime type. Indexed references are looked up in the item
 * dictionary the constructor keeps by reference, so entries its owner adds later are visible here.
 * A reference whose index is not yet present is queued, together with its callback, under that
 * index instead of being answered.
 */
using System;
using System.Collections.Generic;

internal sealed class StepReferenceResolver
{
    private Dictionary<int, ZenviNor.FileFormats.Stp.Items.StepRepresentationItem> items;

    private Dictionary<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>> pendingReferences = new Dictionary<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>>();

    public StepReferenceResolver(Dictionary<int, ZenviNor.FileFormats.Stp.Items.StepRepresentationItem> items)
    {
        this.items = items;
    }

    /// <summary>
    /// For the handled cases the callback runs synchronously. Queued references and ignored types
    /// return without calling it.
    /// </summary>
    public void ResolveReference(EqualityHelper instance, Action<StepItemHolder> callback)
    {
        switch (instance)
        {

            case HandleObject linearRepresentation:

                {
                    var item = new StepItemHolder(ZenviNor.FileFormats.Stp.Items.StepRepresentationItem.CreateFromInstance(this, linearRepresentation), representation: instance);

                    callback(item);

                    break;
                }

            case PositionedItem2 productDefinitionShape:

                if (items.ContainsKey(productDefinitionShape.GetSegmentIndex()))
                {
                    var item = new StepItemHolder(items[productDefinitionShape.GetSegmentIndex()], representation: instance);

                    callback(item);
                }
                else
                {
                    // Creates the list on the first miss for an index; later misses for the same
                    // index append to it in arrival order.
                    if (!pendingReferences.ContainsKey(productDefinitionShape.GetSegmentIndex()))
                    {
                        pendingReferences.Add(productDefinitionShape.GetSegmentIndex(), new List<zgl<EqualityHelper, Action<StepItemHolder>>>());
                    }

                    pendingReferences[productDefinitionShape.GetSegmentIndex()].Add(new zgl<EqualityHelper, Action<StepItemHolder>>(instance, callback));
                }

                break;

            case ItemSequence _:

                callback(StepItemHolder.CreateFromContext(instance));

                break;

            // SingleValueSet shares a section with the guarded EnumerationParameter label, so it
            // is ignored with no condition. An EnumerationParameter whose text is anything other
            // than NAUO falls through to default and throws.
            case SingleValueSet _:

            case EnumerationParameter _ when ValueReaderExtensions.ReadText(instance) == "NAUO":

                break;

            // A null instance also lands here, and the bvax call on it throws
            // NullReferenceException rather than StepReadException.
            default:

                throw new ZenviNor.FileFormats.Stp.Reader.StepReadException("Instance is not a geometric representation", instance.bvax(), instance.bvay());
        }
    }

    /// <summary>
    /// True when the pair's index still has no entry in the item dictionary.
    /// </summary>
    private bool IsUnresolved(KeyValuePair<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>> pair) { return !items.ContainsKey(pair.Key); }

    [Serializable]
    private sealed class SelectorCache
    {
        public static Converter2<KeyValuePair<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>>, int> KeySelector;
        public static Converter2<KeyValuePair<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>>,
            List<zgl<EqualityHelper, Action<StepItemHolder>>>> ValueSelector;

        public static readonly SelectorCache Instance = new SelectorCache();

        internal int SelectKey(KeyValuePair<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>> pair) { return pair.Key; }

        internal List<zgl<EqualityHelper, Action<StepItemHolder>>> SelectValue(KeyValuePair<int, List<zgl<EqualityHelper, Action<StepItemHolder>>>> pair)
        {
            return pair.Value;
        }
    }
}

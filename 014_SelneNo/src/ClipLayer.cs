/*
 * Builds an option set that holds a list of ViewportState layers, with depth 0. The list starts
 * with one viewport whose frame is set to 0, 0 and the bounds' width and height. The list is
 * stored as an option under a string-table key, and OnSourceChanged is attached only after that
 * first viewport is added.
 */
using System.Collections.Generic;

[Label]
internal sealed class ClipLayer : ImageOptionsBase2
{
    private int depth;

    private SerializableList<ViewportState> layers;

    public ClipLayer(SelneNo.Rectangle bounds)
    {
        SetDepth(0);
        SetLayers(new SerializableList<ViewportState>());
        ViewportState viewport = new ViewportState();
        viewport.GetFrame().aaeq().cmvs(new List<double>
        {
            0.0,
            0.0,
            bounds.Width,
            bounds.Height
        });
        GetLayers().Add(viewport);
        SetOption(StringTable.GetString(1522739186), GetLayers().ToObjectList());
        SubscribeToLayers();
    }

    public int GetDepth() => depth;

    private void SetDepth(int value) => depth = value;

    public SerializableList<ViewportState> GetLayers() => layers;

    private void SetLayers(SerializableList<ViewportState> value) => layers = value;

    private void SubscribeToLayers()
    {
        GetLayers().AddHandler(new System.EventHandler(OnSourceChanged));
    }
}

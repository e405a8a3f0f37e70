/*
 * Builds state from a keyed node and a path source. It takes the node's acjm result as a
 * NamedResourceGroup and runs adxo. It then reads a named entry from that group as a string and
 * passes what bgx.mvi returns to lzj.
 */
#pragma warning disable 108

internal sealed partial class ColorPipelineBuilder
{
    KeyedNodeBase node;
    NamedResourceGroup resourceGroup;
    PathSource source;
    ProfileHint[] hints;
    dmp[] items;

    public ColorPipelineBuilder(KeyedNodeBase keyedNode, PathSource pathSource)
    {
        node = keyedNode;
        resourceGroup = node.acjm() as NamedResourceGroup;
        source = pathSource;
        adxo();
        string name = (resourceGroup.aepn(StringTable.szd(1625565270)) as ats).adpy();
        lzj(bgx.mvi(source, name, lzj()));
    }
}

#pragma warning restore 108

/*
 * Select overloads take a path name, node, clip region or shape, and the parameterless one returns
 * a NodeTreeBuilder; Label, GetStyle and IsSelected report state.
 */
using ZenbeMex;

internal interface ISelectionTarget
{
    PathName Select(PathName state);
    
    void Select(Node node);
    
    void Select(ClipRegion clip);
    
    ShapeSelection Select(ZenbeMex.Drawing.ShapeBase shape);

    NodeTreeBuilder Select();

    string Label();
    
    HtmlNodeExporter GetStyle();
    
    bool IsSelected();
}

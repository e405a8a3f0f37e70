/*
 * Hosts shapes for a document and reader. It registers and finds shapes and groups by name, tracks
 * a current shape id, maps shapes to string keys, and serves named writers, data and targets.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal interface IShapeHost
{
    DocumentBase GetDocument();

    ReaderBase2 GetReader();

    int GetShapeId();

    void SetShapeId(int id);

    IDocumentWriter2 GetWriter(string name);

    byte[] GetData(string name);

    string GetTarget(string name);

    bool Contains(string name);

    void AddShape(ShapeBase shape);

    void RegisterShape(string name, ShapeBase shape);

    ShapeBase FindShape(string name);

    void Clear();

    bool RemoveShape(ShapeBase shape);

    void RegisterGroup(string name, DrawingDefaults group);

    DrawingDefaults FindGroup(string name);

    void SetShapeKey(Shape shape, string key);

    string GetShapeKey(Shape shape);
}

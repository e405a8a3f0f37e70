/// <summary>
/// Turns a ShapeBuilder's ordered items into a StoreHandle. The first item can create the store
/// from a group or a rectangle, and every later item is replayed onto it as an operation through
/// AppendItem. Nested ShapeBuilders are converted recursively by ToPrimitiveList. Group content is
/// converted by CadGraphicsConverter, rectangle content by RectangleConverter2, and transform
/// content by CadColorConverter.
/// </summary>
internal static class PrimitiveConverter
{
    public static StoreHandle ToPrimitiveList(ShapeBuilder builder)
    {
        StoreHandle store = null;
        // A null builder yields null; a non-null builder always yields a store, even when it has
        // no items.
        if (builder != null)
        {
            ContentBase[] array = builder.ToShapeArray();
            if (array.Length != 0)
            {
                // Only the two CreateFrom kinds are acted on for the first item.
                if (array[0].GetMetadata() == ValueKind8.CreateFromGroup)
                {
                    store = new StoreHandle(CadGraphicsConverter.Convert((GraphicGroup)array[0].GetContent()));
                }
                else if (array[0].GetMetadata() == ValueKind8.CreateFromRectangle)
                {
                    store = new StoreHandle(RectangleConverter2.ConvertRectangleF((ZenviNor.RectangleF)array[0].GetContent()));
                }
            }
            if (store == null)
            {
                // An empty builder, or a first item of any other kind, starts from an empty
                // StoreHandle.
                store = new StoreHandle();
            }
            // Starts at 1 because item 0 is handled only by the creation check above, so a first
            // item of another kind is not replayed.
            for (int i = 1; i < array.Length; i++)
            {
                // The store is reassigned on each step because a CreateFrom item replaces it.
                store = AppendItem(array[i], store);
            }
        }
        return store;
    }

    /// <summary>
    /// Extension method that applies one item to the store according to its metadata kind and casts
    /// the content to the type that kind implies; content of another type throws
    /// InvalidCastException. Kinds not listed leave the store untouched.
    /// </summary>
    internal static StoreHandle AppendItem(this ContentBase item, StoreHandle store)
    {
        switch (item.GetMetadata())
        {
            case ValueKind8.AttachGroup:
                {
                    GraphicGroup group = (GraphicGroup)item.GetContent();
                    store.Attach(CadGraphicsConverter.Convert(group));
                    break;
                }
            case ValueKind8.AttachRectangle:
                {
                    ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF)item.GetContent();
                    store.Attach(RectangleConverter2.ConvertRectangleF(rectangle));
                    break;
                }
            case ValueKind8.AttachShape:
                {
                    ShapeBuilder shape = (ShapeBuilder)item.GetContent();
                    // Nested builders go through ToPrimitiveList, so a null nested builder passes
                    // null to the store.
                    store.Attach(ToPrimitiveList(shape));
                    break;
                }
            case ValueKind8.SetShape:
                {
                    ShapeBuilder shape = (ShapeBuilder)item.GetContent();
                    store.Set(ToPrimitiveList(shape));
                    break;
                }
            case ValueKind8.SetGroup:
                {
                    GraphicGroup group = (GraphicGroup)item.GetContent();
                    store.Set(CadGraphicsConverter.Convert(group));
                    break;
                }
            case ValueKind8.SetRectangle:
                {
                    ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF)item.GetContent();
                    store.Set(RectangleConverter2.ConvertRectangleF(rectangle));
                    break;
                }
            case ValueKind8.AddGroup:
                {
                    GraphicGroup group = (GraphicGroup)item.GetContent();
                    store.Add(CadGraphicsConverter.Convert(group));
                    break;
                }
            case ValueKind8.AddRectangle:
                {
                    ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF)item.GetContent();
                    store.Add(RectangleConverter2.ConvertRectangleF(rectangle));
                    break;
                }
            case ValueKind8.AddShape:
                {
                    ShapeBuilder shape = (ShapeBuilder)item.GetContent();
                    store.Add(ToPrimitiveList(shape));
                    break;
                }
            // Commit and Flush read no content from the item.
            case ValueKind8.Commit:
                store.Commit();
                break;
            case ValueKind8.Flush:
                store.Flush();
                break;
            case ValueKind8.Transform:
                {
                    // The matrix content is converted before it is applied to the store.
                    AffineMatrix7 matrix = (AffineMatrix7)item.GetContent();
                    store.Apply(CadColorConverter.ToRectangle(matrix));
                    break;
                }
            case ValueKind8.RemoveGroup:
                {
                    GraphicGroup group = (GraphicGroup)item.GetContent();
                    store.Remove(CadGraphicsConverter.Convert(group));
                    break;
                }
            case ValueKind8.RemoveRectangle:
                {
                    ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF)item.GetContent();
                    store.Remove(RectangleConverter2.ConvertRectangleF(rectangle));
                    break;
                }
            case ValueKind8.RemoveShape:
                {
                    ShapeBuilder shape = (ShapeBuilder)item.GetContent();
                    store.Remove(ToPrimitiveList(shape));
                    break;
                }
            case ValueKind8.InsertGroup:
                {
                    GraphicGroup group = (GraphicGroup)item.GetContent();
                    store.Insert(CadGraphicsConverter.Convert(group));
                    break;
                }
            case ValueKind8.InsertRectangle:
                {
                    ZenviNor.RectangleF rectangle = (ZenviNor.RectangleF)item.GetContent();
                    store.Insert(RectangleConverter2.ConvertRectangleF(rectangle));
                    break;
                }
            case ValueKind8.InsertShape:
                {
                    ShapeBuilder shape = (ShapeBuilder)item.GetContent();
                    store.Insert(ToPrimitiveList(shape));
                    break;
                }
            // The CreateFrom kinds discard the incoming store and return a new handle.
            case ValueKind8.CreateFromGroup:
                store = new StoreHandle(CadGraphicsConverter.Convert((GraphicGroup)item.GetContent()));
                break;
            case ValueKind8.CreateFromRectangle:
                store = new StoreHandle(RectangleConverter2.ConvertRectangleF((ZenviNor.RectangleF)item.GetContent()));
                break;
        }
        // Callers must keep the returned handle, since it can differ from the one passed in.
        return store;
    }
}

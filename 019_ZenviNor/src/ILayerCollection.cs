/// <summary>
/// ImageDataType numbers unknown 0, bitmap 1 and metafile 2. ILayerCollection holds INamedValue4
/// layers with an active layer, index-based insert and removal, clearing, and name-based selection
/// under a style and settings.
/// </summary>
internal enum ImageDataType:int{ImageDataTypeUnknown,ImageDataTypeBitmap,ImageDataTypeMetafile}[StringValue]internal interface ILayerCollection{INamedValue4 GetActive();INamedValue4[]Select(string[]names,IDrawingStyle style,ISettings settings);void Add(INamedValue4 layer);void Insert(INamedValue4 layer,int index);void RemoveAt(int index);void Clear();INamedValue4[]GetAll();string GetName();}

/// <summary>
/// Pixel access by coordinates, with channels passed as separate bytes in alpha, red, green, blue
/// order; SetColor takes the same four channels without a position.
/// </summary>
internal interface IColorSource{int GetCount();int GetIndex();void GetPixel(int x,int y,out byte alpha,out byte red,out byte green,out byte blue);void SetPixel(int x,int y,byte alpha,byte red,byte green,byte blue);void SetColor(byte alpha,byte red,byte green,byte blue);}

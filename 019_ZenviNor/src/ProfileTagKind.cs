/// <summary>
/// Tag kinds numbered 0 to 6 in order; Unknown alone gets a large explicit value.
/// </summary>
internal enum ProfileTagKind:int{MatrixTrc,N3DLut,N4DLut,NdLut,NamedColor,Mpe,Monochrome,Unknown=0x7FFFFFF}

/// <summary>
/// Turns one StyledElement into an IFormatReader; implementations decide the mapping for each
/// element.
/// </summary>
internal interface IEntityConverter{IFormatReader Convert(StyledElement element);}

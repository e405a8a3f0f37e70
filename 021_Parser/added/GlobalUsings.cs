// The Parser exceptions stand in GalnoRas.Parser.Exceptions; the files of the older API name them without a using.
global using GalnoRas.Parser.Exceptions;

/// <summary>
/// Abstract base on PlotDocumentBase; each subclass must supply its DataKind3 descriptor through
/// GetDescriptor.
/// </summary>
abstract class CacheDescriptorBase:PlotDocumentBase{internal abstract DataKind3 GetDescriptor();}

/// <summary>
/// Bundles a FormulaEngine, a formatter, a loader and a cache in four internal fields.
/// </summary>
internal sealed class EngineContext
{ internal EngineContext() { } internal FormulaEngine Engine; internal LayerState Formatter; internal IStatisticsProvider Loader; internal CalcBase Cache; }

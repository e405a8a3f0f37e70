/// <summary>
/// Six independent boolean queries, IsFlagA through IsFlagF, with no parameters.
/// </summary>
internal interface IFlagSet{bool IsFlagA();bool IsFlagB();bool IsFlagC();bool IsFlagD();bool IsFlagE();bool IsFlagF();}

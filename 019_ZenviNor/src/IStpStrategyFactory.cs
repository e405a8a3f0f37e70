/// <summary>
/// Creates an STP interpreter strategy chosen by a string argument.
/// </summary>
internal interface IStpStrategyFactory
{
    ZenviNor.FileFormats.Stp.StpLibrary.Core.Interfaces.InterpreterFactory.IStpInterpreterStrategy CreateInterpreter(string p0);
}

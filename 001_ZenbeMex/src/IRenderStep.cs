/// <summary>
/// Step contract with three parameterless methods: Begin, Execute and End.
/// </summary>
internal interface IRenderStep
{
  void Begin();

  void Execute();

  void End();
}

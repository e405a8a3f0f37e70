/// <summary>
/// Abstract step with an index and a position that may yield a next stepper through TryStep.
/// </summary>
abstract class StepperBase {
    internal abstract int GetIndex();

    internal abstract double GetPosition();

    internal abstract bool TryStep(int index, double position, out StepperBase next);
}

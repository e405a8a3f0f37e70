/// <summary>
/// Seven steps numbered 0 to 6 by position.
/// </summary>
internal enum StepKind {

	Step0,

	Step1,

	Step2,

	Step3,

	Step4,

	Step5,

	Step6
}

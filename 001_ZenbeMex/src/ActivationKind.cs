/// <summary>
/// Names twelve activation functions, listed alphabetically from Elu through Tanh.
/// </summary>
internal enum ActivationKind
{
	Elu,
	HardSigmoid,
	Linear,
	LogSoftmax,
	Relu,
	Relu6,
	Selu,
	Sigmoid,
	Softmax,
	Softplus,
	Softsign,
	Tanh
}

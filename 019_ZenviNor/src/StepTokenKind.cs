/// <summary>
/// Kinds of token in a STEP-style data stream: punctuation, literals, instance references,
/// enumerations and keywords.
/// </summary>
internal enum StepTokenKind {

	Semicolon,

	Omitted,

	Integer,

	Real,

	String,

	ConstantInstance,

	ConstantValue,

	EntityInstance,

	InstanceValue,

	Enumeration,

	LeftParen,

	RightParen,

	Comma,

	Equals,

	Asterisk,

	Keyword
}

/*
 * Traversal direction, reversed or forward, each with a lowercase description; Reversed is the
 * default zero.
 */
using System.ComponentModel;

internal enum TraversalOrder {

	[Description("reversed")]
	Reversed,

	[Description("forward")]
	Forward
}

/*
 * Declares seven serializable letter kinds, valued zero to six in order.
 */
using System;

	[System.Serializable]
public enum LetterType
{
	R,
	I,
	V,
	E,
	U,
	S,
	H
}

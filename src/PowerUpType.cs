/*
 * Declares three serializable power-up kinds, valued zero to two in order.
 */
using System;

	[System.Serializable]
public enum PowerUpType
{
	MAGNET,
	BOOST,
	INVISIBLE
}

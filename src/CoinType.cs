/*
 * Declares two serializable coin kinds, a simple coin and a mega coin.
 */
using System;

	[System.Serializable]
public enum CoinType
{
	SIMPLE_COIN,
	MEGA_COIN
}

/*
 * Names the two fade directions: ScreenFade.Fade raises alpha for IN and lowers it for OUT.
 */
using System;

	[System.Serializable]
public enum FadeState
{
	IN,
	OUT
}

using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuStartMakesOneRequestObjectAndTheAudioControllerOnce()
	{
		Support.Menu();
		Assert.NotNull(GameObject.Find("WWWRequest"));
		Assert.Equal("Menu", AudioController.Music);
		Support.NoFaults();
	}
}

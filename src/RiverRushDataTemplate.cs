/// <summary>
/// The saved progress: lifetime totals, the last run, the best record, the social links and the
/// shop's upgrades. Upgrade prices start at 250 and power-ups last 10 s before any upgrade.
/// </summary>
[System.Serializable]
public class RiverRushDataTemplate
{
	public int LifetimeCoins;
	public int CoinsCollected;
	public int BestScore;
	public int HighestCoins;
	public int DistanceTravelled;
	public int LongestDistance;
	public int LifetimeDistance;
	public int TimeElapsed;
	public int GameScore;
	public int PowerUpsUsed;
	public int MostPowerUpsUsed;
	public int RiverRushWordCompleted;
	public int MostRiverRushWordCompleted;
	public string PlayerFBName = string.Empty;
	public bool FBConnect;
	public bool EListConnect;
	public bool FbFriendsPosted;
	public bool FbPageLiked;
	public bool PlayCutscene;
	public int BoostSliderValue;
	public int MagnetSliderValue;
	public int BoostUpgradeValue = 250;
	public int MagnetUpgradeValue = 250;
	public int MagnetPowerUpTime = 10;
	public int BoostPowerUpTime = 10;
	public int InvisiblePowerUpTime = 10;
}

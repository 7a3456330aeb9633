/// <summary>
/// Sound kinds; each value indexes SoundManager.clips, so the order matters.
/// </summary>
public enum GameSoundType {
	TapTapStart,
	CoinDown,
	GetCoin,
	CoinInHole,
	FootStep
}

/// <summary>
/// A round's phases: waiting to start, running, and failed.
/// </summary>
public enum GameState {
	GameReady,
	GameRun,
	GameFail
}

/// <summary>
/// Game-wide static state: the game state that Aereo and Level require to be PLAYING before they
/// update, plus camera view, scenario and aircraft choice.
/// </summary>
public enum eGameState
{
    PLAYING,
    WIN,
    GAMEOVER,
    REPLAY
}

public static class Master
{
    public static Scenario CurrentScenario;
    public static eGameState GameState;
    public static int CameraView;
    public static float Credits;
    public static bool LiteVersion;
    public static string Username;
    public static int Aircraft;
}

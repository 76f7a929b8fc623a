/// <summary>
/// Two static flags, which keep their values across scene loads.
/// </summary>
public static class RestartCheker
{
    public static bool IsRestart;
    public static bool AudioIsDisable;
}

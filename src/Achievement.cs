/// <summary>
/// Stand-in for the platform's achievements (not part of this program): nothing is unlocked.
/// </summary>
public class Achievement
{
    public static void CheckAllEndGameCompletion()
    {
    }
}

/// <summary>
/// Stand-in for the platform's purchase check (the store is not part of this program). It answers
/// that the full game is not owned, so the trial stays in force. Only a test's own call changes
/// the answer.
/// </summary>
public static class PlatformPurchases
{
    private static bool isFullGameOwned = false;

    public static bool GetIsFullGameOwned()
    {
        return isFullGameOwned;
    }

    public static void SetIsFullGameOwnedForTest(bool Value)
    {
        isFullGameOwned = Value;
    }
}

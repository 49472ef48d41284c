public static class IntExtensions
{
    /// <summary>
    /// Seconds as "m:ss", for example 125 gives "2:05".
    /// </summary>
    public static string ToMinutesString(this int Seconds)
    {
        string sign = Seconds < 0 ? "-" : "";
        if (Seconds < 0)
            Seconds = -Seconds;
        return sign + (Seconds / 60) + ":" + (Seconds % 60).ToString("00");
    }
}

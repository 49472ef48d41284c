/// <summary>
/// An enemy wave on its way to a planet.
/// </summary>
public class InboundWave
{
    public int GameSecondToEmerge;
    public Planet ToPlanet;
    public Planet FromPlanet;
    public int PlayerNumber;
    public int TotalShipsInWave;
    public bool IsFinalCPA;
    public bool IsCrossPlanetAttack;
    public long OverrideNumberOfShipsForCPA;
    public ForegroundObjectType WaveSingleFleetShipType = ForegroundObjectType.None;

    public string GetWaveAlertString()
    {
        // Cross-planet attacks show their override count, cast from long to int, in place of
        // TotalShipsInWave.
        int ships = IsCrossPlanetAttack ? (int)OverrideNumberOfShipsForCPA : TotalShipsInWave;
        // Shows the seconds left until the wave emerges, for example 125 gives 2:05; an emergence
        // already past gives a negative time.
        return string.Format(Language.Current.GetValue("WaveAlert"), ships, ToPlanet.Name, (GameSecondToEmerge - Game.Instance.GameSecond).ToMinutesString());
    }
}

/// <summary>
/// A command to the simulation, queued by RequestGameCommand and executed on the next cycle.
/// </summary>
public class GameCommand
{
    public GameCommandType Type;
    public bool IsFromAI;
    public int ObjectNumber;
    public int Value;
    public int PlayerNumber;
    public int PlanetNumber;
    public int X;
    public int Y;
    public int Extra;

    /// <summary>
    /// Sets only the type and the AI flag; the other fields stay zero until Fill sets them.
    /// </summary>
    public static GameCommand Create(GameCommandType Type, bool IsFromAI)
    {
        GameCommand command = new GameCommand();
        command.Type = Type;
        command.IsFromAI = IsFromAI;
        return command;
    }

    public void Fill(int ObjectNumber, int Value, int PlayerNumber, int PlanetNumber, int X, int Y, int Extra)
    {
        this.ObjectNumber = ObjectNumber;
        this.Value = Value;
        this.PlayerNumber = PlayerNumber;
        this.PlanetNumber = PlanetNumber;
        this.X = X;
        this.Y = Y;
        this.Extra = Extra;
    }

    public void Execute()
    {
        Game game = Game.Instance;
        switch (Type)
        {
            case GameCommandType.AIBuyShip:
                // Value is the unit type; the new object goes on the planet at X, Y.
                Planet planet = game.planets.Find(p => p.PlanetNumber == PlanetNumber);
                // Indexing throws if Value is at or past the list's length. A null entry means the
                // type was missing from the data file, and the command then does nothing.
                ForegroundUnitType prototype = DatabaseContent.UnitTypes[Value];
                if (planet == null || prototype == null)
                    return;
                // The new object gets a fresh object number and its own ForegroundUnitType bound
                // to the buying player, sharing the prototype's immutable data. Health starts at
                // that type's MaxHealth.
                ForegroundObject fg = new ForegroundObject(game.GetNextFGObjectNumber(), new ForegroundUnitType(prototype.Immutable, game.players[PlayerNumber]));
                fg.CurrentPlanet = planet;
                fg.X = X;
                fg.Y = Y;
                fg.ExistedSinceGameSecond = game.GameSecond;
                planet.Objects.Add(fg);
                // Mining golems and rebel colonies also go into their planet's own lists, on top
                // of Objects.
                if (prototype.Immutable.Type == ForegroundObjectType.MiningGolem)
                    planet.FgMiningGolems.Add(fg);
                else if (prototype.Immutable.Type == ForegroundObjectType.RebelColony)
                    planet.FgRebellingColonies.Add(fg);
                break;
            case GameCommandType.GiveMetal:
                // Value is the amount, PlayerNumber the giver and Extra the receiver.
                Player giver = game.players[PlayerNumber];
                // Caps the transfer at the giver's metal: giving 500 with 300 on hand moves 300
                // and leaves the giver with 0.
                int amount = Value < giver.Metal ? Value : giver.Metal;
                giver.Metal -= amount;
                game.players[Extra].Metal += amount;
                break;
        }
    }
}

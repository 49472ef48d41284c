using System.Collections.Generic;

/// <summary>
/// A ship or structure in play.
/// </summary>
public class ForegroundObject
{
    public readonly int ObjectNumber;
    public ForegroundUnitType UnitData;
    public Planet CurrentPlanet;
    public int X;
    public int Y;
    public int Health;
    public int ExistedSinceGameSecond;
    public int InvisibilityCloakFailCount;
    public FInt PerSecondMetalGathered;
    public List<ForegroundObject> AssistingObjects;
    public List<BuyQueueItem> BuyQueue;
    public List<ForegroundObjectType> MountableTypes = new List<ForegroundObjectType>();

    public ForegroundObject(int ObjectNumber, ForegroundUnitType UnitData)
    {
        this.ObjectNumber = ObjectNumber;
        this.UnitData = UnitData;
        this.Health = UnitData.MaxHealth;
    }

    /// <summary>
    /// The attachment point that can mount the type, or -1 when none can.
    /// </summary>
    public int GetIndexOfLowestPriorityAttachmentPointCapableOfMounting(ForegroundObjectType Type)
    {
        return MountableTypes.LastIndexOf(Type);
    }
}

/// <summary>
/// A unit type as one player has it; the prototypes in DatabaseContent have no player.
/// </summary>
public class ForegroundUnitType
{
    public readonly ForegroundUnitTypeImmutable Immutable;
    public readonly Player Player;
    public int MaxHealth;
    public FInt Strength;

    public ForegroundUnitType(ForegroundUnitTypeImmutable Immutable, Player Player)
    {
        this.Immutable = Immutable;
        this.Player = Player;
        this.MaxHealth = Immutable.MaxHealth;
        this.Strength = Immutable.Strength;
    }
}

/// <summary>
/// The fixed data of a unit type, read from Data/UnitTypes.txt.
/// </summary>
public class ForegroundUnitTypeImmutable
{
    public ForegroundObjectType Type;
    public string TypeName;
    public string WaveName;
    public ShipType ShipType;
    public int MaxHealth;
    public FInt Strength;
    public FInt BuildAssistBoostRate;
    public bool OnlyAppliesAIReinforceBonusOnceForThisType;
    public int AIReinforceBonus = 1;
    public int PlanetOnlyNuclearExplosionAfterSeconds;
    public int InvisibilityCloakTimer;
    public List<AIEyeBehaviorType> AIEyeBehaviorType = new List<AIEyeBehaviorType>();
}

public class Buy
{
    public List<ForegroundObjectType> SubTypes = new List<ForegroundObjectType>();
}

public class BuyQueueItem
{
    public ForegroundObjectType TypeToBuild;
}

/// <summary>
/// An object that is not a unit, such as a wormhole.
/// </summary>
public class OtherObject
{
    public OtherObjectMobileData MobileData = new OtherObjectMobileData();
}

public class OtherObjectMobileData
{
    public WormholeData WormholeData = new WormholeData();
}

public class WormholeData
{
    public Planet WormholeEndpoint;
    public bool IsActive;

    public void SetIsWormholeActive(OtherObject Wormhole, bool Value)
    {
        IsActive = Value;
    }
}

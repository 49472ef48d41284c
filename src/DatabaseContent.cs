/*
 * Rebuilds both static lists from the unit type file on every Load call, clearing them first. For
 * each data line it makes a ForegroundUnitType with no player and a prototype ForegroundObject
 * numbered -1. The two lists grow together and are indexed by the type's enum value, so an index
 * means the same type in both.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The unit types, read from Data/UnitTypes.txt into lists indexed by ForegroundObjectType; types
/// not in the file stay null.
/// </summary>
public class DatabaseContent
{
    public static List<ForegroundUnitType> UnitTypes = new List<ForegroundUnitType>();
    public static List<ForegroundObject> FgPrototypes = new List<ForegroundObject>();

    /// <summary>
    /// Each line: Type|TypeName|WaveName|ShipType|MaxHealth|Strength|AIReinforceBonus|
    /// PlanetOnlyNuclearExplosionAfterSeconds|InvisibilityCloakTimer.
    /// </summary>
    public static void Load()
    {
        UnitTypes.Clear();
        FgPrototypes.Clear();
        foreach (string line in File.ReadAllLines(Configuration.DataDirectory + "UnitTypes.txt"))
        {
            // Empty lines and lines starting with # are skipped. Bad enum or number text throws
            // from Enum.Parse or Convert.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            string[] f = line.Split('|');
            ForegroundUnitTypeImmutable immutable = new ForegroundUnitTypeImmutable();
            immutable.Type = (ForegroundObjectType)Enum.Parse(typeof(ForegroundObjectType), f[0]);
            immutable.TypeName = f[1];
            immutable.WaveName = f[2];
            immutable.ShipType = (ShipType)Enum.Parse(typeof(ShipType), f[3]);
            immutable.MaxHealth = Convert.ToInt32(f[4]);
            immutable.Strength = Convert.ToInt32(f[5]);
            immutable.AIReinforceBonus = Convert.ToInt32(f[6]);
            immutable.PlanetOnlyNuclearExplosionAfterSeconds = Convert.ToInt32(f[7]);
            immutable.InvisibilityCloakTimer = Convert.ToInt32(f[8]);
            int index = (int)immutable.Type;
            // Pads both lists with nulls up to the index, so a type numbered 562 makes them at
            // least 563 long, with nulls at unlisted types; a later line for the same type
            // overwrites the earlier one.
            while (UnitTypes.Count <= index)
            {
                UnitTypes.Add(null);
                FgPrototypes.Add(null);
            }
            UnitTypes[index] = new ForegroundUnitType(immutable, null);
            FgPrototypes[index] = new ForegroundObject(-1, UnitTypes[index]);
        }
    }
}

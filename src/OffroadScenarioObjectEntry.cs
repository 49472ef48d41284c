/*
 * Holds per-object progress for an offroad scenario and writes or reads it as a run of Int32
 * values. SerializeTo writes the object number, points, goal, then a count and each quasi-building
 * type, and DeserializeFrom reads them back in that order. Below data version 4, one type value is
 * read in place of the list. The type list stays null until AddQuasiBuildingType first creates it.
 */
using System;
using System.Collections.Generic;
using Zenmevel.Universal;

public class OffroadScenarioObjectEntry
{
    public readonly int FGObjectNumber = 0;
    public int AccumulatedQuasiBuildPoints = 0;
    public int AccumulatedQuasiBuildPointGoal = 0;
    /// <summary>
    /// Null and empty both mean no types to GetHasAnyQuasiBuildingType and SerializeTo.
    /// </summary>
    public List<ForegroundObjectType> QuasiBuildingTypes = null;

    private OffroadScenarioObjectEntry(int FGObjectNumber)
    {
        this.FGObjectNumber = FGObjectNumber;
    }
    public static OffroadScenarioObjectEntry Create(int FGObjectNumber)
    {
        return new OffroadScenarioObjectEntry(FGObjectNumber);
    }
    public void SerializeTo(ZenmevelSerializationBuffer Buffer)
    {
        Buffer.Add(FGObjectNumber);
        Buffer.AddDelimiterAnd(AccumulatedQuasiBuildPoints);
        Buffer.AddDelimiterAnd(AccumulatedQuasiBuildPointGoal);
        if (QuasiBuildingTypes == null)
        {
            // A null list is written as count 0, so it reads back as null.
            Buffer.AddDelimiterAnd(0);
        }
        else
        {
            Buffer.AddDelimiterAnd(QuasiBuildingTypes.Count);
            for (int i = 0; i < QuasiBuildingTypes.Count; i++)
                Buffer.AddDelimiterAnd((Int32)QuasiBuildingTypes[i]);
        }
    }
    public static OffroadScenarioObjectEntry DeserializeFrom(ZenmevelDeserializationBuffer InputBuffer, Int32 ScenarioDataVersion)
    {
        OffroadScenarioObjectEntry ToReturn = OffroadScenarioObjectEntry.Create(InputBuffer.ReadInt32()); 
        ToReturn.AccumulatedQuasiBuildPoints = InputBuffer.ReadInt32();
        ToReturn.AccumulatedQuasiBuildPointGoal = InputBuffer.ReadInt32();
        // Older data holds a single type slot, and a None value there adds nothing.
        if (ScenarioDataVersion < 4)
        {
            ForegroundObjectType Type = (ForegroundObjectType)InputBuffer.ReadInt32();
            if (Type != ForegroundObjectType.None)
                ToReturn.AddQuasiBuildingType(Type);
        }
        else
        {
            //data format v4+
            Int32 ListSize = InputBuffer.ReadInt32();
            // A ListSize of zero or less adds nothing and leaves the list null.
            for (int i = 0; i < ListSize; i++)
            {
                ToReturn.AddQuasiBuildingType((ForegroundObjectType)InputBuffer.ReadInt32());
            }
        }
        return ToReturn;
    }

    public void AddQuasiBuildingType( ForegroundObjectType Type )
    {
        if (QuasiBuildingTypes == null)
            QuasiBuildingTypes = new List<ForegroundObjectType>();
        QuasiBuildingTypes.Add(Type);
    }

    public bool GetHasAnyQuasiBuildingType()
    {
        return (QuasiBuildingTypes != null && QuasiBuildingTypes.Count > 0);
    }
}

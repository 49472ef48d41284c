/*
 * Records how one attacking unit type fared against one defending type (time taken, health percent
 * left, ships left) and converts it to and from one comma-separated line. CreateStateString
 * appends records one per line to a shared builder, and CreateFromStateString parses one such line
 * back in the same field order.
 */
using UnityEngine;

public class UnitRelativeStrengthResult
{
    public ForegroundObjectType AttackingType = ForegroundObjectType.None;
    public ForegroundObjectType DefendingType = ForegroundObjectType.None;
    public int TimeTaken = 0;
    public int HealthPercentRemaining=0;
    public int ShipsRemaining=0;

    public UnitRelativeStrengthResult(ForegroundObjectType AttackingType,ForegroundObjectType DefendingType)
    {
        this.AttackingType = AttackingType;
        this.DefendingType = DefendingType;
    }

    public void CreateStateString(System.Text.StringBuilder Builder)
    {
        // A line break is added only before later records, so joined records have no leading blank
        // line.
        if (Builder.Length > 0)
            Builder.AppendLine();
        Builder.Append((int)AttackingType);
        Builder.Append(",");
        Builder.Append((int)DefendingType);
        Builder.Append(",");
        Builder.Append(TimeTaken);
        Builder.Append(",");
        Builder.Append(HealthPercentRemaining);
        Builder.Append(",");
        Builder.Append(ShipsRemaining);
    }

    public static UnitRelativeStrengthResult CreateFromStateString( string StateString)
    {
        // An empty line yields null instead of a record.
        if (StateString == "")
            return null;

        string[] StateComponents=StateString.Split(new char[] {','});

        // Fields are read by position in write order: "3,5,120,40,2" gives types 3 and 5,
        // TimeTaken 120, HealthPercentRemaining 40, ShipsRemaining 2.
        return new UnitRelativeStrengthResult((ForegroundObjectType)System.Convert.ToInt32(StateComponents[0]), 
        (ForegroundObjectType)System.Convert.ToInt32(StateComponents[1])) {
            TimeTaken=System.Convert.ToInt32(StateComponents[2]),
             HealthPercentRemaining=System.Convert.ToInt32(StateComponents[3]),
              ShipsRemaining=System.Convert.ToInt32(StateComponents[4])};
    }
}

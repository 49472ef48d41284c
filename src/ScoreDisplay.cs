/// <summary>
/// The icons for the owner of a planet or wave: me, an ally or an enemy. The art is not part of
/// this program, so each is a blank placeholder image.
/// </summary>
public class ScoreDisplay
{
    public static GameImage playerMeImage = new GameImage("playerMe");
    public static GameImage playerMeBorderImage = new GameImage("playerMeBorder");
    public static GameImage playerAllyImage = new GameImage("playerAlly");
    public static GameImage playerAllyBorderImage = new GameImage("playerAllyBorder");
    public static GameImage playerEnemyImage = new GameImage("playerEnemy");
    public static GameImage playerEnemyBorderImage = new GameImage("playerEnemyBorder");
}

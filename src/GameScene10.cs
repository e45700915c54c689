/// <summary>
/// Stage scene that relies entirely on GameScene's shared clear, failure and movement behaviour.
/// </summary>
public class GameScene10 : GameScene
{
}

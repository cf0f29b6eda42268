/// <summary>
/// What every enemy tells about itself.
/// </summary>
public interface EnemyInterface
{
	EnemyType.Type getEnemyType();
}

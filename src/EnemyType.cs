/// <summary>
/// Kinds of enemy: most walk and attack, a runner only runs at the hero.
/// </summary>
public static class EnemyType
{
	public enum Type
	{
		NORMAL,
		RUNNER
	}
}

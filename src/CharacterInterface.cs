/// <summary>
/// What every character, the hero and each enemy, can do.
/// </summary>
public interface CharacterInterface
{
	void dead();
}

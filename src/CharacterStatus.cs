using UnityEngine;

/// <summary>
/// A character's numbers. It sits with the body collider, so a collider that starts to touch the
/// body is reported to its character.
/// </summary>
public class CharacterStatus : MonoBehaviour {

	public int hp;
	public float speed;
	public int attack;
	// 0 none, 1 fire, 2 water, 3 lightning.
	public int attr;
	// Bounty paid for killing this character.
	public int money;
	public CharacterWrapperAbstract character;

	public void setAttack(int attack){
		this.attack = attack;
	}

	private void OnTriggerEnter(Collider other){
		character.hitBy(other);
	}
}

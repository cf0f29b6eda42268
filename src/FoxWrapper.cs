/*
 * Runner-type enemy that moves each frame unless all enemies are paused or it has died; dying
 * queues the "dead" animation, whose head-bone trigger then destroys it and spawns a blood screen
 * effect.
 */
using SmoothMoves;
using UnityEngine;

public class FoxWrapper : CharacterWrapperAbstract, CharacterInterface, EnemyInterface
{
	private float cumulativeTime;

	/// <summary>
	/// Set by dead() and never cleared, so movement stops for good.
	/// </summary>
	private bool stoppedForDead;

	private void Update()
	{
		base.Update();
		if (EnemyContainerController.GetInstance().isPauseAllEnemies)
		{
			return;
		}
		if (!this.stoppedForDead)
		{
			this.move();
		}
	}

	public override void dead()
	{
		this.stoppedForDead = true;
		this.characterAnimation.Stop();
		this.characterAnimation.CrossFadeQueued("dead");
	}

	protected override void userTriggeredAction(UserTriggerEvent triggerEvent)
	{
		base.userTriggeredAction(triggerEvent);
		if (triggerEvent.animationName == "dead" && triggerEvent.boneName == "head")
		{
			Destroy(gameObject);
			GameObject prefab = PrefabResourceLoader.GetInstance().loadPrefabFromPath("Prefabs/Effects/BloodScreenEffect");
			Instantiate(prefab);
		}
	}

	public EnemyType.Type getEnemyType()
	{
		return EnemyType.Type.RUNNER;
	}
}

/*
 * Treats every object under this container as an enemy. It can destroy them all, report whether
 * any carry a CharacterWrapperAbstract, and toggle a freeze on them. For the freeze,
 * isPauseAllEnemies records which way the next call goes.
 */
using UnityEngine;

public class EnemyContainerController : EL_Singleton<EnemyContainerController> {

	public bool isPauseAllEnemies = false;

	public float paralizeTime;

	protected override void Initialize ()
	{
	}

	public void unloadEnemies()
	{
		Transform[] transformArray = GetComponentsInChildren<Transform>();
		for (int i = 0; i < transformArray.Length; i++ )
		{
			// Skips the container itself, matched by name, so only its descendants are destroyed.
			if (transformArray[i] != null && transformArray[i].name != gameObject.name)
			{
				Destroy(transformArray[i].gameObject);
			}
		}
	}

	public bool hasEnemies()
	{
		CharacterWrapperAbstract[] enemyArray = GetComponentsInChildren<CharacterWrapperAbstract>();
		if (enemyArray.Length > 0)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// The first call pauses the path tween of each butterfly or queen wrapper and shakes every
	/// enemy 5 units along x for paralizeTime seconds. The next call resumes those tweens without
	/// shaking.
	/// </summary>
	public void paralyzeAllEnemies(float shakeForce = 1.0f)
	{
		Transform[] transformArray = GetComponentsInChildren<Transform>();
		foreach (Transform tf in transformArray)
		{
			if (tf != null && tf.name != gameObject.name)
			{
				if (tf.GetComponent<CharacterWrapperAbstract>() != null)
				{
					if (!isPauseAllEnemies)
					{
						if (tf.GetComponent<ButterflyWrapper>() != null)
						{
							iTween.Pause(tf.GetComponent<ButterflyWrapper>().wrapperGameObject);
						}
						else if (tf.GetComponent<QueenWrapper>() != null)
						{
							iTween.Pause(tf.GetComponent<QueenWrapper>().wrapperGameObject);
						}

						iTween.ShakePosition(tf.gameObject, new Vector3(5.0f, 0f, 0f), paralizeTime);
					}
					else
					{
						if (tf.GetComponent<ButterflyWrapper>() != null)
						{
							iTween.Resume(tf.GetComponent<ButterflyWrapper>().wrapperGameObject);
						}
						else if (tf.GetComponent<QueenWrapper>() != null)
						{
							iTween.Resume(tf.GetComponent<QueenWrapper>().wrapperGameObject);
						}
					}
				}
			}
		}
		// Flipped only after the loop, so every enemy in one call takes the same branch.
		if (isPauseAllEnemies)
		{
			isPauseAllEnemies = false;
		}
		else
		{
			isPauseAllEnemies = true;
		}

	}

	public CharacterWrapperAbstract[] getEnemies()
	{
		return GetComponentsInChildren<CharacterWrapperAbstract>();
	}

}

// Stand-in for Cartoon FX's CFX_AutoDestructShuriken: once enabled it checks every half second
// whether its particle systems are still alive, and when none is it destroys its object (or only
// deactivates it when OnlyDeactivate is set). A system counts as alive while it loops, or for its
// duration plus its particles' lifetime, once it plays (playOnAwake or Play()).
using System.Collections;
using UnityEngine;

public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		StartCoroutine(CheckIfAlive());
	}

	IEnumerator CheckIfAlive()
	{
		float elapsed = 0;
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			elapsed += 0.5f;
			if (!IsAlive(elapsed))
			{
				if (OnlyDeactivate) gameObject.SetActive(false);
				else Destroy(gameObject);
				yield break;
			}
		}
	}

	bool IsAlive(float elapsed)
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			if (!ps.playOnAwake && !ps.isPlaying) continue;
			if (ps.loop || elapsed < ps.duration + ps.startLifetime) return true;
		}
		return false;
	}
}

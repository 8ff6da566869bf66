/*
 * Listens for game value changes from Start until OnDestroy and sorts the five tutorial value
 * types in a switch.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	void Start()
	{
		Singleton<GameValueManager>.instance.OnValueChanged += OnGameValueChanged;
	}

	void OnDestroy()
	{
		Singleton<GameValueManager>.instance.OnValueChanged -= OnGameValueChanged;
	}

	void OnGameValueChanged(GameValueManager.GameValueType type, float value)
	{
		switch(type)
		{
		case GameValueManager.GameValueType.TUTORIAL_TAP:
			break;
		case GameValueManager.GameValueType.TUTORIAL_MERCH:
			break;
		case GameValueManager.GameValueType.TUTORIAL_UPGRADE:
			break;
		case GameValueManager.GameValueType.TUTORIAL_EVENT:
			break;
		case GameValueManager.GameValueType.TUTORIAL_CAREER:
			break;
		}
	}
}

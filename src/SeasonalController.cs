using UnityEngine;

/// <summary>
/// The season the game dresses for. Christmas is on while IS_XMAS_EVENT_UNLOCKED is set and its
/// tips table (Tips_XMAS) ships; then seasonalSuffix is "_XMAS", which the tips table, prefabs,
/// skins, sprites and localization keys append (the callers fall back to the plain name where
/// they can). Outside the season it is empty.
/// </summary>
public class SeasonalController : Singleton<SeasonalController> {

	const string XMAS_SUFFIX = "_XMAS";

	// the Christmas panel of the status bar, while the season is on
	public XMASPanel xmasPanel;

	public string seasonalSuffix {
		get {
			return isXmas ? XMAS_SUFFIX : string.Empty;
		}
	}

	bool isXmas {
		get {
			GameValueManager values = Singleton<GameValueManager>.instance;
			// the game values decide, so nothing is seasonal before they are loaded
			if(values == null || !values.isLoaded) {
				return false;
			}
			return values.GetValue(GameValueManager.GameValueType.IS_XMAS_EVENT_UNLOCKED) > 0 && isXmasDataPresent;
		}
	}

	bool? _isXmasDataPresent;
	bool isXmasDataPresent {
		get {
			if(_isXmasDataPresent == null) {
				_isXmasDataPresent = Resources.Load<TextAsset>("Files/Tips" + XMAS_SUFFIX) != null;
			}
			return _isXmasDataPresent.Value;
		}
	}
}

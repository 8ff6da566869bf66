using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public static class Macro {

	// ------------------------------------------------------------------------------------------
	// data files
	// ------------------------------------------------------------------------------------------

	// read Resources/Files/<file>.csv (or <persistentDataPath>/<file>.csv) through CSVController
	public static Dictionary<string, string>[] ReadCSVFile( string file ) {
		return Singleton<CSVController>.instance.ReadCSVFile(file);
	}

	// 0 when the column is missing, empty or not a number
	public static float TryGetFloat( Dictionary<string, string> data, string key ) {
		string s;
		float result;
		if( data != null && data.TryGetValue(key, out s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ) {
			return result;
		}
		return 0;
	}

	public static double TryGetDouble( Dictionary<string, string> data, string key ) {
		string s;
		double result;
		if( data != null && data.TryGetValue(key, out s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ) {
			return result;
		}
		return 0;
	}

	// ------------------------------------------------------------------------------------------
	// prefabs and components
	// ------------------------------------------------------------------------------------------

	// instance of Resources/Prefabs/<path> under parent (pooled by PYPrefabController); null when there is no such prefab
	public static GameObject InstantiatePrefab( string path, GameObject parent = null ) {
		return Singleton<PYPrefabController>.instance.InstantiatePrefab(path, parent);
	}

	// the component on the object, else on its children
	public static T GetComponent<T>( GameObject obj, bool includeInactive ) where T : Component {
		T component = obj.GetComponent<T>();
		if( component == null ) {
			component = obj.GetComponentInChildren<T>(includeInactive);
		}
		return component;
	}

	// every component of that type on the object and its children
	public static T[] GetComponents<T>( GameObject obj ) where T : Component {
		return obj.GetComponentsInChildren<T>(true);
	}

	public static List<GameObject> GetChildren( this GameObject obj, bool recursive ) {
		List<GameObject> children = new List<GameObject>();
		foreach( Transform child in obj.transform ) {
			children.Add(child.gameObject);
			if( recursive ) {
				children.AddRange(child.gameObject.GetChildren(true));
			}
		}
		return children;
	}

	// ------------------------------------------------------------------------------------------
	// positions and cameras
	// ------------------------------------------------------------------------------------------

	// a world position seen by the camera of layer (default: the object's own) as a local position of the object
	public static Vector3 WorldToLocalPosition( GameObject obj, Vector3 worldPosition, int layer = -1 ) {
		Camera worldCamera = CameraForLayer(layer < 0 ? obj.layer : layer);
		Vector3 screenPosition = worldCamera != null ? worldCamera.WorldToScreenPoint(worldPosition) : worldPosition;
		return ScreenToLocalPosition(obj, screenPosition);
	}

	// a screen position as a local position of the object (seen by the camera of its layer)
	public static Vector3 ScreenToLocalPosition( GameObject obj, Vector3 screenPosition ) {
		Camera camera = CameraForLayer(obj.layer);
		Vector3 worldPosition = camera != null ? camera.ScreenToWorldPoint(screenPosition) : screenPosition;
		Transform parent = obj.transform.parent;
		Vector3 localPosition = parent != null ? parent.InverseTransformPoint(worldPosition) : worldPosition;
		localPosition.z = obj.transform.localPosition.z;
		return localPosition;
	}

	static Camera CameraForLayer( int layer ) {
		Camera camera = NGUITools.FindCameraForLayer(layer);
		return camera != null ? camera : Camera.main;
	}

	// world size of what the camera sees
	public static Vector2 CameraViewPortSize( Camera camera ) {
		Vector3 bottomLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane));
		Vector3 topRight = camera.ViewportToWorldPoint(new Vector3(1, 1, camera.nearClipPlane));
		return new Vector2(topRight.x - bottomLeft.x, topRight.y - bottomLeft.y);
	}

	// ------------------------------------------------------------------------------------------
	// widgets
	// ------------------------------------------------------------------------------------------

	// scales an icon's (pixel perfect) size
	public static void SetIconSize( this UISprite sprite, float scale ) {
		sprite.width = Mathf.RoundToInt(sprite.width * scale);
		sprite.height = Mathf.RoundToInt(sprite.height * scale);
	}

	// enables or disables a button; a colour given tints its labels
	public static void ButtonSetEnabled( this UIButton button, bool isEnabled, Color color = default(Color) ) {
		button.isEnabled = isEnabled;
		if( color != default(Color) ) {
			foreach( UILabel label in button.GetComponentsInChildren<UILabel>(true) ) {
				label.color = color;
			}
		}
	}

	// "ff6937" or "#ff6937" (with an optional alpha byte: "ff6937ff")
	public static Color HexToColor( string hex ) {
		hex = hex.TrimStart('#');
		byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
		byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
		return new Color32(r, g, b, a);
	}

	// ------------------------------------------------------------------------------------------
	// numbers and text
	// ------------------------------------------------------------------------------------------

	public static T[] EnumArray<T>() where T : struct {
		return (T[])Enum.GetValues(typeof(T));
	}

	public static double Clamp( double value, double min, double max ) {
		return value < min ? min : (value > max ? max : value);
	}

	public static double RoundToDecimalPlaces( double value, int decimals ) {
		if( double.IsNaN(value) || double.IsInfinity(value) ) {
			return value;
		}
		return Math.Round(value, Mathf.Clamp(decimals, 0, 15), MidpointRounding.AwayFromZero);
	}

	// short money text: 999, 1.5K, 2.25M, 3B, 4T, then 1aa, 1ab ... (rounded down to decimals places)
	public static string PriceString( double value, int decimals = 2 ) {
		if( double.IsNaN(value) || double.IsInfinity(value) ) {
			return value.ToString(CultureInfo.InvariantCulture);
		}
		decimals = Mathf.Clamp(decimals, 0, 6);
		double factor = Math.Pow(10, decimals);
		double amount = Math.Abs(value);
		int group = 0;
		while( amount >= 1000 ) {
			amount /= 1000;
			group++;
		}
		amount = Math.Floor(amount * factor + 1e-6) / factor;
		string number = amount.ToString(decimals > 0 ? "0." + new string('#', decimals) : "0", CultureInfo.InvariantCulture);
		return (value < 0 && amount > 0 ? "-" : string.Empty) + number + PriceSuffix(group);
	}

	static readonly string[] priceSuffixes = { "", "K", "M", "B", "T" };

	static string PriceSuffix( int group ) {
		if( group < priceSuffixes.Length ) {
			return priceSuffixes[group];
		}
		int index = group - priceSuffixes.Length;
		return string.Empty + (char)('a' + index / 26 % 26) + (char)('a' + index % 26);
	}

	// the whole number with thousands separators: 1,200
	public static string PriceStringProper( double value ) {
		return Math.Floor(value).ToString("#,0", CultureInfo.InvariantCulture);
	}

	// dollar price when the store gives none: $0.99
	public static string IAPDollarString( double value ) {
		return "$" + value.ToString("0.00", CultureInfo.InvariantCulture);
	}

	// time left: 04:05 (minutes:seconds), 1:02:03 from an hour on
	public static string TimeString( float seconds ) {
		int s = Mathf.CeilToInt(Mathf.Max(0, seconds));
		if( s >= 3600 ) {
			return PYMath.TimeString(s, "{0}:{1:D2}:{2:D2}");
		}
		return PYMath.TimeString(s, "{1:D2}:{2:D2}");
	}

	// Description of a bonus: the text (or its localization when it is a key) with {v} replaced by
	// the bonus value (or by value when not 0) and {d} by the bonus duration in seconds.
	public static string DescriptionString( string text, Bonus bonus, float value = 0 ) {
		string result = Localized(text);
		if( bonus != null ) {
			result = result.Replace("{v}", ValueText(bonus.value, bonus.valueString, value));
			result = result.Replace("{d}", Mathf.RoundToInt(bonus.duration).ToString());
		}
		return result;
	}

	// Description of a requirement: {v} is the target value, or value when not 0 (the amount left).
	public static string DescriptionString( string text, Requirement requirement, float value = 0 ) {
		string result = Localized(text);
		if( requirement != null ) {
			result = result.Replace("{v}", ValueText(requirement.value, requirement.valueString, value));
		}
		return result;
	}

	// Description with plain values: {v} and {v2}, as short money text or as plain numbers.
	public static string DescriptionString( string text, float value, float value2 = 0, bool shortForm = true ) {
		string result = Localized(text);
		result = result.Replace("{v2}", shortForm ? PriceString(value2) : NumberString(value2));
		result = result.Replace("{v}", shortForm ? PriceString(value) : NumberString(value));
		return result;
	}

	static string Localized( string text ) {
		if( string.IsNullOrEmpty(text) ) {
			return string.Empty;
		}
		if( Localization.dictionary != null && Localization.dictionary.ContainsKey(text) ) {
			return Localization.Get(text);
		}
		return text;
	}

	// value when not 0, else the item's value; a value that is no number (a name) is shown as written
	static string ValueText( float itemValue, string itemValueString, float value ) {
		if( value != 0 ) {
			return PriceString(value);
		}
		float parsed;
		if( string.IsNullOrEmpty(itemValueString) || float.TryParse(itemValueString, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ) {
			return PriceString(itemValue);
		}
		return itemValueString;
	}

	static string NumberString( float value ) {
		return RoundToDecimalPlaces(value, 2).ToString(CultureInfo.InvariantCulture);
	}

	// ------------------------------------------------------------------------------------------
	// random
	// ------------------------------------------------------------------------------------------

	public static T RandomFromArray<T>( this T[] array ) {
		if( array == null || array.Length == 0 ) {
			return default(T);
		}
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static T RandomFromList<T>( this List<T> list ) {
		if( list == null || list.Count == 0 ) {
			return default(T);
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static void ShuffleList<T>( this List<T> list ) {
		for( int i = list.Count - 1; i > 0; i-- ) {
			int j = UnityEngine.Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	public static List<TKey> GetKeys<TKey, TValue>( this Dictionary<TKey, TValue> dictionary ) {
		return new List<TKey>(dictionary.Keys);
	}

	// -1 or 1
	public static float RandomDirection() {
		return UnityEngine.Random.value < 0.5f ? -1f : 1f;
	}

	// sum of the rarities
	public static float GetRarityTotal<T>( List<T> list ) where T : RarityItem {
		float total = 0;
		foreach( T item in list ) {
			total += Mathf.Max(0, item.rarity);
		}
		return total;
	}

	// an item drawn at random, each as likely as 1 / (1 + its rarity): 0 is the default, higher is
	// rarer; null for an empty list
	public static T GetRandomRarityItem<T>( this List<T> list ) where T : RarityItem {
		if( list == null || list.Count == 0 ) {
			return null;
		}
		float total = 0;
		foreach( T item in list ) {
			total += RarityWeight(item);
		}
		float pick = UnityEngine.Random.value * total;
		foreach( T item in list ) {
			pick -= RarityWeight(item);
			if( pick < 0 ) {
				return item;
			}
		}
		return list[list.Count - 1];
	}

	static float RarityWeight( RarityItem item ) {
		return 1f / (1f + Mathf.Max(0, item.rarity));
	}

	// ------------------------------------------------------------------------------------------
	// log
	// ------------------------------------------------------------------------------------------

	// only in debug builds
	public static void DebugPrint( object message ) {
		if( Debug.isDebugBuild ) {
			Debug.Log(message);
		}
	}

	public static void Print( object message ) {
		Debug.Log(message);
	}

}

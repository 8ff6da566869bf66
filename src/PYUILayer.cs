/*
 * Stack of screens for one layer, with the top last, plus a visibility flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class PYUILayer : MonoBehaviour
{
	[SerializeField]
	public List<GameObject> list = new List<GameObject>();
	public bool isEnabled = true;
}

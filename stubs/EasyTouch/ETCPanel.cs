// Stand-in for Easy Touch Controls' ETCPanel: the component of the full-screen layer panels
// (Prefabs/UIOther/LayerPanel); the game only finds it and moves its object.
using UnityEngine;

public class ETCPanel : MonoBehaviour
{
}

/*
 * One cell of the bar graph. Its colour is the per-channel product of its zone colour and its
 * state colour. The zone and state setters recolour only when the value changes, and nothing is
 * drawn until both are set to something other than None.
 */
using UnityEngine;

public class MGTapSpeedBar : MonoBehaviour {
    public enum BarZone {
        Zone1, Zone2, Zone3, Zone4, None
    }
    public enum BarState {
        Low, High, Peak, None
    }

    public Color[] states;
    public Color[] zones;

    public UITexture tex;

    [SerializeField]  private BarZone _zone = BarZone.None;
    public BarZone zone {
        get {
            return _zone;
        }
        set {
            if(_zone!=value) {
                _zone = value;
                updateBar();
            }
        }
    }

    [SerializeField]  private BarState _state = BarState.None;
    public BarState state {
        get {
            return _state;
        }
        set {
            if(_state!=value) {
                _state = value;
                updateBar();
            }
        }
    }

    private void updateBar() {
        if(state == BarState.None || zone == BarZone.None) {
            return;
        }
        // The enum values index the arrays directly, so states needs entries for Low, High and
        // Peak, and zones needs entries for Zone1 to Zone4; None never reaches this point.
        Color s = states[(int)state];
        Color z = zones[(int)zone];
        tex.color = new Color(z.r * s.r,z.g * s.g,z.b * s.b);
        // A Peak bar gets a fixed brightness added on top of the product, so it stands out within
        // any zone.
        if(state == BarState.Peak) {
            tex.color += new Color(0.392156862745098f,0.392156862745098f,0.392156862745098f);
        }
    }
}

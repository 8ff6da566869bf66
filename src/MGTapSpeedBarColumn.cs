/*
 * A vertical stack of barCount bars. barCount must be set before Initialize, which clones the
 * template bar into the grid. SetZones colours the bars from bottom to top by cumulative zone
 * boundaries. Setting amount lights the lower bars, snaps the value to whole bars and, once lastK
 * is positive, limits each change to one bar. The column flagged isPeak marks its highest lit bar
 * as Peak.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGTapSpeedBarColumn : MonoBehaviour {
    public bool isPeak;
    public int peakSize;
    public int peakPosition;

    [HideInInspector]
    public int barCount;

    [SerializeField]  private float _amount;
    public float amount {
        get {
            return _amount;
        }
        set {
            _amount = value;
            updateAmount();
        }
    }

    public UIGrid t_grid;
    public MGTapSpeedBar t_bar;

    [SerializeField]
    public List<MGTapSpeedBar> bars = new List<MGTapSpeedBar> ();

    private int lastK = -1;

    public void Initialize() {
        bars.Add(t_bar);

        // instantiate
        for(int i=1; i<barCount; i++) {
            // The template stays at bars[0], and the clones follow in grid order.
            MGTapSpeedBar bar = (MGTapSpeedBar)Instantiate(t_bar);
            bar.transform.SetParent(t_grid.transform, false);
            bars.Add(bar);
        }

        // set size
        t_grid.Reposition();
    }

    public void SetZones(float[] zones) {
        int k = 0; 
        MGTapSpeedBar.BarZone[] rs = Macro.EnumArray<MGTapSpeedBar.BarZone>();
        int ri = 0;
        for(int i=0; i<zones.Length; i++) {
            float z = zones[i];
            // Each zones entry is a cumulative upper fraction. With barCount 11 and zones {0.3,
            // 0.7, 1}, to is 3, 7 and 11, so bars 0–2 get Zone1, bars 3–6 Zone2 and bars 7–10
            // Zone3. k carries the start of the next range.
            int to = Mathf.FloorToInt(z * barCount);
            for(int j=k; j<to; j++) {
                k++;
                MGTapSpeedBar bar = bars[j];
                bar.zone = rs[ri];

                // set burnout bars
                if(bar.zone == MGTapSpeedBar.BarZone.Zone2 && j > to - 1 - peakPosition - peakSize && j <= to - 1 - peakPosition) {
                    bar.zone = MGTapSpeedBar.BarZone.Zone4;
                }
            }
            ri++;
            // After the last entry of rs, the zone index wraps back to the first.
            if(ri >= rs.Length) {
                ri = 0;
            }
        }
    }

    public float barThreshold {
        get {
            // This is the height of one bar as a fraction of the column; with 11 bars it is about
            // 0.0909.
            return 1f / barCount;
        }
    }

    private void updateAmount() {
        int k = 0;

        // narrow jump for
        if(lastK > 0) {
            // The change is limited to one bar per set. With lastK 5, barCount 11 and amount 0.9,
            // floor gives 9, which is clamped to 6. When lastK is 0 or -1, any jump is allowed.
            k = Mathf.Clamp(Mathf.FloorToInt(amount * barCount),lastK - 1,lastK + 1);
        } else {
            k = Mathf.FloorToInt(amount * barCount);
        }

        // update variables
        _amount = (float)k / barCount;
        lastK = k;

        // set bar states
        for(int i=0; i<barCount; i++) {
            MGTapSpeedBar b = bars[i];
            if(i < k) {
                b.state = MGTapSpeedBar.BarState.High;
            } else {
                b.state = MGTapSpeedBar.BarState.Low;
            }
        }
        // burst
        if(isPeak && k > 0 && k <= barCount) {
            bars[k - 1].state = MGTapSpeedBar.BarState.Peak;
        } 
    }
}

/*
 * Drives a grid of MGTapSpeedBarColumn objects as a meter around the level current. Initialize
 * sizes the template bar and column from width, height and gap, clones the columns, and marks the
 * middle one as the peak column. Begin then schedules spectrum updates, and pulse updates if
 * enabled, at a bpm-derived interval. SetZones sets target zone boundaries that UpdateZoneMovement
 * eases toward one boundary at a time, and UpdateZones pushes the resulting trueZones to every
 * column. Each frame, Update reads the zone under current on the peak column, then sets each
 * column's height to the larger of current minus its spectrum offset and its fill level. trueZones
 * exists only after the first SetZones, so that call must come before current reaches one bar.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGTapSpeedBarGraph : MonoBehaviour {
    public bool isPulseEnabled;
    public int peakSize;
    public int peakPosition;
    public int gap;
    public int width = 721;
    public int height = 473;
    public int columnCount = 7;
    public int barCount = 11;
    public float bandChangeRate = 2;

    /// <summary>
    /// The order matches BarState: Low, High, Peak.
    /// </summary>
    private Color[] states = new Color[] {
        new Color(95f/255f,95f/255f,95f/255f),  // low
        new Color(255f/255f,255f/255f,255f/255f),   // high
        new Color(255f/255f,255f/255f,255f/255f),   // peak
    };

    /// <summary>
    /// The order matches BarZone: Zone1 to Zone4.
    /// </summary>
    private Color[] colors = new Color[] {
        new Color(30f/255f,92f/255f,147f/255f),  // zone1
        new Color(23f/255f,192f/255f,26f/255f),   // zone2
        new Color(220f/255f,31f/255f,63f/255f),  // zone3
        new Color(255f/255f,237f/255f,0f/255f),   // zone4
    };

    private float fillRate = 3f;
    private int pulseCount = 2;

    public MGTapSpeedBarColumn t_column;
    public UIGrid t_grid;

    private MGTapSpeedBarColumn columnPeak;

    public MGTapSpeedBar.BarZone currentZone;

    [SerializeField] private List<MGTapSpeedBarColumn> columns;
    public float current;
    private int zoneIndex;
    private float[] fill;
    public float[] spectrum;
    public float[] zones;
    private float[] currentZones;
    private float[] trueZones;
    private float barValue;
    private int bpm;

    private int pulse;

    /// <summary>
    /// This is the 1-based bar reached by current; current 0.5 with 11 bars gives 5, which is
    /// bars[4].
    /// </summary>
    private int currentBand {
        get {
            return Mathf.FloorToInt(current * barCount);
        }
    }

    /// <summary>
    /// Ceiling is used, so with low 0.3 and 11 bars, lowBand is 4.
    /// </summary>
    private int lowBand {
        get {
            return Mathf.CeilToInt(low * barCount);
        }
    }

    private int highBand {
        get {
            return Mathf.CeilToInt(high * barCount);
        }
    }

    private float low {
        get {
            return trueZones[0];
        }
    }

    private float high {
        get {
            return trueZones[1];
        }
    }


    //-----------------------------------------------------------------------------
    #region Initialize
    public void Initialize(MGItem item) {
        t_column.t_bar.zones = colors;
        t_column.t_bar.states = states;
        t_column.barCount = barCount;

        // The defaults give 473/11 = 43 and 721/7 = 103 pixels per cell before gap is subtracted.
        t_column.t_bar.GetComponent<UIWidget>().height = (int)((float)height/barCount) - gap;
        t_column.t_bar.GetComponent<UIWidget>().width = (int)((float)width/columnCount) - gap;

        // The cell sizes add gap back, so neighbouring bars are separated by exactly gap.
        t_column.t_grid.cellHeight = t_column.t_bar.GetComponent<UIWidget>().height + gap;
        t_grid.cellWidth = t_column.t_bar.GetComponent<UIWidget>().width + gap;

        t_column.peakSize = peakSize;
        t_column.peakPosition = peakPosition;
        // The template is fully configured and initialised before cloning, so each clone starts
        // with the same sizes and bars.
        t_column.Initialize();
        columns.Add(t_column);

        for(int i=1; i<columnCount; i++) {
            MGTapSpeedBarColumn column = (MGTapSpeedBarColumn)Instantiate(t_column);
            column.transform.SetParent(t_grid.transform, false);
            columns.Add(column);
        }

        t_grid.Reposition();

        barValue = 1f/barCount;
        bpm = item.bpm;
        spectrum = new float[columnCount];
        fill = new float[columnCount];
        // The middle column is the peak column; with 7 columns that is index 3.
        columnPeak = columns[Mathf.FloorToInt(columnCount / 2f)];
        columnPeak.isPeak = true;
    }

    public void Begin() {
        // The interval is 60/bpm/(pulseCount-1); with pulseCount 2 this is one call per beat, so
        // 120 bpm gives 0.5 s.
        InvokeRepeating("UpdateSpectrum",0.01f,60f/bpm/(pulseCount-1)*1f);
        if(isPulseEnabled) {
            InvokeRepeating("UpdatePulse",0.01f,60f/bpm/(pulseCount-1)*1f);  
        }  
    }
    #endregion
    //-----------------------------------------------------------------------------
    #region Zones
    public float zoneMovementDelay = 0.6f;
    /// <summary>
    /// On the first call, currentZones becomes the same array as the argument, so the easing later
    /// writes into that caller's array. A movement starts on every call.
    /// </summary>
    public void SetZones(float[] zones) {
        this.zones = zones;
        if(currentZones == null) {
            currentZones = zones;
            UpdateZones();
        } 
        zoneMovementIndex = 0;
        // The direction is upward when the first target boundary is above the current one.
        zoneMovementDirection = (zones[0] > currentZones[0])?1:-1;
        isZoneMoving = true;
        zonesToUpdate.Clear();
        // With index 0, upward movement eases boundary 1 first and downward movement eases
        // boundary 0 first. The other boundary is added after zoneMovementCounter runs out. The
        // counter is not reset here, so that wait depends on time left over from earlier movement.
        int i = (zoneMovementDirection >= 0)?1 - zoneMovementIndex:zoneMovementIndex;
        zonesToUpdate.Add(i);
    }

    public void UpdateZones() {
        trueZones = new float[currentZones.Length];
        // pulse is 0 or negative, which pulls both boundaries inward. With pulse -1 and 11 bars,
        // low 0.3 becomes about 0.39 and high 0.7 becomes about 0.61.
        trueZones[0] = Mathf.Clamp(currentZones[0] - pulse*barValue,0f,1f);
        trueZones[1] = Mathf.Clamp(currentZones[1] + pulse*barValue,0f,1f);
        trueZones[2] = Mathf.Clamp(currentZones[2],0f,1f);
        foreach(MGTapSpeedBarColumn column in columns) {
            column.SetZones(trueZones);
        }
    }
    #endregion
    //-----------------------------------------------------------------------------
    #region Spectrum
    public void UpdateSpectrum() {
        // mid is the largest offset in bars at the outer columns, and ovr is the random spread
        // below it.
        float mid = 7f;
        float ovr = 2f;
        float hv = Mathf.Floor(columnCount / 2f);
        for(int i=0; i<spectrum.Length; i++) {
            float m = mid * Mathf.Abs(i - hv) / hv;
            // With 7 columns, hv is 3 and m runs 7, 4.67, 2.33, 0 toward the centre. Column 0
            // drops by 5–7 bars of 1/11. At the centre the range is (-2, 0], which is clamped to
            // 0.
            spectrum[i] = Mathf.Clamp(columns[i].barThreshold * Mathf.CeilToInt(UnityEngine.Random.Range(m - ovr,m)),0f,mid);
        }
    }

    private void UpdatePulse() {
        // With pulseCount 2, pulse alternates -1, 0, -1, … on each call.
        if((--pulse) <= -pulseCount) {
            pulse = 0;
        }
        UpdateZones();
    }

    private void UpdateHeight() {
        for(int i=0; i<columnCount; i++) {
            MGTapSpeedBarColumn column = columns[i];
            // A column never shows below its fill level, even where the spectrum offset would push
            // it lower.
            column.amount = Mathf.Max(current - spectrum[i],fill[i]);
        }
    }

    private void UpdateFill() {
        int fillCount = 5;
        // The fill target is 0 in the first zone and otherwise the boundary just below the current
        // zone; zoneIndex 2 uses trueZones[1].
        float maxAmount = (zoneIndex == 0)?0:trueZones[zoneIndex - 1];
        for(int i=0; i<fillCount; i++) {
            // Five random columns are nudged per frame, and the same column can be picked more
            // than once.
            int x = Mathf.FloorToInt(UnityEngine.Random.Range(0f,fill.Length-0.01f));
            float dif = maxAmount - fill[x];
            float rate = fillRate * Time.deltaTime;
            // The step is capped at fillRate·deltaTime, which is 0.05 at 60 fps with fillRate 3. A
            // smaller remaining gap is closed exactly.
            fill[x] += (rate < Mathf.Abs(dif))?rate * Mathf.Sign(dif):dif;
        }
    }

    private float zoneMovementCounter;
    private int zoneMovementIndex;
    private int zoneMovementDirection;
    private List<int> zonesToUpdate = new List<int>();
    public bool isZoneMoving;
    private void UpdateZoneMovement() {
        if(!isZoneMoving) return;
        bool isMoving = false;
        foreach(int i in zonesToUpdate) {
            float cur = currentZones[i];
            float mov = zones[i];
            // The lerp covers a fixed fraction of the remaining gap each frame; bandChangeRate 2
            // at 60 fps covers about 3.3%.
            float lerp = Mathf.Lerp(cur,mov,bandChangeRate * Time.deltaTime);
            if(Mathf.Abs(cur - lerp) > 0.001f) {
                isMoving = true;
            }
            currentZones[i] = lerp;
        }
        if(isMoving) {
            UpdateZones();
        }
        // zoneMovementIndex stops at 1, so at most two boundaries move. The movement ends once
        // both are listed and every step is under 0.001.
        if(zoneMovementIndex < 1) {
            zoneMovementCounter -= Time.deltaTime;
            if(zoneMovementCounter < 0) {
                zoneMovementCounter = zoneMovementDelay;
                zoneMovementIndex++;
                int i = (zoneMovementDirection >= 0)?1 - zoneMovementIndex:zoneMovementIndex;
                zonesToUpdate.Add(i);
            }
        } else if(!isMoving) {
            isZoneMoving = false;
        }

    }

    void Update() {
        UpdateZoneMovement();
        if(currentBand > 0 && currentBand <= barCount) {
        MGTapSpeedBar bar = columnPeak.bars[currentBand - 1];

            // With current 0.5, low 0.3 and high 0.7 on 11 bars, the bands are 5, 4 and 8, which
            // gives zoneIndex 1.
            zoneIndex = (currentBand < lowBand)?0:(currentBand < highBand)?1:2;
            currentZone = bar.zone;
        } else {
            currentZone = MGTapSpeedBar.BarZone.None;
        }
        UpdateFill();
        UpdateHeight();
    }
    #endregion
    //-----------------------------------------------------------------------------
}

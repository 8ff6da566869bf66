/*
 * Runs a rhythm tapping minigame. Each accepted press raises a shared height that starts to decay
 * after a short delay, and the bar graphs show that height against a moving band of zones.
 * Initialize builds a random schedule of bands, and Begin waits for a three-count before the base
 * clock starts. The zone the graph reports sets the music state, and the music state changes a
 * score multiplier. Input stops eight beats before the end, and the height keeps draining until
 * Finish.
 */
using UnityEngine;

using System.Collections.Generic;

public class MGTapSpeed : MGBase {

    /// <summary>
    /// Multiplier change per second for each state: Bad uses index 0, Normal index 1, Good index 2,
    /// and Good in Zone4 index 3.
    /// </summary>
    [SerializeField]public float[] zoneScores = new float[4] {
        -4,
        -2, 
        0.5f, 
        1
    };

    [SerializeField] public float arrowWarningTime = 1.5f;

    public MGTapSpeedBarGraph[] graphs;
    public MGTapSpeedBackground background;

    public MGTapSpeedMusic music;
    public MGTapSpeedMusic.MusicState state;

    public MGTapSpeedButton button;
    public MGTapSpeedPlayer player;
    public int peakSize = 2;

    public float scorePerSecond = 10;

    bool stateDidChange;

    MGTapSpeedMusic.MusicState prevState = MGTapSpeedMusic.MusicState.Bad;
    float height;
    float heightIncreaseRate;
    float heightDecreaseDelay = 0.6f;
    float heightDecreaseRate = 1f;
    float updateHeightCounter;

    [SerializeField]
    public float heightStart = 0.05f;
    public Vector2 heightLimits = new Vector2(0, 0.6f);

    [SerializeField]
    public float bandChangeRate = 2f;

    public float bandChangeZoneDelay = 0.6f;
    public Vector2 bandChangeInterval = new Vector2(2, 6);
    [SerializeField]
    public Vector2 bandRange = new Vector2(0.3f, 0.6f);

    public bool isPulseEnabled;
    public int peakPosition;

    List<MGTapSpeedZoneData> zoneData = new List<MGTapSpeedZoneData>();

    float endTime;
    float scoreMultiplier;
    int zoneIndex;

    MGTapSpeedZoneData currentZone;
    MGTapSpeedZoneData nextZone;

    bool didIndicate;

    bool isEnded;

    public override void Initialize(MGItem item) {
        base.Initialize(item);

        float time = 0;
        float heightMin = heightLimits.x;
        float heightMax = heightLimits.y;
        float signRange = heightMax / 2;

        float height = heightStart;

        AddZone(height, 0, Random.Range(bandRange.x, bandRange.y));

        while (time < item.duration) {

            // With the default limits of 0 to 0.6, signRange is 0.3 and the random range collapses
            // to exactly 0.3. Heights below 0.3 therefore step up and all others step down. For
            // example, 0.05 plus 0.4 gives 0.45, and then 0.45 minus 0.5 clamps to 0.
            int sign = (Random.Range(heightMin + signRange, heightMax - signRange) > height ? 1 : -1);
            float nextHeight = Mathf.Clamp(height + (Random.Range(signRange, heightMax) * sign), heightMin, heightMax);

            // Each band lasts 2 to 6 seconds by default. The loop stops once the time reaches the
            // item's duration, so the last zone's start time is at or past the duration.
            time += Random.Range(bandChangeInterval.x, bandChangeInterval.y);
            height = nextHeight;

            AddZone(nextHeight, time, Random.Range(bandRange.x, bandRange.y));
        }

        graphs = GetComponentsInChildren<MGTapSpeedBarGraph>();

        foreach (MGTapSpeedBarGraph graph in graphs) {
            graph.isPulseEnabled = isPulseEnabled;
            graph.peakSize = peakSize;
            graph.peakPosition = peakPosition;
            graph.Initialize(item);
            graph.bandChangeRate = bandChangeRate;
            graph.zoneMovementDelay = bandChangeZoneDelay;

            SetZones(zoneData[0]);
        }

        // SetZones cleared didIndicate; setting it again suppresses the arrow for the first
        // scheduled zone, which starts at time 0.
        didIndicate = true;

        music.Initialize(item);
        // One accepted press raises the height by one bar of the first graph. With 10 bars at 120
        // bpm, a press adds 0.1 and decay waits 0.5 minus 0.1, which is 0.4 seconds.
        heightIncreaseRate = 1f / graphs[0].barCount;
        heightDecreaseDelay = 60f / item.bpm - heightIncreaseRate;
        heightDecreaseRate = 1f;
        // Play ends eight beats before the clock runs out; at 120 bpm that is 4 seconds.
        endTime = 60f / item.bpm * 8;
    }

    public void AddZone(float z1, float time, float band = 0.5f) {
        MGTapSpeedZoneData zone = new MGTapSpeedZoneData();
        zone.time = time;
        // Zone bounds are the band's lower edge, the lower edge plus the band width, and the top
        // at 1.
        zone.zones = new float[]{
            z1,
            z1 + band,
            1
        };

        zoneData.Add(zone);
    }

    public override void Begin() {
        // base.Begin runs only inside the countdown callback, so isReady stays false and nothing
        // updates or scores during the three-count. After that, the score display refreshes once
        // per beat.
        background.counter.CountDown(3, delegate {
            state = MGTapSpeedMusic.MusicState.None;

            background.air.SwitchState(true);
            background.score.Begin();
            this.InvokeRepeating("updateScoreDisplay", 0.01f, 60f / item.bpm * 1f);

            foreach (MGTapSpeedBarGraph graph in graphs) {
                graph.Begin();
            }

            base.Begin();
        });
    }

    public override void Finish() {
        music.Finish();

        base.Finish();
    }

    void End() {
        music.Play(MGTapSpeedMusic.MusicState.Good);
        background.score.SetMultiplier(0);
        background.score.SetState(MGTapSpeedBar.BarZone.None);
        background.score.SetScore(score);
        player.state = BandMember.CharacterState.Idle;
        CancelInvoke();
        isEnded = true;
    }

    // Update is called once per frame
    protected override void OnUpdate() {
        base.OnUpdate();

        // The height keeps draining after End so the bars fall, while input, zone changes and
        // state updates stop.
        updateHeight();

        if (isEnded) {
            return;
        }

        updateInput();
        updateZones();
        updateState();

        if (timeLeft <= endTime) {
            End();
        }
    }

    void updateState() {
        MGTapSpeedBarGraph graph = graphs[0];

        if (height > 0) {
            switch (graph.currentZone) {
                case MGTapSpeedBar.BarZone.Zone1:
                    state = MGTapSpeedMusic.MusicState.Normal;
                    break;

                case MGTapSpeedBar.BarZone.Zone2: case MGTapSpeedBar.BarZone.Zone4:
                    state = MGTapSpeedMusic.MusicState.Good;
                    break;

                case MGTapSpeedBar.BarZone.Zone3:
                    state = MGTapSpeedMusic.MusicState.Bad;
                    break;

                case MGTapSpeedBar.BarZone.None:
                    state = MGTapSpeedMusic.MusicState.None;
                    break;
            }
        } else {
            state = MGTapSpeedMusic.MusicState.None;
        }

        // music.Play is called only when the state changes, not on every frame.
        stateDidChange = state != prevState;
        prevState = state;

        if (height > 0) {
            player.state = BandMember.CharacterState.Play;
        } else {
            player.state = BandMember.CharacterState.Idle;
        }

        if (stateDidChange) {
            music.Play(this.state);
        }
    }

    protected override void updateScore() {
        if (isEnded) {
            return;
        }

        MGTapSpeedBarGraph graph = graphs[0];
        MGTapSpeedBar.BarZone zone = graph.currentZone;

        // Rates are per second and scaled by frame time. None leaves the multiplier unchanged here
        // so it can be zeroed below.
        switch (state) {
            case MGTapSpeedMusic.MusicState.Normal:
                scoreMultiplier += zoneScores[1] * Time.deltaTime;
                break;

            case MGTapSpeedMusic.MusicState.Good:
                scoreMultiplier += (zone == MGTapSpeedBar.BarZone.Zone4 ? zoneScores[3] : zoneScores[2]) * Time.deltaTime;
                break;

            case MGTapSpeedMusic.MusicState.Bad:
                scoreMultiplier += zoneScores[0] * Time.deltaTime;
                break;
        }

        if (state == MGTapSpeedMusic.MusicState.None) {
            scoreMultiplier = 0;
        } else {
            // The multiplier restarts at 1 after None, because this clamp lifts the zeroed value
            // to its floor.
            scoreMultiplier = Mathf.Clamp(scoreMultiplier, 1, 20);
        }

        // Only whole multiplier steps count: a multiplier of 3.7 with 10 points per second over a
        // 0.02-second frame adds 3 × 10 × 0.02 = 0.6. The base call then records this gain for the
        // per-beat display.
        float scoreThisPeriod = Mathf.Floor(scoreMultiplier) * scorePerSecond * Time.deltaTime;
        score += scoreThisPeriod;

        base.updateScore();
    }


    void updateScoreDisplay() {
        background.score.SetMultiplier(Mathf.Floor(scoreMultiplier));
        background.score.AddScore(GetScoreThisPeriod());
        background.score.SetState(graphs[0].currentZone);
    }

    void SetZones(MGTapSpeedZoneData zoneData) {
        foreach (MGTapSpeedBarGraph graph in graphs) {
            graph.SetZones(zoneData.zones);
        }

        currentZone = zoneData;
        didIndicate = false;
    }

    void updateZones() {
        if (nextZone == null) {
            // Zones are fetched one at a time in schedule order. Once zoneIndex passes the end,
            // nextZone stays null and the last band remains.
            if (zoneIndex <= zoneData.Count - 1) {
                nextZone = zoneData[zoneIndex];
                zoneIndex++;
            }
        } else {
            // The arrow points up when the next band's lower edge is above the current one, and it
            // appears arrowWarningTime before the switch.
            if (!didIndicate && elapsedTime > nextZone.time - arrowWarningTime) {
                didIndicate = true;
                background.arrows.ShowDirection(nextZone.zones[0] > currentZone.zones[0], arrowWarningTime);
            }

            if (elapsedTime > nextZone.time) {
                SetZones(nextZone);
                nextZone = null;
            }
        }
    }

    void updateHeight() {
        updateHeightCounter -= Time.deltaTime;
        // Decay starts only after the delay set by the last accepted press. It then removes 1 per
        // second, and the result is clamped to the range 0 to 1.
        if (updateHeightCounter < 0) {
            height -= heightDecreaseRate * Time.deltaTime;
            height = Mathf.Clamp(height, 0, 1f);

            updateGraphs();
        }
    }

    void updateInput() {
        if (Input.GetMouseButton(0)) {
            Press();
        } else {
            UnPress();
        }
    }

    void updateGraphs() {
        foreach (MGTapSpeedBarGraph graph in graphs) {
            graph.current = height;
        }
    }

    void Press() {
        // Height rises only when the button accepts the press, and an accepted press also restarts
        // the decay delay.
        if (button.Press()) {
            updateHeightCounter = heightDecreaseDelay;
            height += heightIncreaseRate;

            Singleton<PYAudioController>.instance.GetSoundEffect("minigame_click").Play();

            updateGraphs();
        }
    }

    void UnPress() {
        button.UnPress();
    }
}

/*
 * Animates a minigame score climbing along a bar that is divided into reward ranks, lights each
 * rank the score passes, and then claims the reward of the highest rank reached. OnPreload builds
 * one rank marker per reward and a threshold list in the same order. OnShow resets the display,
 * reads the target score and sets isReady so that Update starts counting. Update raises the score
 * each frame, advances rankIndex through NewRank and maps the score onto the bar. When the score
 * reaches the target, End starts EndHelper, which shows the final rank, closes the popup, logs the
 * result, grants the reward and ends the minigame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MinigameResultBarPopUp : MISARENPopUp
{
    public Transform t_score;
    public UILabel labelScore;

    public UIProgressBar progressBar;
    public UIGrid grid;
    /// <summary>
    /// Rank markers in reward order; index i pairs with rankPercentages[i].
    /// </summary>
    [SerializeField]
    public List<MinigameScoreRank> ranks = new List<MinigameScoreRank> ();
    public MinigameScoreRank rank;
    /// <summary>
    /// Fraction of the bar left empty at each end; the markers are spread over the middle 1 -
    /// 2*rankGap of the bar.
    /// </summary>
    float rankGap = .125f;

    private bool isReady;
    /// <summary>
    /// Index of the highest rank reached so far, or -1 when no rank has been reached.
    /// </summary>
    private int rankIndex;
    /// <summary>
    /// Score fractions of highscore at which each rank is reached, taken from the first MGReward of
    /// each reward list.
    /// </summary>
    [SerializeField]
    private List<float> rankPercentages = new List<float>();
    private float currentScore = 0;
    private float targetScore = 0;
    private MGItem data;
    PYAudioPlayer playerBarRising;
    Vector3 t_score_startPosition;

    public override void OnPreload ()
    {
        base.OnPreload ();

        var rewards = Singleton<MGManager>.instance.rewards.Keys;
        foreach(string spriteName in rewards){
            // One marker is cloned from the template for each reward key, and the key becomes its
            // sprite name and object name.
            MinigameScoreRank rankNew = Instantiate(rank);
            rankNew.transform.SetParent(grid.transform, false);
            rankNew.SetSpriteName(spriteName);
            ranks.Add (rankNew);
        }
        rank.gameObject.SetActive (false);

        // Spaces the markers from first to last over the middle of the bar: with an 800-wide
        // background and 5 rewards, 800 * 0.75 / 4 = 150.
        grid.cellWidth = progressBar.backgroundWidget.width * (1- rankGap*2) / (rewards.Count-1);
        // Moves the first cell rankGap of the width in from the left edge: 800 * (0.125 - 0.5) =
        // -300 from the centre.
        grid.transform.localPosition = new Vector3 (progressBar.backgroundWidget.width*(rankGap-.5f), 0, 0);
        grid.Reposition ();

        // Walks Values in the same order as Keys above, so each threshold lines up with its
        // marker.
        foreach(List<MGReward> b in Singleton<MGManager>.instance.rewards.Values){
            rankPercentages.Add(b[0].percentage);
        }

        t_score_startPosition = t_score.transform.localPosition;

        animateAlpha = false;
    }

    public override void OnShow ()
    {
        base.OnShow ();

        Singleton<PYAudioController>.instance.GetSoundEffect("minigame_prize_panel_appearing_sound").Play();
        playerBarRising = Singleton<PYAudioController>.instance.GetSoundEffect("minigame_prize_panel_bar_rising");
        playerBarRising.Play();
        // Reset also clears targetScore, so the target must be read after this call.
        Reset();
        targetScore = Singleton<MGController>.instance.minigame.score;
        data = Singleton<MGController>.instance.minigameData;

        // Slides the score label 100 units to the right over one second, starting from the
        // position Reset restored.
        TweenPosition.Begin(t_score.gameObject, 1, t_score.localPosition + new Vector3(100, 0, 0)).method = UITweener.Method.EaseInOut;

        isReady = true;
    }

    void Reset(){
        t_score.localPosition = t_score_startPosition;
        foreach (MinigameScoreRank rank in ranks) {
            rank.Reset();
        }
        progressBar.value = 0;
        rankIndex = -1;
        currentScore = targetScore = 0;
    }
    void Update(){
        if(isReady){
            // The climb rate is highscore/3 per second, so reaching the highscore takes 3 s
            // whatever its value. It stops at the target, so only the score itself reaches a rank.
            currentScore = Mathf.Min(currentScore + data.highscore * Time.deltaTime / 3, targetScore);

            float currentPercentage = currentScore / data.highscore;
            // At most one rank is passed per frame; a jump past several thresholds is caught up
            // over the following frames.
            if(rankIndex<ranks.Count-1 && currentPercentage>= rankPercentages[rankIndex+1]){
                rankIndex ++;
                NewRank ();
            }
            progressBar.value = progressFromPercentage (currentPercentage);

            // End clears isReady so Update stops.
            if(currentScore>=targetScore){
                currentScore = targetScore;
                End();
            }
            labelScore.text = currentScore.ToString("F0") + "pt";
        }
    }

    /// <summary>
    /// Maps a score fraction to a bar value piecewise. Between the thresholds of the current and
    /// next rank, the bar moves linearly between those ranks' marker positions, so each marker is
    /// reached exactly when its threshold is. Before the first rank the lower end is 0, and after
    /// the last rank the upper end is 1. With 5 ranks, rankIndex -1 and a first threshold of 0.2, a
    /// fraction of 0.1 gives 0 + 0.1 * 0.125 / 0.2 = 0.0625.
    /// </summary>
    float progressFromPercentage(float percentage){
        var rankPercentage1 = rankIndex<0? 0 : rankPercentages[rankIndex];
        var rankPercentage2 = rankIndex>=ranks.Count-1? 1 : rankPercentages[rankIndex+1];
        var rankProgress1 = rankIndex<0? 0: progressForIndex(rankIndex);
        var rankProgress2 = rankIndex>=ranks.Count-1? 1 : progressForIndex(rankIndex+1);
        var currentPercentage = rankProgress1 + (percentage - rankPercentage1) * (rankProgress2 - rankProgress1) / (rankPercentage2-rankPercentage1);
        // Logs the interpolation inputs on every call, which is every frame while the score counts
        // up.
        print(string.Format("rp1: {0}, rp2: {1}, p1: {2}, p2: {3}, per: {4}, p: {5}", rankPercentage1, rankPercentage2, rankProgress1, rankProgress2, percentage, currentPercentage));
        return currentPercentage;
    }

    /// <summary>
    /// Bar position of a marker is rankGap plus equal steps; with 5 ranks, index 2 sits at 0.125 +
    /// 2 * 0.1875 = 0.5.
    /// </summary>
    float progressForIndex(int index){
        return rankGap + index * ((1-rankGap*2) / (rankPercentages.Count-1));
    }

    void NewRank(){
        // Sound names are numbered from 1, so rank index 0 plays light1.
        Singleton<PYAudioController>.instance.GetSoundEffect("minigame_prize_panel_light" + (rankIndex+1)).Play();
        ranks [rankIndex].Highlight ();
    }

    void End(){
        isReady = false;
        if(playerBarRising != null){
            playerBarRising.Stop(0);
        }
        // Restarting by name keeps a single EndHelper running; the string form is what lets
        // StopCoroutine(string) find it.
        StopCoroutine("EndHelper");
        StartCoroutine("EndHelper");
    }

    IEnumerator EndHelper(){
        yield return new WaitForSeconds(.7f);

        if (rankIndex>=0) {
            ranks [rankIndex].HighlightSprite ();
            Singleton<PYAudioController>.instance.GetSoundEffect("minigame_prize_congrats").Play();
        }

        yield return new WaitForSeconds(2);
        Back();
        // The rank is logged 1-based, and 0 means no rank was reached.
        MISARENAnalyticManager.Instance.LogMiniGameResult(currentScore, rankIndex+1);

        if(rankIndex>=0){
            // The marker's object name is the reward key set by SetSpriteName; the second argument
            // is the score as a fraction of highscore.
            Singleton<MGController>.instance.GetReward (ranks [rankIndex].name, currentScore/data.highscore);
        }

        Singleton<MGController>.instance.EndMinigame ();
    }
}

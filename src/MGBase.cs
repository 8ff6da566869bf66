/*
 * Runs the shared lifecycle of a timed minigame. Initialize collects the child sprites and copies
 * the item's duration. Begin resets the clock and score and sets isReady, and only after that does
 * Update call OnUpdate, which records score gains and counts time down. When time runs out, Finish
 * clears isReady, which stops further updates, and then notifies OnFinished subscribers. OnDestroy
 * unloads the sprite textures and every texture listed in unloadedTextures.
 */
using UnityEngine;

using System.Collections.Generic;

public class MGBase : MonoBehaviour
{
    public delegate void delegateOnFinished(MGBase mg);

    protected float duration = 30f;

    public delegateOnFinished OnFinished;

    public SpriteRenderer[] sprites;
    public float score;

    protected float timeLeft;
    protected float elapsedTime;

    float lastScore;
    float scoreThisPeriod;

    public List<Texture> unloadedTextures = new List<Texture>();

    protected bool isReady;
    public MGItem item;

    public virtual void Finish()
    {
        isReady = false;
        if (OnFinished != null) {
            OnFinished(this);
        }
    }

    public virtual void Initialize(MGItem item)
    {
        sprites = gameObject.GetComponentsInChildren<SpriteRenderer>(true);
        duration = item.duration;

        this.item = item;
    }

    public virtual void Begin()
    {
        timeLeft = duration;
        elapsedTime = 0f;
        score = 0f;

        isReady = true;
    }

    void Update()
    {
        if (!isReady) {
            return;
        }

        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        updateScore();
        updateTime();
    }

    protected virtual void updateTime()
    {
        timeLeft -= Time.deltaTime;
        elapsedTime += Time.deltaTime;

        if (timeLeft <= 0f) {
            Finish();
        }
    }

    protected virtual void updateScore() {
        // Adds the score gained since the last frame: if score moves from 10 to 15, 5 is added and
        // kept until GetScoreThisPeriod returns it and resets the total to zero.
        scoreThisPeriod += score - lastScore;
        lastScore = score;
    }

    protected float GetScoreThisPeriod() {
        float scorePeriod = scoreThisPeriod;
        scoreThisPeriod = 0f;

        return scorePeriod;
    }

    protected virtual void OnDestroy() {
        foreach (SpriteRenderer r in sprites) {
            Resources.UnloadAsset(r.sprite.texture);
        }

        foreach (Texture texture in unloadedTextures) {
            Resources.UnloadAsset(texture);
        }
    }

}

/*
 * A score marker block that shows the best or last score under a localised label. When it is hit,
 * it plays its mark effect, disables its collider and, after a delay, shows itself again. Type,
 * which SetType sets along with the colours, must be set before SetScore, because SetScore reads
 * it to choose the text and the collision effect.
 */
using System;
using System.Text;
using UnityEngine;

public class ScoreMark : Block
{
    [SerializeField] tk2dTextMesh text;
    [SerializeField] tk2dSprite sprite;
    [SerializeField] BoxCollider2D collider;
    [SerializeField] float hideDelay = 0.5f;
    [SerializeField] Color bestMarkColor;
    [SerializeField] Color lastMarkColor;
    [SerializeField] Color lastMarkTextColor;
    [SerializeField] GUIControl hideControl;
    [SerializeField] float offsetOfLeftSide;

    /// <summary>
    /// Chosen in SetScore and keeps its default value until SetScore runs with a Best or Last type.
    /// </summary>
    EffectType markCollideEffect;
    public ScoreMarkType Type { get; set; }

    void Start()
    {
        text.transform.localScale /= GameManager.RetinaMultiplier;
        // The text shrinks while the collider grows by the same factor, e.g. with a multiplier of
        // 2 the text scale halves and the collider size doubles.
        collider.size *= GameManager.RetinaMultiplier;
    }

    public void SetScore(int score)
    {
        hideControl.HideImmediately();
        // Narrows the collider by 0.01 on each call, so repeated calls add up.
        collider.size += Vector2.left * 0.01f;
        StringBuilder builder = new StringBuilder();
        // Any other Type leaves the text empty and markCollideEffect unchanged.
        switch (Type)
        {
            case ScoreMarkType.Best:
                builder.Append(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LocalizationKeys.BEST_SCORE));
                builder.Append(" ");
                builder.Append(SingletonMonoBehaviour<ProgressManager>.Instance.BestScore);
                markCollideEffect = EffectType.CollideBestScoreMark;
                break;
            case ScoreMarkType.Last:
                builder.Append(SingletonMonoBehaviour<LocalisationManager>.Instance.GetTextByKey(LocalizationKeys.LAST_SCORE));
                builder.Append(" ");
                builder.Append(SingletonMonoBehaviour<ProgressManager>.Instance.LastScore);
                markCollideEffect = EffectType.CollideLastScoreMark;
                break;
        }
        text.text = builder.ToString();
    }

    public void SetType(ScoreMarkType type)
    {
        Type = type;
        switch (type)
        {
            case ScoreMarkType.Best:
                sprite.color = bestMarkColor;
                text.color = bestMarkColor;
                break;
            case ScoreMarkType.Last:
                sprite.color = lastMarkColor;
                text.color = lastMarkTextColor;
                break;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        // The collider stays off until hideDelay seconds pass and hideControl's Show callback
        // runs, which blocks repeat triggers in the meantime.
        collider.enabled = false;
        GameObject effect = SingletonMonoBehaviour<EffectManager>.Instance.PlayEffectWith(markCollideEffect, sprite.transform, false);
        SingletonMonoBehaviour<Scheduler>.Instance.CallMethodWithDelay(this, () =>
        {
            hideControl.Show((control) =>
            {
                collider.enabled = true;
            });
        }, hideDelay);
    }
}

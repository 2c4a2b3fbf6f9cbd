/*
 * A ScriptableObject asset that describes a reusable DOTween animation. Apply builds one Sequence
 * for a transform, using the curves and flags stored in the asset together with per-call Args.
 * Rotation, scale and direct-move curves become blendable relative tweens, one per axis. An
 * optional move toward Args.TargetPos follows. Next, start alphas are set and fade tweens are
 * added for the graphics, sprite renderer, material and canvas group that are supplied. Finally
 * the update type and loops are applied. All tweens share one duration and start together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Assets.Source.Misc;

[CreateAssetMenu(fileName = "TweenSet", menuName = "TweenSet")]
public class TweenSet : ScriptableObject
{
    /// <summary>
    /// Per-call targets and overrides for Apply. Any field left unset skips the tweens that need
    /// it.
    /// </summary>
    public class Args
    {
        public List<Graphic> Graphics;

        public Graphic Graphic
        {
            // The setter only: it replaces the first entry of Graphics, or adds one, and creates
            // the list if it is null.
            set {
                if (Graphics == null)
                    Graphics = new();
                if (Graphics.Any()) 
                    Graphics[0] = value;
                else
                    Graphics.Add(value);
            }
        }

        public SpriteRenderer SpriteRenderer;
        public CanvasGroup CanvasGroup;
        public Material Material;
        public Vector3? TargetPos;
        public bool IsLocalMovement;
        public bool IsRelativeMovement;
        public bool UnitSizeOnStart;
        public Vector3 DirectMoveScale = Vector3.one;
        public float InnerKeysOffsetForMove;
        public float? CustomDuration;
    }

    public UpdateType Type;

    public float Duration = 1f;
    public AxisCurveSet DirectMove = AxisCurveSet.EaseInOut(0f, 0f, 1f, 0f);
    public AxisCurveSet CustomMove = AxisCurveSet.EaseInOut(0f, 0f, 1f, 1f);
    public AxisCurveSet Scale = AxisCurveSet.EaseInOut(0f, 0f, 1f, 0f);
    public AxisCurveSet Rotation = AxisCurveSet.EaseInOut(0f, 0f, 1f, 0f);
    public AnimationCurve Fade = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    public bool BlendCustomMove;

    public bool SetStartAlpha;
    public float StartAlpha;

    public bool TargetFadeEnabled;
    public float TargetFadeAlpha = 1f;
    
    public int Loops = 1;
    public LoopType LoopType;

    public CanvasGroup CustomTargetCanvasGroup;

    public Sequence Apply(Transform t, Args args = null)
    {
        if (args == null)
            args = new Args();

        // The asset's canvas group is used only when the caller passed none.
        if (CustomTargetCanvasGroup && !args.CanvasGroup)
            args.CanvasGroup = CustomTargetCanvasGroup;

        // CustomDuration overrides the asset's Duration for every tween in this sequence.
        var duration = args.CustomDuration ?? Duration;
        var sequence = DOTween.Sequence();
        sequence.SetTarget(t);
        // Resets scale before the relative scale tweens, so their offsets start from one.
        if (args.UnitSizeOnStart) 
            t.localScale = Vector3.one;

        // Only the first tween is appended. Every later one is joined, so all run in parallel from
        // time zero.
        sequence.Append(t.DOBlendableLocalRotateBy(Vector3.right, duration).SetEase(Rotation.X));
        sequence.Join(t.DOBlendableLocalRotateBy(Vector3.up, duration).SetEase(Rotation.Y));
        sequence.Join(t.DOBlendableLocalRotateBy(Vector3.forward, duration).SetEase(Rotation.Z));
        sequence.Join(t.DOBlendableScaleBy(Vector3.right, duration).SetEase(Scale.X));
        sequence.Join(t.DOBlendableScaleBy(Vector3.up, duration).SetEase(Scale.Y));
        sequence.Join(t.DOBlendableScaleBy(Vector3.forward, duration).SetEase(Scale.Z));
        // Each axis moves by one local unit times its DirectMoveScale component, shaped by the
        // curve. The eased value at each moment is the fraction of that offset applied, so a curve
        // that ends at zero brings the transform back where it started.
        sequence.Join(t.DOBlendableLocalMoveBy(Vector3.right * args.DirectMoveScale.x, duration).SetEase(DirectMove.X));
        sequence.Join(t.DOBlendableLocalMoveBy(Vector3.up * args.DirectMoveScale.y, duration).SetEase(DirectMove.Y));
        sequence.Join(t.DOBlendableLocalMoveBy(Vector3.forward * args.DirectMoveScale.z, duration).SetEase(DirectMove.Z));

        if (args.TargetPos != null)
        {
            var customMoveX = CustomMove.X;
            var customMoveY = CustomMove.Y;
            var customMoveZ = CustomMove.Z;

            // The inner-key offset is applied only when it is positive. Otherwise the stored
            // curves are used as they are.
            if (args.InnerKeysOffsetForMove > 0f)
            {
                customMoveX = CustomMove.X.OffsetInnerKeys(args.InnerKeysOffsetForMove);
                customMoveY = CustomMove.Y.OffsetInnerKeys(args.InnerKeysOffsetForMove);
                customMoveZ = CustomMove.Z.OffsetInnerKeys(args.InnerKeysOffsetForMove);
            }

            // Used only by the blendable world-space path. Example: position x 5 and target x 2
            // give a difference of 3, and 3 × left moves by -3, which ends at x 2.
            var currentDif = t.position - args.TargetPos.Value;

            var tweenX = args.IsLocalMovement
                ? t.DOLocalMoveX(args.TargetPos.Value.x, duration)
                : BlendCustomMove ? t.DOBlendableMoveBy(currentDif.x * Vector3.left, duration) : t.DOMoveX(args.TargetPos.Value.x, duration);
            var tweenY = args.IsLocalMovement
                ? t.DOLocalMoveY(args.TargetPos.Value.y, duration)
                : BlendCustomMove ? t.DOBlendableMoveBy(currentDif.y * Vector3.down, duration) : t.DOMoveY(args.TargetPos.Value.y, duration);
            var tweenZ = args.IsLocalMovement
                ? t.DOLocalMoveZ(args.TargetPos.Value.z, duration)
                : BlendCustomMove ? t.DOBlendableMoveBy(currentDif.z * Vector3.back, duration) : t.DOMoveZ(args.TargetPos.Value.z, duration);

            tweenX.SetEase(customMoveX);
            tweenY.SetEase(customMoveY);
            tweenZ.SetEase(customMoveZ);

            // Relative mode makes the absolute-target tweens treat TargetPos as an offset from the
            // start position.
            if (args.IsRelativeMovement)
            {
                tweenX.SetRelative();
                tweenY.SetRelative();
                tweenZ.SetRelative();
            }

            sequence.Join(tweenX);
            sequence.Join(tweenY);
            sequence.Join(tweenZ);
        }

        // Start alpha is written immediately when Apply is called, not when the sequence begins
        // playing.
        if (TargetFadeEnabled || SetStartAlpha)
        {
            if (args.Graphics != null)
            {
                if (SetStartAlpha) 
                    foreach (var graphic in args.Graphics)
                        graphic.color = graphic.color.SetAlpha(StartAlpha);

                if (TargetFadeEnabled)
                    foreach (var graphic in args.Graphics)
                        sequence.Join(graphic.DOFade(TargetFadeAlpha, duration).SetEase(Fade));
            }

            if (args.SpriteRenderer)
            {
                if (SetStartAlpha)
                    args.SpriteRenderer.color = args.SpriteRenderer.color.SetAlpha(StartAlpha);
                if (TargetFadeEnabled)
                    sequence.Join(args.SpriteRenderer.DOFade(TargetFadeAlpha, duration).SetEase(Fade));
            }
            
            if (args.Material)
            {
                if (SetStartAlpha)
                    args.Material.color = args.Material.color.SetAlpha(StartAlpha);
                if (TargetFadeEnabled)
                    sequence.Join(args.Material.DOFade(TargetFadeAlpha, duration).SetEase(Fade));
            }

            if (args.CanvasGroup)
            {
                if (SetStartAlpha)
                    args.CanvasGroup.alpha = StartAlpha;
                if (TargetFadeEnabled)
                    sequence.Join(args.CanvasGroup.DOFade(TargetFadeAlpha, duration).SetEase(Fade));
            }
        }

        // Loops is left untouched at 1. Any other count, including DOTween's -1 for infinite, is
        // passed with LoopType.
        sequence.SetUpdate(Type);
        if (Loops != 1) 
            sequence.SetLoops(Loops, LoopType);

        return sequence;
    }
}

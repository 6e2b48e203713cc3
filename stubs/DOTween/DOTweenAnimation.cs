// Stand-in for DOTween Pro's DOTweenAnimation: a component that the scene configures (what it
// animates, end value, duration, delay, ease, id, autoPlay, autoKill) and that makes its tween when
// it wakes.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// This stub has only these four kinds, unlike DOTween Pro, which also animates rotation,
        /// colour and more.
        /// </summary>
        public enum AnimationType { Move, LocalMove, Scale, Fade }

        public AnimationType animationType;
        public Vector3 endValueV3;
        public float endValueFloat;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public string id = string.Empty;
        public bool autoPlay = true;
        public bool autoKill = true;

        [NonSerialized]
        public Tween tween;

        void Awake()
        {
            switch (animationType)
            {
                case AnimationType.Move: tween = transform.DOMove(endValueV3, duration); break;
                case AnimationType.LocalMove: tween = transform.DOLocalMove(endValueV3, duration); break;
                case AnimationType.Scale: tween = transform.DOScale(endValueV3, duration); break;
                default: tween = GetComponent<SpriteRenderer>().DOFade(endValueFloat, duration); break;
            }
            tween.SetEase(easeType).SetDelay(delay);
            tween.id = id;
            tween.autoKill = autoKill;
            if (!autoPlay) tween.Pause();
        }

        void OnDestroy()
        {
            tween?.Kill();
        }

        public void DOPlay() { tween.Play(); }

        public void DOPlayForward() { tween.PlayForward(); }

        public void DOPlayBackwards() { tween.PlayBackwards(); }
    }
}

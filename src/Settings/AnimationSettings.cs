/*
 * Asset grouping animation tuning: a tween set named TwPump and the camera-shake arguments used
 * when the top-down player is hit or shoots.
 */
using System;
using Assets.Source.Misc;
using UnityEngine;

namespace Assets.Source.Settings
{
    public class AnimationSettings : ScriptableObject
    {
        public TweenSet TwPump;
        
        public TopdownSettings Topdown;
        
        [Serializable]
        public class TopdownSettings
        {
            public CamShakeArgs CamShakePlayerHit;
            public CamShakeArgs CamShakePlayerShoot;
        }
    }
}

/*
 * UI settings asset holding a front material and a size-dependence curve whose default stays at 1
 * from time 0 to 1.
 */
using System;
using UnityEngine;

namespace Assets.Source.Settings
{
    [Serializable]
    public class ResolutionAdaptationSettings
    {
        public AnimationCurve SizeDependenceCurve = AnimationCurve.Linear(0,1,1,1);
    }

    public class UISettings : ScriptableObject
    {
        public ResolutionAdaptationSettings ResolutionAdaptation;
        public Material UIFrontMateral;
    }
}

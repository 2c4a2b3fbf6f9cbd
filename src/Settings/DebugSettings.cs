/*
 * Asset of debug switches for logging, invulnerability, fast seating and skipping video.
 */
using UnityEngine;

namespace Assets.Source.Settings
{
    public class DebugSettings : ScriptableObject
    {
        public bool DebugLogs;
        public bool Invul;
        public bool FastSeat;
        public bool SkipVideo;
    }
}

/*
 * Settings asset with no fields; CoreSettings holds a reference to it.
 */
using UnityEngine;

namespace Assets.Source.Settings
{
    public class IconSettings : ScriptableObject
    {
    }
}

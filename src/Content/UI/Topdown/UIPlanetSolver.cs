/*
 * A component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace Assets.Source.Content.UI.Topdown
{
	public class UIPlanetSolver : MonoBehaviour
	{
	}
}

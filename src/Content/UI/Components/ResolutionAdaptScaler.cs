/*
 * Scales its transform uniformly by an extra amount interpolated from the screen aspect between
 * two reference aspects, once at Awake.
 */
using Assets.Source.Patterns;
using UnityEngine;

namespace Assets.Source.Content.UI.Components
{
	public class ResolutionAdaptScaler : MonoBehaviour
	{
		public bool Active = true;
		
		public float ReferenceAspectFrom = 0.75f;
		public float ReferenceAspectTo = 0.46182f;

		public float ExtraSizeFrom;
		public float ExtraSizeTo;

		private float _prevAspect;

		private void Awake()
		{
			Refresh();
		}

		private void Refresh()
		{
			if (!Active)
				return;
			
			var curAspect = (float)Screen.width / Screen.height;

			// _prevAspect starts at 0, so the first call always goes through.
			if (curAspect == _prevAspect)
				return;

			var uiAdaptSettings = Get.CoreSettings.UISettings.ResolutionAdaptation;

			// InverseLerp clamps to 0..1: 0.75 gives 0, 0.46182 gives 1, and 0.6 gives about 0.52,
			// which picks both the extra size and the curve weight.
			var lerp = Mathf.InverseLerp(ReferenceAspectFrom, ReferenceAspectTo, curAspect);
			var sizeMod = Mathf.Lerp(ExtraSizeFrom, ExtraSizeTo, lerp) * uiAdaptSettings.SizeDependenceCurve.Evaluate(lerp);

			transform.localScale = Vector3.one + Vector3.one * sizeMod;

			_prevAspect = curAspect;
		}
	}
}

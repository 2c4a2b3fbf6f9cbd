/*
 * Shifts a RectTransform by Offset whenever the object is enabled on a screen narrower than
 * MinRatio.
 */
using UnityEngine;

namespace Assets.Source.Content.UI.Components
{
	public class OffsetForSmallAspect : MonoBehaviour
	{
		public float MinRatio = 0.48f;

		public Vector2 Offset;

		public RectTransform RectTransform;

		private Vector2 _initPos;

		private void Awake()
		{
			// Offsets are added to this saved position, so repeated enables never pile up; for
			// example 1080x2340 gives 0.46, below 0.48, so Offset applies.
			_initPos = RectTransform.anchoredPosition;
		}

		private void Reset()
		{
			RectTransform = GetComponent<RectTransform>();
		}

		private void OnEnable()
		{
			var offset = Vector2.zero;

			if ((float)Screen.width / Screen.height < MinRatio)
				offset = Offset;

			RectTransform.anchoredPosition = _initPos + offset;
		}
	}
}

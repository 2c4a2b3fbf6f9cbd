using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Assets.Source.Content.UI.Components
{
	/// <summary>
	/// Компонент позволяет вызвать ивент при нажатии и удержании объекта в течение некоторого времени.
	/// </summary>
	public class ClickHoldHandler : MonoBehaviour, IPointerDownHandler
	{
		public float HoldTriggerDuration = 1f;

		public UnityEvent OnHold;

		private float _holdTime;
		private bool _holding;

		/// <summary>
		/// Each press restarts the timer. There is no pointer-up handler, so releasing does not
		/// stop the count.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			_holdTime = 0;
			_holding = true;
		}

		void Update()
		{
			if (!_holding)
				return;

			_holdTime += Time.deltaTime;

			// Fires once per press, because FireHold clears _holding and zeroes the timer.
			if (_holdTime >= HoldTriggerDuration)
				FireHold();
		}

		private void FireHold()
		{
			OnHold.Invoke();

			_holdTime = 0;
			_holding = false;
		}
	}
}

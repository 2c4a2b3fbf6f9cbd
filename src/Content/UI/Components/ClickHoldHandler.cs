using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Assets.Source.Content.UI.Components
{
	/// <summary>
	/// Компонент позволяет вызвать ивент при нажатии и удержании объекта в течение некоторого времени.
	/// </summary>
	public class ClickHoldHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public float HoldTriggerDuration = 1f;

		public UnityEvent OnHold;

		private float _holdTime;
		private bool _holding;

		/// <summary>
		/// Each press restarts the timer; releasing stops the count.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			_holdTime = 0;
			_holding = true;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_holding = false;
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

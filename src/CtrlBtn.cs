using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Forwards press and release of a UI button to a handler; a must be set before the first touch.
/// </summary>
public class CtrlBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public delegate void Activ (bool a);
	public Activ a;
	public void OnPointerDown (PointerEventData eventData) {
		a (true);
	}
	public void OnPointerUp (PointerEventData eventData) {
		a (false);
	}
}

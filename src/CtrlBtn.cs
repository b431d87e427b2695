using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Forwards press and release of a UI button to Handler, which must be set before the first touch.
/// </summary>
public class CtrlBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	public delegate void Activ (bool pressed);
	public Activ Handler;
	public void OnPointerDown (PointerEventData eventData) {
		Handler (true);
	}
	public void OnPointerUp (PointerEventData eventData) {
		Handler (false);
	}
}

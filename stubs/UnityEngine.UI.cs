// Stand-in for Unity's UI, event, scene and social modules: only the members the game's scripts call.
using System;

namespace UnityEngine.UI {

	public class Text : Component {
		public string text = "";
	}

	public class Image : Component {
		public Sprite sprite;
	}

	public class Button : Component {
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems {

	public interface IPointerDownHandler {
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public class PointerEventData {
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void LoadScene (string sceneName) {
			Player.next = sceneName;
		}
	}
}

namespace UnityEngine.SocialPlatforms {

	/// <summary>
	/// Sign-in stand-in: there is no service, so it always answers false.
	/// </summary>
	public class LocalUser {
		public void Authenticate (Action<bool> callback) {
			Console.WriteLine ("Sign-in stand-in: not signed in.");
			callback (false);
		}
	}
}

using UnityEngine;

public static class ExtensionMethods {

	/// <summary>
	/// The object's component of type T, added first when it has none.
	/// </summary>
	public static T SafeGetComponent<T>(this GameObject obj) where T : Component {
		T component = obj.GetComponent<T> ();
		if (component == null) {
			component = obj.AddComponent<T> ();
		}
		return component;
	}

	public static void SetX(this Transform trans, float x) {
		Vector3 pos = trans.localPosition;
		pos.x = x;
		trans.localPosition = pos;
	}

	public static void SetY(this Transform trans, float y) {
		Vector3 pos = trans.localPosition;
		pos.y = y;
		trans.localPosition = pos;
	}

	public static void SetZ(this Transform trans, float z) {
		Vector3 pos = trans.localPosition;
		pos.z = z;
		trans.localPosition = pos;
	}

	/// <summary>
	/// Fits the camera's viewport to a width:height aspect, letterboxed and centred on the screen.
	/// </summary>
	public static void SetScreenSize(this Camera camera, int width, int height) {
		float target = (float)width / height;
		float screen = (float)Screen.width / Screen.height;

		if (screen > target) {
			float w = target / screen;
			camera.rect = new Rect ((1f - w) / 2f, 0f, w, 1f);
		} else {
			float h = screen / target;
			camera.rect = new Rect (0f, (1f - h) / 2f, 1f, h);
		}
	}
}

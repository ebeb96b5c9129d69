using UnityEngine;

/// <summary>
/// A world's intro movie: a strip the viewer drags up with one finger. The strip follows the
/// finger (through the main camera's view) between its start and scrollLength units above it, and
/// OnDone is raised once, when it reaches that end.
/// </summary>
public class DragScroll : MonoBehaviour
{
	public float scrollLength = 10f;
	public event VoidDelegate OnDone;

	private float startY;
	private bool done = false;

	void Start()
	{
		startY = transform.localPosition.y;
	}

	void Update()
	{
		if (done || Input.touchCount != 1)
		{
			return;
		}

		// A screen pixel is 2 * orthographicSize / Screen.height world units.
		float drag = Input.touches[0].deltaPosition.y * 2f * Camera.main.orthographicSize / Screen.height;
		Vector3 pos = transform.localPosition;
		pos.y = Mathf.Clamp(pos.y + drag, startY, startY + scrollLength);
		transform.localPosition = pos;

		if (pos.y >= startY + scrollLength)
		{
			done = true;
			if (OnDone != null)
			{
				OnDone();
			}
		}
	}
}

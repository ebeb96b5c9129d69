using UnityEngine;

/// <summary>
/// The background colour of a world-list entry, faded in when the list snaps to it.
/// </summary>
public class BackgroundColorComponent : MonoBehaviour
{
	public BackgroundColorChanger.BackgroundColor _color;
}

using UnityEngine;

/// <summary>
/// Base of the game's characters (Monster).
/// </summary>
public class BaseCharacter : MonoBehaviour
{
}

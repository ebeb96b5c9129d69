/*
 * Destroys its own GameObject immediately on Awake unless Settings.IAPSamsung is true.
 */
using UnityEngine;

public class IAPSamsungLoad : MonoBehaviour
{
	private void Awake()
	{
		if( !Settings.IAPSamsung )
			DestroyImmediate( gameObject );
	}
}

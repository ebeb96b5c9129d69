/*
 * Shows an arrow for a spawn point and fires its active pebble from an arrow key. One frame after
 * Start, it instantiates the arrow prefab, places it on the ground under the spawn point, then
 * offsets and rotates it to point in the direction named by spawnId. Each frame, it fades the
 * arrow between 0.8 and 0.2 alpha as the spawn point's ready flag changes. When the matching arrow
 * key is released, it triggers the spawn point's active pebble if the spawn point was ready.
 */
using UnityEngine;
using System.Collections;

public class SpawnWebTrigger : MonoBehaviour
{
    public enum SpawnIdType
    {
        Left,
        Right,
        Up,
        Down
    }

    public SpawnIdType spawnId;

    /// <summary>
    /// Read from the same GameObject, so this component expects a SpawnPoint beside it. Update
    /// calls it every frame.
    /// </summary>
    protected SpawnPoint sPoint;

    protected bool lastStateIsReady = false;
    private GameObject arrow;
    
    // Use this for initialization
    void Start()
    {
        sPoint = transform.GetComponent<SpawnPoint>();
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        // Delays setup by one frame, so it runs after the Start calls made in the same frame.
        yield return null;
        setup();
    }

    void setup()
    {
        arrow = Instantiate(PrefabManager.Instance.WebArrow, Vector3.zero, Quaternion.identity) as GameObject;
        arrow.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        arrow.transform.parent = transform.parent;
        arrow.GetComponent<PackedSprite>().SetColor(new Color(1f, 1f, 1f, 0.8f));
        
        // Needed Offset, to handle sprite size correctly
        float offset = 0f;
        switch (spawnId)
        {
            case SpawnIdType.Left:
                // Left and Right arrows are shifted 5 units sideways in opposite directions. Up
                // and Down keep an offset of 0.
                offset = 5;
                break;
            case SpawnIdType.Right:
                offset = -5;
                break;
        }

        int collisionLayerMask = 1 << LayerMask.NameToLayer("GroundCollision");

        RaycastHit hit;
        if (Physics.Raycast(transform.position + Vector3.up * 2, Vector3.down, out hit, 100f, collisionLayerMask))
        {
            arrow.transform.position = new Vector3(hit.point.x, hit.point.y, -4f);
            arrow.transform.up = hit.normal;

            // Translate works in the arrow's local space after its up vector is set to the ground
            // normal, so the 7-unit rise follows the slope.
            arrow.transform.Translate(new Vector3(offset, 7));
            // RotationHack
            arrow.transform.localRotation = Quaternion.identity;
            // After the local rotation is reset, Left keeps the default orientation. The arrow is
            // turned about its forward axis by 180° for Right, 90° for Down and 270° for Up.
            switch (spawnId)
            {
                case SpawnIdType.Right:
                    arrow.transform.RotateAround(arrow.transform.position, arrow.transform.forward, 180f);
                    break;
                case SpawnIdType.Down:
                    arrow.transform.RotateAround(arrow.transform.position, arrow.transform.forward, 90f);
                    break;

                case SpawnIdType.Up:
                    arrow.transform.RotateAround(arrow.transform.position, arrow.transform.forward, 270f);
                    break;
            }
        }
        else
        {
            Debug.LogError("Couldn't find ground collision");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (arrow != null)
        {
            // The colour is set only when the ready flag changes, not every frame.
            if (lastStateIsReady != sPoint.IsReady())
            {
                lastStateIsReady = sPoint.IsReady();
                float alpha = (lastStateIsReady) ? 0.8f : 0.2f;
                arrow.GetComponent<PackedSprite>().SetColor(new Color(1f, 1f, 1f, alpha));
            }
        }

        switch (spawnId)
        {
            case SpawnIdType.Left:
                if (Input.GetKeyUp(KeyCode.LeftArrow))
                {
                    // A key release is acted on only if the cached ready flag is true. That flag
                    // is refreshed from IsReady earlier in the same frame, but only while the
                    // arrow exists.
                    if (lastStateIsReady)
                    {
                        sPoint.triggerActivePebble();
                    }
                }
                break;

            case SpawnIdType.Right:
                if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    if (lastStateIsReady)
                    {
                        sPoint.triggerActivePebble();
                    }
                }
                break;

            case SpawnIdType.Up:
                if (Input.GetKeyUp(KeyCode.UpArrow))
                {
                    if (lastStateIsReady)
                    {
                        sPoint.triggerActivePebble();
                    }
                }
                break;

            case SpawnIdType.Down:
                if (Input.GetKeyUp(KeyCode.DownArrow))
                {
                    if (lastStateIsReady)
                    {
                        sPoint.triggerActivePebble();
                    }
                }
                break;
        }
    }
}

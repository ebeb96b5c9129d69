/*
 * Manages a queue of pebbles held as children of a spawn point. Start waits for PrefabManager,
 * lays the pebbles out along the ground with raycasts, registers start and wait-trigger callbacks,
 * and remembers the owned pebbles for Restart. The order comes from each pebble's sortIndex, which
 * ReOrder sorts and then rewrites as 0, 1, 2 and so on. When a pebble starts, it is unparented and
 * pushed away. After a short delay, the remaining pebbles move up to the recorded ground
 * positions, and the first one becomes active.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SpawnPoint : MonoBehaviour
{
    private bool isReadyToTrigger = false;
    private List<Pebble> ownedPebbles;

    public SpawnWebTrigger.SpawnIdType spawnId;

    public enum SpawnState
    {
        Ready,
        Played
    }
    public SpawnState state { get; private set; }
    public List<Vector3> spawnPoints = new List<Vector3>();

	public float spawnOffset = 2f;

	private float restartDelay = 0.35f;


    public bool IsReady()
    {
        return isReadyToTrigger;
    }

    public bool HasPebble(Pebble searchPebble)
    {
        foreach (var pebble in spawns)
        {
            if (pebble == searchPebble)
            {
                return true;
            }
        }
        return false;
    }
    public Pebble[] spawns
    {
        // Each access returns the current children, so a pebble launched and unparented in
        // OnPebbleStarted drops out of the queue.
        get { return transform.GetComponentsInChildren<Pebble>(); }
    }

    public void triggerActivePebble()
    {
        List<Pebble> pebbles = GetOrderedList();
		NewPebblePopup newPebblePopup = FindObjectOfType(typeof(NewPebblePopup)) as NewPebblePopup;
		// Nothing is triggered while a NewPebblePopup exists in the scene.
		if(newPebblePopup == null)
		{
	        if (pebbles.Count > 0)
	        {
	            pebbles[0].waitToAttack.OnButtonPressed();
	        }
		}
    }

    private int sortPebbles(Pebble x, Pebble y)
    {
        if (x.sortIndex > y.sortIndex)
        {
            return 1;
        }
        else if (x.sortIndex < y.sortIndex)
        {
            return -1;
        }
        return 0;
    }
    public List<Pebble> GetOrderedList()
    {
        return ReOrder(spawns);
    }
    private List<Pebble> ReOrder(IEnumerable<Pebble> list)
    {
        List<Pebble> tempList = new List<Pebble>();
        tempList.AddRange(list);
        tempList.Sort(sortPebbles);

        for (int i = 0; i < tempList.Count; i++)
        {
            // Renumbering after the sort keeps indices contiguous; for example, sort indices 3, 7
            // and 9 become 0, 1 and 2. List.Sort is not stable, so pebbles with equal indices may
            // end up in either order.
            tempList[i].sortIndex = i;
        }
        return tempList;
    }
    public void addPebble(Pebble pebble)
    {
        // With four children, the new pebble gets index 3. ReOrder then renumbers all children.
        pebble.sortIndex = spawns.Length - 1;
		pebble.sortIndexOffline = pebble.sortIndex;
        ReOrder(spawns);
    }

    public void removePebble()
    {
        List<Pebble> pebbleList = ReOrder(spawns);
        for (int i = 0; i < pebbleList.Count; i++)
        {
			// Restart copies the offline index back, so the order saved here becomes the restart
			// order.
			pebbleList[i].sortIndexOffline = pebbleList[i].sortIndex;
		}
    }

    private IEnumerator Start()
    {
        while (PrefabManager.Instance == null)
        {
            yield return null;
        }

        state = SpawnPoint.SpawnState.Ready;

        ArrangeSpawns();

		SetupCallbacks();
		ownedPebbles = new List<Pebble>(spawns);
    }

	public void Restart()
	{
		// MakeReady can be stopped by name because it was started by name in OnPebbleStarted. This
		// keeps a pending move-up from running after the reset.
		StopCoroutine("MakeReady");
        foreach (var pebble in ownedPebbles)
		{
			// Re-parenting puts launched pebbles back into spawns before they are laid out and the
			// first one is set waiting.
			pebble.transform.parent = transform;
			pebble.Restart();
			pebble.sortIndex = pebble.sortIndexOffline;
		}
		ArrangeSpawns();
		Activate();
	}
	
	public void Activate()
	{
		List<Pebble> pebbles = ReOrder(spawns);
        if (pebbles.Count > 0)
        {
            pebbles[0].SetWaitForAttack();
        }
	}
	
    public void ArrangeSpawns()
    {
        spawnPoints.Clear();
        int index = 0;
        float offset = 0f;
        foreach (var pebble in ReOrder(spawns))
        {
            // The raycast hits only objects on the GroundCollision layer.
            int collisionLayerMask = 1 << LayerMask.NameToLayer("GroundCollision");

            // The first pebble sits at offset 0, the second at 1.5 × spawnOffset, and each later
            // one one spawnOffset further. With the default of 2, that gives 0, 3, 5, 7.
            if (index == 1)
            {
                offset += spawnOffset * 1.5f;
            }
            else if (index > 1)
            {
                offset += spawnOffset;
            }

            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up * 2 + Vector3.right * offset, Vector3.down, out hit, 100f, collisionLayerMask))
            {
                pebble.transform.position = new Vector3(hit.point.x, hit.point.y, -4f);
                pebble.transform.up = hit.normal;
                // A point is added only when the ray hits ground. MakeReady reads these points by
                // each pebble's position in the queue.
                spawnPoints.Add(hit.point);
            }
            index++;
        }
    }

    private void SetupCallbacks()
    {
        foreach (Pebble pebble in spawns)
        {
            pebble.InitializeCallbacks(OnPebbleStarted);
			pebble.InitializeCallbackTrigger(OnPebbleWaitTrigger);
        }
    }

	private void OnPebbleWaitTrigger(Pebble pebble)
	{
		isReadyToTrigger = true;
	}

    private void OnPebbleStarted(Pebble pebble)
    {
		isReadyToTrigger = false;
        pebble.transform.parent = null;
		
        // A positive spawnOffset sends the launched pebble left and up with a forward spin. Any
        // other value sends it right and up with a backward spin.
        Vector3 pushDirection = (spawnOffset > 0f) ? new Vector3(-1f, 0.5f, 0) : new Vector3(1f, 0.5f, 0);
        Vector3 wiggleDirection = (spawnOffset > 0f) ? Vector3.forward : Vector3.back;
		
		pebble.transform.rigidbody.AddForce(pushDirection * 130, ForceMode.Impulse);
		pebble.transform.rigidbody.AddTorque(wiggleDirection * 90, ForceMode.Impulse);

        StartCoroutine("MakeReady");
    }

    IEnumerator MakeReady()
    {
        yield return new WaitForSeconds( restartDelay );

        state = SpawnPoint.SpawnState.Ready;

        List<Pebble> pebbleList = ReOrder(spawns);
        float delay = 0f;
        for (int i = 0; i < pebbleList.Count; i++)
        {
            // Each pebble moves to the slot matching its new position, and the first is marked as
            // the front. Starts are staggered by 0.5 seconds: 0, 0.5, 1.0 and so on.
            pebbleList[i].SetMoveUpALevel((i == 0), spawnPoints[i], delay);
            delay += 0.5f;
        }
    }
}

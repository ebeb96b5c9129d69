/*
 * Tracks the level's monsters and records kills and ticket pickups in a LevelState. Awake starts a
 * coroutine that waits for the main camera named "Camera Main". It then groups every Monster in
 * the scene by type, attaches each one to this handler, and sets up the golden tickets. Hits
 * passed to MonsterHit are relayed through onMonsterHit, which NormalPlayRoundController
 * subscribes to in order to reset its round timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MonsterHandler : MonoBehaviour
{
    public LevelState levelState = new LevelState();
    public VoidDelegate onMonsterHit;
    public TemplateDelegate<Monster> onMonsterKilled;
    private Dictionary<MonsterType, List<Monster>> _monsters;

    public Monster[] monsters
    {
        // Each access searches child objects. GetNumOfType counts over this list, not over the
        // grouped dictionary filled in setup.
        get { return GetComponentsInChildren<Monster>(); }
    }

    // Use this for initialization
    void Awake()
    {
        StartCoroutine(setup());
    }

    IEnumerator setup()
    {
        while (Camera.main == null || Camera.main.name != "Camera Main")
        {
            yield return null;
        }

        Monster[] monsters = FindObjectsOfType(typeof(Monster)) as Monster[];
        SetMonsters(monsters);

		SetupTickets();
    }

    public int GetNumOfType(MonsterType type)
    {
        int num = 0;
        foreach (Monster monster in monsters)
        {
            if (monster.type == type && !monster.isKilled)
            {
                num++;
            }
        }
        return num;
    }

    void SetMonsters(Monster[] monsters)
    {
        foreach (var monster in monsters)
        {
            monster.onHit -= MonsterHit;
        }

        _monsters = new Dictionary<MonsterType, List<Monster>>();
        foreach (var monster in monsters)
        {
            monster.AttachToHandler(this);
            if (!_monsters.ContainsKey(monster.type))
            {
                _monsters[monster.type] = new List<Monster>();
            }
            _monsters[monster.type].Add(monster);
        }
    }

    public void OnMonsterKilled(Monster monster)
    {
        // A kill is counted only for a monster registered in setup. An unknown type throws, while
        // a monster of a known type that was never registered is ignored.
        if (_monsters.ContainsKey(monster.type))
        {
            if (_monsters[monster.type].Contains(monster))
            {
                if (levelState != null)
                {
                    levelState.NumMonstersKilled[monster.type]++;
                }
            }
        }
        else
        {
            throw new UnityException("Killed monster that does not exist");
        }
    }

    public void MonsterHit(Monster monster)
    {
        if (onMonsterHit != null)
        {
            onMonsterHit();
        }
    }

	private void SetupTickets()
	{
		GoldenTicket[] tickets = FindObjectsOfType(typeof(GoldenTicket)) as GoldenTicket[];
		foreach (var ticket in tickets)
		{
			// Tickets already unlocked are removed from the scene. Each remaining ticket calls
			// OnTickedPickedUp when picked, which unlocks it and records its id on the level
			// state.
			if (TicketVO.IsTicketUnlocked(ticket.tickedId))
			{
				Destroy(ticket.gameObject);
			}
			else
			{
				ticket.AttachPickedUp(OnTickedPickedUp);
			}
		}
	}

	private void OnTickedPickedUp(GoldenTicket ticket)
	{
		TicketVO.UnlockTicket(ticket.tickedId);
		levelState.gotTicketId = ticket.tickedId;
	}
}

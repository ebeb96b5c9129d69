/*
 * Serializable per-level record of score, kills per monster type and the id of the ticket picked
 * up, where -1 means none.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class LevelState
{
	public int gotTicketId = -1;
    public Dictionary<MonsterType, int> NumMonstersKilled;
    public int Score;

	public bool gotTicket
	{
		get { return gotTicketId != -1; }
	}

    public int TotalNumberOfMonstersKilled
    {
        get
        {
            // Reads the three keys directly. They always exist because the constructor calls
            // reset, which sets each one to zero.
            return NumMonstersKilled[MonsterType.King] + NumMonstersKilled[MonsterType.Normal] + NumMonstersKilled[MonsterType.Prince];
        }
    }

    public LevelState()
    {
        NumMonstersKilled = new Dictionary<MonsterType, int>();
        reset();
    }

    public void reset()
    {
        NumMonstersKilled[MonsterType.King] = 0;
        NumMonstersKilled[MonsterType.Normal] = 0;
        NumMonstersKilled[MonsterType.Prince] = 0;
        Score = 0;
    }
}

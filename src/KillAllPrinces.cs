/*
 * Win condition for normal levels. The round is won once the monster handler counts no living
 * Prince and no living King. Loss is judged from every Pebble in the scene by counting the ones
 * that are alive, attacking and visible.
 */
using UnityEngine;

public class KillAllPrinces : IWinCondition
{
    private readonly MonsterHandler _handler;

    public KillAllPrinces(MonsterHandler handler)
    {
        _handler = handler;
    }


    public bool CheckWin()
    {
        if (_handler.GetNumOfType(MonsterType.Prince) == 0 &&
            _handler.GetNumOfType(MonsterType.King) == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckLoss()
    {
        Pebble[] pebbles = Object.FindObjectsOfType(typeof(Pebble)) as Pebble[];
        int numCount = 0;
        int numAttack = 0;
        int numVisible = 0;
        int numAlive = 0;

        foreach (var pebble in pebbles)
        {
            numCount++;
            if (pebble.IsAlive)
			{
				numAlive++;
			}
            if (pebble.IsAttacking)
            {
                numAttack++;
            }
            if( pebble.renderer.isVisible)
            {
                numVisible++;
            }
        }
        Debug.Log("numAlive: " + numAlive + ", Attack: " + numAttack + ", visible: " + numVisible + 
                  ",  #test1: " + (numAttack > 0) + 
                  ",  #test2: " + ( (numAlive > 1 || numAttack > 0) && numVisible > 1) + 
                  ", #test3: " + (numAlive > 1 || numAttack > 1));

        // A loss is ruled out in three cases: while any pebble attacks, while at least one is
        // alive and more than one is visible, or while more than one is alive. For example, one
        // live pebble with one visible pebble passes all three checks and returns a loss.
        if (numAttack > 0)
        {
            return false;
        }

        if(numAlive >= 1 || numAttack > 0 )
        {
            if( numVisible > 1)
			{
				return false;
			}
        }

        if (numAlive > 1 || numAttack > 1)
        {
            return false;
        }
		
        return true;
    }
}

// The start: the layers the game's code names (a Unity project keeps them in its tag manager).
using UnityEngine;

public static class Layers
{
	public const int GroundCollision = 8, BridgeCollision = 9, PebbleInPlay = 10, FlyingPart = 11, MonsterPart = 12, Hud = 13, Dead = 31;

	public static void Register()
	{
		LayerMask.SetName(GroundCollision, "GroundCollision");
		LayerMask.SetName(BridgeCollision, "BridgeCollision");
		LayerMask.SetName(PebbleInPlay, "PebbleInPlay");
		LayerMask.SetName(FlyingPart, "FlyingPart");
		LayerMask.SetName(MonsterPart, "MonsterPart");
		LayerMask.SetName(Hud, "hud");
		LayerMask.SetName(Dead, "Dead");
	}
}

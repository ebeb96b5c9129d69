public enum MonsterType
{
	Normal,
	Prince,
	King,
	Pebble
}

/// <summary>
/// Normal follows the child TweenPath, Hoover bobs up and down, Walk follows the path on the
/// ground.
/// </summary>
public enum MonsterMoveType
{
	Normal,
	Hoover,
	Walk
}

public enum AttachmentType
{
	Normal,
	Eye,
	Mouth,
	PrinceCrown,
	Crown
}

public enum MonsterAttachmentType
{
}

public enum LevelType
{
	Normal,
	FunPark
}

public enum EnvironmentType
{
	Forest,
	Cave,
	Industry
}

/// <summary>
/// The names are used as they are in scene names, PlayerPrefs keys and the settings file.
/// </summary>
public enum WorldName
{
	Forest,
	Cave,
	Industry,
	Funpark
}

public enum SoundEffectChannels
{
	PebbleTalk,
	PebbleCelebrate,
	StartRolling,
	Rolling,
	PebbleCollision,
	PebbleCollision_OtherPebble,
	ProjectileBreak,
	AttachmentBlowOff,
	Explosion,
	MonsterLaugh,
	MonsterTalk,
	MonsterKilled,
	MonsterDeath,
	LaunchSound,
	DescendSound,
	BoingSound,
	TaftSound,
	SpeedFlowerBoostSound,
	Pickup,
	Others
}

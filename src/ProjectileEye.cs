using UnityEngine;

/// <summary>
/// The projectile a monster's eye becomes when the monster dies.
/// </summary>
public class ProjectileEye : Projectile
{
}

/*
 * Copies an Attack component's target, range, damage, cooldown, projectile and projectile height,
 * plus its inherited groupID and autoSync, into public serializable fields, then writes them back
 * in RestoreValues. The constructor looks up the live component in ZSerialize.idMap using the
 * current group ID and the ZUID, so that entry must exist before construction. All access goes
 * through reflection on non-public instance fields named by string. A field's name, type and
 * direction must stay matched between the Attack class, this class, the constructor and
 * RestoreValues.
 */
using System.Reflection;
using UnityEngine;
using ZSerializer;
using ZSerializer.Internal;

[System.Serializable]
public sealed class AttackZSerializer : ZSerializer.Internal.ZSerializer
{
/// <summary>
/// The target and the projectile are stored as GameObject references rather than copies, so they
/// restore to whatever objects those references point at.
/// </summary>
public UnityEngine.GameObject attackTarget;
public System.Single attackRange;
public System.Int32 attackDamage;
public System.Single attackCooldown;
public UnityEngine.GameObject projectile;
public System.Single projectileHeight;
public int groupID;
public bool autoSync;

/// <summary>
/// Each GetField string must match a declared non-public instance field exactly; after a rename
/// GetField returns null and the GetValue call on it throws.
/// </summary>
public AttackZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
{
var component = (Attack)ZSerializer.ZSerialize.idMap[ZSerializer.ZSerialize.CurrentGroupID][ZUID];
this.attackTarget = (UnityEngine.GameObject)typeof(Attack).GetField("attackTarget", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.attackRange = (System.Single)typeof(Attack).GetField("attackRange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
// Casting the boxed value to Int32 here, and to Single or Boolean elsewhere, requires the Attack
// field to have exactly that type, or the unboxing throws.
this.attackDamage = (System.Int32)typeof(Attack).GetField("attackDamage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.attackCooldown = (System.Single)typeof(Attack).GetField("attackCooldown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.projectile = (UnityEngine.GameObject)typeof(Attack).GetField("projectile", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.projectileHeight = (System.Single)typeof(Attack).GetField("projectileHeight", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.groupID = (System.Int32)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
this.autoSync = (System.Boolean)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Attack)component);
}

/// <summary>
/// Writes the eight values back in the order they were read; the target must be an Attack, since
/// SetValue rejects other types.
/// </summary>
public override void RestoreValues(Component component)
{
typeof(Attack).GetField("attackTarget", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.attackTarget);
typeof(Attack).GetField("attackRange", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.attackRange);
typeof(Attack).GetField("attackDamage", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.attackDamage);
typeof(Attack).GetField("attackCooldown", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.attackCooldown);
typeof(Attack).GetField("projectile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.projectile);
typeof(Attack).GetField("projectileHeight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.projectileHeight);
typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.groupID);
typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.autoSync);
}
}

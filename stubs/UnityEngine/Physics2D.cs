// Stand-in for Unity's 2D physics components (Rigidbody2D, BoxCollider2D and their enums): there is no
// 2D simulation, the components only carry the settings and state that the save library reads and writes.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    [Flags] public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }

    public class Rigidbody2D : Component
    {
        [field: SerializeField] public Vector2 position { get; set; }
        [field: SerializeField] public float rotation { get; set; }
        [field: SerializeField] public Vector2 velocity { get; set; }
        [field: SerializeField] public float angularVelocity { get; set; }
        [field: SerializeField] public bool useAutoMass { get; set; }
        [field: SerializeField] public float mass { get; set; } = 1;
        [field: SerializeField] public Vector2 centerOfMass { get; set; }
        [field: SerializeField] public float inertia { get; set; }
        [field: SerializeField] public float drag { get; set; }
        [field: SerializeField] public float angularDrag { get; set; } = 0.05f;
        [field: SerializeField] public float gravityScale { get; set; } = 1;
        [field: SerializeField] public RigidbodyType2D bodyType { get; set; }
        [field: SerializeField] public bool useFullKinematicContacts { get; set; }
        /// <summary>
        /// Stored apart from bodyType in this stub, while in Unity it reads as bodyType being
        /// Kinematic and setting it changes bodyType.
        /// </summary>
        [field: SerializeField] public bool isKinematic { get; set; }
        /// <summary>
        /// Stored apart from constraints in this stub, while in Unity it sets or clears the
        /// FreezeRotation flag of constraints.
        /// </summary>
        [field: SerializeField] public bool freezeRotation { get; set; }
        [field: SerializeField] public RigidbodyConstraints2D constraints { get; set; }
        [field: SerializeField] public bool simulated { get; set; } = true;
        [field: SerializeField] public RigidbodyInterpolation2D interpolation { get; set; }
        [field: SerializeField] public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        [field: SerializeField] public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        [field: SerializeField] public Vector2 totalForce { get; set; }
        [field: SerializeField] public float totalTorque { get; set; }
        [field: SerializeField] public LayerMask excludeLayers { get; set; }
        [field: SerializeField] public LayerMask includeLayers { get; set; }
    }

    public class BoxCollider2D : Behaviour
    {
        [field: SerializeField] public Vector2 size { get; set; } = new Vector2(1, 1);
        [field: SerializeField] public float edgeRadius { get; set; }
        [field: SerializeField] public bool autoTiling { get; set; }
        [field: SerializeField] public float density { get; set; } = 1;
        [field: SerializeField] public bool isTrigger { get; set; }
        [field: SerializeField] public bool usedByEffector { get; set; }
        [field: SerializeField] public bool usedByComposite { get; set; }
        [field: SerializeField] public Vector2 offset { get; set; }
        [field: SerializeField] public int layerOverridePriority { get; set; }
        [field: SerializeField] public LayerMask excludeLayers { get; set; }
        [field: SerializeField] public LayerMask includeLayers { get; set; }
        [field: SerializeField] public LayerMask forceSendLayers { get; set; } = -1;
        [field: SerializeField] public LayerMask forceReceiveLayers { get; set; } = -1;
        [field: SerializeField] public LayerMask contactCaptureLayers { get; set; } = -1;
        [field: SerializeField] public LayerMask callbackLayers { get; set; } = -1;
    }
}

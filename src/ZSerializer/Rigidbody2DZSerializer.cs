/*
 * Records a Rigidbody2D's physics state (pose, motion, mass, drag, body type, constraints, pending
 * forces and layer masks) into public fields and restores it onto a body later. The constructor
 * fetches the live body from ZSerialize.idMap under the current group ID and ZUID and copies each
 * property into its matching field. It then calls an optional OnSerialize hook. RestoreValues
 * assigns the fields back in declaration order and then calls an optional OnDeserialize hook.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    /// <summary>
    /// Serializable, with one public field per captured Rigidbody2D property of the same name.
    /// </summary>
    [Serializable]
    public sealed class Rigidbody2DZSerializer : Internal.ZSerializer
    {
        public Vector2 position;
        public float rotation;

        public Vector2 velocity;
        public float angularVelocity;

        public bool useAutoMass;
        public float mass;

        public Vector2 centerOfMass;
        public float inertia;

        public float drag;
        public float angularDrag;
        public float gravityScale;

        public RigidbodyType2D bodyType;
        public bool useFullKinematicContacts;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints2D constraints;
        public bool simulated;
        public RigidbodyInterpolation2D interpolation;
        public RigidbodySleepMode2D sleepMode;
        public CollisionDetectionMode2D collisionDetectionMode;

        /// <summary>
        /// These hold force and torque already applied to the body but not yet used by a simulation
        /// step. Keeping them lets pending pushes carry over into the restored body.
        /// </summary>
        public Vector2 totalForce;
        public float totalTorque;

        public LayerMask excludeLayers;
        public LayerMask includeLayers;

        public HideFlags hideFlags;

        public Rigidbody2DZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The as-cast gives null for a non-Rigidbody2D entry, and the following property reads
            // then throw.
            Rigidbody2D rigidbody2D = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID] as Rigidbody2D;
            position = rigidbody2D.position;
            rotation = rigidbody2D.rotation;
            velocity = rigidbody2D.velocity;
            angularVelocity = rigidbody2D.angularVelocity;
            useAutoMass = rigidbody2D.useAutoMass;
            mass = rigidbody2D.mass;
            centerOfMass = rigidbody2D.centerOfMass;
            inertia = rigidbody2D.inertia;
            drag = rigidbody2D.drag;
            angularDrag = rigidbody2D.angularDrag;
            gravityScale = rigidbody2D.gravityScale;
            bodyType = rigidbody2D.bodyType;
            useFullKinematicContacts = rigidbody2D.useFullKinematicContacts;
            isKinematic = rigidbody2D.isKinematic;
            freezeRotation = rigidbody2D.freezeRotation;
            constraints = rigidbody2D.constraints;
            simulated = rigidbody2D.simulated;
            interpolation = rigidbody2D.interpolation;
            sleepMode = rigidbody2D.sleepMode;
            collisionDetectionMode = rigidbody2D.collisionDetectionMode;
            totalForce = rigidbody2D.totalForce;
            totalTorque = rigidbody2D.totalTorque;
            excludeLayers = rigidbody2D.excludeLayers;
            includeLayers = rigidbody2D.includeLayers;
            hideFlags = rigidbody2D.hideFlags;

            // Takes the first settings entry whose Type is exactly Rigidbody2D. A missing entry or
            // a null OnSerialize skips the hook. The hook runs after the fields are filled, so it
            // can read or change them.
            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(Rigidbody2D));
            uniqueSerializer?.OnSerialize?.Invoke(this, rigidbody2D);
        }

        public override void RestoreValues(Component component)
        {
            // A direct cast, so a component of the wrong type throws InvalidCastException before
            // anything is assigned.
            Rigidbody2D rigidbody2D = (Rigidbody2D)component;
            // Values are assigned in field order. Some of these properties are linked in Unity,
            // such as bodyType with isKinematic and useAutoMass with mass. Moving an assignment
            // can therefore change which stored value ends up in effect.
            rigidbody2D.position = position;
            rigidbody2D.rotation = rotation;
            rigidbody2D.velocity = velocity;
            rigidbody2D.angularVelocity = angularVelocity;
            rigidbody2D.useAutoMass = useAutoMass;
            rigidbody2D.mass = mass;
            rigidbody2D.centerOfMass = centerOfMass;
            rigidbody2D.inertia = inertia;
            rigidbody2D.drag = drag;
            rigidbody2D.angularDrag = angularDrag;
            rigidbody2D.gravityScale = gravityScale;
            rigidbody2D.bodyType = bodyType;
            rigidbody2D.useFullKinematicContacts = useFullKinematicContacts;
            rigidbody2D.isKinematic = isKinematic;
            rigidbody2D.freezeRotation = freezeRotation;
            rigidbody2D.constraints = constraints;
            rigidbody2D.simulated = simulated;
            rigidbody2D.interpolation = interpolation;
            rigidbody2D.sleepMode = sleepMode;
            rigidbody2D.collisionDetectionMode = collisionDetectionMode;
            rigidbody2D.totalForce = totalForce;
            rigidbody2D.totalTorque = totalTorque;
            rigidbody2D.excludeLayers = excludeLayers;
            rigidbody2D.includeLayers = includeLayers;
            rigidbody2D.hideFlags = hideFlags;

            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(Rigidbody2D));
            // Runs last, so anything the hook sets overrides the restored values.
            uniqueSerializer?.OnDeserialize?.Invoke(this, rigidbody2D);
        }
    }
}

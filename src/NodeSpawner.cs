using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers where each node under the level parent stood when the spawner started, so the level
/// can be reset before it is saved.
/// </summary>
public class NodeSpawner : MonoBehaviour
{
    public Transform levelParent;

    private readonly Dictionary<Transform, (Vector3 position, Quaternion rotation)> startPoses =
        new Dictionary<Transform, (Vector3 position, Quaternion rotation)>();

    void Start()
    {
        foreach (Transform node in levelParent)
        {
            startPoses[node] = (node.position, node.rotation);
        }
    }

    /// <summary>
    /// Puts every node back where it stood at start and stops its Rigidbody's motion.
    /// </summary>
    public void ResetNodes()
    {
        foreach (Transform node in levelParent)
        {
            if (startPoses.TryGetValue(node, out var pose))
            {
                node.position = pose.position;
                node.rotation = pose.rotation;
            }
            Rigidbody rigidbody = node.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.velocity = Vector3.zero;
                rigidbody.angularVelocity = Vector3.zero;
            }
        }
    }
}

/*
 * Declares a PersistentMonoBehaviour subclass with no fields or behaviour of its own.
 */
using UnityEngine;
using ZSerializer;
using ZSerializer.Internal;

public class Unit : PersistentMonoBehaviour
{
}

/*
 * Stores an inspector-chosen eUITypes value for its GameObject and returns it on request.
 */
using UnityEngine;
using ZSerializer;

public class UIType : PersistentMonoBehaviour
{
    [SerializeField]
    private eUITypes uiType;

    public eUITypes GetUIType()
    {
        return uiType;
    }
}

/*
 * Shows or hides a selection circle, taken as this object's first child on Start, after a load, or
 * when the reference is found null.
 */
using UnityEngine;
using ZSerializer;

public class SelectionUI : PersistentMonoBehaviour
{
    [SerializeField] GameObject selectionCircle;

    private void Start()
    {
        AssignValues();
    }

    public override void OnPostLoad()
    {
        base.OnPostLoad();
        AssignValues();
    }
    void AssignValues()
    {
        // The circle must stay at child index 0.
        selectionCircle = transform.GetChild(0).gameObject;
    }

    public void SetSelectionCircleActive()
    {
        if(selectionCircle == null)
        {
            AssignValues();
        }
        selectionCircle.SetActive(true);
    }

    public void HideSelectionCircle()
    {
        if (selectionCircle == null)
        {
            AssignValues();
        }
        selectionCircle.SetActive(false);
    }
}

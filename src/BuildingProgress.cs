/*
 * This tracks construction of a placed blueprint from 0 to maxBuildAmount (100). Start and
 * OnPostLoad take the first child as Visuals and set its local height from the saved progress.
 * Each Build call raises Visuals by that call's share of the absolute value of VisualsDistance and
 * adds the amount to buildProgress. On reaching the maximum it plays the completion audio, spawns
 * the building prefab at the bpVisuals pose, clears the builder's Build and Movement targets, and
 * destroys itself one second later. Contact with layer 6 objects sets the flag that placement
 * checks through GetIsAllowedToBuild.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZSerializer;

public class BuildingProgress : PersistentMonoBehaviour
{
    [SerializeField] private bool isAllowedToBuild = true;
    int maxBuildAmount = 100;

    [SerializeField] int buildProgress = 0;

    public GameObject Visuals;

    [SerializeField] private GameObject building;

    [SerializeField] private float VisualsStartPosition;
    [SerializeField] private float VisualsDistance;

    [SerializeField] private GameObject bpVisuals;

    private AudioSource buildingCompletedAudio;

    private void Start()
    {
        buildingCompletedAudio = GetComponent<AudioSource>();
        isAllowedToBuild = true;

        // The first child is assumed to be the visuals that rise as construction goes on. A
        // restored building keeps the height its saved progress has raised it to.
        Visuals = gameObject.transform.GetChild(0).gameObject;
        // The float from Mathf.Abs makes the division non-integer. With start -5, distance 5 and
        // progress 40, the height is -5 + 5 * 40 / 100 = -3.
        Visuals.transform.localPosition = new Vector3(Visuals.transform.localPosition.x, VisualsStartPosition + Mathf.Abs(VisualsDistance) * buildProgress / maxBuildAmount, Visuals.transform.localPosition.z);
    }
    public override void OnPostLoad()
    {
        buildingCompletedAudio = GetComponent<AudioSource>();
        isAllowedToBuild = true;

        Visuals = gameObject.transform.GetChild(0).gameObject;
        Visuals.transform.localPosition = new Vector3(Visuals.transform.localPosition.x, VisualsStartPosition + Mathf.Abs(VisualsDistance) * buildProgress / maxBuildAmount, Visuals.transform.localPosition.z);
    }

    public void Build(int buildingAmount, GameObject unit)
    {
        if (buildProgress < maxBuildAmount)
        {
            if (VisualsDistance < 0)
            {
                // With VisualsDistance 5 and buildingAmount 10, maxBuildAmount / buildingAmount is
                // 10, so each call raises the visuals by 0.5.
                Visuals.transform.localPosition =
                    new Vector3(Visuals.transform.localPosition.x, Visuals.transform.localPosition.y + (-VisualsDistance / (maxBuildAmount / (float)buildingAmount)), Visuals.transform.localPosition.z);
            }
            else
            {
                Visuals.transform.localPosition =
                    new Vector3(Visuals.transform.localPosition.x, Visuals.transform.localPosition.y + (VisualsDistance / (maxBuildAmount / (float)buildingAmount)), Visuals.transform.localPosition.z);
            }

            // Progress can overshoot, for example 95 + 10 = 105. The visuals still rise a full
            // step for that call.
            buildProgress += buildingAmount;

            if (buildProgress >= maxBuildAmount)
            {
                buildingCompletedAudio.Play();
                Instantiate(building, bpVisuals.transform.position, bpVisuals.transform.rotation);
                unit.GetComponent<Build>().SetTarget(null);
                unit.GetComponent<Movement>().SetTarget(null);

                // Until the delayed destroy, buildProgress stays at or above the maximum, so
                // further Build calls do nothing.
                StartCoroutine(DestroyObject());
            }
        }
    }
    /// <summary>
    /// This turns false on each frame of contact with a layer 6 collider and true on exit. While
    /// touching two obstacles, leaving one sets it true until the next stay callback from the
    /// other.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.gameObject.layer == 6)  //outside/obstacles will cause the collider to pass through all static obstacles and trees per level
        {
            isAllowedToBuild = false;
            Debug.Log(isAllowedToBuild);
        }
    }

    void OnCollisionExit(Collision collision)
    {
        if (collision.gameObject.layer == 6)  //outside/obstacles will cause the collider to pass through all static obstacles and trees per level
        {
            isAllowedToBuild = true;
            Debug.Log(isAllowedToBuild);
        }
    }

    public bool GetIsAllowedToBuild()
    {
        return isAllowedToBuild;
    }

    /// <summary>
    /// This sets the blueprint visuals' height from both fields. Start -5 with distance 5 gives 0,
    /// and start 2 with distance 5 gives 3.
    /// </summary>
    public void UpdateYPosition()
    {
        if (VisualsStartPosition < 0)
        {
            bpVisuals.transform.localPosition =
                new Vector3(bpVisuals.transform.localPosition.x, VisualsDistance + VisualsStartPosition, bpVisuals.transform.localPosition.z);
        }
        else
        {
            bpVisuals.transform.localPosition =
                new Vector3(bpVisuals.transform.localPosition.x, VisualsDistance - VisualsStartPosition, bpVisuals.transform.localPosition.z);
        }
            
    }

    /// <summary>
    /// Each press turns 45 degrees, so eight presses make a full turn.
    /// </summary>
    public void RotateBPVisuals()
    {
        transform.Rotate(new Vector3(0f, 45f, 0f));
    }

    IEnumerator DestroyObject()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }
}

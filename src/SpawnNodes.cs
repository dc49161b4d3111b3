/*
 * Marks a spawn point as holding an event. Free releases it and lowers its continent's
 * ActiveEvents.
 */
using UnityEngine;

public class SpawnNodes : MonoBehaviour
{
    public bool Active;

    public void Free()
    {
        Active = false;
        GetComponentInParent<Continent>().ActiveEvents--;
    }
}

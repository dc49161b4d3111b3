/*
 * Holds one continent's resource pool and its count of active events. Start rolls a capacity
 * around AverageResources and fills it halfway. FixedUpdate slowly regenerates the pool and
 * RepairEvent spends it. EventManager and SpawnNodes compare and change ActiveEvents against
 * MaxEvents.
 */
using System.Collections.Generic;
using UnityEngine;

public class Continent : MonoBehaviour
{
    public float Resources;
    public float MaxResources;
    public float AverageResources = 2500;
    public float Timer = 0;

    public int MaxEvents;
    public int ActiveEvents;

    public List<GameObject> SpawnNodes;

    public bool Focused;


    // Start is called before the first frame update
    void Start()
    {
        // The integer overload is used, so the roll is a whole number from 50 to 149. A roll of
        // 120 gives MaxResources 3000 and a starting pool of 1500.
        float randomMod = Random.Range(50, 150);
        MaxResources = AverageResources * (randomMod / 100);
        Resources = MaxResources / 2;
    }

    public void AddEvent(Event EventToAdd)
    {
       
    }

    public void Focus()
    {
        Focused = true;
    }

    public void EndFocus()
    {
    }


    // Update is called once per frame
    void Update()
    {
        if (Focused)
        {
        }
    }

    private void FixedUpdate()
    {
        // Timer gains 0.06 per physics step and passes 1 on the 17th step. That adds 0.3
        // resources, clamped to MaxResources.
        Timer += 0.06f;

        if (Timer >= 1)
        {
            Resources += 0.3f;
            Timer = 0;
            if (Resources > MaxResources)
            {
                Resources = MaxResources;
            }
        }
    }

    public void RepairEvent( float resourcesUsed)
    {
        Resources -= resourcesUsed;
    }

}

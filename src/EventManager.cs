/*
 * Drives play while PlanetHealth reports the game still running. It spawns random events on a
 * countdown and routes clicks to the focused event. Each spawn picks a random continent under its
 * MaxEvents and uses that continent's first inactive node. A random Event is instantiated under
 * the node, the node is marked active and ActiveEvents is raised. Clicks on an Event focus it,
 * clicks on background or planet hide it, and clicks on the info panel call Repair.
 */
using UnityEngine;
using TMPro;

public class EventManager : MonoBehaviour
{
    public Event[] Events;
    public Continent[] Continents;
    public float EventSpawnTime;
    private float Timer = 0;
    public TextMeshProUGUI Description;

    public AudioSource MusicSource;
    public AudioSource SoundSource;

    GameObject CurrentFocus = null;
    bool Focused;

    Camera camera;

    public PlanetHealth planet;
    // Start is called before the first frame update
    void Start()
    {
        MusicSource.Play();
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        if (!planet.GetGameState())
        {
            Debug.Log("running");
            if (Timer <= 0)
            {
                // Up to seven continent draws are tried per spawn. A continent under its cap ends
                // the search even if all its nodes are busy. If nothing spawns, Timer stays at or
                // below zero and the next frame tries again.
                bool PlacingFinished = false;
                int attempts = 0;
                while (!PlacingFinished)
                {
                    Continent continent = Continents[Random.Range(0, Continents.Length)];
                    // A continent takes at most MaxEvents events.
                    if (continent.ActiveEvents < continent.MaxEvents)
                    {
                        PlacingFinished = true;
                        foreach (GameObject node in continent.SpawnNodes)
                        {
                            Debug.Log(node.GetComponent<SpawnNodes>().Active);
                            if (!node.GetComponent<SpawnNodes>().Active)
                            {
                                Debug.Log("Active node found");
                                Event onFire = Instantiate(Events[Random.Range(0, Events.Length)], node.transform);
                                Description.text = onFire.EventDesc + " " + continent.name + "!";
                                SoundSource.Play();
                                // Setting Active and incrementing ActiveEvents together keeps them
                                // in step with SpawnNodes.Free on repair.
                                node.GetComponent<SpawnNodes>().Active = true;
                                continent.ActiveEvents++;
                                Timer = EventSpawnTime;
                                break;
                            }
                        }
                    }
                    attempts++;
                    if (attempts > 6)
                    {
                        PlacingFinished = true;
                    }
                }

            }
            // Spawning counts down in scaled time, so pausing also pauses it.
            Timer -= Time.deltaTime;

            RaycastHit hit;

            if (Input.GetMouseButtonDown(0) && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
            {
                if (hit.transform.CompareTag("Event"))
                {
                    if (CurrentFocus != null)
                    {
                        // The previous focus is hidden so that only one info panel stays open.
                        CurrentFocus.GetComponentInParent<Event>().Hide();
                    }
                    CurrentFocus = hit.transform.gameObject;
                    CurrentFocus.GetComponentInParent<Event>().Show();
                }
                // Repair is sent to the focused event, not to the hit object, since the info panel
                // only exists while its event is focused.
                if (CurrentFocus != null)
                {
                    if (hit.transform.CompareTag("BG"))
                    {

                        CurrentFocus.GetComponentInParent<Event>().Hide();
                    }
                    if (hit.transform.CompareTag("EventInfo"))
                    {
                        Debug.Log(CurrentFocus.gameObject.name);
                        CurrentFocus.GetComponentInParent<Event>().Repair();
                    }
                    if (hit.transform.CompareTag("Planet"))
                    {
                        CurrentFocus.GetComponentInParent<Event>().Hide();
                    }
                }
            }
        }

}
}

using UnityEngine;
using TMPro;

/// <summary>
/// Holds the text fields of the info panel that an Event instantiates and fills when it is focused.
/// </summary>
public class EventInfo : MonoBehaviour
{
    public TextMeshPro EventText;
    public TextMeshPro ResourceText;
    public TextMeshPro PopText;
    public TextMeshPro TempText;
    public TextMeshPro OzoneText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

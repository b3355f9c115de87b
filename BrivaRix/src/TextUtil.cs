using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Turns literal backslash-n sequences in the text into real line breaks.
/// </summary>
public class TextUtil : MonoBehaviour
{
    public Text t;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so text set later is converted too; after the first pass Replace finds
        // nothing more to change.
        t.text = t.text.Replace("\\n", "\n");
    }
}
